// Stand-in for the Visual J# runtime (vjslib), which no registry serves: only the members that 003 calls, with Java behaviour.
using System;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using java.io;

namespace java.util.zip
{
    public class Deflater
    {
        public const int BEST_SPEED = 1;
        internal readonly int level;
        public Deflater(int level)
        {
            if ((level < 0 || level > 9) && level != -1) throw new java.lang.IllegalArgumentException();
            this.level = level;
        }
        public void end() { }
    }

    public class DeflaterOutputStream : OutputStream
    {
        readonly OutputStream o;
        readonly Deflater def;
        DeflateStream ds;
        uint a = 1, b;
        bool finished;
        public DeflaterOutputStream(OutputStream o, Deflater def) { this.o = o; this.def = def; }
        void Begin()
        {
            if (ds != null) return;
            if (finished) throw new IOException("write beyond end of stream");
            int lv = def.level == -1 ? 6 : def.level;
            o.write(0x78);
            o.write(lv <= 1 ? 0x01 : lv < 6 ? 0x5E : lv == 6 ? 0x9C : 0xDA);
            // Levels 2 to 9 collapse onto three .NET compression levels, so compressed bytes can
            // differ from Java's zlib output for the same data and level, though the stream stays
            // valid zlib.
            ds = new DeflateStream(new JavaOut(o), lv == 0 ? CompressionLevel.NoCompression : lv == 1 ? CompressionLevel.Fastest : CompressionLevel.Optimal, true);
        }
        void Adler(byte[] d, int off, int len)
        {
            for (int i = 0; i < len; i++) { a = (a + d[off + i]) % 65521; b = (b + a) % 65521; }
        }
        public override void write(int x) { write(new[] { (sbyte)x }, 0, 1); }
        public override void write(sbyte[] d, int off, int len)
        {
            if (off < 0 || len < 0 || len > d.Length - off) throw new java.lang.IndexOutOfBoundsException();
            Begin();
            var bytes = (byte[])(Array)d;
            Adler(bytes, off, len);
            ds.Write(bytes, off, len);
        }
        public void finish()
        {
            if (finished) return;
            Begin();
            ds.Dispose();
            finished = true;
            uint v = (b << 16) | a;
            o.write(new[] { (sbyte)(v >> 24), (sbyte)(v >> 16), (sbyte)(v >> 8), (sbyte)v }, 0, 4);
        }
        public override void flush() { o.flush(); }
        public override void close() { finish(); o.close(); }
    }

    public class InflaterInputStream : InputStream
    {
        readonly InputStream i;
        DeflateStream ds;
        public InflaterInputStream(InputStream i) { if (i == null) throw new java.lang.NullPointerException(); this.i = i; }
        void Begin()
        {
            if (ds != null) return;
            int cmf = i.read(), flg = i.read();
            if (cmf < 0 || flg < 0) throw new EOFException();
            if ((cmf & 0x0F) != 8 || ((cmf << 8) | flg) % 31 != 0 || (flg & 0x20) != 0) throw new IOException("incorrect header check");
            // Only the header is checked: the trailing Adler-32 checksum is never read or
            // verified, unlike Java's inflater, which reports a mismatch as a ZipException.
            ds = new DeflateStream(new JavaIn(i), CompressionMode.Decompress, true);
        }
        public override int read() { var x = new sbyte[1]; return read(x, 0, 1) <= 0 ? -1 : (byte)x[0]; }
        public override int read(sbyte[] d, int off, int len)
        {
            if (off < 0 || len < 0 || len > d.Length - off) throw new java.lang.IndexOutOfBoundsException();
            if (len == 0) return 0;
            Begin();
            // Corrupt data surfaces as a plain IOException, whereas Java throws ZipException, a
            // subclass of it.
            try { int n = ds.Read((byte[])(Array)d, off, len); return n <= 0 ? -1 : n; }
            catch (System.IO.InvalidDataException e) { throw new IOException(e.Message); }
        }
        public override void close() { if (ds != null) ds.Dispose(); i.close(); }
    }
}

namespace java.sql
{
    public class SQLException : java.lang.Exception
    {
        readonly string state; readonly int code;
        SQLException next;
        public SQLException() { }
        public SQLException(string reason) : base(reason) { }
        public SQLException(string reason, string sqlState, int vendorCode) : base(reason) { state = sqlState; code = vendorCode; }
        public void setNextException(SQLException e)
        {
            lock (this) { var p = this; while (p.next != null) p = p.next; p.next = e; }
        }
    }

    public class Date : java.util.Date
    {
        public Date(long ms) : base(ms) { }
        public override string ToString() { return new java.text.SimpleDateFormat("yyyy-MM-dd").format(this); }
    }

