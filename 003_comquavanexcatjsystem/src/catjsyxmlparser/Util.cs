/*
 * Converts text between its in-memory form and XML-safe forms. Names are made legal with _xHHHH_
 * escapes, values and attribute values get entity escapes, and binary data is turned into base64
 * or hexadecimal text and back. Each string encoder builds a new string only once it meets a
 * character to change, and returns the input itself otherwise. Entity decoding of character
 * buffers runs through decodeEntities, which asks unEscape for the code of a predefined entity
 * (matched by matchEscape against the char-array constants). The static constructor fills the
 * base64 alphabet and its reverse table before any base64 call.
 */
using System;
using System.Text;

namespace com.quavanex.catjsystem.catjsyxmlparser
{
	
	/// <summary> Helper routines for encoding and decoding XML names and values.
	/// </summary>
	public partial class Util
	{
		/// <summary>> The string "&gt;". </summary>
		[com.ms.vjsharp.cor.JavaFlagsAttribute(24)]
		public static readonly char[] greater = new char[]{(System.Char) '&', (System.Char) 'g', (System.Char) 't', (System.Char) ';'};
		
		/// <summary>> The string "&lt;". </summary>
		[com.ms.vjsharp.cor.JavaFlagsAttribute(24)]
		public static readonly char[] lower = new char[]{(System.Char) '&', (System.Char) 'l', (System.Char) 't', (System.Char) ';'};
		
		/// <summary>> The string "&quot;". </summary>
		[com.ms.vjsharp.cor.JavaFlagsAttribute(24)]
		public static readonly char[] quote = new char[]{(System.Char) '&', (System.Char) 'q', (System.Char) 'u', (System.Char) 'o', (System.Char) 't', (System.Char) ';'};
		
		/// <summary>> The string "&amp;". </summary>
		[com.ms.vjsharp.cor.JavaFlagsAttribute(24)]
		public static readonly char[] ampersand = new char[]{(System.Char) '&', (System.Char) 'a', (System.Char) 'm', (System.Char) 'p', (System.Char) ';'};
		
		/// <summary>> The string "&apos;". </summary>
		[com.ms.vjsharp.cor.JavaFlagsAttribute(24)]
		public static readonly char[] apos = new char[]{(System.Char) '&', (System.Char) 'a', (System.Char) 'p', (System.Char) 'o', (System.Char) 's', (System.Char) ';'};
		
		/// <summary>
		/// Codes returned by unEscape, one per entity array above; decodeEntities switches on them.
		/// The value -1 means no predefined entity matched.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlagsAttribute(24)]
		public const int GREA = 1;
		
		[com.ms.vjsharp.cor.JavaFlagsAttribute(24)]
		public const int LOWR = 2;
		
		[com.ms.vjsharp.cor.JavaFlagsAttribute(24)]
		public const int QUOT = 3;
		
		[com.ms.vjsharp.cor.JavaFlagsAttribute(24)]
		public const int AMPR = 4;
		
		[com.ms.vjsharp.cor.JavaFlagsAttribute(24)]
		public const int APOS = 5;
		
		/// <summary>
		/// Lower-case digits indexed by nibble value, used by hexa(sbyte[]).
		/// </summary>
		private static readonly char[] hexchar = new char[]{(System.Char) '0', (System.Char) '1', (System.Char) '2', (System.Char) '3', (System.Char) '4', (System.Char) '5', (System.Char) '6', (System.Char) '7', (System.Char) '8', (System.Char) '9', (System.Char) 'a', (System.Char) 'b', (System.Char) 'c', (System.Char) 'd', (System.Char) 'e', (System.Char) 'f'};
		
		/// <summary>
		/// The 64 base64 digits plus '=' at index 64, which is the padding slot used by the
		/// encoder.
		/// </summary>
		private static char[] alphabet;
		
