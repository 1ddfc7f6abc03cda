// Stand-in for the Visual J# runtime (vjslib), which no registry serves: only the members that 003 calls, with Java behaviour.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using java.util;
using Calendar = java.util.Calendar;
using GregorianCalendar = java.util.GregorianCalendar;

namespace java.text
{
    public class ParseException : java.lang.Exception
    {
        internal ParseException(string msg) : base(msg) { }
    }

    public class ParsePosition
    {
        int index;
        internal int errorIndex = -1;
        public ParsePosition(int index) { this.index = index; }
        public int getIndex() { return index; }
        public void setIndex(int i) { index = i; }
    }

    public abstract class DateFormat
    {
        public const int LONG = 1, SHORT = 3;
        internal Calendar cal = new GregorianCalendar(java.util.TimeZone.Default());
        internal DateFormat() { }
        public static DateFormat getInstance()
        {
            var l = Locale.getDefault();
            return new SimpleDateFormat(DatePattern(SHORT, l) + " " + TimePattern(l), l);
        }
        public static DateFormat getDateInstance(int style, Locale l) { return new SimpleDateFormat(DatePattern(style, l), l); }
        static bool IsUS(Locale l) { return l.getLanguage() == "en" && (l.getCountry() == "US" || l.getCountry() == ""); }
        internal static string DatePattern(int style, Locale l)
        {
            if (IsUS(l)) return style == SHORT ? "M/d/yy" : "MMMM d, yyyy";
            // Locales other than US English take their patterns from .NET culture data converted
            // by FromNet, so they can differ from the patterns Java uses for the same locale.
            var f = l.Culture().DateTimeFormat;
            string p = FromNet(style == SHORT ? f.ShortDatePattern : f.LongDatePattern, f);
            return style == SHORT && p.IndexOf("yyyy", StringComparison.Ordinal) >= 0 && p.IndexOf("yyyyy", StringComparison.Ordinal) < 0 ? p.Replace("yyyy", "yy") : p;
        }
        static string TimePattern(Locale l)
        {
            if (IsUS(l)) return "h:mm a";
            var f = l.Culture().DateTimeFormat;
            return FromNet(f.ShortTimePattern, f);
        }
        static string FromNet(string p, DateTimeFormatInfo f)
        {
            var sb = new StringBuilder();
            Action<string> lit = t => { foreach (char ch in t) sb.Append(ch == '\'' ? "''" : char.IsLetter(ch) ? "'" + ch + "'" : ch.ToString()); };
            for (int i = 0; i < p.Length;)
            {
                char c = p[i]; int n = 1;
                while (i + n < p.Length && p[i + n] == c) n++;
                if (c == '\'' || c == '"')
                {
                    int e = p.IndexOf(c, i + 1); if (e < 0) e = p.Length;
                    lit(p.Substring(i + 1, e - i - 1)); i = e + 1; continue;
                }
                if (c == '\\' && i + 1 < p.Length) { lit(p[i + 1].ToString()); i += 2; continue; }
                switch (c)
                {
                    case 'd': sb.Append(n <= 2 ? new string('d', n) : n == 3 ? "EEE" : "EEEE"); break;
                    case 'M': case 'y': case 'H': case 'h': case 'm': case 's': sb.Append(c, n); break;
                    case 'f': case 'F': sb.Append('S', Math.Min(n, 3)); break;
                    case 't': sb.Append('a'); break;
                    case 'g': sb.Append('G'); break;
                    case 'z': case 'K': sb.Append('z'); break;
                    case '/': lit(f.DateSeparator); break;
                    case ':': lit(f.TimeSeparator); break;
                    default: lit(new string(c, n)); break;
                }
                i += n;
            }
            return sb.ToString();
        }
        public string format(Date d) { return Format(d); }
        public string format(object o)
        {
            if (o is Date) return Format((Date)o);
            if (o is java.lang.Number) return Format(new Date((long)((java.lang.Number)o).doubleValue()));
            throw new java.lang.IllegalArgumentException("Cannot format given Object as a Date");
        }
        public Date parse(string s)
        {
            var pos = new ParsePosition(0);
            Date d = Parse(s, pos);
            // The exception holds only this message, while Java's DateFormat.parse also passes the
            // failing position as the exception's error offset.
            if (d == null) throw new ParseException("Unparseable date: \"" + s + "\"");
            return d;
        }
        internal abstract string Format(Date d);
        internal abstract Date Parse(string s, ParsePosition pos);
        public void setLenient(bool b) { cal.setLenient(b); }
        public void setTimeZone(java.util.TimeZone z) { cal.zone = z; }
    }

