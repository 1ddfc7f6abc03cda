// Stand-in for the Visual J# runtime (vjslib), which no registry serves: only the members that 003 calls, with Java behaviour.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SJ = com.ms.vjsharp.lang.StringImpl;

namespace java.util
{
    public interface Enumeration { bool hasMoreElements(); object nextElement(); }
    public interface Iterator { bool hasNext(); object next(); }
    public interface List { int size(); bool add(object o); object get(int i); object remove(int index); int indexOf(object o); Iterator iterator(); }
    public interface Map { object get(object k); object put(object k, object v); bool isEmpty(); }

    public class EmptyStackException : java.lang.RuntimeException { public EmptyStackException() { } }
    public class NoSuchElementException : java.lang.RuntimeException { public NoSuchElementException() { } public NoSuchElementException(string msg) : base(msg) { } }

    internal sealed class ArrayEnum : Enumeration, Iterator
    {
        readonly object[] a; int i;
        internal ArrayEnum(object[] a) { this.a = a; }
        public bool hasMoreElements() { return i < a.Length; }
        public object nextElement() { if (i >= a.Length) throw new NoSuchElementException("Enumeration"); return a[i++]; }
        public bool hasNext() { return hasMoreElements(); }
        public object next() { return nextElement(); }
    }

    internal sealed class ListEnum : Enumeration, Iterator
    {
        readonly List<object> l; readonly object mon; int i;
        internal ListEnum(List<object> l, object mon) { this.l = l; this.mon = mon; }
        public bool hasMoreElements() { lock (mon) return i < l.Count; }
        public object nextElement() { lock (mon) { if (i >= l.Count) throw new NoSuchElementException("Vector Enumeration"); return l[i++]; } }
        public bool hasNext() { return hasMoreElements(); }
        public object next() { return nextElement(); }
    }

    public class Hashtable : Map
    {
        readonly Dictionary<object, object> d = new Dictionary<object, object>();
        public Hashtable() { }
        public virtual object get(object key) { if (key == null) throw new java.lang.NullPointerException(); lock (this) { object v; return d.TryGetValue(key, out v) ? v : null; } }
        public virtual object put(object key, object value)
        {
            if (key == null || value == null) throw new java.lang.NullPointerException();
            lock (this) { object old; d.TryGetValue(key, out old); d[key] = value; return old; }
        }
        public virtual object remove(object key)
        {
            if (key == null) throw new java.lang.NullPointerException();
            lock (this) { object old; if (d.TryGetValue(key, out old)) d.Remove(key); return old; }
        }
        public virtual Enumeration keys() { lock (this) return new ArrayEnum(new List<object>(d.Keys).ToArray()); }
        public virtual Enumeration elements() { lock (this) return new ArrayEnum(new List<object>(d.Values).ToArray()); }
        public virtual int size() { lock (this) return d.Count; }
        public virtual bool isEmpty() { return size() == 0; }
        public virtual bool containsKey(object key) { if (key == null) throw new java.lang.NullPointerException(); lock (this) return d.ContainsKey(key); }
        public virtual bool contains(object value)
        {
            if (value == null) throw new java.lang.NullPointerException();
            lock (this) { foreach (var v in d.Values) if (value.Equals(v)) return true; return false; }
        }
        public virtual void clear() { lock (this) d.Clear(); }
    }

