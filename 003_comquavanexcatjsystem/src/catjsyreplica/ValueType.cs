/*
 * Converts values of several XSD data types between their text form and runtime objects, and
 * checks whether an object fits a type. Each nested subclass handles one type. Building one runs
 * the base constructor, which stores the instance in a static hashtable keyed by its XSD name,
 * where getValueTypeFromXsd later finds it. The static constructor must create that hashtable
 * before it builds the nine shared instances, and it then sets up one GMT calendar that all Date
 * conversions share. A bMulti flag chooses between a single value, held as one object, and a multi
 * value, held as an array.
 */
namespace com.quavanex.catjsystem.catjsyreplica {
    using System;
    using System.Runtime.InteropServices;
    using com.quavanex.catjsystem.catjsyxmlparser;
    using com.ms.vjsharp.cor;

    /// <summary>
    /// Base for every value type. Subclasses supply a name, an XSD type name and four conversions:
    /// single and array, in each direction. The static members keep the registry of instances by
    /// XSD name.
    /// </summary>
    [JavaInterfaces("1;com/quavanex/catjsystem/catjsyreplica/IValueType;")]
    [ComVisible(true)]
    public abstract class ValueType : IValueType {
        /// <summary>
        /// Integer values: a single value is a java.lang.Integer and a multi value is a primitive
        /// int[], and isValidObject checks for whichever form bMulti asks for.
        /// </summary>
        [ComVisible(true)]
        [com.ms.vjsharp.cor.JavaFlags(44)]
        public class ValueTypeInteger : ValueType {
            public override string getName() {
                return "Integer";
            }

            public override string getXsdType() {
                return "int";
            }

            public override bool isValidObject(bool bMulti, Object obj) {
                // A null object fails for both forms. Otherwise bMulti decides the required
                // runtime type, so a boxed Integer passed with bMulti true is rejected.
                if (obj == null) {
                    return false;
                }
                if (bMulti) {
                    return obj is int[];
                }
                return obj is java.lang.Integer;
            }

            public override Object getObjectFromString(String str) {
                // Parsing is done by the java.lang.Integer constructor, which throws
                // NumberFormatException for text that is not a decimal int, such as "12a" or
                // "3000000000".
                return new java.lang.Integer(str);
            }

            public override Object getObjectFromStrings(String[] str) {
                // The result has the same length as the input, so an empty input gives an empty
                // int[]. Any element that fails to parse throws, and no partial array is returned.
                int[] integers = new int[str.Length];
                for (int i = 0; i < str.Length; i++) {
                    integers[i] = java.lang.Integer.parseInt(str[i]);
                }
                return integers;
            }

            public override String getStringFromObject(Object obj) {
                // The cast throws if obj is not a java.lang.Integer, so callers are expected to
                // pass only objects that isValidObject accepts with bMulti false.
                return ((java.lang.Integer)obj).ToString();
            }

            public override String[] getStringsFromObject(Object obj) {
                // Expects the int[] form built by getObjectFromStrings and writes each element
                // back in decimal, so {7, -3} becomes {"7", "-3"}.
                int[] aValues = (int[])obj;
                String[] values = new String[aValues.Length];
                for (int i = 0; i < aValues.Length; i++) {
                    values[i] = java.lang.Integer.toString(aValues[i]);
                }
                return values;
            }
        } /* end of ValueTypeInteger */

        /// <summary>
        /// Double values: a single value is a java.lang.Double and a multi value is a double[].
        /// </summary>
        [ComVisible(true)]
        [com.ms.vjsharp.cor.JavaFlags(44)]
        public class ValueTypeDouble : ValueType {
            public override String getName() {
                return "Double";
            }

            public override String getXsdType() {
                return "double";
            }

            public override bool isValidObject(bool bMulti, Object obj) {
                if (obj == null) {
                    return false;
                }
                if (bMulti) {
                    return obj is double[];
                }
                return obj is java.lang.Double;
            }

