/*
 * Defines the abstract contract for date formats (pattern, maximum length, formatting and parsing
 * of CATDate values) and a factory that builds a default format from a language name. The factory
 * looks the name up in a fixed table and falls back to the first row when nothing matches. For
 * input it wraps a non-lenient SimpleDateFormat built from the table's pattern. For output it asks
 * java.text.DateFormat for a short or long style for the row's locale.
 */
using System;
namespace com.quavanex.catjsystem
{
    public abstract class CATDateFormat
    {
        /// <summary>
        /// The three values accepted as iFormat by getDefaultDateFormat.
        /// </summary>
        public const int INPUT_FORMAT = 0;
        public const int SHORT_OUTPUT_FORMAT = 1;
        public const int LONG_OUTPUT_FORMAT = 2;
        public abstract int getMaxLength();
        public abstract String toPattern();
        public abstract String format(CATDate iDate);
        public abstract CATDate parse(String iDateString);
        /// <summary>
        /// Each row holds a language name matched by getLocaleIndex, a language code and a country
        /// code for java.util.Locale, and the input pattern; row 0 is the fallback for unknown
        /// names.
        /// </summary>
        private static string[][] _defaultFormats = new string[][] {
            new string[] { "English",             "en", "US", "MM/dd/yyyy" },
            new string[] { "French",              "fr", "FR", "dd/MM/yyyy" },
            new string[] { "German",              "de", "DE", "dd.MM.yyyy" },
            new string[] { "Italian",             "it", "IT", "dd/MM/yyyy" },
            new string[] { "Japanese",            "ja", "JP", "yyyy/MM/dd" },
            new string[] { "Korean",              "ko", "KR", "yyyy/MM/dd" },
            new string[] { "Simplified_Chinese",  "zh", "CN", "yyyy-MM-dd" },
            new string[] { "Traditional_Chinese", "zh", "TW", "yyyy/MM/dd" }
        };
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        [com.ms.vjsharp.cor.JavaFlags(4227077)]
        public virtual Object MemberwiseClone()
        {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }
        [com.ms.vjsharp.cor.JavaFlags(4227073)]
        public override String ToString()
        {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
        }

        [com.ms.vjsharp.cor.JavaFlags(4)]
        public CATDateFormat()
        {
        }

        /// <summary>
        /// Compares only the name column, ignoring case, so "french" gives 1; returns -1 when no
        /// row matches.
        /// </summary>
        private static int getLocaleIndex(String iLocale)
        {
            for (int i = 0; i < _defaultFormats.Length; i++)
            {
                if (com.ms.vjsharp.lang.StringImpl.equalsIgnoreCase(_defaultFormats[i][0], iLocale))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary> Return the default date format for the given locale</summary>
        public static CATDateFormat getDefaultDateFormat(String iLocale, int iFormat)
        {
            int index = getLocaleIndex(iLocale);
            if (index < 0)
            {
                index = 0;
            }
            CATDateFormat result = null;
            if (iFormat == INPUT_FORMAT)
            {
                java.text.DateFormat df = new java.text.SimpleDateFormat(_defaultFormats[index][3]);
                // Non-lenient parsing rejects out-of-range fields such as a month of 13 instead of
                // rolling them into the next year.
                df.setLenient(false);
                result = new CATSimpleDateFormat((java.text.SimpleDateFormat)df);
            }
            else
            {
                // Any value other than INPUT_FORMAT and SHORT_OUTPUT_FORMAT, including unknown
                // ones, selects the long style.
                int style = iFormat == SHORT_OUTPUT_FORMAT ? java.text.DateFormat.SHORT : java.text.DateFormat.LONG;
                java.util.Locale intLocale = new java.util.Locale(_defaultFormats[index][1], _defaultFormats[index][2]);
                java.text.DateFormat df = java.text.DateFormat.getDateInstance(style, intLocale);
                if (df is java.text.SimpleDateFormat)
                {
                    result = new CATSimpleDateFormat((java.text.SimpleDateFormat)df);
                }
                else
                {
                    // getDateInstance is not bound to return a SimpleDateFormat; when it does not,
                    // the table pattern is kept in a CATDateFormatImpl instead.
                    result = new CATDateFormatImpl(_defaultFormats[index][3]);
                }
            }
            return result;
        }
    }
}
