// Stand-in for the Visual J# runtime (vjslib), which no registry serves: only the members that 003 calls, with Java behaviour.
using System;
using System.Text;
using SIO = System.IO;

namespace java.io
{
    internal static class Enc
    {
        internal static readonly Encoding Default = Encoding.Default is UTF8Encoding || Encoding.Default.CodePage == 65001 ? new UTF8Encoding(false) : Encoding.Default;
        internal static Encoding Get(string name)
        {
            if (name == null) throw new java.lang.NullPointerException();
            // Dashes and underscores are dropped anywhere in the name before matching, so
            // spellings such as "U_T_F-8" resolve here, while Java's charset lookup accepts only
            // its listed names and aliases. Names that fall through to Encoding.GetEncoding follow
            // .NET naming rather than Java's.
            string n = name.ToUpperInvariant().Replace("-", "").Replace("_", "");
            try
            {
                switch (n)
                {
                    case "UTF8": return new UTF8Encoding(false);
                    case "ISO88591": case "88591": case "LATIN1": case "ISOLATIN1": return Encoding.GetEncoding(28591);
                    case "ASCII": case "USASCII": return Encoding.ASCII;
                    case "UTF16": case "UNICODE": return new UnicodeEncoding(true, true);
                    case "UTF16BE": case "UNICODEBIGUNMARKED": return new UnicodeEncoding(true, false);
                    case "UTF16LE": case "UNICODELITTLEUNMARKED": return new UnicodeEncoding(false, false);
                }
                int cp;
                if (n.StartsWith("CP") && int.TryParse(n.Substring(2), out cp)) return Encoding.GetEncoding(cp);
                if (n.StartsWith("MS") && int.TryParse(n.Substring(2), out cp)) return Encoding.GetEncoding(cp);
                return Encoding.GetEncoding(name);
            }
            catch (ArgumentException) { throw new UnsupportedEncodingException(name); }
            catch (NotSupportedException) { throw new UnsupportedEncodingException(name); }
        }
    }

    internal static class Bin
    {
        internal static byte[] B(sbyte[] a) { return (byte[])(Array)a; }
        internal static sbyte[] S(byte[] a) { var r = new sbyte[a.Length]; Buffer.BlockCopy(a, 0, r, 0, a.Length); return r; }
        internal static byte[] BE(long v, int n) { var b = new byte[n]; for (int i = n - 1; i >= 0; i--) { b[i] = (byte)v; v >>= 8; } return b; }
        internal static long FromBE(byte[] b) { long v = 0; foreach (byte x in b) v = (v << 8) | x; return v; }
        internal static byte[] Mutf8(string s)
        {
            var ms = new SIO.MemoryStream();
            ms.WriteByte(0); ms.WriteByte(0);
            foreach (char c in s)
            {
                if (c >= 1 && c <= 0x7F) ms.WriteByte((byte)c);
                else if (c <= 0x7FF) { ms.WriteByte((byte)(0xC0 | (c >> 6))); ms.WriteByte((byte)(0x80 | (c & 0x3F))); }
                else { ms.WriteByte((byte)(0xE0 | (c >> 12))); ms.WriteByte((byte)(0x80 | ((c >> 6) & 0x3F))); ms.WriteByte((byte)(0x80 | (c & 0x3F))); }
            }
            var r = ms.ToArray();
            int len = r.Length - 2;
            // Java's writeUTF reports an over-long string with UTFDataFormatException. This stub
            // throws a plain IOException instead, so the more specific Java type never appears.
            if (len > 65535) throw new IOException("encoded string too long: " + len + " bytes");
            r[0] = (byte)(len >> 8); r[1] = (byte)len;
            return r;
        }
        internal static string FromMutf8(byte[] b)
        {
            var sb = new StringBuilder(b.Length);
            for (int i = 0; i < b.Length;)
            {
                int c = b[i];
                if (c < 0x80) { sb.Append((char)c); i++; }
                else if ((c & 0xE0) == 0xC0 && i + 1 < b.Length && (b[i + 1] & 0xC0) == 0x80) { sb.Append((char)(((c & 0x1F) << 6) | (b[i + 1] & 0x3F))); i += 2; }
                else if ((c & 0xF0) == 0xE0 && i + 2 < b.Length && (b[i + 1] & 0xC0) == 0x80 && (b[i + 2] & 0xC0) == 0x80)
                { sb.Append((char)(((c & 0x0F) << 12) | ((b[i + 1] & 0x3F) << 6) | (b[i + 2] & 0x3F))); i += 3; }
                else throw new IOException("malformed input around byte " + i);
            }
            return sb.ToString();
        }
    }