		/// <summary>
		/// Reverse of alphabet for character codes below 256: the digit value, or -1 for any other
		/// character, '=' included.
		/// </summary>
		private static sbyte[] codes;
		/// <summary>>
		/// Encodes an XML name.
		/// </summary>
		public static System.String encodeName(System.String name)
		{
			if ((System.Object) name == null || name.Length == 0)
				return name;
			
			char[] chars = name.ToCharArray();
			System.Text.StringBuilder encoded = null;
			int length = chars.Length;
			// A run that already looks like an escape (_x, four upper-case hex digits, _) has its
			// leading underscore encoded as _x005F_, so decodeName will not turn it into a
			// character. The rest of the run is then copied one character at a time.
			for (int i = 0; i < length; i++)
				if (i + 6 < length && chars[i] == '_' && chars[i + 1] == 'x' && chars[i + 6] == '_' && Util.isHexa(chars[i + 2]) && Util.isHexa(chars[i + 3]) && Util.isHexa(chars[i + 4]) && Util.isHexa(chars[i + 5]))
				{
					// The builder is created at the first change and receives the unchanged prefix
					// chars[0..i-1] in one piece.
					if (encoded == null)
					{
						encoded = new System.Text.StringBuilder();
						encoded.Append(chars, 0, i);
					}
					encoded.Append(Util.encodeHexa(chars[i]));
				}
				else
				{
					char ch = chars[i];
					// Only ASCII letters count as letters. A first character must be a letter, '_'
					// or ':', and later ones may also be digits, '.' or '-'. For example "1a"
					// becomes "_x0031_a" and "a b" becomes "a_x0020_b".
					if (i == 0 ? (Util.isLetter(ch) || ch == '_' || ch == ':') : (Util.isLetterOrDigit(ch) || ch == '_' || ch == '.' || ch == '-' || ch == ':'))
					{
						if (encoded != null)
							encoded.Append(ch);
					}
					else
					{
						if (encoded == null)
						{
							encoded = new System.Text.StringBuilder();
							encoded.Append(chars, 0, i);
						}
						encoded.Append(Util.encodeHexa(ch));
					}
				}
			
			return (encoded != null)?encoded.ToString():name;
		}
		
		/// <summary> Decodes an XML name.</summary>
		public static System.String decodeName(System.String name)
		{
			// Without an underscore there can be no escape, so the name is returned as it is.
			if (name == null || name.Length == 0 || name.IndexOf((Char) '_') == - 1)
				return name;
			
			char[] chars = name.ToCharArray();
			System.Text.StringBuilder decoded = null;
			int length = chars.Length;
			for (int i = 0; i < length; i++)
				if (i + 6 < length && chars[i] == '_' && chars[i + 1] == 'x' && chars[i + 6] == '_' && Util.isHexa(chars[i + 2]) && Util.isHexa(chars[i + 3]) && Util.isHexa(chars[i + 4]) && Util.isHexa(chars[i + 5]))
				{
					if (decoded == null)
					{
						decoded = new System.Text.StringBuilder();
						decoded.Append(chars, 0, i);
					}
					// Adds the character given by the four hex digits. Then i += 6 plus the loop
					// step moves past the whole seven-character run, so "a_x0020_b" decodes to "a
					// b". Lower-case hex digits are not recognised and stay as text.
					decoded.Append(Util.decodeHexa(name, i));
					i += 6;
				}
				else if (decoded != null)
					decoded.Append(chars[i]);
			
			return decoded != null?decoded.ToString():name;
		}
		
		/// <summary> Encodes an external form of a string which may contain characters
		/// that require XML escaping.
		/// </summary>
		public static System.String encodeValue(System.String value)
		{
			if ((System.Object) value == null || value.Length == 0)
				return value;
			
			System.Text.StringBuilder encoded = null;
			int length = value.Length;
			for (int i = 0; i < length; i++)
			{
				char ch = value[i];
				// Escapes <, >, & and the double quote; the apostrophe and all other characters
				// are kept. The prefix before the first escaped character is copied in one
				// Substring call.
				if (ch == '<')
				{
					if (encoded == null)
					{
						encoded = new System.Text.StringBuilder();
						encoded.Append(value.Substring(0, (i) - (0)));
					}
					encoded.Append("&lt;");
				}
				else if (ch == '>')
				{
					if (encoded == null)
					{
						encoded = new System.Text.StringBuilder();
						encoded.Append(value.Substring(0, (i) - (0)));
					}
					encoded.Append("&gt;");
				}
				else if (ch == '&')
				{
					if (encoded == null)
					{
						encoded = new System.Text.StringBuilder();
						encoded.Append(value.Substring(0, (i) - (0)));
					}
					encoded.Append("&amp;");
				}
				else if (ch == '"')
				{
					if (encoded == null)
					{
						encoded = new System.Text.StringBuilder();
						encoded.Append(value.Substring(0, (i) - (0)));
					}
					encoded.Append("&quot;");
				}
				else if (encoded != null)
				{
					encoded.Append(ch);
				}
			}
			return encoded != null?encoded.ToString():value;
		}
		
