/*
 * Maps a locale list, such as a browser's language header value, to one row of a fixed language
 * table and returns that row's catalog folder or language code. Every lookup goes through
 * getLanguageIndex, which gives row 0 for null or unmatched input, so the two getters never index
 * outside the table.
 */
using System;
using xObject = com.ms.vjsharp.lang.ObjectImpl;
using xString = com.ms.vjsharp.lang.StringImpl;
using com.ms.vjsharp.cor;
namespace com.quavanex.catjsystem
{
	public class CATCodePageV5Map
	{
		/// <summary>
		/// One row per language: the message catalog folder, the language code and the code page
		/// that its catalog files are written in. Row 0, English, is the default.
		/// </summary>
		[JavaFlags(28)] public static readonly String[][] table = {
			new String[] {"English", "en", "Cp1252"},
			new String[] {"French", "fr", "Cp1252"},
			new String[] {"German", "de", "Cp1252"},
			new String[] {"Italian", "it", "Cp1252"},
			new String[] {"Japanese", "ja", "SJIS"},
			new String[] {"Korean", "ko", "Cp949"},
			new String[] {"Simplified_Chinese", "zh_CN", "Cp936"},
			new String[] {"Traditional_Chinese", "zh_TW", "Cp950"}
		};
		public static String getLanguage(String iLocale)
		{
			int langIdx = CATCodePageV5Map.getLanguageIndex(iLocale);
			// Column 0 is the folder name, so "fr-FR" gives row 1 and returns "French".
			return CATCodePageV5Map.table[langIdx][0];
		}
		public static String getLanguageCode(String iLanguage)
		{
			// The index search also matches folder names, so both "Japanese" and "ja" give row 4
			// and return "ja".
			int langIdx = CATCodePageV5Map.getLanguageIndex(iLanguage);
			return CATCodePageV5Map.table[langIdx][1];
		}
		[JavaFlags(12)] public static int getLanguageIndex(String iLocale)
		{
			if (iLocale == null)
				return 0;
			// Only the text before the first ';' is kept, so in "de;q=1,fr" the "fr" token is
			// never examined.
			if (xString.indexOf(iLocale,(int)';') >= 0)
				iLocale = xString.substring(iLocale,0,xString.indexOf(iLocale,(int)';'));
			java.util.StringTokenizer st = new java.util.StringTokenizer(iLocale,",");
			while (st.hasMoreTokens())
			{
				// Hyphens become underscores and case is ignored, so "zh-cn" becomes "ZH_CN" and
				// equals row 6's code.
				String lo = xString.replace(xString.toUpperCase(st.nextToken()),'-','_');
				for (int i = 0; i < CATCodePageV5Map.table.Length; i++)
				{
					if (xString.equals(lo,xString.toUpperCase(CATCodePageV5Map.table[i][0])))
						return i;
					if (xString.equals(lo,xString.toUpperCase(CATCodePageV5Map.table[i][1])))
						return i;
					// A code with a region suffix also matches: "FR_CA" starts with "FR_" and
					// returns row 1, while a bare "zh" matches no row and the search moves on.
					// Tokens are tried in order, and the first token with a match wins.
					if (xString.startsWith(lo,new System.Text.StringBuilder().Append(xString.toUpperCase(CATCodePageV5Map.table[i][1])).Append("_").ToString()))
						return i;
				}
			}
			return 0;
		}
		[JavaFlags(4227077)]
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual System.Object MemberwiseClone()
		{
			xObject.clone(this);
			return base.MemberwiseClone();
		}
		[JavaFlags(4227073)] public override System.String ToString()
		{
			return xObject.jloToString(this);
		}
	}
}