    public class IOException : java.lang.Exception { public IOException() { } public IOException(string msg) : base(msg) { } }
    public class EOFException : IOException { public EOFException() { } }
    public class FileNotFoundException : IOException { internal FileNotFoundException(string msg) : base(msg) { } }
    public class UnsupportedEncodingException : IOException { internal UnsupportedEncodingException(string msg) : base(msg) { } }

    public interface Serializable { }

    public abstract class InputStream
    {
        public InputStream() { }
        public abstract int read();
        public virtual int read(sbyte[] b) { return read(b, 0, b.Length); }
        public virtual int read(sbyte[] b, int off, int len)
        {
            if (b == null) throw new java.lang.NullPointerException();
            if (off < 0 || len < 0 || len > b.Length - off) throw new java.lang.IndexOutOfBoundsException();
            if (len == 0) return 0;
            int c = read();
            if (c == -1) return -1;
            b[off] = (sbyte)c;
            int i = 1;
            try
            {
                for (; i < len; i++)
                {
                    if ((c = read()) == -1) break;
                    b[off + i] = (sbyte)c;
                }
            }
            catch (IOException) { }
            return i;
        }
        public virtual long skip(long n)
        {
            long i = 0;
            while (i < n && read() != -1) i++;
            return i;
        }
        public virtual int available() { return 0; }
        public virtual void close() { }
        public virtual new object MemberwiseClone() { return base.MemberwiseClone(); }
    }

    public abstract class OutputStream
    {
        public OutputStream() { }
        public abstract void write(int b);
        public virtual void write(sbyte[] b) { write(b, 0, b.Length); }
        public virtual void write(sbyte[] b, int off, int len)
        {
            if (b == null) throw new java.lang.NullPointerException();
            if (off < 0 || len < 0 || len > b.Length - off) throw new java.lang.IndexOutOfBoundsException();
            for (int i = 0; i < len; i++) write(b[off + i]);
        }
        public virtual void flush() { }
        public virtual void close() { }
        public virtual new object MemberwiseClone() { return base.MemberwiseClone(); }
    }

    internal sealed class NetIn : InputStream
    {
        internal readonly SIO.Stream s;
        internal NetIn(SIO.Stream s) { this.s = s; }
        public override int read() { try { return s.ReadByte(); } catch (SIO.IOException e) { throw new IOException(e.Message); } catch (ObjectDisposedException) { throw new IOException("Stream closed"); } }
        public override int read(sbyte[] b, int off, int len)
        {
            if (off < 0 || len < 0 || len > b.Length - off) throw new java.lang.IndexOutOfBoundsException();
            if (len == 0) return 0;
            try { int n = s.Read(Bin.B(b), off, len); return n <= 0 ? -1 : n; }
            catch (SIO.IOException e) { throw new IOException(e.Message); }
            catch (ObjectDisposedException) { throw new IOException("Stream closed"); }
        }
        public override long skip(long n)
        {
            if (n <= 0) return 0;
            // On a seekable stream the skip stops at the end of the data, so it never reports more
            // than the bytes left. Java's FileInputStream.skip may move past the end of the file
            // and report the full count asked for.
            if (s.CanSeek) { long k = Math.Min(n, Math.Max(0, s.Length - s.Position)); s.Position += k; return k; }
            return base.skip(n);
        }
        public override int available()
        {
            try
            {
                // For a socket this reports only 1 or 0, telling whether any data is waiting.
                // Java's socket stream reports the number of bytes that can be read without
                // blocking.
                if (s is System.Net.Sockets.NetworkStream) return ((System.Net.Sockets.NetworkStream)s).DataAvailable ? 1 : 0;
                return s.CanSeek ? (int)Math.Min(int.MaxValue, s.Length - s.Position) : 0;
            }
            catch (ObjectDisposedException) { throw new IOException("Stream closed"); }
        }
        public override void close() { s.Dispose(); }
    }