		/// <summary> Decodes an external form of a string which may contain characters
		/// that require XML unescaping.
		/// </summary>
		public static System.String decodeValue(System.String value)
		{
			// There is nothing to do without an ampersand. Only &lt;, &gt;, &amp; and &quot; are
			// replaced; any other ampersand, &apos; included, is copied unchanged.
			if (value == null || value.IndexOf((Char) '&') == - 1)
				return value;
			
			System.Text.StringBuilder decoded = null;
			char[] chars = value.ToCharArray();
			int length = chars.Length;
			for (int i = 0; i < length; i++)
			{
				char ch = chars[i];
				if (ch == '&')
				{
					// A truncated entity at the end, such as a trailing "&l", compares unequal and
					// is copied as text.
					if (System.String.CompareOrdinal(value, i, "&lt;", 0, 4) == 0)
					{
						if (decoded == null)
						{
							decoded = new System.Text.StringBuilder();
							decoded.Append(chars, 0, i);
						}
						decoded.Append('<');
						// i += 3 plus the loop step skips the four characters of the entity. The
						// other branches skip five and six characters the same way.
						i += 3;
					}
					else if (System.String.CompareOrdinal(value, i, "&gt;", 0, 4) == 0)
					{
						if (decoded == null)
						{
							decoded = new System.Text.StringBuilder();
							decoded.Append(chars, 0, i);
						}
						decoded.Append('>');
						i += 3;
					}
					else if (System.String.CompareOrdinal(value, i, "&amp;", 0, 5) == 0)
					{
						if (decoded == null)
						{
							decoded = new System.Text.StringBuilder();
							decoded.Append(chars, 0, i);
						}
						decoded.Append('&');
						i += 4;
					}
					else if (System.String.CompareOrdinal(value, i, "&quot;", 0, 6) == 0)
					{
						if (decoded == null)
						{
							decoded = new System.Text.StringBuilder();
							decoded.Append(chars, 0, i);
						}
						decoded.Append('"');
						i += 5;
					}
					else if (decoded != null)
					{
						decoded.Append(ch);
					}
				}
				else if (decoded != null)
				{
					decoded.Append(ch);
				}
			}
			return decoded != null?decoded.ToString():value;
		}
		
		/// <summary> Encodes an external form of an attribute value which may contain characters
		/// that require XML escaping.
		/// </summary>
		public static System.String encodeAttributeValue(System.String attValue)
		{
			// The input is copied into chars starting at index 1, leaving slots 0 and len + 1 for
			// the surrounding quotes.
			int len = attValue.Length;
			char[] chars = new char[len + 2];
			attValue.CopyTo(0, chars, 1, len);

			int left = 0;
			int right = 0;
			int quot = 0;
			int apos = 0;
			// Counts '<' in left and '&' in right. The character '>' is never escaped here.
			for (int i = 0; i < len; i++)
			{
				if (chars[1 + i] == '<')
					left++;
				else if (chars[i + 1] == '&')
					right++;
				else if (chars[i + 1] == '"')
					quot++;
				else if (chars[i + 1] == '\'')
					apos++;
			}
			
			// Without < or &, and without both quote kinds, the value is wrapped in the quote it
			// lacks, with no escaping. So it's goes in double quotes and say "hi" goes in
			// apostrophes; with neither quote kind present, double quotes are used.
			if (left == 0 && right == 0 && (quot == 0 || apos == 0))
			{
				if (quot == 0)
				{
					chars[0] = '"';
					chars[len + 1] = '"';
				}
				else if (apos == 0)
				{
					chars[0] = '\'';
					chars[len + 1] = '\'';
				}
				return new System.String(chars);
			}
			
			char[] tmpChars;
			char[] tmpChars2;
			tmpChars = chars;
			// Each escape adds its length minus one: 3 for &lt;, 4 for &amp;, 5 for &quot;. For
			// a"b<c, len 5 with one quote and one '<' gives 5 + 2 + 3 + 5 = 15 characters, the
			// quoted text "a&quot;b&lt;c". Apostrophes are kept as they are inside the double
			// quotes.
			tmpChars2 = new char[len + 2 + left * 3 + right * 4 + quot * 5];
			chars = tmpChars2;
			chars[0] = '"';
			chars[chars.Length - 1] = '"';
			int j = 1;
			for (int i = 0; i < len; i++)
			{
				if (tmpChars[1 + i] == '<')
				{
					chars[j++] = '&';
					chars[j++] = 'l';
					chars[j++] = 't';
					chars[j++] = ';';
				}
				else if (tmpChars[i + 1] == '&')
				{
					chars[j++] = '&';
					chars[j++] = 'a';
					chars[j++] = 'm';
					chars[j++] = 'p';
					chars[j++] = ';';
				}
				else if (tmpChars[i + 1] == '"')
				{
					chars[j++] = '&';
					chars[j++] = 'q';
					chars[j++] = 'u';
					chars[j++] = 'o';
					chars[j++] = 't';
					chars[j++] = ';';
				}
				else
				{
					chars[j++] = tmpChars[i + 1];
				}
			}
			
			return new System.String(chars);
		}
		