            public override Object getObjectFromString(String str) {
                double dValue;
                // The three special words are matched exactly and case-sensitively before the
                // general parse. "Infinity", "-Infinity" and "NaN" map to the matching double
                // constants, and any other text goes to Double.valueOf.
                if (str.Equals("Infinity")) {
                    dValue = double.PositiveInfinity;
                }
                else if (str.Equals("-Infinity")) {
                    dValue = double.NegativeInfinity;
                }
                else if (str.Equals("NaN")) {
                    dValue = double.NaN;
                }
                else {
                    dValue = java.lang.Double.valueOf(str).doubleValue();
                }
                return new java.lang.Double(dValue);
            }

            public override Object getObjectFromStrings(String[] str) {
                double[] doubles = new double[str.Length];
                for (int i = 0; i < str.Length; i++) {
                    // This uses the same special-word handling as getObjectFromString, applied to
                    // each element. The continue skips the general parse once an element has
                    // matched.
                    if (str[i].Equals("Infinity")) {
                        doubles[i] = double.PositiveInfinity;
                        continue;
                    }
                    if (str[i].Equals("-Infinity")) {
                        doubles[i] = double.NegativeInfinity;
                        continue;
                    }
                    if (str[i].Equals("NaN")) {
                        doubles[i] = double.NaN;
                        continue;
                    }
                    doubles[i] = java.lang.Double.valueOf(str[i]).doubleValue();
                }
                return doubles;
            }

            public override String getStringFromObject(Object obj) {
                // Unlike the other numeric types there is no cast here, so any object is accepted
                // and its own ToString is used.
                return obj.ToString();
            }

            public override String[] getStringsFromObject(Object obj) {
                double[] aValues = (double[])obj;
                String[] values = new String[aValues.Length];
                for (int i = 0; i < aValues.Length; i++) {
                    // Double.toString writes infinities and NaN as "Infinity", "-Infinity" and
                    // "NaN", the same words getObjectFromStrings checks for, so such values
                    // round-trip.
                    values[i] = java.lang.Double.toString(aValues[i]);
                }
                return values;
            }
        } /* end of ValueTypeDouble */

        /// <summary>
        /// String values: the text is the value itself. Every conversion returns its input
        /// unchanged, and for arrays it returns the same array instance, which the caller then
        /// shares.
        /// </summary>
        [ComVisible(true)]
        [com.ms.vjsharp.cor.JavaFlags(44)]
        public class ValueTypeString : ValueType {
            public override String getName() {
                return "String";
            }

            public override String getXsdType() {
                return "string";
            }

            public override bool isValidObject(bool bMulti, Object obj) {
                if (obj == null) {
                    return false;
                }
                if (bMulti) {
                    return obj is String[];
                }
                return obj is String;
            }

            public override Object getObjectFromString(String str) {
                return str;
            }

            public override Object getObjectFromStrings(String[] str) {
                return str;
            }

            public override String getStringFromObject(Object obj) {
                return (String)obj;
            }

            public override String[] getStringsFromObject(Object obj) {
                return (String[])obj;
            }

            /// <summary>
            /// Checks a maximum length in chars. For a multi value every element must fit: with
            /// length 3, {"ab", "abc"} passes and {"ab", "abcd"} fails at the second element. An
            /// empty array passes, and a null element throws instead of returning false.
            /// </summary>
            public override bool isLengthConstraintVerified(bool bMulti, int length, Object obj) {
                if (bMulti) {
                    String[] strArr = (String[])obj;
                    foreach (String str in strArr) {
                        if (str.Length > length) {
                            return false;
                        }
                    }
                    return true;
                }
                String value = (String)obj;
                return (value.Length <= length);
            }
        } /* end of ValueTypeString */

        /// <summary>
        /// Date values: a single value is a java.util.Date and a multi value is a Date[]. The text
        /// is a date-time in the XSD dateTime style.
        /// </summary>
        [ComVisible(true)]
        [com.ms.vjsharp.cor.JavaFlags(44)]
        public class ValueTypeDate : ValueType {
            /// <summary>
            /// Parser for numeric offsets in convert2TimeZone. It is created on first use and then
            /// shared, and parsing locks on it so that two threads never use the one NumberFormat
            /// at once.
            /// </summary>
            private static java.text.NumberFormat numberFormat;

            public override String getName() {
                return "Date";
            }

            public override String getXsdType() {
                return "dateTime";
            }

            public override bool isValidObject(bool bMulti, Object obj) {
                if (obj == null) {
                    return false;
                }
                if (bMulti) {
                    return obj is java.util.Date[];
                }
                return obj is java.util.Date;
            }