    // Keys are held weakly and compared by equality; put drops the entries whose key was collected.
    public class WeakHashMap
    {
        readonly Dictionary<int, List<KeyValuePair<WeakReference, object>>> d = new Dictionary<int, List<KeyValuePair<WeakReference, object>>>();
        public virtual object get(object key)
        {
            lock (this)
            {
                List<KeyValuePair<WeakReference, object>> l;
                // A null key throws NullReferenceException from GetHashCode here and in put,
                // unlike Java's WeakHashMap, which accepts null as a key.
                if (d.TryGetValue(key.GetHashCode(), out l)) foreach (var e in l) if (key.Equals(e.Key.Target)) return e.Value;
                return null;
            }
        }
        public virtual object put(object key, object value)
        {
            lock (this)
            {
                object old = get(key);
                foreach (int h in new List<int>(d.Keys))
                    if (d[h].RemoveAll(e => !e.Key.IsAlive || key.Equals(e.Key.Target)) > 0 && d[h].Count == 0) d.Remove(h);
                List<KeyValuePair<WeakReference, object>> l;
                if (!d.TryGetValue(key.GetHashCode(), out l)) d[key.GetHashCode()] = l = new List<KeyValuePair<WeakReference, object>>();
                l.Add(new KeyValuePair<WeakReference, object>(new WeakReference(key), value));
                return old;
            }
        }
    }

    public class Properties : Hashtable
    {
        public Properties() { }
        public virtual string getProperty(string key) { return get(key) as string; }
        public virtual void load(java.io.InputStream @in)
        {
            var r = new java.io.InputStreamReader(@in, "ISO-8859-1");
            var all = new StringBuilder(); var buf = new char[4096]; int n;
            while ((n = r.read(buf, 0, buf.Length)) > 0) all.Append(buf, 0, n);
            string[] lines = all.ToString().Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            for (int li = 0; li < lines.Length; li++)
            {
                string line = lines[li].TrimStart(' ', '\t', '\f');
                if (line.Length == 0 || line[0] == '#' || line[0] == '!') continue;
                while (EndsOddBackslash(line) && li + 1 < lines.Length) line = line.Substring(0, line.Length - 1) + lines[++li].TrimStart(' ', '\t', '\f');
                int i = 0; var key = new StringBuilder();
                for (; i < line.Length; i++)
                {
                    char c = line[i];
                    if (c == '\\' && i + 1 < line.Length) { i = Esc(line, i, key); continue; }
                    if (c == '=' || c == ':' || c == ' ' || c == '\t' || c == '\f') break;
                    key.Append(c);
                }
                while (i < line.Length && (line[i] == ' ' || line[i] == '\t' || line[i] == '\f')) i++;
                if (i < line.Length && (line[i] == '=' || line[i] == ':')) i++;
                while (i < line.Length && (line[i] == ' ' || line[i] == '\t' || line[i] == '\f')) i++;
                var val = new StringBuilder();
                for (; i < line.Length; i++) { if (line[i] == '\\' && i + 1 < line.Length) i = Esc(line, i, val); else val.Append(line[i]); }
                put(key.ToString(), val.ToString());
            }
        }
        static bool EndsOddBackslash(string s) { int k = 0; for (int i = s.Length - 1; i >= 0 && s[i] == '\\'; i--) k++; return k % 2 == 1; }
        static int Esc(string s, int i, StringBuilder o)
        {
            char c = s[++i];
            switch (c)
            {
                case 't': o.Append('\t'); break;
                case 'n': o.Append('\n'); break;
                case 'r': o.Append('\r'); break;
                case 'f': o.Append('\f'); break;
                case 'u':
                    int v;
                    if (i + 4 < s.Length && int.TryParse(s.Substring(i + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v)) { o.Append((char)v); i += 4; }
                    else throw new java.lang.IllegalArgumentException("Malformed \\uxxxx encoding.");
                    break;
                default: o.Append(c); break;
            }
            return i;
        }
    }

    public class ArrayList : List
    {
        readonly List<object> l = new List<object>();
        public ArrayList() { }
        public int size() { return l.Count; }
        public bool add(object o) { l.Add(o); return true; }
        public object get(int i) { Check(i); return l[i]; }
        public object @remove(int index) { Check(index); var o = l[index]; l.RemoveAt(index); return o; }
        public int indexOf(object o) { for (int i = 0; i < l.Count; i++) if (o == null ? l[i] == null : o.Equals(l[i])) return i; return -1; }
        /// <summary>
        /// The iterator reads the live list and does not detect changes made during iteration,
        /// unlike Java's ArrayList iterator, which throws ConcurrentModificationException.
        /// </summary>
        public Iterator iterator() { return new ListEnum(l, l); }
        void Check(int i) { if (i < 0 || i >= l.Count) throw new java.lang.IndexOutOfBoundsException("Index: " + i + ", Size: " + l.Count); }
    }

