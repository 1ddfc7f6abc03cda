// Stand-in for the Visual J# runtime (vjslib), which no registry serves: only the members that 003 calls, with Java behaviour.
using System.Collections.Generic;
using SD = System.Diagnostics;
using CI = System.Globalization.CultureInfo;

namespace java.lang
{
    public class Throwable : global::System.Exception
    {
        readonly string msg;
        readonly global::System.Exception wrapped;
        SD.StackFrame[] captured;
        public Throwable() : this((string)null) { }
        public Throwable(string msg) : base(msg) { this.msg = msg; Capture(1); }
        internal Throwable(global::System.Exception e) : base(e.Message, e) { msg = e.Message; wrapped = e; }
        public virtual string getMessage() { return msg; }
        public virtual Throwable fillInStackTrace() { Capture(1); return this; }
        void Capture(int skip)
        {
            var st = new SD.StackTrace(skip, false);
            var frames = new List<SD.StackFrame>();
            bool lead = true;
            foreach (var f in st.GetFrames() ?? new SD.StackFrame[0])
            {
                var m = f.GetMethod();
                if (lead && m != null && typeof(Throwable).IsAssignableFrom(m.DeclaringType) && (m.IsConstructor || m.Name == "fillInStackTrace")) continue;
                lead = false;
                frames.Add(f);
            }
            captured = frames.ToArray();
        }
        internal IEnumerable<string> Lines()
        {
            var st = wrapped != null ? new SD.StackTrace(wrapped, true).GetFrames() : captured;
            foreach (var f in st ?? new SD.StackFrame[0])
            {
                var m = f.GetMethod();
                if (m == null) continue;
                string file = f.GetFileName();
                yield return "\tat " + (m.DeclaringType != null ? m.DeclaringType.FullName + "." : "") + m.Name + "(" +
                    (file != null ? global::System.IO.Path.GetFileName(file) + ":" + f.GetFileLineNumber() : "Unknown Source") + ")";
            }
        }
        public virtual void printStackTrace() { printStackTrace(System.err); }
        public virtual void printStackTrace(java.io.PrintStream s) { s.println(ToString()); foreach (var l in Lines()) s.println(l); }
        public virtual void printStackTrace(java.io.PrintWriter s) { s.println((object)this); foreach (var l in Lines()) s.println(l); }
        public virtual new object MemberwiseClone() { return base.MemberwiseClone(); }
        /// <summary>
        /// Uses the stored message rather than calling getMessage, so a subclass that overrides
        /// getMessage does not change this text, unlike Java, whose toString goes through
        /// getLocalizedMessage and so getMessage.
        /// </summary>
        public override string ToString()
        {
            string name = wrapped != null ? wrapped.GetType().FullName : Class.FromType(GetType()).getName();
            return msg != null ? name + ": " + msg : name;
        }
    }

    public class Exception : Throwable { public Exception() { } public Exception(string msg) : base(msg) { } }
    public class RuntimeException : Exception { public RuntimeException() { } public RuntimeException(string msg) : base(msg) { } }
    public class IllegalArgumentException : RuntimeException { public IllegalArgumentException() { } public IllegalArgumentException(string msg) : base(msg) { } }
    public class NumberFormatException : IllegalArgumentException { public NumberFormatException(string msg) : base(msg) { } }
    public class IllegalStateException : RuntimeException { public IllegalStateException(string msg) : base(msg) { } }
    public class IndexOutOfBoundsException : RuntimeException { public IndexOutOfBoundsException() { } internal IndexOutOfBoundsException(string msg) : base(msg) { } }
    public class ArrayIndexOutOfBoundsException : IndexOutOfBoundsException { public ArrayIndexOutOfBoundsException(int index) : base("Array index out of range: " + index) { } }
    public class NegativeArraySizeException : RuntimeException { public NegativeArraySizeException() { } }
    public class NullPointerException : RuntimeException { public NullPointerException() { } }
    public class UnsatisfiedLinkError : Throwable { public UnsatisfiedLinkError(string msg) : base(msg) { } }
    public class ClassNotFoundException : Exception { internal ClassNotFoundException(string msg) : base(msg) { } }
    public class IllegalAccessException : Exception { internal IllegalAccessException(string msg) : base(msg) { } }
    public class InstantiationException : Exception { internal InstantiationException(string msg) : base(msg) { } }
    public class InterruptedException : Exception { internal InterruptedException() { } }