            /// <summary>
            /// Three layouts are accepted. A 19-character value with no zone is read as GMT. A
            /// value ending in 'Z' may have a fraction, of which up to three digits are read. Any other value must
            /// end in a +hh:mm or -hh:mm offset. Each digit is its character code minus 48, so '7'
            /// gives 55 - 48 = 7.
            /// </summary>
            public override Object getObjectFromString(String sdate) {
                //for instance 2004-05-30T14:12:56
                if (sdate.Length == 19) {
                    // Digits are taken from fixed positions, so the layout must be exactly
                    // yyyy-MM-ddTHH:mm:ss, and the separator positions are skipped rather than
                    // read. For 2004-05-30T14:12:56 this gives 2004, 5, 30, 14, 12 and 56.
                    int year = ((sdate[0] - 48) * 1000) + ((sdate[1] - 48) * 100) + ((sdate[2] - 48) * 10) + (sdate[3] - 48);
                    int month = ((sdate[5] - 48) * 10) + (sdate[6] - 48);
                    int day = ((sdate[8] - 48) * 10) + (sdate[9] - 48);
                    int hour = ((sdate[11] - 48) * 10) + (sdate[12] - 48);
                    int minute = ((sdate[14] - 48) * 10) + (sdate[15] - 48);
                    int second = ((sdate[17] - 48) * 10) + (sdate[18] - 48);
                    lock (calendar) {
                        // Calendar months count from 0, so May, read as 5, is stored as 4. Because
                        // the calendar is not lenient, getTime throws for out-of-range fields such
                        // as month 13 or 2004-02-30 instead of rolling them over.
                        calendar.set(year, month - 1, day, hour, minute, second);
                        // The six-field set leaves the milliseconds from the previous use of the
                        // shared calendar in place. Clearing them here keeps a leftover fraction
                        // out of the result.
                        calendar.set(java.util.Calendar.MILLISECOND, 0);
                        return calendar.getTime();
                    }
                }
                // This branch reads up to three fraction digits after the '.' that may follow the
                // seconds, stopping at the 'Z'.
                if (sdate[sdate.Length - 1] == 'Z') {
                    //for instance 2003-06-30T01:10:10.540Z
                    int year2 = ((sdate[0] - 48) * 1000) + ((sdate[1] - 48) * 100) + ((sdate[2] - 48) * 10) + (sdate[3] - 48);
                    int month2 = ((sdate[5] - 48) * 10) + (sdate[6] - 48);
                    int day2 = ((sdate[8] - 48) * 10) + (sdate[9] - 48);
                    int hour2 = ((sdate[11] - 48) * 10) + (sdate[12] - 48);
                    int minute2 = ((sdate[14] - 48) * 10) + (sdate[15] - 48);
                    int second2 = ((sdate[17] - 48) * 10) + (sdate[18] - 48);
                    int millisec = 0;
                    // The loop starts after the '.' at index 19 with a weight of 100 and divides
                    // the weight by 10 for each digit. "10.540Z" gives 500 + 40 + 0 = 540 and
                    // "10.5Z" gives 500. With no fraction, as in 2003-06-30T01:10:10Z, the loop
                    // does not run and millisec stays 0.
                    for (int i = 20, m = 100; i < sdate.Length - 1 && m > 0; i++, m /= 10) {
                        millisec += (sdate[i] - 48) * m;
                    }
                    lock (calendar) {
                        calendar.set(year2, month2 - 1, day2, hour2, minute2, second2);
                        calendar.set(java.util.Calendar.MILLISECOND, millisec);
                        return calendar.getTime();
                    }
                }
                // A '+' is searched for first. Without one, the last '-' is taken, because the
                // date part already holds '-' at indexes 4 and 7. For 2004-05-30T14:12:56-05:00
                // this finds index 19.
                int indexPlusMinus = sdate.IndexOf('+'); //43='+'
                if (indexPlusMinus == -1) {
                    indexPlusMinus = sdate.LastIndexOf('-'); //45='-'
                }
                // The offset text is appended to "GMT", which gives a zone id such as "GMT-05:00"
                // or "GMT+02:00".
                String timezone = "GMT" + sdate.Substring(indexPlusMinus);
                java.util.TimeZone tz = java.util.TimeZone.getTimeZone(timezone);
                if (tz == null) {
                    tz = convert2TimeZone(sdate.Substring(indexPlusMinus));
                }
                // A new calendar is made for each call, in the offset's zone. It reads the fields
                // as local time there, so getTime returns the matching instant: 14:00 at +02:00 is
                // 12:00 GMT. Being local, it needs no lock and leaves the shared GMT calendar
                // alone.
                java.util.GregorianCalendar tzCalendar = new java.util.GregorianCalendar(tz);

                int year3 = ((sdate[0] - 48) * 1000) + ((sdate[1] - 48) * 100) + ((sdate[2] - 48) * 10) + (sdate[3] - 48);
                int month3 = ((sdate[5] - 48) * 10) + (sdate[6] - 48);
                int day3 = ((sdate[8] - 48) * 10) + (sdate[9] - 48);
                int hour3 = ((sdate[11] - 48) * 10) + (sdate[12] - 48);
                int minute3 = ((sdate[14] - 48) * 10) + (sdate[15] - 48);
                int second3 = ((sdate[17] - 48) * 10) + (sdate[18] - 48);
                int millisec2 = 0;
                // Milliseconds are read only when the sign sits past index 22, and a three-digit
                // fraction puts it at 23. For 2004-05-30T14:12:56.123+02:00 this reads 123. With
                // no fraction the sign is at 19 and the value stays 0.
                if (indexPlusMinus > 22) {
                    millisec2 = ((sdate[20] - 48) * 100) + ((sdate[21] - 48) * 10) + (sdate[22] - 48);
                }
                tzCalendar.set(year3, month3 - 1, day3, hour3, minute3, second3);
                tzCalendar.set(java.util.Calendar.MILLISECOND, millisec2);
                return tzCalendar.getTime();
            }