    public class Vector
    {
        internal readonly List<object> l;
        public Vector() : this(10) { }
        public Vector(int initialCapacity) { if (initialCapacity < 0) throw new java.lang.IllegalArgumentException("Illegal Capacity: " + initialCapacity); l = new List<object>(initialCapacity); }
        internal void Check(int i, int max) { if (i < 0 || i >= max) throw new java.lang.ArrayIndexOutOfBoundsException(i); }
        public int size() { lock (this) return l.Count; }
        public bool isEmpty() { return size() == 0; }
        public bool contains(object o) { return indexOf(o, 0) >= 0; }
        public int indexOf(object o) { return indexOf(o, 0); }
        public int indexOf(object o, int from)
        {
            lock (this)
            {
                for (int i = Math.Max(0, from); i < l.Count; i++) if (o == null ? l[i] == null : o.Equals(l[i])) return i;
                return -1;
            }
        }
        public int lastIndexOf(object o)
        {
            lock (this) { for (int i = l.Count - 1; i >= 0; i--) if (o == null ? l[i] == null : o.Equals(l[i])) return i; return -1; }
        }
        public void addElement(object o) { lock (this) l.Add(o); }
        public object elementAt(int i) { lock (this) { Check(i, l.Count); return l[i]; } }
        public Enumeration elements() { return new ListEnum(l, this); }
        public void insertElementAt(object o, int i) { lock (this) { Check(i, l.Count + 1); l.Insert(i, o); } }
        public bool removeElement(object o) { lock (this) { int i = indexOf(o); if (i < 0) return false; l.RemoveAt(i); return true; } }
        public void removeElementAt(int i) { lock (this) { Check(i, l.Count); l.RemoveAt(i); } }
        public void removeAllElements() { lock (this) l.Clear(); }
        public void setElementAt(object o, int i) { lock (this) { Check(i, l.Count); l[i] = o; } }
        public void copyInto(object[] a) { lock (this) for (int i = 0; i < l.Count; i++) a[i] = l[i]; }
        public override string ToString()
        {
            lock (this)
            {
                var sb = new StringBuilder("[");
                for (int i = 0; i < l.Count; i++) { if (i > 0) sb.Append(", "); sb.Append(l[i] == this ? "(this Collection)" : SJ.valueOf(l[i])); }
                return sb.Append(']').ToString();
            }
        }
    }

    public class Stack : Vector
    {
        public Stack() { }
        public object push(object o) { addElement(o); return o; }
        public object pop() { lock (this) { var o = peek(); l.RemoveAt(l.Count - 1); return o; } }
        public object peek() { lock (this) { if (l.Count == 0) throw new EmptyStackException(); return l[l.Count - 1]; } }
    }

    public class Date
    {
        long t;
        public Date() : this(java.lang.System.currentTimeMillis()) { }
        public Date(long ms) { t = ms; }
        public long getTime() { return t; }
        public void setTime(long ms) { t = ms; }
        public override bool Equals(object o) { return o is Date && ((Date)o).getTime() == getTime(); }
        public override int GetHashCode() { long v = getTime(); return (int)(v ^ (long)((ulong)v >> 32)); }
        public override string ToString() { return new java.text.SimpleDateFormat("EEE MMM dd HH:mm:ss zzz yyyy", Locale.US).format(this); }
    }