    public class SimpleDateFormat : DateFormat
    {
        struct Tok { public char c; public int n; public string lit; }
        readonly string pattern;
        readonly List<Tok> toks;
        readonly DateTimeFormatInfo dtf;
        readonly string[] ampm;
        static readonly int startYear = DateTime.Now.Year - 80;
        public SimpleDateFormat(string pattern) : this(pattern, Locale.getDefault()) { }
        public SimpleDateFormat(string pattern, Locale l)
        {
            if (pattern == null || l == null) throw new java.lang.NullPointerException();
            this.pattern = pattern;
            dtf = l.Culture().DateTimeFormat;
            ampm = new[] { dtf.AMDesignator.Length > 0 ? dtf.AMDesignator : "AM", dtf.PMDesignator.Length > 0 ? dtf.PMDesignator : "PM" };
            toks = Compile(pattern);
        }
        public string toPattern() { return pattern; }
        static List<Tok> Compile(string p)
        {
            var r = new List<Tok>(); var lit = new StringBuilder();
            Action flush = () => { if (lit.Length > 0) { r.Add(new Tok { lit = lit.ToString() }); lit.Length = 0; } };
            for (int i = 0; i < p.Length;)
            {
                char c = p[i];
                if (c == '\'')
                {
                    if (i + 1 < p.Length && p[i + 1] == '\'') { lit.Append('\''); i += 2; continue; }
                    int j = i + 1;
                    while (j < p.Length)
                    {
                        if (p[j] == '\'') { if (j + 1 < p.Length && p[j + 1] == '\'') { lit.Append('\''); j += 2; continue; } break; }
                        lit.Append(p[j++]);
                    }
                    if (j >= p.Length) throw new java.lang.IllegalArgumentException("Unterminated quote");
                    i = j + 1; continue;
                }
                if (c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z')
                {
                    // Pattern letters F, w and W are rejected here, unlike Java, which accepts
                    // them.
                    if ("GyMdkHmsSEDahKzZ".IndexOf(c) < 0) throw new java.lang.IllegalArgumentException("Illegal pattern character '" + c + "'");
                    int n = 1; while (i + n < p.Length && p[i + n] == c) n++;
                    flush(); r.Add(new Tok { c = c, n = n }); i += n; continue;
                }
                lit.Append(c); i++;
            }
            flush();
            return r;
        }
        static string Pad(int v, int n) { return v.ToString(CultureInfo.InvariantCulture).PadLeft(n, '0'); }
        internal override string Format(Date d)
        {
            cal.Millis = d.getTime();
            var sb = new StringBuilder();
            foreach (var t in toks)
            {
                if (t.lit != null) { sb.Append(t.lit); continue; }
                int n = t.n;
                switch (t.c)
                {
                    // The era is printed as AD even for years before 1, where Java prints BC.
                    case 'G': sb.Append("AD"); break;
                    case 'y': { int y = cal.get(Calendar.YEAR); sb.Append(n == 2 ? Pad(y % 100, 2) : Pad(y, n)); break; }
                    case 'M': { int m = cal.get(Calendar.MONTH); sb.Append(n >= 4 ? dtf.MonthNames[m] : n == 3 ? dtf.AbbreviatedMonthNames[m] : Pad(m + 1, n)); break; }
                    case 'd': sb.Append(Pad(cal.get(Calendar.DATE), n)); break;
                    case 'H': sb.Append(Pad(cal.get(Calendar.HOUR_OF_DAY), n)); break;
                    case 'k': { int h = cal.get(Calendar.HOUR_OF_DAY); sb.Append(Pad(h == 0 ? 24 : h, n)); break; }
                    case 'K': sb.Append(Pad(cal.get(Calendar.HOUR_OF_DAY) % 12, n)); break;
                    case 'h': { int h = cal.get(Calendar.HOUR_OF_DAY) % 12; sb.Append(Pad(h == 0 ? 12 : h, n)); break; }
                    case 'm': sb.Append(Pad(cal.get(Calendar.MINUTE), n)); break;
                    case 's': sb.Append(Pad(cal.get(Calendar.SECOND), n)); break;
                    case 'S': sb.Append(Pad(cal.get(Calendar.MILLISECOND), n)); break;
                    case 'D': sb.Append(Pad(cal.get(6), n)); break;
                    case 'E': { int w = cal.get(7) - 1; sb.Append(n >= 4 ? dtf.DayNames[w] : dtf.AbbreviatedDayNames[w]); break; }
                    case 'a': sb.Append(ampm[cal.get(Calendar.HOUR_OF_DAY) / 12]); break;
                    // For zones other than UTC and GMT this prints an offset such as GMT-08:00,
                    // where Java prints a short zone name such as PST, and Date.toString shows the
                    // same difference.
                    case 'z': sb.Append(cal.zone.Name(d.getTime())); break;
                    case 'Z':
                        {
                            int off = cal.get(15) / 60000;
                            sb.Append(off < 0 ? '-' : '+').Append(Pad(Math.Abs(off) / 60, 2)).Append(Pad(Math.Abs(off) % 60, 2)); break;
                        }
                }
            }
            return sb.ToString();
        }
        static readonly Dictionary<string, int> zoneAbbr = new Dictionary<string, int> {
            { "UTC", 0 }, { "GMT", 0 }, { "UT", 0 }, { "EST", -5 }, { "EDT", -4 }, { "CST", -6 }, { "CDT", -5 }, { "MST", -7 }, { "MDT", -6 },
            { "PST", -8 }, { "PDT", -7 }, { "CET", 1 }, { "CEST", 2 }, { "MET", 1 }, { "MEST", 2 }, { "BST", 1 }, { "JST", 9 } };
        static bool IsNum(Tok t) { return t.lit == null && ("ydHkKhmsSD".IndexOf(t.c) >= 0 || t.c == 'M' && t.n <= 2); }
        int Match(string s, int pos, string[] names)
        {
            int best = -1, len = 0;
            for (int i = 0; i < names.Length; i++)
                if (names[i].Length > len && string.Compare(s, pos, names[i], 0, names[i].Length, true, CultureInfo.InvariantCulture) == 0 && pos + names[i].Length <= s.Length)
                { best = i; len = names[i].Length; }
            return best;
        }
        internal override Date Parse(string s, ParsePosition pp)
        {
            int pos = pp.getIndex();
            int year = 1970, month = 0, day = 1, hour = 0, min = 0, sec = 0, ms = 0, ap = -1, h12 = -1;
            int? zoff = null;
            for (int ti = 0; ti < toks.Count; ti++)
            {
                var t = toks[ti];
                if (t.lit != null)
                {
                    foreach (char c in t.lit)
                    {
                        if (pos < s.Length && s[pos] == c) pos++;
                        else if (char.IsWhiteSpace(c)) continue;
                        else { pp.errorIndex = pos; return null; }
                    }
                    continue;
                }
                while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
                int start = pos, v = 0;
                if (IsNum(t))
                {
                    int max = ti + 1 < toks.Count && IsNum(toks[ti + 1]) ? t.n : int.MaxValue;
                    bool neg = t.c == 'y' && pos < s.Length && s[pos] == '-';
                    if (neg) pos++;
                    int ds = pos;
                    while (pos < s.Length && pos - ds < max && s[pos] >= '0' && s[pos] <= '9' && v < 100000000) v = v * 10 + (s[pos++] - '0');
                    if (pos == ds) { pp.errorIndex = start; return null; }
                    if (neg) v = -v;
                }
                switch (t.c)
                {
                    case 'y':
                        year = v;
                        if (t.n <= 2 && pos - start == 2) { year = startYear / 100 * 100 + v; if (year < startYear) year += 100; }
                        break;
                    case 'M':
                        if (t.n <= 2) { month = v - 1; break; }
                        {
                            int m = Match(s, pos, dtf.MonthNames);
                            int a = Match(s, pos, dtf.AbbreviatedMonthNames);
                            if (m < 0 && a < 0) { pp.errorIndex = pos; return null; }
                            if (m >= 0 && (a < 0 || dtf.MonthNames[m].Length >= dtf.AbbreviatedMonthNames[a].Length)) { month = m; pos += dtf.MonthNames[m].Length; }
                            else { month = a; pos += dtf.AbbreviatedMonthNames[a].Length; }
                        }
                        break;
                    case 'E':
                        {
                            int m = Match(s, pos, dtf.DayNames), a = Match(s, pos, dtf.AbbreviatedDayNames);
                            if (m < 0 && a < 0) { pp.errorIndex = pos; return null; }
                            pos += m >= 0 ? dtf.DayNames[m].Length : dtf.AbbreviatedDayNames[a].Length;
                        }
                        break;
                    case 'a':
                        ap = Match(s, pos, ampm);
                        if (ap < 0) { pp.errorIndex = pos; return null; }
                        pos += ampm[ap].Length;
                        break;
                    case 'G':
                        // Only AD is accepted, while Java's parser also takes BC.
                        if (Match(s, pos, new[] { "AD" }) == 0) pos += 2; else { pp.errorIndex = pos; return null; }
                        break;
                    case 'd': day = v; break;
                    case 'H': hour = v; break;
                    case 'k': hour = v == 24 ? 0 : v; break;
                    case 'K': h12 = v; break;
                    case 'h': h12 = v == 12 ? 0 : v; break;
                    case 'm': min = v; break;
                    case 's': sec = v; break;
                    case 'S': ms = v; break;
                    case 'D': month = 0; day = v; break;
                    case 'z':
                    case 'Z':
                        {
                            int off = 0, e = pos;
                            while (e < s.Length && char.IsLetter(s[e])) e++;
                            string name = s.Substring(pos, e - pos);
                            if (name.Length > 0)
                            {
                                int hrs;
                                // Zone names outside this short table make the parse fail, while
                                // Java matches against the zone names in its locale data.
                                if (!zoneAbbr.TryGetValue(name.ToUpperInvariant(), out hrs)) { pp.errorIndex = pos; return null; }
                                off = hrs * 3600000; pos = e;
                            }
                            if ((name.Length == 0 || name == "GMT" || name == "UTC") && pos < s.Length && (s[pos] == '+' || s[pos] == '-'))
                            {
                                int k = pos + 1;
                                while (k < s.Length && k - pos <= 5 && (char.IsDigit(s[k]) || s[k] == ':')) k++;
                                int o;
                                for (; k > pos + 1; k--) if (java.util.TimeZone.ParseOffset(s.Substring(pos, k - pos), out o)) { off = o; pos = k; break; }
                                if (k == pos + 1 && name.Length == 0) { pp.errorIndex = pos; return null; }
                            }
                            else if (name.Length == 0) { pp.errorIndex = pos; return null; }
                            zoff = off;
                        }
                        break;
                }
            }
            if (h12 >= 0) hour = h12 + (ap == 1 ? 12 : 0);
            else if (ap == 1 && hour < 12) hour += 12;
            var c2 = new GregorianCalendar(zoff.HasValue ? new SimpleTimeZone(zoff.Value, "GMT") : cal.zone);
            c2.setLenient(cal.Lenient);
            c2.set(year, month, day, hour, min, sec);
            c2.set(Calendar.MILLISECOND, ms);
            try { var d = c2.getTime(); pp.setIndex(pos); return d; }
            catch (java.lang.IllegalArgumentException) { pp.errorIndex = pos; return null; }
        }
    }

