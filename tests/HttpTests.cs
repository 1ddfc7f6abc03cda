using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.catjsyenv;
using com.quavanex.catjsystem.catjsyhttp;
using com.quavanex.catjsystem.catjsyhttp.localserver;
using com.quavanex.catjsystem.catjsymsg;
using Xunit;
using S = com.ms.vjsharp.lang.StringImpl;

namespace BackEnd.Tests
{
    // A local server on a free loopback port serving a copy of the sample install plus two servlets:
    // "msg" (CATMessageServlet, where command agents poll) and "echo" (below). A LocalUser is
    // registered, so requests without credentials get 401; the login exit answers it.
    public class HttpFixture : IDisposable
    {
        public readonly string Install, Url;
        public readonly LocalServletManager Server;
        public readonly TestLogin Login = new TestLogin();

        public HttpFixture()
        {
            Install = Path.GetDirectoryName(Tools.TempFile("x"));
            string sample = Path.Combine(Tools.Root, "003_comquavanexcatjsystem", "install");
            foreach (string f in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                // The rest of the path keeps its leading separator, so it can be appended to
                // Install directly.
                string to = Install + f.Substring(sample.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            string servlets = Path.Combine(Install, "resources", "servlet");
            File.WriteAllText(Path.Combine(servlets, "echo.XMLServlet"), "<CATServlet Class=\"BackEnd.Tests.EchoServlet\"/>");
            Server = new LocalServletManager(Install, 0);
            Url = "http://" + IPAddress.Loopback + ":" + Server.getListeningPort();
            new LocalUser("httpuser", "pw", "Http User");
            CATLogin.register(Login);
        }

        public void Dispose() { CATLogin.unregister(Login); Server.destroy(); }
    }

    public class TestLogin : CATILogin
    {
        public string Challenge;
        /// <summary>
        /// The response headers returned here answer the 401. The challenge is kept so a test can
        /// check it was asked.
        /// </summary>
        public string[] login(string header) { Challenge = header; return new[] { "Authorization: Basic aHR0cHVzZXI6cHc=" }; } // httpuser:pw
        public string[] proxyLogin(string header) { return null; }
    }

    // Reads the request body to its end and answers "echo:<body> session=<id>" without a length,
    // so the reply is chunked.
    public class EchoServlet : CATServlet
    {
        public override void request(string iPath, CATSession iSession, CATServletRequest iRequest)
        {
            string body = HttpTests.Read(iRequest.getInput());
            iRequest.setContentType("text/plain");
            iRequest.getOutput().write(S.getBytes("echo:" + body + " session=" + iSession.getID()));
        }
    }

    public class HttpTests : IClassFixture<HttpFixture>
    {
        readonly HttpFixture fx;
        public HttpTests(HttpFixture fx) { this.fx = fx; }

        public static string Read(java.io.InputStream input, int length = -1)
        {
            java.io.ByteArrayOutputStream bytes = new java.io.ByteArrayOutputStream();
            int c;
            while ((length < 0 || bytes.size() < length) && (c = input.read()) != -1) bytes.write(c);
            return S.createString(bytes.toByteArray());
        }

        class Text : ISerializable, IDeserializable
        {
            public string Value;
            public Text(string value = null) { Value = value; }
            public void serialize(java.io.OutputStream stream) { stream.write(S.getBytes(Value)); }
            public void deserialize(java.io.InputStream stream) { Value = Read(stream); }
        }

        // An agent's message: sends a reply, reads the next command (null for an empty answer).
        class Msg : ISerializable, IDeserializable
        {
            readonly CATCommandRespons reply;
            public CATCommandRequest Command;
            public Msg(string pool = null, string id = null, sbyte[][] answer = null) { reply = new CATCommandRespons(pool, id, answer); }
            public void serialize(java.io.OutputStream stream) { reply.stream(stream); }
            // Reads the command in CATCommandRequest's wire form: a 4-byte big-endian length (-1 for
            // null) before each string, byte array and argument count.
            public void deserialize(java.io.InputStream stream)
            {
                // The three strings, then the argument list, are read in the order they arrive.
                // Any IOException, including an EOFException from an empty answer, leaves Command
                // null.
                try { Command = new CATCommandRequest(Str(stream), Str(stream), Str(stream), null, Args(stream)); } catch (java.io.IOException) { Command = null; }
            }
            static int Int(java.io.InputStream s)
            {
                int n = 0;
                // The bytes 00 00 01 02 give 258. Four FF bytes give -1 through int overflow,
                // which marks null.
                for (int i = 0; i < 4; i++) { int b = s.read(); if (b < 0) throw new java.io.EOFException(); n = (n << 8) | b; }
                return n;
            }
            static sbyte[] Bytes(java.io.InputStream s)
            {
                int n = Int(s);
                // A negative length gives null and skips the loop.
                sbyte[] b = n < 0 ? null : new sbyte[n];
                for (int i = 0; i < n; i++) b[i] = (sbyte) s.read();
                return b;
            }
            static string Str(java.io.InputStream s) { sbyte[] b = Bytes(s); return b == null ? null : S.createString(b, "UTF-8"); }
            static sbyte[][] Args(java.io.InputStream s)
            {
                int n = Int(s);
                sbyte[][] a = n < 0 ? null : new sbyte[n][];
                for (int i = 0; i < n; i++) a[i] = Bytes(s);
                return a;
            }
        }

        string Post(string path, string body, java.util.Hashtable headers = null)
        {
            Text reply = new Text();
            new HttpConnection().transport(fx.Url + path, headers, new Text(body), reply);
            return reply.Value;
        }

        [Fact]
        public void GetUrlInputStreamReadsAServedFile()
        {
            HttpConnection conn = new HttpConnection();
            Assert.Contains("<h1>CATJSystem local server</h1>", Read(conn.getURLInputStream(fx.Url + "/file/index.html")));
            Assert.Equal("text/html", conn.getResponseContentType());
        }

        [Fact]
        public void TransportPostsThroughASerializerAndReadsTheReplyThroughADeserializer()
        {
            java.util.Hashtable headers = new java.util.Hashtable();
            headers.put("Content-Type", "text/plain");
            Assert.StartsWith("echo:a body with a length session=", Post("/echo", "a body with a length", headers));
        }

        [Fact]
        public void SessionCookieSetByTheServerIsSentBack()
        {
            // The client cookies are a shared instance, so a session left by another test is
            // cleared first.
            CATClientCookies.getInstance().clearCookies();
            string first = Post("/echo", "1");
            HttpConnection again = new HttpConnection();
            Text reply = new Text();
            again.transport(fx.Url + "/echo", null, new Text("2"), reply);
            // The second request reuses the session from the cookie, so the replies differ only in
            // the body.
            Assert.Equal(first.Replace("echo:1", "echo:2"), reply.Value);
            // An empty Set-Cookie list shows the server started no new session.
            Assert.Empty(again.getResponseHeaderValues("Set-Cookie")); // no new session
            // 8 is the length of "session=".
            Assert.Contains("LocalSessionID=" + first.Substring(first.IndexOf("session=") + 8), CATClientCookies.getInstance().writeCookies(fx.Url + "/x")[0]);
        }

        [Fact]
        public void UnauthorizedIsAnsweredThroughTheRegisteredLoginOnce()
        {
            CATClientCookies.getInstance().clearCookies();
            fx.Login.Challenge = null;
            // The first request gets 401 and is answered through TestLogin. The challenge header
            // it saw is checked below.
            Assert.Contains("CATJSystem", Read(new HttpConnection().getURLInputStream(fx.Url + "/file/index.html")));
            Assert.Equal("WWW-Authenticate: Basic realm=\"Test V5 login\"", fx.Login.Challenge);

            // A login exit that gives no credentials: the 401 is the answer.
            CATClientCookies.getInstance().clearCookies();
            NoLogin none = new NoLogin();
            CATLogin.register(none);
            try
            {
                java.io.IOException e = Assert.Throws<java.io.IOException>(() => new HttpConnection().getURLInputStream(fx.Url + "/file/index.html"));
                Assert.Equal("request failed with status 401", e.getMessage());
            }
            finally { CATLogin.unregister(none); }
        }

        class NoLogin : CATILogin
        {
            public string[] login(string header) { return null; }
            public string[] proxyLogin(string header) { return null; }
        }

        [Fact]
        public void SimulationServerServesTheSameGetInProcessWithoutASocket()
        {
            Read(new HttpConnection().getURLInputStream(fx.Url + "/file/index.html")); // signs in: LtpaToken2 cookie
            CATEnvironment env = new CATEnvironment("HttpTests");
            env.setValue("CATInstallPath", fx.Install);
            env.save();
            CATSession.setCurrentSession(new CATSession(null, "en", "HttpTests", null));
            java.lang.System.getProperties().put("CATJWS_SIMULATION_SERVER", "true");
            try
            {
                // Nothing listens on this port, so the in-process server is the only way this
                // request can be answered.
                string noServer = "http://" + IPAddress.Loopback + ":" + ClosedPort();
                Assert.Contains("<h1>CATJSystem local server</h1>", Read(new HttpConnection().getURLInputStream(noServer + "/file/index.html")));
                // A body without a length goes chunked, and the servlet reads it without the framing.
                Text reply = new Text();
                new HttpConnection().transport(noServer + "/echo", null, new Text("in-pro"), reply);
                Assert.StartsWith("echo:in-pro session=", reply.Value);
            }
            finally
            {
                // Removed again so that later tests go over real sockets.
                java.lang.System.getProperties().remove("CATJWS_SIMULATION_SERVER");
                CATSession.removeSession(CATSession.getCurrentSession());
            }
        }

        static int ClosedPort()
        {
            // Port 0 lets the system pick a free port. After Stop, nothing listens on it.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void MessageQueuePassesAMessageBetweenTwoThreads()
        {
            CATMessageQueue queue = CATMessageQueue.getQueue("HttpTests.queue");
            // The same name reaches the same queue the test is waiting on.
            new Thread(() => { Thread.Sleep(200); CATMessageQueue.getQueue("HttpTests.queue").sendMessage("ping"); }).Start();
            Assert.Equal("ping", queue.waitMessage(10000));
            Assert.Null(queue.waitMessage(100)); // nothing more: the wait times out
        }

        [Fact]
        public void CommandServerExecuteReturnsTheReplyOfAPollingAgent()
        {
            Msg next = new Msg();
            Thread agent = new Thread(() =>
            {
                Msg poll = new Msg("pool1");
                // A poll with a pool but no id or answer asks for the next command.
                new HttpConnection().transport(fx.Url + "/msg", null, poll, poll);
                CATCommandRequest r = poll.Command;
                // _args[0] is the "x" that execute sends below.
                sbyte[][] answer = { S.getBytes(r._command + "(" + S.createString(r._args[0]) + ") by agent") };
                // The reply's answer is the next command, which this agent leaves unanswered.
                new HttpConnection().transport(fx.Url + "/msg", null, new Msg("pool1", r._id, answer), next);
            });
            agent.Start();
            CATCommandServer server = new CATCommandServer("pool1");
            sbyte[][] reply = server.execute("build", new[] { S.getBytes("x") }, null, 30);
            Assert.Equal("build(x) by agent", S.createString(reply[0]));
            Assert.Null(server.execute("stop", null, null, 1)); // no answer: times out
            agent.Join();
            // The stop command is the second request on this server, so its id is "2". It was sent
            // with null arguments.
            Assert.Equal("2", next.Command._id);
            Assert.Null(next.Command._args);

            // A poll without a pool is refused.
            HttpConnection conn = new HttpConnection();
            // A Msg with no pool is refused with status 400.
            conn.transport(fx.Url + "/msg", null, new Msg(), new Msg());
            Assert.Equal(400, conn.getResponseStatus());
        }

        [Fact]
        public void NotFoundAndUnreachableHostAreReported()
        {
            java.io.IOException e = Assert.Throws<java.io.IOException>(() => new HttpConnection().getURLInputStream(fx.Url + "/file/nosuch.html"));
            Assert.Equal("request failed with status 404", e.getMessage());
            // transport hands an error status to the deserializer.
            HttpConnection conn = new HttpConnection();
            conn.transport(fx.Url + "/file/nosuch.html", null, null, new Text());
            Assert.Equal(404, conn.getResponseStatus());

            string closed = "http://" + IPAddress.Loopback + ":" + ClosedPort() + "/file/index.html";
            Assert.Throws<java.io.IOException>(() => new HttpConnection().getURLInputStream(closed));
            // transport reports a connection failure as TransportException, where
            // getURLInputStream gives IOException.
            Assert.Throws<TransportException>(() => new HttpConnection().transport(closed, null, new Text("x"), new Text()));
        }

        [Fact]
        public void CookiesAreSentByDomainPathSecurityPortAndExpiryThroughTheFilterExit()
        {
            CATClientCookies cookies = new CATClientCookies();
            cookies.readCookies("Set-Cookie: a=1; path=/app", "http://www.example.org/app/page");
            cookies.readCookies("Set-Cookie: b=\"2\"; domain=.example.org; path=/", "http://www.example.org/");
            cookies.readCookies("Set-Cookie: c=3; path=/; secure", "http://www.example.org/");
            cookies.readCookies("Set-Cookie: d=4; path=/; expires=Wed, 09-Jun-1999 10:18:14 GMT", "http://www.example.org/");
            cookies.readCookies("Set-Cookie: e=5; domain=other.org", "http://www.example.org/");
            cookies.readCookies("Set-Cookie2: f=6; Version=1; Port=\"8080\"; Path=/, g=7; Version=1; Path=/", "http://www.example.org:8080/");
            // At port 8080 under /app, a, b, f and g are sent. c is secure, d has expired, and e
            // named a domain other than the setting host. The quotes around b's value are dropped.
            Assert.Equal(new[] { "Cookie: a=1; b=2; f=6; g=7", "Cookie2: $Version=1" }, cookies.writeCookies("http://www.example.org:8080/app/x"));
            // Over https, a fails its path, f fails its port, and c passes as secure.
            Assert.Equal("Cookie: b=2; c=3; g=7", cookies.writeCookies("https://www.example.org/")[0]);
            Assert.Equal("Cookie: b=2", cookies.writeCookies("http://img.example.org/")[0]);
            // No cookie matches this host, yet the Cookie2 version header is still sent.
            Assert.Equal(new[] { "Cookie2: $Version=1" }, cookies.writeCookies("http://other.org/"));

            // A registered filter exit drops b when it is received.
            DropB filter = new DropB();
            CATCookieFilterManager.register(filter);
            cookies.readCookies("Set-Cookie: b=3; domain=.example.org; path=/", "http://www.example.org/");
            CATCookieFilterManager.unregister(filter);
            // The filtered b=3 was never stored, so b keeps its earlier value.
            Assert.Equal("Cookie: b=2", cookies.writeCookies("http://img.example.org/")[0]);
        }

        class DropB : CATICookieFilter
        {
            /// <summary>
            /// c[0] holds the direction and c[1] the cookie. Returning null drops the cookie.
            /// </summary>
            public string[] filterCookies(string[] c) { return c[0] == "Receive" && c[1].StartsWith("b=") ? null : c; }
        }

        // The proxy settings are read once per process from the system properties: a fresh AppDomain.
        [Fact]
        public void ProxySettingsSendTheRequestToTheProxyWithItsCredentials()
        {
            TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            string request = null;
            Thread t = new Thread(() =>
            {
                using (TcpClient c = proxy.AcceptTcpClient())
                {
                    NetworkStream net = c.GetStream();
                    StringBuilder head = new StringBuilder();
                    while (!head.ToString().EndsWith("\r\n\r\n")) head.Append((char)net.ReadByte());
                    request = head.ToString();
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 8\r\n\r\nproxied!");
                    net.Write(answer, 0, answer.Length);
                }
            });
            t.Start();
            // InDomain runs ProxyClient in a fresh AppDomain, so the proxy properties set there
            // are read once and do not reach other tests.
            Assert.Equal("proxied!", Tools.InDomain<ProxyClient>(c => c.Get(((IPEndPoint)proxy.LocalEndpoint).Port)));
            t.Join();
            proxy.Stop();
            // Sent through a proxy, the request line carries the absolute URL.
            Assert.StartsWith("GET http://far.example/a HTTP/1.1\r\n", request);
            Assert.Contains("Proxy-Authorization: Basic dTpw\r\n", request); // u:p
        }
    }

    /// <summary>
    /// MarshalByRefObject lets the test call Get across the AppDomain boundary, so the call runs in
    /// the other domain.
    /// </summary>
    public class ProxyClient : MarshalByRefObject
    {
        public string Get(int proxyPort)
        {
            java.util.Properties p = java.lang.System.getProperties();
            p.put("http.proxyHost", IPAddress.Loopback.ToString());
            p.put("http.proxyPort", proxyPort.ToString());
            p.put("http.proxy.username", "u");
            p.put("http.proxy.password", "p");
            return HttpTests.Read(new HttpConnection().getURLInputStream("http://far.example/a"));
        }
    }
}