    public abstract class Number
    {
        public abstract int intValue();
        public abstract double doubleValue();
    }

    internal static class Boxes
    {
        internal static string Text(object o)
        {
            if (o is double) return Double.toString((double)o);
            if (o is float) return Float.toString((float)o);
            if (o is char) return o.ToString();
            return ((global::System.IFormattable)o).ToString(null, CI.InvariantCulture);
        }
        internal static string Java(string r, bool zeroNeg)
        {
            if (r == "NaN") return r;
            bool neg = r[0] == '-' || zeroNeg;
            if (neg) r = r.Substring(1);
            if (r.StartsWith("Inf") || r == "∞") return neg ? "-Infinity" : "Infinity";
            int e = r.IndexOfAny(new[] { 'E', 'e' });
            int exp = e < 0 ? 0 : int.Parse(r.Substring(e + 1), CI.InvariantCulture);
            string m = e < 0 ? r : r.Substring(0, e);
            int dot = m.IndexOf('.');
            string digits = dot < 0 ? m : m.Remove(dot, 1);
            int decExp = (dot < 0 ? m.Length : dot) + exp;
            int lead = 0;
            while (lead < digits.Length && digits[lead] == '0') lead++;
            digits = digits.Substring(lead).TrimEnd('0');
            decExp -= lead;
            string sign = neg ? "-" : "";
            if (digits.Length == 0) return sign + "0.0";
            if (decExp >= -2 && decExp <= 7)
            {
                if (decExp <= 0) return sign + "0." + new string('0', -decExp) + digits;
                if (digits.Length <= decExp) return sign + digits + new string('0', decExp - digits.Length) + ".0";
                return sign + digits.Substring(0, decExp) + "." + digits.Substring(decExp);
            }
            return sign + digits[0] + "." + (digits.Length > 1 ? digits.Substring(1) : "0") + "E" + (decExp - 1);
        }
        internal static long ParseLong(string s, int radix, long min, long max)
        {
            if (s == null) throw new NumberFormatException("null");
            if (s.Length == 0 || radix < 2 || radix > 36) throw new NumberFormatException("For input string: \"" + s + "\"");
            int i = 0; bool neg = false;
            if (s[0] == '-' || s[0] == '+') { neg = s[0] == '-'; i = 1; if (s.Length == 1) throw new NumberFormatException("For input string: \"" + s + "\""); }
            decimal v = 0;
            for (; i < s.Length; i++)
            {
                int d = global::System.Globalization.CharUnicodeInfo.GetDecimalDigitValue(s[i]);
                if (d < 0) { char c = char.ToLowerInvariant(s[i]); d = c >= 'a' && c <= 'z' ? c - 'a' + 10 : -1; }
                if (d < 0 || d >= radix) throw new NumberFormatException("For input string: \"" + s + "\"");
                v = v * radix + d;
                if (v > (decimal)max + 1) throw new NumberFormatException("For input string: \"" + s + "\"");
            }
            if (neg) v = -v;
            if (v < min || v > max) throw new NumberFormatException("For input string: \"" + s + "\"");
            return (long)v;
        }
        internal static double ParseDouble(string s)
        {
            if (s == null) throw new NullPointerException();
            string t = s.Trim();
            if (t.Length > 0 && "fFdD".IndexOf(t[t.Length - 1]) >= 0) t = t.Substring(0, t.Length - 1);
            if (t == "NaN") return double.NaN;
            if (t == "Infinity" || t == "+Infinity") return double.PositiveInfinity;
            if (t == "-Infinity") return double.NegativeInfinity;
            double d;
            if (t.Length == 0 || !char.IsDigit(t[t.Length - 1]) && t[t.Length - 1] != '.' ||
                !double.TryParse(t, global::System.Globalization.NumberStyles.Float, CI.InvariantCulture, out d))
                throw new NumberFormatException("For input string: \"" + s + "\"");
            return d == 0 && t[0] == '-' ? -0.0 : d;
        }
        internal static string Radix(long v, int radix)
        {
            if (radix < 2 || radix > 36) radix = 10;
            if (v == 0) return "0";
            var sb = new global::System.Text.StringBuilder();
            bool neg = v < 0;
            while (v != 0) { int d = (int)(v % radix); if (d < 0) d = -d; sb.Insert(0, (char)(d < 10 ? '0' + d : 'a' + d - 10)); v /= radix; }
            if (neg) sb.Insert(0, '-');
            return sb.ToString();
        }
    }