            public override Object getObjectFromStrings(String[] str) {
                java.util.Date[] dates = new java.util.Date[str.Length];
                for (int i = 0; i < dates.Length; i++) {
                    // Each element goes through getObjectFromString, so every element gets the
                    // same layout choice and the same calendar locking.
                    dates[i] = (java.util.Date)getObjectFromString(str[i]);
                }
                return dates;
            }

            public override String getStringFromObject(Object obj) {
                int year, month, day, hour, minute, second, millisec;
                // Only the field reads need the lock, because the text is then built from local
                // copies. The shared calendar is in GMT, so the text describes the instant in GMT
                // and ends in 'Z', which is the layout the 'Z' branch of getObjectFromString reads
                // back.
                lock (calendar) {
                    calendar.setTime((java.util.Date)obj);
                    year = calendar.get(java.util.Calendar.YEAR);
                    // MONTH counts from 0, so 1 is added to write the usual 01 to 12.
                    month = calendar.get(java.util.Calendar.MONTH) + 1;
                    day = calendar.get(java.util.Calendar.DATE);
                    hour = calendar.get(java.util.Calendar.HOUR_OF_DAY);
                    minute = calendar.get(java.util.Calendar.MINUTE);
                    second = calendar.get(java.util.Calendar.SECOND);
                    millisec = calendar.get(java.util.Calendar.MILLISECOND);
                }
                java.lang.StringBuffer buffer = new java.lang.StringBuffer(23); //2000-01-01T00:00:00.000Z

                // Each field is split into decimal digits, and each digit becomes its character by
                // adding 48. For 2004, the steps give '4', then '0' from 200, then '0' from 20,
                // and '2' from 20 / 10, and the four are appended from thousands down.
                int charr0 = year % 10 + 48;
                year /= 10;
                int charr1 = year % 10 + 48;
                year /= 10;
                int charr2 = year % 10 + 48;
                int charr3 = year / 10 + 48;
                buffer.append((char)charr3).append((char)charr2).append((char)charr1).append((char)charr0).append('-');
                // Two-digit fields come out zero-padded this way: month 5 gives 5 / 10 = 0 and 5 %
                // 10 = 5, so "05".
                int charr21 = month % 10 + 48;
                int charr31 = month / 10 + 48;
                buffer.append((char)charr31).append((char)charr21).append('-');
                int charr22 = day % 10 + 48;
                int charr32 = day / 10 + 48;
                buffer.append((char)charr32).append((char)charr22).append('T');
                int charr23 = hour % 10 + 48;
                int charr33 = hour / 10 + 48;
                buffer.append((char)charr33).append((char)charr23).append(':');
                int charr24 = minute % 10 + 48;
                int charr34 = minute / 10 + 48;
                buffer.append((char)charr34).append((char)charr24).append(':');
                int charr25 = second % 10 + 48;
                int charr35 = second / 10 + 48;
                buffer.append((char)charr35).append((char)charr25).append('.');
                // Milliseconds always take three places, so 7 ms is written as "007" and 540 ms as
                // "540", followed by the closing 'Z'.
                int millisecUnits = millisec % 10 + 48;
                millisec /= 10;
                int millisecTens = millisec % 10 + 48;
                int millisecHundreds = millisec / 10 + 48;
                buffer.append((char)millisecHundreds).append((char)millisecTens).append((char)millisecUnits).append('Z');
                return buffer.ToString();
            }