    public class Time : java.util.Date
    {
        public Time(long ms) : base(ms) { }
        public override string ToString() { return new java.text.SimpleDateFormat("HH:mm:ss").format(this); }
    }

    public class Timestamp : java.util.Date
    {
        public Timestamp(long ms) : base(ms) { }
        public override string ToString()
        {
            long ms = getTime() - java.util.Calendar.FloorDiv(getTime(), 1000) * 1000;
            string f = ms == 0 ? "0" : ms.ToString("000").TrimEnd('0');
            return new java.text.SimpleDateFormat("yyyy-MM-dd HH:mm:ss").format(this) + "." + f;
        }
    }
}

namespace java.net
{
    public class UnknownHostException : IOException { internal UnknownHostException(string msg) : base(msg) { } }

    public class InetAddress
    {
        string host;
        readonly IPAddress addr;
        InetAddress(string host, IPAddress addr) { this.host = host; this.addr = addr; }
        static IPAddress Pick(IPAddress[] a)
        {
            foreach (var x in a) if (x.AddressFamily == AddressFamily.InterNetwork) return x;
            return a.Length > 0 ? a[0] : null;
        }
        public static InetAddress getLocalHost()
        {
            string h = Dns.GetHostName();
            try { return new InetAddress(h, Pick(Dns.GetHostAddresses(h)) ?? IPAddress.Loopback); }
            catch (SocketException) { return new InetAddress(h, IPAddress.Loopback); }
        }
        public static InetAddress getByName(string host)
        {
            if (string.IsNullOrEmpty(host) || host == "localhost") return new InetAddress("localhost", IPAddress.Loopback);
            IPAddress ip;
            if (IPAddress.TryParse(host, out ip)) return new InetAddress(null, ip);
            try
            {
                var a = Pick(Dns.GetHostAddresses(host));
                if (a == null) throw new UnknownHostException(host);
                return new InetAddress(host, a);
            }
            catch (SocketException) { throw new UnknownHostException(host); }
        }
        public string getHostName()
        {
            if (host == null)
            {
                try { host = Dns.GetHostEntry(addr).HostName; }
                catch (Exception) { host = addr.ToString(); }
            }
            return host;
        }
        public string getHostAddress() { return addr.ToString(); }
        internal IPAddress Address { get { return addr; } }
        public override string ToString() { return (host ?? "") + "/" + addr; }
    }

    public class ServerSocket
    {
        readonly TcpListener l;
        public ServerSocket(int port)
        {
            try { l = new TcpListener(IPAddress.Any, port); l.Start(); }
            catch (SocketException e) { throw new IOException(e.Message); }
        }
        public int getLocalPort() { return ((IPEndPoint)l.LocalEndpoint).Port; }
        public Socket accept()
        {
            try { return new Socket(l.AcceptTcpClient()); }
            catch (SocketException e) { throw new IOException(e.Message); }
            catch (ObjectDisposedException) { throw new IOException("Socket is closed"); }
            catch (InvalidOperationException) { throw new IOException("Socket is closed"); }
        }
    }

    public class Socket
    {
        readonly TcpClient c;
        InputStream i; OutputStream o;
        internal Socket(TcpClient c) { this.c = c; }
        public InputStream getInputStream() { lock (this) return i ?? (i = new NetIn(c.GetStream())); }
        public OutputStream getOutputStream() { lock (this) return o ?? (o = new NetOut(c.GetStream())); }
        public void close() { c.Close(); }
    }

    public sealed class URL
    {
        readonly string spec;
        /// <summary>
        /// The spec is kept as given, with no parsing or validation, unlike Java's URL, which
        /// splits it into parts and rejects malformed input.
        /// </summary>
        internal URL(string spec) { this.spec = spec; }
        public string toExternalForm() { return spec; }
        public override string ToString() { return spec; }
    }
}

namespace java.security
{
    public class InvalidParameterException : java.lang.IllegalArgumentException
    {
        public InvalidParameterException(string msg) : base(msg) { }
    }

    public class SecureRandom : java.util.Random
    {
        readonly System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create();
        /// <summary>
        /// nextLong is the only member overridden, so other methods inherited from java.util.Random
        /// do not draw on the cryptographic generator, whereas Java's SecureRandom feeds every
        /// method through its secure source.
        /// </summary>
        public override long nextLong() { var b = new byte[8]; lock (rng) rng.GetBytes(b); return System.BitConverter.ToInt64(b, 0); }
    }
}

namespace java.lang.@ref
{
    // .NET has no soft references: the referent is held weakly, so it may go at any collection.
    public class SoftReference
    {
        readonly global::System.WeakReference r;
        public SoftReference(object referent) { r = new global::System.WeakReference(referent); }
        public virtual object get() { return r.Target; }
    }
}
