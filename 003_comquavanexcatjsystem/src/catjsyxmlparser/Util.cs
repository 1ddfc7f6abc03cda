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
		
		private static readonly char[] hexchar = new char[]{(System.Char) '0', (System.Char) '1', (System.Char) '2', (System.Char) '3', (System.Char) '4', (System.Char) '5', (System.Char) '6', (System.Char) '7', (System.Char) '8', (System.Char) '9', (System.Char) 'a', (System.Char) 'b', (System.Char) 'c', (System.Char) 'd', (System.Char) 'e', (System.Char) 'f'};
		
		private static char[] alphabet;
		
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
			for (int i = 0; i < length; i++)
				if (i + 6 < length && chars[i] == '_' && chars[i + 1] == 'x' && chars[i + 6] == '_' && Util.isHexa(chars[i + 2]) && Util.isHexa(chars[i + 3]) && Util.isHexa(chars[i + 4]) && Util.isHexa(chars[i + 5]))
				{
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
					if (i == 0 && (Util.isLetter(ch) || ch == '_') || Util.isLetterOrDigit(ch) || ch == '_' || ch == '.' || ch == '-' || ch == ':')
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
					if (System.String.CompareOrdinal(value, i, "&lt;", 0, 4) == 0)
					{
						if (decoded == null)
						{
							decoded = new System.Text.StringBuilder();
							decoded.Append(chars, 0, i);
						}
						decoded.Append('<');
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
			int len = attValue.Length;
			char[] chars = new char[len + 2];
			attValue.CopyTo(0, chars, 1, len);

			int left = 0;
			int right = 0;
			int quot = 0;
			int apos = 0;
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
			if ((c < '0' || c > '9') && (c < 'A' || c > 'F'))
				bool_1 = false;
			else
				bool_1 = true;
			return bool_1;
		}
		
		public Util()
		{
		}
		
		/// <summary>
		/// renvoie un clone
		/// </summary>
		
		public virtual System.Object  MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			System.Object newobj = base.MemberwiseClone();
			return newobj;
		}
		/// <summary>
		/// renvoie une chaine qui represente l'objet
		/// </summary>
		
		public override System.String ToString()
		{
			System.String str = com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			return str;
		}
	}
}