    public sealed class Boolean
    {
        public static readonly Boolean TRUE = new Boolean(true), FALSE = new Boolean(false);
        public static readonly Class TYPE = Class.FromType(typeof(bool));
        readonly bool v;
        public Boolean(bool b) { v = b; }
        public bool booleanValue() { return v; }
        public static Boolean valueOf(string s) { return s != null && s.Equals("true", global::System.StringComparison.OrdinalIgnoreCase) ? TRUE : FALSE; }
        public override bool Equals(object o) { return o is Boolean && ((Boolean)o).v == v; }
        public override int GetHashCode() { return v ? 1231 : 1237; }
        public override string ToString() { return v ? "true" : "false"; }
    }

    public sealed class Character
    {
        public static readonly Class TYPE = Class.FromType(typeof(char));
        readonly char v;
        public Character(char c) { v = c; }
        public override bool Equals(object o) { return o is Character && ((Character)o).v == v; }
        public override int GetHashCode() { return v; }
        public override string ToString() { return v.ToString(); }
    }

    public sealed class Byte : Number
    {
        public static readonly Class TYPE = Class.FromType(typeof(sbyte));
        readonly sbyte v;
        public Byte(sbyte b) { v = b; }
        public override int intValue() { return v; }
        public override double doubleValue() { return v; }
        public override bool Equals(object o) { return o is Byte && ((Byte)o).v == v; }
        public override int GetHashCode() { return v; }
        public override string ToString() { return Integer.toString(v); }
    }

    public sealed class Short : Number
    {
        public static readonly Class TYPE = Class.FromType(typeof(short));
        readonly short v;
        public Short(short v) { this.v = v; }
        public Short(string s) { v = parseShort(s); }
        public short shortValue() { return v; }
        public override int intValue() { return v; }
        public override double doubleValue() { return v; }
        public static short parseShort(string s) { return (short)Boxes.ParseLong(s, 10, short.MinValue, short.MaxValue); }
        public static string toString(short v) { return Integer.toString(v); }
        public override bool Equals(object o) { return o is Short && ((Short)o).v == v; }
        public override int GetHashCode() { return v; }
        public override string ToString() { return Integer.toString(v); }
    }

    public sealed class Integer : Number
    {
        public static readonly Class TYPE = Class.FromType(typeof(int));
        readonly int v;
        public Integer(int v) { this.v = v; }
        public Integer(string s) { v = parseInt(s); }
        public override int intValue() { return v; }
        public override double doubleValue() { return v; }
        public static int parseInt(string s) { return parseInt(s, 10); }
        public static int parseInt(string s, int radix) { return (int)Boxes.ParseLong(s, radix, int.MinValue, int.MaxValue); }
        public static string toString(int v) { return v.ToString(CI.InvariantCulture); }
        public static string toString(int v, int radix) { return Boxes.Radix(v, radix); }
        public static string toHexString(int v) { return ((uint)v).ToString("x"); }
        public override bool Equals(object o) { return o is Integer && ((Integer)o).v == v; }
        public override int GetHashCode() { return v; }
        public override string ToString() { return toString(v); }
    }