		/// <summary> Unescape the string represented by the given character buffer
		/// and offset. The result is a single character, the value of which
		/// is returned by the method. If the characters are not a valid
		/// escape sequence, -1 is returned.
		/// 
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlagsAttribute(8)]
		public static int unEscape(char[] c, int deb, int fin)
		{
			// Tries the entities in turn and returns the matching code constant. None of the five
			// entity strings is a prefix of another, so at most one can match and the order does
			// not change the result.
			if (Util.matchEscape(c, deb, fin, lower))
			{
				int ret = 2;
				return ret;
			}
			if (Util.matchEscape(c, deb, fin, quote))
			{
				int ret = 3;
				return ret;
			}
			if (Util.matchEscape(c, deb, fin, ampersand))
			{
				int ret = 4;
				return ret;
			}
			if (Util.matchEscape(c, deb, fin, Util.apos))
			{
				int ret = 5;
				return ret;
			}
			if (Util.matchEscape(c, deb, fin, Util.greater))
			{
				int ret = 1;
				return ret;
			}
			
			return - 1;
		}
		
		[com.ms.vjsharp.cor.JavaFlagsAttribute(8)]
		public static bool matchEscape(char[] c, int deb, int fin, char[] escape)
		{
			// fin is exclusive. Fewer than escape.Length characters before fin means no match,
			// which also keeps the loop below inside the range.
			int diff = fin - deb;
			if (diff < escape.Length)
				return false;
			
			for (int i = 0; i < escape.Length; i++, deb++)
			{
				if (c[deb] != escape[i])
					return false;
			}
			
			return true;
		}
		
		private static char decodeHexa(System.String s, int i)
		{
			// Parses the four hex digits after "_x" at index i. isHexa has already limited them to
			// 0-9 and A-F.
			return (char) System.Convert.ToInt32(s.Substring(i + 2, (i + 6) - (i + 2)), 16);
		}
		
		private static bool isLetter(char c)
		{
			bool bool_1;
			if ((c < 'A' || c > 'Z') && (c < 'a' || c > 'z'))
				bool_1 = false;
			else
				bool_1 = true;
			return bool_1;
		}
		
		private static bool isLetterOrDigit(char c)
		{
			bool bool_1;
			if ((c < 'A' || c > 'Z') && (c < 'a' || c > 'z') && (c < '0' || c > '9'))
				bool_1 = false;
			else
				bool_1 = true;
			return bool_1;
		}
		
		private static bool isHexa(char c)
		{
			bool bool_1;
			// Upper-case only, matching the X4 format that encodeHexa writes.
			if ((c < '0' || c > '9') && (c < 'A' || c > 'F'))
				bool_1 = false;
			else
				bool_1 = true;
			return bool_1;
		}
		
		/// <summary> Encodes a character that is not allowed in an XML name as _xHHHH_, with the
		/// upper-case hexadecimal digits that decodeName reads back.
		/// </summary>
		public static System.String encodeHexa(char c)
		{
			return "_x" + ((int) c).ToString("X4") + "_";
		}
		