    internal sealed class NetOut : OutputStream
    {
        internal readonly SIO.Stream s;
        internal NetOut(SIO.Stream s) { this.s = s; }
        public override void write(int b) { try { s.WriteByte((byte)b); } catch (SIO.IOException e) { throw new IOException(e.Message); } catch (ObjectDisposedException) { throw new IOException("Stream closed"); } }
        public override void write(sbyte[] b, int off, int len)
        {
            if (off < 0 || len < 0 || len > b.Length - off) throw new java.lang.IndexOutOfBoundsException();
            try { s.Write(Bin.B(b), off, len); } catch (SIO.IOException e) { throw new IOException(e.Message); } catch (ObjectDisposedException) { throw new IOException("Stream closed"); }
        }
        public override void flush() { try { s.Flush(); } catch (SIO.IOException e) { throw new IOException(e.Message); } catch (ObjectDisposedException) { throw new IOException("Stream closed"); } }
        public override void close() { s.Dispose(); }
    }

    internal sealed class JavaIn : SIO.Stream
    {
        readonly InputStream i;
        internal JavaIn(InputStream i) { this.i = i; }
        public override int Read(byte[] buffer, int offset, int count)
        {
            var t = new sbyte[count];
            int n = i.read(t, 0, count);
            if (n <= 0) return 0;
            Buffer.BlockCopy(t, 0, buffer, offset, n);
            return n;
        }
        public override bool CanRead { get { return true; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return false; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override void Flush() { }
        public override long Seek(long o, SIO.SeekOrigin r) { throw new NotSupportedException(); }
        public override void SetLength(long v) { throw new NotSupportedException(); }
        public override void Write(byte[] b, int o, int c) { throw new NotSupportedException(); }
    }

    internal sealed class JavaOut : SIO.Stream
    {
        readonly OutputStream o;
        internal JavaOut(OutputStream o) { this.o = o; }
        public override void Write(byte[] b, int off, int c) { if (c <= 0) return; var t = new sbyte[c]; Buffer.BlockCopy(b, off, t, 0, c); o.write(t, 0, c); }
        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override void Flush() { }
        public override long Seek(long x, SIO.SeekOrigin r) { throw new NotSupportedException(); }
        public override void SetLength(long v) { throw new NotSupportedException(); }
        public override int Read(byte[] b, int x, int c) { throw new NotSupportedException(); }
    }

    public class ByteArrayInputStream : InputStream
    {
        readonly sbyte[] buf; int pos;
        public ByteArrayInputStream(sbyte[] buf) { this.buf = buf; }
        public override int read() { lock (this) return pos < buf.Length ? (byte)buf[pos++] : -1; }
        public override int read(sbyte[] b, int off, int len)
        {
            lock (this)
            {
                if (off < 0 || len < 0 || len > b.Length - off) throw new java.lang.IndexOutOfBoundsException();
                if (pos >= buf.Length) return -1;
                if (len == 0) return 0;
                int n = Math.Min(len, buf.Length - pos);
                Array.Copy(buf, pos, b, off, n);
                pos += n;
                return n;
            }
        }
        public override long skip(long n) { lock (this) { long k = Math.Max(0, Math.Min(n, buf.Length - pos)); pos += (int)k; return k; } }
        public override int available() { return buf.Length - pos; }
    }

    public class ByteArrayOutputStream : OutputStream
    {
        sbyte[] buf; int count;
        public ByteArrayOutputStream() : this(32) { }
        public ByteArrayOutputStream(int size) { if (size < 0) throw new java.lang.IllegalArgumentException("Negative initial size: " + size); buf = new sbyte[size]; }
        void Grow(int n) { if (count + n > buf.Length) Array.Resize(ref buf, Math.Max(buf.Length * 2, count + n)); }
        public override void write(int b) { lock (this) { Grow(1); buf[count++] = (sbyte)b; } }
        public override void write(sbyte[] b, int off, int len)
        {
            lock (this)
            {
                if (off < 0 || len < 0 || len > b.Length - off) throw new java.lang.IndexOutOfBoundsException();
                Grow(len); Array.Copy(b, off, buf, count, len); count += len;
            }
        }
        public sbyte[] toByteArray() { lock (this) { var r = new sbyte[count]; Array.Copy(buf, r, count); return r; } }
        public int size() { return count; }
        public void reset() { count = 0; }
        public void writeTo(OutputStream o) { lock (this) o.write(buf, 0, count); }
        public string toString(string enc) { lock (this) return Enc.Get(enc).GetString(Bin.B(buf), 0, count); }
    }

    public class FileInputStream : InputStream
    {
        readonly NetIn n;
        public FileInputStream(File f)
        {
            try { n = new NetIn(new SIO.FileStream(f.getPath(), SIO.FileMode.Open, SIO.FileAccess.Read, SIO.FileShare.ReadWrite | SIO.FileShare.Delete)); }
            catch (Exception e) when (e is SIO.IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            { throw new FileNotFoundException(f.getPath() + " (" + e.Message + ")"); }
        }
        public override int read() { return n.read(); }
        public override int read(sbyte[] b, int off, int len) { return n.read(b, off, len); }
        public override long skip(long k) { return n.skip(k); }
        public override int available() { return n.available(); }
        public override void close() { n.close(); }
    }

    public class FileOutputStream : OutputStream
    {
        readonly NetOut n;
        public FileOutputStream(File f)
        {
            try { n = new NetOut(new SIO.FileStream(f.getPath(), SIO.FileMode.Create, SIO.FileAccess.Write, SIO.FileShare.Read)); }
            catch (Exception e) when (e is SIO.IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            { throw new FileNotFoundException(f.getPath() + " (" + e.Message + ")"); }
        }
        public override void write(int b) { n.write(b); }
        public override void write(sbyte[] b, int off, int len) { n.write(b, off, len); }
        public override void flush() { n.flush(); }
        public override void close() { n.close(); }
    }

    public class DataOutputStream : OutputStream
    {
        readonly OutputStream o;
        public DataOutputStream(OutputStream o) { this.o = o; }
        public override void write(int b) { o.write(b); }
        public override void write(sbyte[] b, int off, int len) { o.write(b, off, len); }
        public void writeLong(long v) { o.write(Bin.S(Bin.BE(v, 8)), 0, 8); }
        public void writeUTF(string s) { var b = Bin.Mutf8(s); o.write(Bin.S(b), 0, b.Length); }
        public override void flush() { o.flush(); }
        public override void close() { try { flush(); } catch (IOException) { } o.close(); }
    }

    public class PrintStream : OutputStream
    {
        readonly OutputStream o;
        internal PrintStream(SIO.Stream s) { o = new NetOut(s); }
        public void println(string s)
        {
            lock (this)
            {
                try
                {
                    var b = Enc.Default.GetBytes((s ?? "null") + java.lang.System.LineSeparator);
                    o.write(Bin.S(b), 0, b.Length); o.flush();
                }
                catch (IOException) { }
            }
        }
        public override void write(int b) { try { o.write(b); if (b == '\n') o.flush(); } catch (IOException) { } }
        public override void write(sbyte[] b, int off, int len) { try { o.write(b, off, len); o.flush(); } catch (IOException) { } }
        public override void flush() { try { o.flush(); } catch (IOException) { } }
    }

    /// <summary>
    /// Unlike Java's ObjectOutputStream, no stream header is written on construction. close() stays
    /// the empty base method, so closing this stream leaves the wrapped stream open, while Java's
    /// close flushes and closes it.
    /// </summary>
    public class ObjectOutputStream : OutputStream
    {
        readonly DataOutputStream o;
        internal ObjectOutputStream(OutputStream o) { this.o = new DataOutputStream(o); }
        /// <summary>
        /// Writes a 4-byte big-endian length and then a .NET BinaryFormatter image, not the Java
        /// serialization format, so Java's ObjectInputStream cannot read it and readObject below
        /// reverses it. BinaryFormatter needs the .NET [Serializable] attribute on the type;
        /// implementing the Serializable interface above does not satisfy it.
        /// </summary>
        public void writeObject(object x)
        {
            var ms = new SIO.MemoryStream();
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(ms, x);
            writeInt((int)ms.Length); o.write(Bin.S(ms.ToArray()), 0, (int)ms.Length);
        }
        public void writeInt(int v) { o.write(Bin.S(Bin.BE(v, 4)), 0, 4); }
        public override void write(int b) { o.write(b); }
        public override void flush() { o.flush(); }
    }

    /// <summary>
    /// As with the writer, the constructor reads no stream header and close() is the inherited
    /// empty method, so the wrapped stream stays open. Java's ObjectInputStream reads the header
    /// when constructed and closes the wrapped stream on close.
    /// </summary>
    public class ObjectInputStream : InputStream
    {
        readonly InputStream i;
        internal ObjectInputStream(InputStream i) { this.i = i; }
        byte[] Fully(int n)
        {
            var b = new sbyte[n];
            for (int k = 0; k < n;) { int r = i.read(b, k, n - k); if (r < 0) throw new EOFException(); k += r; }
            return Bin.B(b);
        }
        public object readObject()
        {
            var ms = new SIO.MemoryStream(Fully(readInt()));
            return new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(ms);
        }
        public int readInt() { return (int)Bin.FromBE(Fully(4)); }
        public override int read() { return i.read(); }
    }

    public abstract class Reader
    {
        public virtual int read() { var c = new char[1]; return read(c, 0, 1) == -1 ? -1 : c[0]; }
        public virtual int read(char[] c) { return read(c, 0, c.Length); }
        public abstract int read(char[] c, int off, int len);
        public abstract void close();
    }

    public class CharArrayReader : Reader
    {
        char[] buf; int pos, end;
        public CharArrayReader(char[] buf, int off, int len)
        {
            if (off < 0 || off > buf.Length || len < 0) throw new java.lang.IllegalArgumentException();
            this.buf = buf; pos = off; end = Math.Min(off + len, buf.Length);
        }
        public override int read(char[] c, int off, int len)
        {
            if (buf == null) throw new IOException("Stream closed");
            // With the reader at its end, a zero-length read returns -1 here, while Java's
            // CharArrayReader returns 0 for len 0 before testing for the end. There is also no
            // bounds check, so a bad off or len raises .NET argument exceptions from Array.Copy
            // rather than IndexOutOfBoundsException.
            if (pos >= end) return -1;
            int n = Math.Min(len, end - pos);
            Array.Copy(buf, pos, c, off, n); pos += n;
            return n;
        }
        public override void close() { buf = null; }
    }

    public class StringReader : Reader
    {
        string s; int pos;
        public StringReader(string s) { this.s = s; }
        public override int read(char[] c, int off, int len)
        {
            if (s == null) throw new IOException("Stream closed");
            if (len == 0) return 0;
            if (pos >= s.Length) return -1;
            int n = Math.Min(len, s.Length - pos);
            s.CopyTo(pos, c, off, n); pos += n;
            return n;
        }
        public override void close() { s = null; }
    }

    public class InputStreamReader : Reader
    {
        readonly InputStream i;
        readonly Decoder dec;
        readonly sbyte[] bytes = new sbyte[8192];
        char[] chars = new char[8193];
        int cpos, clen;
        bool eof;
        public InputStreamReader(InputStream i) : this(i, Enc.Default) { }
        public InputStreamReader(InputStream i, string enc) : this(i, Enc.Get(enc)) { }
        InputStreamReader(InputStream i, Encoding e) { this.i = i; dec = e.GetDecoder(); }
        public override int read(char[] c, int off, int len)
        {
            lock (this)
            {
                if (off < 0 || len < 0 || len > c.Length - off) throw new java.lang.IndexOutOfBoundsException();
                if (len == 0) return 0;
                while (cpos >= clen)
                {
                    if (eof) return -1;
                    int n = i.read(bytes, 0, bytes.Length);
                    cpos = 0;
                    if (n < 0) { eof = true; clen = dec.GetChars(new byte[0], 0, 0, chars, 0, true); }
                    else clen = dec.GetChars(Bin.B(bytes), 0, n, chars, 0, false);
                }
                int k = Math.Min(len, clen - cpos);
                Array.Copy(chars, cpos, c, off, k); cpos += k;
                return k;
            }
        }
        public override void close() { i.close(); }
    }

    public class FileReader : InputStreamReader
    {
        public FileReader(string fileName) : base(new FileInputStream(new File(fileName))) { }
    }

    public class BufferedReader : Reader
    {
        readonly Reader r;
        readonly char[] buf = new char[8192];
        int pos, len;
        public BufferedReader(Reader r) { this.r = r; }
        public override int read(char[] c, int off, int n)
        {
            lock (this)
            {
                if (n == 0) return 0;
                if (pos >= len)
                {
                    if (n >= buf.Length) return r.read(c, off, n);
                    int k = r.read(buf, 0, buf.Length);
                    if (k <= 0) return k < 0 ? -1 : 0;
                    pos = 0; len = k;
                }
                int m = Math.Min(n, len - pos);
                Array.Copy(buf, pos, c, off, m); pos += m;
                return m;
            }
        }
        public override void close() { r.close(); }
    }

    public abstract class Writer
    {
        public virtual void write(int c) { write(new[] { (char)c }, 0, 1); }
        public virtual void write(string s) { write(s, 0, s.Length); }
        public abstract void write(char[] c, int off, int len);
        public virtual void write(string s, int off, int len) { var c = new char[len]; s.CopyTo(off, c, 0, len); write(c, 0, len); }
        public abstract void flush();
        public virtual void close() { }
        public virtual new object MemberwiseClone() { return base.MemberwiseClone(); }
    }

    public class OutputStreamWriter : Writer
    {
        readonly OutputStream o;
        readonly Encoder enc;
        readonly SIO.MemoryStream pending = new SIO.MemoryStream();
        byte[] tmp = new byte[256];
        public OutputStreamWriter(OutputStream o, string enc) : this(o, Enc.Get(enc)) { }
        internal OutputStreamWriter(OutputStream o, Encoding e) { this.o = o; enc = e.GetEncoder(); }
        void Push(bool force)
        {
            if (pending.Length > 0 && (force || pending.Length >= 8192))
            {
                o.write(Bin.S(pending.ToArray()), 0, (int)pending.Length);
                pending.SetLength(0);
            }
        }
        public override void write(char[] c, int off, int len)
        {
            lock (this)
            {
                int need = enc.GetByteCount(c, off, len, false);
                if (tmp.Length < need) tmp = new byte[need];
                int n = enc.GetBytes(c, off, len, tmp, 0, false);
                pending.Write(tmp, 0, n);
                Push(false);
            }
        }
        public override void write(int c) { write(new[] { (char)c }, 0, 1); }
        public override void flush() { lock (this) { Push(true); o.flush(); } }
        public override void close()
        {
            lock (this)
            {
                int n = enc.GetBytes(new char[0], 0, 0, tmp, 0, true);
                pending.Write(tmp, 0, n);
                flush(); o.close();
            }
        }
    }

    public class StringWriter : Writer
    {
        readonly StringBuilder sb = new StringBuilder();
        public StringWriter() { }
        public override void write(int c) { lock (this) sb.Append((char)c); }
        public override void write(string s) { lock (this) sb.Append(s); }
        public override void write(char[] c, int off, int len) { lock (this) sb.Append(c, off, len); }
        public override void write(string s, int off, int len) { lock (this) sb.Append(s, off, len); }
        public override void flush() { }
        public override string ToString() { lock (this) return sb.ToString(); }
    }

    public class PrintWriter : Writer
    {
        readonly Writer o;
        public PrintWriter(Writer w) { o = w; }
        public PrintWriter(OutputStream o) : this(new OutputStreamWriter(o, Enc.Default)) { }
        public override void write(char[] c, int off, int len) { try { o.write(c, off, len); } catch (IOException) { } }
        public override void write(int c) { try { o.write(c); } catch (IOException) { } }
        public override void write(string s, int off, int len) { try { o.write(s, off, len); } catch (IOException) { } }
        public void print(string s) { write(s ?? "null"); }
        public virtual void println() { write(java.lang.System.LineSeparator); }
        public virtual void println(string s) { lock (this) { print(s); println(); } }
        public virtual void println(object x) { println(com.ms.vjsharp.lang.StringImpl.valueOf(x)); }
        public override void flush() { try { o.flush(); } catch (IOException) { } }
        public override void close() { try { o.close(); } catch (IOException) { } }
    }

    public abstract class FilterWriter : Writer
    {
        protected Writer @out;
        protected FilterWriter(Writer w) { @out = w; }
        public override void write(int c) { @out.write(c); }
        public override void write(char[] c, int off, int len) { @out.write(c, off, len); }
        public override void write(string s, int off, int len) { @out.write(s, off, len); }
        public override void flush() { @out.flush(); }
        public override void close() { @out.close(); }
    }

    public class File
    {
        public static readonly char separatorChar = SIO.Path.DirectorySeparatorChar;
        public static readonly string separator = separatorChar.ToString();
        public static readonly string pathSeparator = SIO.Path.PathSeparator.ToString();
        readonly string path;
        public File(string path)
        {
            if (path == null) throw new java.lang.NullPointerException();
            this.path = Norm(path);
        }
        public File(string parent, string child) : this(parent == null ? child : Join(Norm(parent), child)) { }
        public File(File parent, string child) : this(parent == null ? child : Join(parent.path, child)) { }
        static string Join(string p, string c)
        {
            if (c == null) throw new java.lang.NullPointerException();
            if (p.Length == 0) return separator + c;
            return p.EndsWith(separator) ? p + c : p + separator + c;
        }
        static string Norm(string p)
        {
            var sb = new StringBuilder(p.Length);
            foreach (char c in p) if (!(c == separatorChar && sb.Length > 0 && sb[sb.Length - 1] == separatorChar)) sb.Append(c);
            if (sb.Length > 1 && sb[sb.Length - 1] == separatorChar) sb.Length--;
            return sb.ToString();
        }
        public bool exists() { return SIO.File.Exists(path) || SIO.Directory.Exists(path); }
        public bool isFile() { return SIO.File.Exists(path); }
        public bool isDirectory() { return SIO.Directory.Exists(path); }
        public bool canRead()
        {
            if (isDirectory()) return true;
            try { using (new SIO.FileStream(path, SIO.FileMode.Open, SIO.FileAccess.Read, SIO.FileShare.ReadWrite | SIO.FileShare.Delete)) return true; }
            catch (Exception) { return false; }
        }
        public bool delete()
        {
            try
            {
                if (SIO.File.Exists(path)) { SIO.File.Delete(path); return true; }
                if (SIO.Directory.Exists(path)) { SIO.Directory.Delete(path, false); return true; }
            }
            catch (Exception) { }
            return false;
        }
        public bool renameTo(File dest)
        {
            try
            {
                if (SIO.File.Exists(path)) { if (SIO.File.Exists(dest.path)) SIO.File.Delete(dest.path); SIO.File.Move(path, dest.path); return true; }
                if (SIO.Directory.Exists(path)) { SIO.Directory.Move(path, dest.path); return true; }
            }
            catch (Exception) { }
            return false;
        }
        public string getAbsolutePath() { return SIO.Path.IsPathRooted(path) ? path : Join(Environment.CurrentDirectory, path); }
        public string getCanonicalPath()
        {
            // Path.GetFullPath resolves "." and ".." only as text and does not follow symbolic
            // links, whereas Java's getCanonicalPath also resolves links. Two paths to one file
            // can therefore give different results here.
            try { return Norm(SIO.Path.GetFullPath(getAbsolutePath())); }
            catch (Exception e) { throw new IOException(e.Message); }
        }
        public string getName() { int i = path.LastIndexOf(separatorChar); return i < 0 ? path : path.Substring(i + 1); }
        public string getPath() { return path; }
        public long lastModified()
        {
            if (!exists()) return 0;
            var t = SIO.File.Exists(path) ? SIO.File.GetLastWriteTimeUtc(path) : SIO.Directory.GetLastWriteTimeUtc(path);
            return (t.Ticks - 621355968000000000L) / 10000;
        }
        public long length() { try { return SIO.File.Exists(path) ? new SIO.FileInfo(path).Length : 0; } catch (Exception) { return 0; } }
        public string[] list()
        {
            if (!SIO.Directory.Exists(path)) return null;
            try { return Array.ConvertAll(SIO.Directory.GetFileSystemEntries(path), SIO.Path.GetFileName); }
            catch (Exception) { return null; }
        }
        public override string ToString() { return path; }
    }

    public class RandomAccessFile
    {
        readonly SIO.FileStream f;
        public RandomAccessFile(File file, string mode)
        {
            // Java also accepts the modes "rws" and "rwd". Here they raise
            // IllegalArgumentException like any other unknown mode.
            if (mode != "r" && mode != "rw") throw new java.lang.IllegalArgumentException("Illegal mode \"" + mode + "\" must be one of \"r\", \"rw\"");
            try
            {
                f = mode == "r" ? new SIO.FileStream(file.getPath(), SIO.FileMode.Open, SIO.FileAccess.Read, SIO.FileShare.ReadWrite | SIO.FileShare.Delete)
                                : new SIO.FileStream(file.getPath(), SIO.FileMode.OpenOrCreate, SIO.FileAccess.ReadWrite, SIO.FileShare.ReadWrite | SIO.FileShare.Delete);
            }
            catch (Exception e) when (e is SIO.IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            { throw new FileNotFoundException(file.getPath() + " (" + e.Message + ")"); }
        }
        T Io<T>(Func<T> a)
        {
            try { return a(); }
            catch (SIO.IOException e) { throw new IOException(e.Message); }
            catch (ObjectDisposedException) { throw new IOException("Stream Closed"); }
            catch (NotSupportedException e) { throw new IOException(e.Message); }
            catch (UnauthorizedAccessException e) { throw new IOException(e.Message); }
        }
        public void close() { f.Dispose(); }
        public long getFilePointer() { return Io(() => f.Position); }
        public long length() { return Io(() => f.Length); }
        public void seek(long pos) { if (pos < 0) throw new IOException("Negative seek offset"); Io(() => f.Position = pos); }
        public int read(sbyte[] b) { return Io(() => { int n = f.Read(Bin.B(b), 0, b.Length); return n == 0 && b.Length > 0 ? -1 : n; }); }
        byte[] Fully(int n)
        {
            var b = new byte[n];
            Io(() => { for (int k = 0; k < n;) { int r = f.Read(b, k, n - k); if (r <= 0) throw new EOFException(); k += r; } return 0; });
            return b;
        }
        public bool readBoolean() { return Fully(1)[0] != 0; }
        public sbyte readByte() { return (sbyte)Fully(1)[0]; }
        public short readShort() { return (short)Bin.FromBE(Fully(2)); }
        public int readInt() { return (int)Bin.FromBE(Fully(4)); }
        public long readLong() { return Bin.FromBE(Fully(8)); }
        public float readFloat() { return java.lang.Float.intBitsToFloat(readInt()); }
        public double readDouble() { return BitConverter.Int64BitsToDouble(readLong()); }
        public string readUTF() { var l = Fully(2); return Bin.FromMutf8(Fully((l[0] << 8) | l[1])); }
        void W(byte[] b) { Io(() => { f.Write(b, 0, b.Length); return 0; }); }
        public void write(sbyte[] b) { W(Bin.B(b)); }
        public void writeBoolean(bool v) { W(new[] { (byte)(v ? 1 : 0) }); }
        public void writeByte(int v) { W(new[] { (byte)v }); }
        public void writeShort(int v) { W(Bin.BE(v, 2)); }
        public void writeInt(int v) { W(Bin.BE(v, 4)); }
        public void writeLong(long v) { W(Bin.BE(v, 8)); }
        public void writeFloat(float v) { writeInt(java.lang.Float.floatToIntBits(v)); }
        public void writeDouble(double v) { writeLong(java.lang.Double.doubleToLongBits(v)); }
        public void writeUTF(string s) { W(Bin.Mutf8(s)); }
    }
}