    public sealed class Long : Number
    {
        public static readonly Class TYPE = Class.FromType(typeof(long));
        readonly long v;
        public Long(long v) { this.v = v; }
        public Long(string s) { v = parseLong(s); }
        public long longValue() { return v; }
        public override int intValue() { return (int)v; }
        public override double doubleValue() { return v; }
        public static long parseLong(string s) { return Boxes.ParseLong(s, 10, long.MinValue, long.MaxValue); }
        public static string toString(long v) { return v.ToString(CI.InvariantCulture); }
        public static string toString(long v, int radix) { return Boxes.Radix(v, radix); }
        public override bool Equals(object o) { return o is Long && ((Long)o).v == v; }
        public override int GetHashCode() { return (int)(v ^ (long)((ulong)v >> 32)); }
        public override string ToString() { return toString(v); }
    }

    public sealed class Float : Number
    {
        public static readonly Class TYPE = Class.FromType(typeof(float));
        readonly float v;
        public Float(float v) { this.v = v; }
        public Float(string s) { v = (float)Boxes.ParseDouble(s); }
        public float floatValue() { return v; }
        /// <summary>
        /// A plain C# cast: unlike Java, where NaN gives 0 and values beyond the int range clamp to
        /// its ends, those cases give an unspecified result here.
        /// </summary>
        public override int intValue() { return (int)v; }
        public override double doubleValue() { return v; }
        public static string toString(float v) { string r = v.ToString("R", CI.InvariantCulture); return Boxes.Java(float.Parse(r, CI.InvariantCulture) == v ? r : v.ToString("G9", CI.InvariantCulture), v == 0 && 1 / v < 0); }
        public static Float valueOf(string s) { return new Float(s); }
        public static int floatToIntBits(float v) { return float.IsNaN(v) ? 0x7fc00000 : global::System.BitConverter.ToInt32(global::System.BitConverter.GetBytes(v), 0); }
        public static float intBitsToFloat(int v) { return global::System.BitConverter.ToSingle(global::System.BitConverter.GetBytes(v), 0); }
        public override bool Equals(object o) { return o is Float && floatToIntBits(((Float)o).v) == floatToIntBits(v); }
        public override int GetHashCode() { return floatToIntBits(v); }
        public override string ToString() { return toString(v); }
    }

    public sealed class Double : Number
    {
        public static readonly Class TYPE = Class.FromType(typeof(double));
        readonly double v;
        public Double(double v) { this.v = v; }
        public override double doubleValue() { return v; }
        public override int intValue() { return double.IsNaN(v) ? 0 : v >= int.MaxValue ? int.MaxValue : v <= int.MinValue ? int.MinValue : (int)v; }
        public static string toString(double v) { string r = v.ToString("R", CI.InvariantCulture); return Boxes.Java(double.Parse(r, CI.InvariantCulture) == v ? r : v.ToString("G17", CI.InvariantCulture), v == 0 && 1 / v < 0); }
        public static Double valueOf(string s) { return new Double(Boxes.ParseDouble(s)); }
        public static long doubleToLongBits(double v) { return double.IsNaN(v) ? 0x7ff8000000000000L : global::System.BitConverter.DoubleToInt64Bits(v); }
        public static double longBitsToDouble(long v) { return global::System.BitConverter.Int64BitsToDouble(v); }
        public override bool Equals(object o) { return o is Double && doubleToLongBits(((Double)o).v) == doubleToLongBits(v); }
        public override int GetHashCode() { long b = doubleToLongBits(v); return (int)(b ^ (long)((ulong)b >> 32)); }
        public override string ToString() { return toString(v); }
    }

    public sealed class Void
    {
        public static readonly Class TYPE = Class.FromType(typeof(void));
        Void() { }
    }