    public sealed class Locale
    {
        public static readonly Locale US = new Locale("en", "US");
        readonly string lang, country;
        public Locale(string language, string country) { lang = language.ToLowerInvariant(); this.country = country.ToUpperInvariant(); }
        public static Locale getDefault()
        {
            var c = CultureInfo.CurrentCulture;
            if (c.Name.Length == 0) return US;
            int i = c.Name.IndexOf('-');
            return new Locale(c.TwoLetterISOLanguageName, i > 0 ? c.Name.Substring(i + 1) : "");
        }
        public string getCountry() { return country; }
        public string getLanguage() { return lang; }
        internal CultureInfo Culture()
        {
            try { return CultureInfo.GetCultureInfo(country.Length > 0 ? lang + "-" + country : lang); }
            catch (ArgumentException) { }
            try { return CultureInfo.GetCultureInfo(lang); } catch (ArgumentException) { }
            return CultureInfo.InvariantCulture;
        }
        public override string ToString() { return country.Length > 0 ? lang + "_" + country : lang; }
    }

    public abstract class TimeZone
    {
        internal string id;
        internal abstract int OffsetUtc(long utcMs);
        internal abstract int OffsetLocal(long localMs);
        internal virtual string Name(long utcMs)
        {
            int off = OffsetUtc(utcMs);
            if (off == 0 && (id == "GMT" || id == "UTC")) return id;
            int m = Math.Abs(off) / 60000;
            return "GMT" + (off < 0 ? "-" : "+") + (m / 60).ToString("00") + ":" + (m % 60).ToString("00");
        }
        internal static TimeZone Default() { return new ZoneTz(TimeZoneInfo.Local); }
        public static TimeZone getTimeZone(string id)
        {
            if (id == "GMT" || id == "UTC") return new SimpleTimeZone(0, id);
            int off;
            if (id.StartsWith("GMT") && ParseOffset(id.Substring(3), out off))
            {
                var z = new SimpleTimeZone(off, id);
                z.id = z.Name(0);
                return z;
            }
            try { return new ZoneTz(TimeZoneInfo.FindSystemTimeZoneById(id)) { id = id }; }
            catch (Exception) { return new SimpleTimeZone(0, "GMT"); }
        }
        internal static bool ParseOffset(string s, out int off)
        {
            off = 0;
            if (s.Length < 2 || (s[0] != '+' && s[0] != '-')) return false;
            string r = s.Substring(1); int h, m = 0;
            int c = r.IndexOf(':');
            if (c >= 0) { if (!int.TryParse(r.Substring(0, c), out h) || c > 2 || r.Length - c != 3 || !int.TryParse(r.Substring(c + 1), out m)) return false; }
            else if (r.Length <= 2) { if (!int.TryParse(r, out h)) return false; }
            else if (r.Length == 4) { if (!int.TryParse(r.Substring(0, 2), out h) || !int.TryParse(r.Substring(2), out m)) return false; }
            else return false;
            foreach (char ch in r) if (ch != ':' && (ch < '0' || ch > '9')) return false;
            if (h > 23 || m > 59) return false;
            off = (h * 60 + m) * 60000 * (s[0] == '-' ? -1 : 1);
            return true;
        }
    }

    internal sealed class ZoneTz : TimeZone
    {
        readonly TimeZoneInfo z;
        internal ZoneTz(TimeZoneInfo z) { this.z = z; id = z.Id; }
        static DateTime At(long ms, DateTimeKind k) { return new DateTime(Math.Max(DateTime.MinValue.Ticks, Math.Min(DateTime.MaxValue.Ticks, ms * 10000 + 621355968000000000L)), k); }
        internal override int OffsetUtc(long utcMs) { return (int)(z.GetUtcOffset(At(utcMs, DateTimeKind.Utc)).Ticks / 10000); }
        internal override int OffsetLocal(long localMs)
        {
            var d = At(localMs, DateTimeKind.Unspecified);
            if (z.IsInvalidTime(d)) d = d.AddHours(1);
            return (int)(z.GetUtcOffset(d).Ticks / 10000);
        }
        internal override string Name(long utcMs) { return z.BaseUtcOffset == TimeSpan.Zero && !z.SupportsDaylightSavingTime && (id == "UTC" || id == "Etc/UTC" || id == "GMT") ? id.Replace("Etc/", "") : base.Name(utcMs); }
    }