		/// <summary> Decodes the quoted attribute value held in c[deb] to c[deb + len - 1]: the
		/// quotes are dropped and the entities are replaced by their characters.
		/// </summary>
		public static System.String decodeAttributeValue(char[] c, int deb, int len)
		{
			// len counts both quotes, so the content decodes to at most len - 2 characters.
			// decodeEntities reads from deb + 1 up to, but not including, the closing quote.
			char[] decoded = new char[len - 2];
			int n = decodeEntities(c, deb + 1, deb + len - 1, decoded);
			return new System.String(decoded, 0, n);
		}
		
		/// <summary> Copies c[deb] to c[fin - 1] into dest with the five predefined entities and
		/// the character references (&amp;#nn; and &amp;#xhh;) replaced by their characters.
		/// An unknown entity is copied as it stands. Returns the number of characters written;
		/// dest must hold fin - deb characters.
		/// </summary>
		public static int decodeEntities(char[] c, int deb, int fin, char[] dest)
		{
			// Decoding only shrinks text, so n never passes i - deb and dest can be the size of
			// the input range.
			int n = 0;
			for (int i = deb; i < fin; i++)
			{
				char ch = c[i];
				if (ch == '&')
				{
					// Each case moves i onto the entity's closing ';' before the loop step; for
					// &gt;, i += 3 covers its four characters.
					switch (Util.unEscape(c, i, fin))
					{
						case GREA:
							ch = '>';
							i += 3;
							break;
						case LOWR:
							ch = '<';
							i += 3;
							break;
						case QUOT:
							ch = '"';
							i += 5;
							break;
						case AMPR:
							ch = '&';
							i += 4;
							break;
						case APOS:
							ch = '\'';
							i += 5;
							break;
						default:
							// For a character reference, the ';' must lie within the range and at
							// least two places after the '&'.
							int semi = System.Array.IndexOf(c, ';', i, fin - i);
							if (semi > i + 2 && c[i + 1] == '#')
							{
								bool hex = c[i + 2] == 'x';
								int code = 0;
								// For example "&#x41;" has semi at i + 5 and hex digits 4 and 1,
								// giving code 0x41. It becomes 'A', with i moved to the ';'. An
								// empty digit list leaves the text unchanged.
								bool valid = semi > i + (hex ? 3 : 2);
								for (int j = i + (hex ? 3 : 2); j < semi && valid; j++)
								{
									int digit = System.Uri.IsHexDigit(c[j]) ? System.Uri.FromHex(c[j]) : -1;
									// Decimal references reject digits above 9. Once the code so
									// far exceeds 0x10FFFF the loop stops, and the final test
									// keeps only codes that fit in one char.
									valid = digit != -1 && (hex || digit < 10) && code <= 0x10FFFF;
									code = code * (hex ? 16 : 10) + digit;
								}
								if (valid && code <= 0xFFFF)
								{
									ch = (char) code;
									i = semi;
								}
							}
							break;
					}
				}
				// Unmatched ampersands and every other character are copied as they are.
				dest[n++] = ch;
			}
			return n;
		}
		
		/// <summary> Encodes bytes in base64 (RFC 2045 alphabet, '=' padding, no line breaks).
		/// </summary>
		public static System.String base64(sbyte[] data)
		{
			// Four output characters per started group of three bytes, so 4, 5 or 6 bytes all give
			// 8 characters.
			char[] output = new char[((data.Length + 2) / 3) * 4];
			for (int i = 0, index = 0; i < data.Length; i += 3, index += 4)
			{
				bool quad = false;
				bool trip = false;
				// 0xFF & strips the sign extension of sbyte, so -1 adds 0xFF rather than a value
				// with all bits set.
				int val = (0xFF & data[i]);
				val <<= 8;
				if (i + 1 < data.Length)
				{
					val |= (0xFF & data[i + 1]);
					trip = true;
				}
				val <<= 8;
				if (i + 2 < data.Length)
				{
					val |= (0xFF & data[i + 2]);
					quad = true;
				}
				// Missing bytes turn the last one or two characters into '=', index 64. A single
				// byte 0x4D gives "TQ==".
				output[index + 3] = alphabet[(quad ? (val & 0x3F) : 64)];
				val >>= 6;
				output[index + 2] = alphabet[(trip ? (val & 0x3F) : 64)];
				val >>= 6;
				output[index + 1] = alphabet[val & 0x3F];
				val >>= 6;
				output[index] = alphabet[val & 0x3F];
			}
			return new System.String(output);
		}
		