            public override String[] getStringsFromObject(Object obj) {
                // Expects the Date[] form and formats each element with getStringFromObject, so
                // the result keeps the same length and order.
                java.util.Date[] aDates = (java.util.Date[])obj;
                String[] strDates = new String[aDates.Length];
                for (int i = 0; i < aDates.Length; i++) {
                    strDates[i] = getStringFromObject(aDates[i]);
                }
                return strDates;
            }

            [com.ms.vjsharp.cor.JavaFlags(26)]
            private static java.util.TimeZone convert2TimeZone(String id) {
                // Turns an offset such as "+05:30", "+0530" or "+5" into a fixed-offset zone. It
                // returns null when the text does not start with a sign or has no number after the
                // sign. A leading '-' sets positiveTimeZone, which later negates the offset, so
                // "-05:00" yields minus five hours.
                char charAt = id[0];
                bool positiveTimeZone = false;
                if (charAt == '-') {
                    positiveTimeZone = true;
                }
                else if (charAt != '+') {
                    return null;
                }
                if (numberFormat == null) {
                    numberFormat = java.text.NumberFormat.getInstance();
                    numberFormat.setParseIntegerOnly(true);
                }
                // Parsing starts at index 1, just past the sign. ParsePosition advances past each
                // number read, and parse returns null when there are no digits at the position.
                java.text.ParsePosition pos = new java.text.ParsePosition(1);
                int num = 0;
                lock (numberFormat)
                {
                    // start_pos keeps where the first number began, so the number of digits it
                    // used can be measured below.
                    int start_pos = pos.getIndex();
                    java.lang.Number n = numberFormat.parse(id, pos);
                    if (n == null) {
                        return null;
                    }
                    num = n.intValue();
                    // A ':' after the first number means hours and minutes. "+05:30" reads 5,
                    // turns it into 300 minutes, skips the colon and adds 30, giving 330.
                    if (pos.getIndex() < id.Length && id[pos.getIndex()] == ':') {
                        num *= 60;
                        pos.setIndex(pos.getIndex() + 1);
                        n = numberFormat.parse(id, pos);
                        if (n == null) {
                            return null;
                        }
                        num += n.intValue();
                    }
                    else if (num < 30 && pos.getIndex() - start_pos <= 2) {
                        num *= 60;
                    }
                    else {
                        // Otherwise the number is read as hhmm. "+0530" parses as 530, which gives
                        // 30 + 5 * 60 = 330 minutes.
                        num = num % 100 + num / 100 * 60;
                    }
                    if (positiveTimeZone) {
                        num = -num;
                    }
                }
                // The minute count is turned into milliseconds for SimpleTimeZone, so 330 minutes
                // give 19,800,000.
                return new java.util.SimpleTimeZone(num * 60000, "Custom");
            }
        } /* end of ValueTypeDate */

        /// <summary>
        /// Boolean values: a single value is a java.lang.Boolean and a multi value is a bool[].
        /// </summary>
        [ComVisible(true)]
        [com.ms.vjsharp.cor.JavaFlags(44)]
        public class ValueTypeBoolean : ValueType {
            public override String getName() {
                return "Boolean";
            }

            public override String getXsdType() {
                return "boolean";
            }