    public sealed class StringBuffer
    {
        readonly global::System.Text.StringBuilder sb;
        public StringBuffer() { sb = new global::System.Text.StringBuilder(16); }
        public StringBuffer(int capacity) { if (capacity < 0) throw new NegativeArraySizeException(); sb = new global::System.Text.StringBuilder(capacity); }
        /// <summary>
        /// A null argument gives an empty buffer here, since StringBuilder treats null as empty,
        /// unlike Java, which throws NullPointerException.
        /// </summary>
        public StringBuffer(string s) { sb = new global::System.Text.StringBuilder(s); }
        public StringBuffer append(string s) { sb.Append(s ?? "null"); return this; }
        public StringBuffer append(char c) { sb.Append(c); return this; }
        public StringBuffer append(int i) { sb.Append(Integer.toString(i)); return this; }
        public StringBuffer append(long l) { sb.Append(Long.toString(l)); return this; }
        public StringBuffer append(bool b) { sb.Append(b ? "true" : "false"); return this; }
        public StringBuffer append(object o) { sb.Append(com.ms.vjsharp.lang.StringImpl.valueOf(o)); return this; }
        public int length() { return sb.Length; }
        public void setLength(int n)
        {
            // Java throws StringIndexOutOfBoundsException here; this stub throws its parent
            // IndexOutOfBoundsException with the same message text.
            if (n < 0) throw new IndexOutOfBoundsException("String index out of range: " + n);
            if (n <= sb.Length) sb.Length = n; else sb.Append('\0', n - sb.Length);
        }
        public override string ToString() { return sb.ToString(); }
    }

    public static class Math
    {
        public static int max(int a, int b) { return a >= b ? a : b; }
        public static int min(int a, int b) { return a <= b ? a : b; }
    }

    public static class System
    {
        public static java.io.PrintStream @out = new java.io.PrintStream(global::System.Console.OpenStandardOutput());
        public static java.io.PrintStream err = new java.io.PrintStream(global::System.Console.OpenStandardError());
        static java.util.Properties props;
        public static void arraycopy(object src, int srcPos, object dst, int dstPos, int len)
        {
            if (src == null || dst == null) throw new NullPointerException();
            // Element types are not checked beforehand: a non-array argument or incompatible
            // element types surface as .NET cast or array-type-mismatch exceptions, not as Java's
            // ArrayStoreException.
            var s = (global::System.Array)src; var d = (global::System.Array)dst;
            if (srcPos < 0 || dstPos < 0 || len < 0 || srcPos + len > s.Length || dstPos + len > d.Length)
                throw new ArrayIndexOutOfBoundsException(srcPos + len > s.Length ? srcPos + len : dstPos + len);
            global::System.Array.Copy(s, srcPos, d, dstPos, len);
        }
        public static long currentTimeMillis() { return (global::System.DateTime.UtcNow.Ticks - 621355968000000000L) / 10000; }
        public static string getProperty(string key) { return getProperties().getProperty(key); }
        public static java.util.Properties getProperties()
        {
            lock (typeof(System))
            {
                if (props == null)
                {
                    var p = new java.util.Properties();
                    var os = global::System.Environment.OSVersion;
                    // The version and vendor are fixed strings, os.name is only "Linux" for any
                    // Unix platform or "Windows" otherwise, and keys Java always defines, such as
                    // java.home or java.class.path, are absent, so getProperty returns null for
                    // them.
                    p.put("java.version", "1.1.4");
                    p.put("java.vendor", "Microsoft Corp.");
                    p.put("user.name", global::System.Environment.UserName);
                    p.put("user.dir", global::System.Environment.CurrentDirectory);
                    p.put("user.home", global::System.Environment.GetFolderPath(global::System.Environment.SpecialFolder.UserProfile));
                    p.put("os.name", os.Platform == global::System.PlatformID.Unix ? "Linux" : "Windows");
                    p.put("os.version", os.Version.ToString());
                    p.put("file.separator", global::System.IO.Path.DirectorySeparatorChar.ToString());
                    p.put("path.separator", global::System.IO.Path.PathSeparator.ToString());
                    p.put("line.separator", global::System.Environment.NewLine);
                    p.put("file.encoding", java.io.Enc.Default.WebName);
                    props = p;
                }
                return props;
            }
        }
        public static int identityHashCode(object o) { return global::System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        internal static string LineSeparator { get { return getProperty("line.separator") ?? "\n"; } }
    }