    public class SimpleTimeZone : TimeZone
    {
        readonly int raw;
        public SimpleTimeZone(int rawOffsetMs, string id) { raw = rawOffsetMs; this.id = id; }
        internal override int OffsetUtc(long utcMs) { return raw; }
        internal override int OffsetLocal(long localMs) { return raw; }
    }

    public abstract class Calendar
    {
        public const int YEAR = 1, MONTH = 2, DATE = 5, HOUR_OF_DAY = 11, MINUTE = 12, SECOND = 13, MILLISECOND = 14;
        internal TimeZone zone;
        bool lenient = true, timeValid, fieldsValid;
        long time;
        readonly int[] f = new int[17];
        internal Calendar(TimeZone z) { zone = z; time = java.lang.System.currentTimeMillis(); timeValid = true; }
        public static Calendar getInstance() { return new GregorianCalendar(TimeZone.Default()); }
        public int get(int field) { Complete(); return f[field]; }
        /// <summary>
        /// Complete turns only YEAR, MONTH, DATE, HOUR_OF_DAY, MINUTE, SECOND and MILLISECOND back
        /// into a time. Setting another field, such as HOUR, AM_PM or DAY_OF_YEAR, therefore does
        /// not change getTime, unlike Java, which resolves those fields.
        /// </summary>
        public void set(int field, int value) { Fields(); f[field] = value; timeValid = false; }
        public void set(int year, int month, int date, int hour, int minute, int second)
        {
            Fields();
            f[YEAR] = year; f[MONTH] = month; f[DATE] = date; f[HOUR_OF_DAY] = hour; f[MINUTE] = minute; f[SECOND] = second;
            timeValid = false;
        }
        public Date getTime() { Complete(); return new Date(time); }
        public void setTime(Date d) { time = d.getTime(); timeValid = true; fieldsValid = false; }
        public void setLenient(bool b) { lenient = b; }
        internal bool Lenient { get { return lenient; } }
        internal long Millis { get { Complete(); return time; } set { time = value; timeValid = true; fieldsValid = false; } }
        internal static long FloorDiv(long a, long b) { long q = a / b; return (a % b != 0 && ((a < 0) != (b < 0))) ? q - 1 : q; }
        internal static long Days(long y, int m, int d)
        {
            y -= m <= 2 ? 1 : 0;
            long era = FloorDiv(y, 400), yoe = y - era * 400;
            long doy = (153 * (m + (m > 2 ? -3 : 9)) + 2) / 5 + d - 1;
            return era * 146097 + yoe * 365 + yoe / 4 - yoe / 100 + doy - 719468;
        }
        internal static void Civil(long z, out int y, out int m, out int d)
        {
            z += 719468;
            long era = FloorDiv(z, 146097), doe = z - era * 146097;
            long yoe = (doe - doe / 1460 + doe / 36524 - doe / 146096) / 365;
            long doy = doe - (365 * yoe + yoe / 4 - yoe / 100), mp = (5 * doy + 2) / 153;
            d = (int)(doy - (153 * mp + 2) / 5 + 1); m = (int)(mp < 10 ? mp + 3 : mp - 9); y = (int)(yoe + era * 400 + (m <= 2 ? 1 : 0));
        }
        void Fields() { if (!fieldsValid) Complete(); }
        void Complete()
        {
            if (!timeValid)
            {
                if (!lenient)
                {
                    int dim = f[MONTH] >= 0 && f[MONTH] <= 11 ? DateTime.DaysInMonth(Math.Max(1, Math.Min(9999, f[YEAR])), f[MONTH] + 1) : 31;
                    if (f[MONTH] < 0 || f[MONTH] > 11 || f[DATE] < 1 || f[DATE] > dim || f[HOUR_OF_DAY] < 0 || f[HOUR_OF_DAY] > 23 ||
                        f[MINUTE] < 0 || f[MINUTE] > 59 || f[SECOND] < 0 || f[SECOND] > 59 || f[MILLISECOND] < 0 || f[MILLISECOND] > 999 || f[YEAR] < 1)
                        throw new java.lang.IllegalArgumentException("out of range field value");
                }
                long y = f[YEAR] + FloorDiv(f[MONTH], 12);
                int mo = (int)(f[MONTH] - FloorDiv(f[MONTH], 12) * 12);
                long local = (Days(y, mo + 1, 1) + f[DATE] - 1) * 86400000L + f[HOUR_OF_DAY] * 3600000L + f[MINUTE] * 60000L + f[SECOND] * 1000L + f[MILLISECOND];
                time = local - zone.OffsetLocal(local);
                timeValid = true; fieldsValid = false;
            }
            if (!fieldsValid)
            {
                int off = zone.OffsetUtc(time);
                long local = time + off, days = FloorDiv(local, 86400000L);
                int msd = (int)(local - days * 86400000L), y, m, d;
                Civil(days, out y, out m, out d);
                // ERA is set to 1 (AD) even when YEAR comes out as zero or below, where Java gives
                // BC with a positive year. The week fields 3, 4 and 8 stay 0, where Java computes
                // them.
                f[0] = 1; f[YEAR] = y; f[MONTH] = m - 1; f[DATE] = d;
                f[7] = (int)(((days + 4) % 7 + 7) % 7) + 1;
                f[6] = (int)(days - Days(y, 1, 1)) + 1;
                f[HOUR_OF_DAY] = msd / 3600000; f[9] = f[HOUR_OF_DAY] / 12; f[10] = f[HOUR_OF_DAY] % 12;
                f[MINUTE] = msd / 60000 % 60; f[SECOND] = msd / 1000 % 60; f[MILLISECOND] = msd % 1000;
                // The total offset, including any daylight saving, goes into ZONE_OFFSET and
                // DST_OFFSET is always 0. Java instead splits these into the raw offset and the
                // daylight saving amount.
                f[15] = off; f[16] = 0;
                fieldsValid = true;
            }
        }
    }