            public override bool isValidObject(bool bMulti, Object obj) {
                if (obj == null) {
                    return false;
                }
                if (bMulti) {
                    return obj is bool[];
                }
                return obj is java.lang.Boolean;
            }

            public override Object getObjectFromString(String str) {
                // Only "true", in any letter case, gives TRUE. Null, "1", "yes" and all other text
                // give FALSE, so bad input never throws here.
                return (str != null && string.Equals(str, "true", StringComparison.OrdinalIgnoreCase)) ? ((java.lang.Boolean)java.lang.Boolean.TRUE) : ((java.lang.Boolean)java.lang.Boolean.FALSE);
            }

            public override Object getObjectFromStrings(String[] str) {
                bool[] booleans = new bool[str.Length];
                for (int i = 0; i < str.Length; i++) {
                    // For each element, lowercasing before the compare makes "TRUE" and "True"
                    // count as true, and null or any other text gives false.
                    booleans[i] = (str[i] != null && str[i].ToLower().Equals("true"));
                }
                return booleans;
            }

            public override String getStringFromObject(Object obj) {
                java.lang.Boolean value = (java.lang.Boolean)obj;
                return value.ToString();
            }

            public override String[] getStringsFromObject(Object obj) {
                bool[] aValues = (bool[])obj;
                String[] values = new String[aValues.Length];
                for (int i = 0; i < aValues.Length; i++) {
                    // Writes the lowercase words, which getObjectFromStrings reads back to the
                    // same values.
                    values[i] = (aValues[i]) ? "true" : "false";
                }
                return values;
            }
        } /* end of ValueTypeBoolean */

        [ComVisible(true)]
        [com.ms.vjsharp.cor.JavaFlags(44)]
        public class ValueTypeBinary : ValueType {
            public override String getName() {
                return "Binary";
            }

            public override String getXsdType() {
                return "base64Binary";
            }

            public override bool isValidObject(bool bMulti, Object obj) {
                if (obj == null) {
                    return false;
                }
                if (bMulti) {
                    // A multi value may be a real sbyte[][] or a plain Object[] of byte arrays,
                    // which is the form getObjectFromStrings produces. The second form passes only
                    // when every element is an sbyte[], so a null element fails, while an empty
                    // array passes.
                    if (obj is sbyte[][]) {
                        return true;
                    }
                    java.lang.Class objClass = com.ms.vjsharp.lang.ObjectImpl.getClass(obj);
                    if (objClass.isArray()) {
                        Object[] objs = (Object[])obj;
                        foreach (Object o in objs) {
                            if (!(o is sbyte[])) return false;
                        }
                        return true;
                    }
                    return false;
                }
                return obj is sbyte[];
            }

            public override Object getObjectFromString(String str) {
                return com.quavanex.catjsystem.catjsyxmlparser.Util.base64(str);
            }

            public override Object getObjectFromStrings(String[] str) {
                // The result is an Object[] rather than an sbyte[][], which is why isValidObject
                // also accepts object arrays of byte arrays.
                Object[] objs = new Object[str.Length];
                for (int i = 0; i < objs.Length; i++) {
                    objs[i] = getObjectFromString(str[i]);
                }
                return objs;
            }

            public override String getStringFromObject(Object obj) {
                return com.quavanex.catjsystem.catjsyxmlparser.Util.base64((sbyte[])obj);
            }

            public override String[] getStringsFromObject(Object obj) {
                Object[] aValues = (Object[])obj;
                String[] values = new String[aValues.Length];
                for (int i = 0; i < aValues.Length; i++) {
                    values[i] = getStringFromObject(aValues[i]);
                }
                return values;
            }

            /// <summary>
            /// The limit counts bytes of the decoded data, not base64 characters. For a multi value
            /// every element must fit, so with length 4 a 5-byte element fails the whole value.
            /// </summary>
            public override bool isLengthConstraintVerified(bool bMulti, int length, Object obj) {
                if (bMulti) {
                    Object[] objs = (Object[])obj;
                    foreach (sbyte[] value in objs) {
                        if (value.Length > length) {
                            return false;
                        }
                    }
                    return true;
                }
                sbyte[] value2 = (sbyte[])obj;
                return (value2.Length <= length);
            }
        } /* end of ValueTypeBinary */

