// Stand-in for the Visual J# runtime (vjslib), which no registry serves: only the members that 003 calls, with Java behaviour.
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace com.ms.vjsharp.cor
{
    [AttributeUsage(AttributeTargets.All)] public sealed class JavaFlagsAttribute : Attribute { public JavaFlagsAttribute(int flags) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class JavaThrownExceptionsAttribute : Attribute { public JavaThrownExceptionsAttribute(string exceptions) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class JavaInterfacesAttribute : Attribute { public JavaInterfacesAttribute(string interfaces) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class JavaInterfaceAttribute : Attribute { public JavaInterfaceAttribute() { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class InnerAttribute : Attribute { public InnerAttribute() { } }
}

namespace com.ms.vjsharp.adapters
{
    internal static class AdaptersNamespace { }
}

namespace com.ms.vjsharp.lang
{
    public static class systemHelper { }

    public static class ObjectImpl
    {
        static readonly Func<object, object> shallow = (Func<object, object>)Delegate.CreateDelegate(typeof(Func<object, object>),
            typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic));
        public static object clone(object o) { return shallow(o); }
        public static java.lang.Class getClass(object o) { return java.lang.Class.FromType(o.GetType()); }
        public static string jloToString(object o) { return getClass(o).getName() + "@" + java.lang.Integer.toHexString(o.GetHashCode()); }
        public static void wait(object o) { wait(o, 0); }
        /// <summary>
        /// A negative ms waits with no timeout in this stub, whereas Java's wait throws
        /// IllegalArgumentException. A thread that does not own the monitor gets
        /// IllegalStateException here instead of Java's IllegalMonitorStateException.
        /// </summary>
        public static void wait(object o, long ms)
        {
            try
            {
                if (ms <= 0) Monitor.Wait(o);
                else Monitor.Wait(o, TimeSpan.FromMilliseconds(ms));
            }
            catch (ThreadInterruptedException) { throw new java.lang.InterruptedException(); }
            catch (SynchronizationLockException) { throw new java.lang.IllegalStateException("current thread not owner"); }
        }
        public static void notifyAll(object o)
        {
            // As with wait, a caller that does not own the monitor gets IllegalStateException
            // here, not Java's IllegalMonitorStateException.
            try { Monitor.PulseAll(o); }
            catch (SynchronizationLockException) { throw new java.lang.IllegalStateException("current thread not owner"); }
        }
    }

    public static class StringImpl
    {
        /// <summary>
        /// A bad index throws .NET's IndexOutOfRangeException in this stub, not Java's
        /// StringIndexOutOfBoundsException.
        /// </summary>
        public static char charAt(string s, int i) { return s[i]; }
        public static int compareTo(string s, string t)
        {
            int n = Math.Min(s.Length, t.Length);
            for (int i = 0; i < n; i++) if (s[i] != t[i]) return s[i] - t[i];
            return s.Length - t.Length;
        }
        public static string createString(sbyte[] b) { return createString(b, 0, b.Length); }
        public static string createString(sbyte[] b, string enc) { return java.io.Enc.Get(enc).GetString((byte[])(Array)b); }
        public static string createString(sbyte[] b, int off, int len) { return java.io.Enc.Default.GetString((byte[])(Array)b, off, len); }
        public static string createString(char[] c) { return new string(c); }
        public static string createString(char[] c, int off, int len) { return new string(c, off, len); }
        public static bool endsWith(string s, string t) { return s.EndsWith(t, StringComparison.Ordinal); }
        public static bool equals(string s, object o) { return o is string && string.Equals(s, (string)o); }
        public static bool equalsIgnoreCase(string s, string t)
        {
            if (t == null || t.Length != s.Length) return false;
            for (int i = 0; i < s.Length; i++)
            {
                char a = s[i], b = t[i];
                if (a != b && char.ToUpperInvariant(a) != char.ToUpperInvariant(b) && char.ToLowerInvariant(a) != char.ToLowerInvariant(b)) return false;
            }
            return true;
        }
        public static sbyte[] getBytes(string s) { return java.io.Bin.S(java.io.Enc.Default.GetBytes(s)); }
        public static sbyte[] getBytes(string s, string enc) { return java.io.Bin.S(java.io.Enc.Get(enc).GetBytes(s)); }
        public static void getChars(string s, int srcBegin, int srcEnd, char[] dst, int dstBegin) { s.CopyTo(srcBegin, dst, dstBegin, srcEnd - srcBegin); }
        public static int indexOf(string s, int ch) { return indexOf(s, ch, 0); }
        public static int indexOf(string s, int ch, int from)
        {
            if (from < 0) from = 0;
            // Code points above 0xFFFF give -1 in this stub, while Java's indexOf finds them as
            // surrogate pairs.
            if (from >= s.Length || ch > 0xFFFF) return -1;
            return s.IndexOf((char)ch, from);
        }
        public static int indexOf(string s, string t) { return s.IndexOf(t, StringComparison.Ordinal); }
        public static int lastIndexOf(string s, string t) { return t.Length == 0 ? s.Length : s.LastIndexOf(t, StringComparison.Ordinal); }
        public static int length(string s) { return s.Length; }
        public static string replace(string s, char a, char b) { return s.Replace(a, b); }
        public static bool startsWith(string s, string t) { return s.StartsWith(t, StringComparison.Ordinal); }
        public static string substring(string s, int begin) { return substring(s, begin, s.Length); }
        public static string substring(string s, int begin, int end)
        {
            if (begin < 0 || end > s.Length || begin > end) throw new java.lang.IndexOutOfBoundsException("String index out of range: " + (begin < 0 ? begin : end > s.Length ? end : end - begin));
            return s.Substring(begin, end - begin);
        }
        /// <summary>
        /// The stub lowercases with the invariant culture, while Java's no-argument toLowerCase
        /// uses the default locale.
        /// </summary>
        public static string toLowerCase(string s) { return s.ToLowerInvariant(); }
        public static string toUpperCase(string s) { return s.ToUpperInvariant(); }
        public static string trim(string s)
        {
            int b = 0, e = s.Length;
            while (b < e && s[b] <= ' ') b++;
            while (e > b && s[e - 1] <= ' ') e--;
            return b == 0 && e == s.Length ? s : s.Substring(b, e - b);
        }
        public static string valueOf(object o)
        {
            if (o == null) return "null";
            if (o is bool) return valueOf((bool)o);
            if (o is IFormattable && !(o is Enum)) return java.lang.Boxes.Text(o);
            return o.ToString();
        }
        public static string valueOf(bool b) { return b ? "true" : "false"; }
        public static string valueOf(int i) { return i.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        public static string valueOf(long l) { return l.ToString(System.Globalization.CultureInfo.InvariantCulture); }
    }

    public static class ThrowableWrapper
    {
        public static java.lang.Throwable wrapThrowable(Exception e)
        {
            return e as java.lang.Throwable ?? new java.lang.Throwable(e);
        }
    }

    public static class __n214b0f1c28eed475ce67c68b
    {
        public static string genCastToString(object o) { return (string)o; }
        public static bool isInstanceOfString(object o) { return o is string; }
    }
}