    public class GregorianCalendar : Calendar
    {
        public GregorianCalendar(TimeZone zone) : base(zone) { }
        /// <summary>
        /// The argument is ignored, and Days and Civil always compute proleptic Gregorian dates.
        /// Java instead uses the Julian calendar before the cutover, which by default falls in
        /// October 1582.
        /// </summary>
        public void setGregorianChange(Date d) { }
    }

    public class StringTokenizer : Enumeration
    {
        readonly string s, delim; int pos;
        public StringTokenizer(string s) : this(s, " \t\n\r\f") { }
        public StringTokenizer(string s, string delim) { this.s = s; this.delim = delim; }
        void Skip() { while (pos < s.Length && delim.IndexOf(s[pos]) >= 0) pos++; }
        public bool hasMoreTokens() { Skip(); return pos < s.Length; }
        public string nextToken()
        {
            Skip();
            if (pos >= s.Length) throw new NoSuchElementException();
            int b = pos;
            while (pos < s.Length && delim.IndexOf(s[pos]) < 0) pos++;
            return s.Substring(b, pos - b);
        }
        public int countTokens()
        {
            int n = 0, p = pos;
            while (true)
            {
                while (p < s.Length && delim.IndexOf(s[p]) >= 0) p++;
                if (p >= s.Length) return n;
                n++;
                while (p < s.Length && delim.IndexOf(s[p]) < 0) p++;
            }
        }
        public bool hasMoreElements() { return hasMoreTokens(); }
        public object nextElement() { return nextToken(); }
    }

    public class Random
    {
        long seed = (DateTime.UtcNow.Ticks ^ 0x5DEECE66DL) & ((1L << 48) - 1);
        int Next(int bits) { lock (this) { seed = (seed * 0x5DEECE66DL + 0xBL) & ((1L << 48) - 1); return (int)(seed >> (48 - bits)); } }
        public virtual long nextLong() { return ((long)Next(32) << 32) + Next(32); }
    }
}