    public abstract class NumberFormat
    {
        internal bool intOnly;
        internal NumberFormat() { }
        public static NumberFormat getInstance() { return new DecFormat(CultureInfo.CurrentCulture.NumberFormat); }
        public java.lang.Number parse(string s, ParsePosition pos) { return Parse(s, pos); }
        internal abstract java.lang.Number Parse(string s, ParsePosition pos);
        public void setParseIntegerOnly(bool b) { intOnly = b; }
    }

    internal sealed class DecFormat : NumberFormat
    {
        readonly NumberFormatInfo nf;
        internal DecFormat(NumberFormatInfo nf) { this.nf = nf; }
        internal override java.lang.Number Parse(string s, ParsePosition pp)
        {
            int p = pp.getIndex();
            bool neg = false;
            if (p < s.Length && (s[p] == '-' || string.CompareOrdinal(s, p, nf.NegativeSign, 0, nf.NegativeSign.Length) == 0)) { neg = true; p += s[p] == '-' ? 1 : nf.NegativeSign.Length; }
            var digits = new StringBuilder();
            int intDigits = 0; bool dec = false;
            string grp = nf.NumberGroupSeparator, dsep = nf.NumberDecimalSeparator;
            while (p < s.Length)
            {
                char c = s[p];
                if (c >= '0' && c <= '9') { digits.Append(c); if (!dec) intDigits++; p++; }
                else if (!dec && intDigits > 0 && grp.Length > 0 && string.CompareOrdinal(s, p, grp, 0, grp.Length) == 0 && p + grp.Length < s.Length && char.IsDigit(s[p + grp.Length])) p += grp.Length;
                else if (!dec && !intOnly && string.CompareOrdinal(s, p, dsep, 0, dsep.Length) == 0) { dec = true; p += dsep.Length; }
                else break;
            }
            if (digits.Length == 0) { pp.errorIndex = pp.getIndex(); return null; }
            int exp = 0;
            if (!intOnly && p + 1 < s.Length && s[p] == 'E')
            {
                int q = p + 1; bool en = false;
                if (s[q] == '-') { en = true; q++; }
                int qs = q, ev = 0;
                while (q < s.Length && char.IsDigit(s[q]) && ev < 10000) ev = ev * 10 + (s[q++] - '0');
                if (q > qs) { exp = en ? -ev : ev; p = q; }
            }
            pp.setIndex(p);
            string txt = digits.ToString();
            string num = (neg ? "-" : "") + txt.Substring(0, intDigits) + (txt.Length > intDigits ? "." + txt.Substring(intDigits) : "") + (exp != 0 ? "E" + exp : "");
            double d = double.Parse(num, CultureInfo.InvariantCulture);
            long l;
            if (exp == 0 && txt.Substring(intDigits).TrimEnd('0').Length == 0 && long.TryParse((neg ? "-" : "") + (intDigits > 0 ? txt.Substring(0, intDigits) : "0"), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l) && !(neg && l == 0))
                return new java.lang.Long(l);
            if (d == Math.Floor(d) && Math.Abs(d) < 9.2e18 && !(neg && d == 0)) return new java.lang.Long((long)d);
            return new java.lang.Double(d);
        }
    }
}