        /// <summary>
        /// Short values: a single value is a java.lang.Short and a multi value is a short[].
        /// </summary>
        [ComVisible(true)]
        [com.ms.vjsharp.cor.JavaFlags(44)]
        public class ValueTypeShort : ValueType {
            public override String getName() {
                return "Short";
            }

            public override String getXsdType() {
                return "short";
            }

            public override bool isValidObject(bool bMulti, Object obj) {
                if (obj == null) {
                    return false;
                }
                if (bMulti) {
                    return obj is short[];
                }
                return obj is java.lang.Short;
            }

            public override Object getObjectFromString(String str) {
                // Text outside -32768 to 32767, such as "40000", makes the Short constructor throw
                // NumberFormatException.
                return new java.lang.Short(str);
            }

            public override Object getObjectFromStrings(String[] str) {
                short[] shorts = new short[str.Length];
                for (int i = 0; i < str.Length; i++) {
                    shorts[i] = java.lang.Short.parseShort(str[i]);
                }
                return shorts;
            }

            public override String getStringFromObject(Object obj) {
                return ((java.lang.Short)obj).ToString();
            }

            public override String[] getStringsFromObject(Object obj) {
                short[] aValues = (short[])obj;
                String[] values = new String[aValues.Length];
                for (int i = 0; i < aValues.Length; i++) {
                    values[i] = java.lang.Short.toString(aValues[i]);
                }
                return values;
            }
        } /* end of ValueTypeShort */

        /// <summary>
        /// Long values: a single value is a java.lang.Long and a multi value is a long[]. The
        /// conversions follow the Integer type's pattern with a 64-bit range.
        /// </summary>
        [ComVisible(true)]
        [com.ms.vjsharp.cor.JavaFlags(44)]
        public class ValueTypeLong : ValueType {
            public override String getName() {
                return "Long";
            }

            public override String getXsdType() {
                return "long";
            }

            public override bool isValidObject(bool bMulti, Object obj) {
                if (obj == null) {
                    return false;
                }
                if (bMulti) {
                    return obj is long[];
                }
                return obj is java.lang.Long;
            }

            public override Object getObjectFromString(String str) {
                return new java.lang.Long(str);
            }

            public override Object getObjectFromStrings(String[] str) {
                long[] longs = new long[str.Length];
                for (int i = 0; i < str.Length; i++) {
                    longs[i] = java.lang.Long.parseLong(str[i]);
                }
                return longs;
            }

            public override String getStringFromObject(Object obj) {
                return ((java.lang.Long)obj).ToString();
            }

            public override String[] getStringsFromObject(Object obj) {
                long[] aValues = (long[])obj;
                String[] values = new String[aValues.Length];
                for (int i = 0; i < aValues.Length; i++) {
                    values[i] = java.lang.Long.toString(aValues[i]);
                }
                return values;
            }
        } /* end of ValueTypeLong */

        /// <summary>
        /// Each of these is the registered instance for its XSD name, so getValueTypeFromXsd("int")
        /// returns the same object as Integer.
        /// </summary>
        public static readonly ValueType Integer;

        public static readonly ValueType Double;

        public static readonly ValueType String;

        public static readonly ValueType Date;

        public static readonly ValueType Boolean;

        public static readonly ValueType Binary;

        public static readonly ValueType Short;

        public static readonly ValueType Long;

        public static readonly ValueType Float;

        /// <summary>
        /// Registry from XSD type name to instance, filled by the base constructor. Names are
        /// unique keys, so registering a name twice throws.
        /// </summary>
        static java.util.Hashtable hashRegisteredValueTypes;

        static java.util.GregorianCalendar calendar;

        /// <summary>
        /// Float values: a single value is a java.lang.Float and a multi value is a float[]. It is
        /// declared after the static fields, but the static constructor builds and registers it
        /// with the others.
        /// </summary>
        [ComVisible(true)]
        [com.ms.vjsharp.cor.JavaFlags(44)]
        public class ValueTypeFloat : ValueType {
            public override String getName() {
                return "Float";
            }

            public override String getXsdType() {
                return "float";
            }

            public override bool isValidObject(bool bMulti, Object obj) {
                if (obj == null) {
                    return false;
                }
                if (bMulti) {
                    return obj is float[];
                }
                return obj is java.lang.Float;
            }