		/// <summary> Decodes base64 text. Characters outside the alphabet, such as line breaks,
		/// and the '=' padding are skipped.
		/// </summary>
		public static sbyte[] base64(System.String data)
		{
			// Counts the base64 digits only and sizes the output from that count. Each full group
			// of four gives three bytes, a trailing three digits give 2 and two digits give 1, so
			// "TQ==" gives 1 byte; a lone trailing digit adds nothing.
			int tempLen = 0;
			for (int i = 0; i < data.Length; i++)
			{
				char c = data[i];
				if (c < 256 && codes[c] >= 0)
					tempLen++;
			}
			int len = (tempLen / 4) * 3;
			if ((tempLen % 4) == 3)
				len += 2;
			if ((tempLen % 4) == 2)
				len += 1;
			sbyte[] output = new sbyte[len];
			int shift = 0;
			int accum = 0;
			int index = 0;
			for (int i = 0; i < data.Length && index < len; i++)
			{
				char c = data[i];
				// Characters at 256 and above are skipped without indexing codes.
				int value = (c < 256) ? codes[c] : -1;
				if (value >= 0)
				{
					accum <<= 6;
					shift += 6;
					accum |= value;
					// Each 6-bit value is pushed into accum. Once 8 or more bits are waiting, the
					// top 8 of them form the next byte, and shift keeps the count of bits left
					// over.
					if (shift >= 8)
					{
						shift -= 8;
						output[index++] = (sbyte) ((accum >> shift) & 0xff);
					}
				}
			}
			return output;
		}
		
		/// <summary> Encodes bytes as hexadecimal text, two lower-case digits per byte.</summary>
		public static System.String hexa(sbyte[] data)
		{
			char[] output = new char[data.Length * 2];
			for (int i = 0; i < data.Length; i++)
			{
				// >> 4 on a negative sbyte sign-extends, and & 0xF then keeps only the high
				// nibble, so -1 gives "ff".
				output[2 * i] = hexchar[(data[i] >> 4) & 0xF];
				output[2 * i + 1] = hexchar[data[i] & 0xF];
			}
			return new System.String(output);
		}
		
		/// <summary> Decodes hexadecimal text, two digits of either case per byte.</summary>
		public static sbyte[] hexa(System.String data)
		{
			// An odd length, or any non-hex character below, throws NumberFormatException.
			if (data.Length % 2 != 0)
				throw new java.lang.NumberFormatException("odd length hexadecimal value " + data);
			sbyte[] output = new sbyte[data.Length / 2];
			for (int i = 0; i < output.Length; i++)
			{
				char high = data[2 * i];
				char low = data[2 * i + 1];
				if (!System.Uri.IsHexDigit(high) || !System.Uri.IsHexDigit(low))
					throw new java.lang.NumberFormatException("invalid hexadecimal value " + data);
				// Digits of either case are read. The cast keeps the low 8 bits, so "FF" and "ff"
				// both give -1.
				output[i] = (sbyte) ((System.Uri.FromHex(high) << 4) | System.Uri.FromHex(low));
			}
			return output;
		}
		
		public Util()
		{
		}
		
		static Util()
		{
			// The 65th character, '=', is the padding slot. Only the first 64 characters get a
			// value in codes, so '=' stays -1 and the decoder skips it.
			alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/=".ToCharArray();
			codes = new sbyte[256];
			for (int i = 0; i < 256; i++)
				codes[i] = -1;
			for (int i = 0; i < 64; i++)
				codes[alphabet[i]] = (sbyte) i;
		}
		
		/// <summary>
		/// renvoie un clone
		/// </summary>
		
		public virtual System.Object  MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			// Returns the shallow copy from base.MemberwiseClone; the result of the
			// ObjectImpl.clone call is not used.
			System.Object newobj = base.MemberwiseClone();
			return newobj;
		}
		/// <summary>
		/// renvoie une chaine qui represente l'objet
		/// </summary>
		
		public override System.String ToString()
		{
			// The text is whatever ObjectImpl.jloToString produces for this object.
			System.String str = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			return str;
		}
	}
}