    public interface Runnable { void run(); }

    public class Thread : Runnable
    {
        public const int MAX_PRIORITY = 10;
        [global::System.ThreadStatic] static Thread current;
        static int counter, live;
        readonly Runnable target;
        global::System.Threading.Thread thread;
        string name;
        public Thread() : this((Runnable)null) { }
        public Thread(Runnable r)
        {
            target = r;
            // Numbering starts at 1 here, so the first thread is "Thread-1", whereas Java names
            // its first unnamed thread "Thread-0"; wrapping a foreign thread in currentThread also
            // uses up a number.
            name = "Thread-" + global::System.Threading.Interlocked.Increment(ref counter);
            thread = new global::System.Threading.Thread(Body);
        }
        Thread(global::System.Threading.Thread t) { thread = t; name = t.Name ?? (t.ManagedThreadId == 1 ? "main" : "Thread-" + global::System.Threading.Interlocked.Increment(ref counter)); }
        void Body()
        {
            current = this;
            global::System.Threading.Interlocked.Increment(ref live);
            // An uncaught exception prints only its one-line text, without the stack trace lines
            // that Java's default handler prints.
            try { run(); }
            catch (global::System.Threading.ThreadAbortException) { }
            catch (global::System.Exception e) { err("Exception in thread \"" + name + "\" ", e); }
            finally { global::System.Threading.Interlocked.Decrement(ref live); }
        }
        static void err(string p, global::System.Exception e) { System.err.println(p + com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(e).ToString()); }
        public virtual void run() { if (target != null) target.run(); }
        public void start()
        {
            // Starting twice throws IllegalStateException carrying that name as its message; Java
            // throws IllegalThreadStateException, which is an IllegalArgumentException.
            try { thread.Start(); }
            catch (global::System.Threading.ThreadStateException) { throw new IllegalStateException("IllegalThreadStateException"); }
        }
        public void join()
        {
            try { if (thread.ThreadState != global::System.Threading.ThreadState.Unstarted) thread.Join(); }
            catch (global::System.Threading.ThreadInterruptedException) { throw new InterruptedException(); }
        }
        /// <summary>
        /// Takes effect at any time, unlike Java, which throws IllegalThreadStateException when the
        /// thread is already running.
        /// </summary>
        public void setDaemon(bool on) { thread.IsBackground = on; }
        public void setName(string n) { name = n; try { if (thread.Name == null) thread.Name = n; } catch (global::System.InvalidOperationException) { } }
        public string getName() { return name; }
        public void setPriority(int p)
        {
            if (p < 1 || p > MAX_PRIORITY) throw new IllegalArgumentException();
            thread.Priority = p <= 2 ? global::System.Threading.ThreadPriority.Lowest : p <= 4 ? global::System.Threading.ThreadPriority.BelowNormal :
                p <= 6 ? global::System.Threading.ThreadPriority.Normal : p <= 8 ? global::System.Threading.ThreadPriority.AboveNormal : global::System.Threading.ThreadPriority.Highest;
        }
        public static Thread currentThread() { return current ?? (current = new Thread(global::System.Threading.Thread.CurrentThread)); }
        public static void sleep(long ms)
        {
            // A negative value is not rejected as in Java, which throws IllegalArgumentException:
            // -1 means an infinite wait to Thread.Sleep, and other negative values make it throw
            // ArgumentOutOfRangeException.
            try { global::System.Threading.Thread.Sleep(global::System.TimeSpan.FromMilliseconds(ms)); }
            catch (global::System.Threading.ThreadInterruptedException) { throw new InterruptedException(); }
        }
        public static void dumpStack() { new Exception("Stack trace").printStackTrace(); }
        /// <summary>
        /// Counts only threads started through this class that are still running, plus one, rather
        /// than the live threads of the caller's thread group as in Java.
        /// </summary>
        public static int activeCount() { return live + 1; }
    }
}