            public override Object getObjectFromString(String str) {
                return new java.lang.Float(str);
            }

            public override Object getObjectFromStrings(String[] str) {
                float[] floats = new float[str.Length];
                for (int i = 0; i < str.Length; i++) {
                    floats[i] = java.lang.Float.valueOf(str[i]).floatValue();
                }
                return floats;
            }

            public override String getStringFromObject(Object obj) {
                return ((java.lang.Float)obj).ToString();
            }

            public override String[] getStringsFromObject(Object obj) {
                float[] aValues = (float[])obj;
                String[] values = new String[aValues.Length];
                for (int i = 0; i < aValues.Length; i++) {
                    values[i] = java.lang.Float.toString(aValues[i]);
                }
                return values;
            }
        } /* end of ValueTypeFloat */

        [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        [com.ms.vjsharp.cor.JavaFlags(4227077)]
        public virtual Object MemberwiseClone() {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

        [com.ms.vjsharp.cor.JavaFlags(4227073)]
        public override String ToString() {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
        }

        /// <summary>
        /// The parameterless constructor, which every nested type here uses, registers the new
        /// instance.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public ValueType()
            : this(true) {
        }

        [com.ms.vjsharp.cor.JavaFlags(4)]
        public ValueType(bool bDoRegister) {
            // Registration calls the virtual getXsdType while the base constructor runs, before
            // any subclass field initializer, so an override must not depend on instance fields;
            // each override here returns a constant. A null or empty name throws, and so does a
            // name already registered, so a second registering instance of a built-in type fails.
            if (bDoRegister) {
                String xsdtype = getXsdType();
                if (xsdtype == null || xsdtype.Length == 0) {
                    throw new java.lang.RuntimeException("ValueType error: " + xsdtype + " is invalid");
                }
                if (getValueTypeFromXsd(xsdtype) != null) {
                    throw new java.lang.RuntimeException("ValueType error: " + xsdtype + " already registered");
                }
                hashRegisteredValueTypes.put(xsdtype, this);
            }
        }

        /// <summary>
        /// The single methods use the single form and the multi methods use the array form.
        /// Implementations cast without checking, so an object should pass isValidObject with the
        /// matching bMulti first.
        /// </summary>
        public abstract String getName();
        public abstract bool isValidObject(bool bMulti, Object obj);
        /// <summary>
        /// Default for types with no length rule: every value passes. Of the types here, only
        /// String and Binary override it.
        /// </summary>
        public virtual bool isLengthConstraintVerified(bool bMulti, int length, Object obj) {
            return true;
        }
        public abstract String getXsdType();
        public abstract Object getObjectFromString(String str);
        public abstract Object getObjectFromStrings(String[] str);
        public abstract String getStringFromObject(Object obj);
        public abstract String[] getStringsFromObject(Object obj);

        [com.ms.vjsharp.cor.JavaFlags(12)]
        public static ValueType getValueTypeFromXsd(String xsd) {
            return (ValueType)hashRegisteredValueTypes.get(xsd);
        }

        [com.ms.vjsharp.cor.JavaFlags(12)]
        public static java.util.Enumeration getValueTypes() {
            return hashRegisteredValueTypes.keys();
        }

        static ValueType() {
            // The registry must exist before the first instance is built, because each constructor
            // stores itself in it.
            hashRegisteredValueTypes = new java.util.Hashtable();
            Integer = new ValueTypeInteger();
            Double = new ValueTypeDouble();
            String = new ValueTypeString();
            Date = new ValueTypeDate();
            Boolean = new ValueTypeBoolean();
            Binary = new ValueTypeBinary();
            Short = new ValueTypeShort();
            Long = new ValueTypeLong();
            Float = new ValueTypeFloat();
            // This single GMT calendar is shared by all Date conversions and by every thread. Each
            // use locks it, so calls that overlap do not mix each other's fields.
            calendar = new java.util.GregorianCalendar(java.util.TimeZone.getTimeZone("GMT"));
            // Non-lenient, so impossible fields make getTime throw. Setting the Gregorian change
            // to the earliest possible date makes the calendar apply Gregorian rules to every
            // year, with no switch to Julian dates.
            calendar.setLenient(false);
            calendar.setGregorianChange(new java.util.Date(long.MinValue));
        }
    } /* end of ValueType */
}
