using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.catjsyhttp.localserver;
using Xunit;

namespace BackEnd.Tests
{
    // One local server for the class, on a free loopback port, serving a copy of 003's sample
    // install folder. A LocalUser is registered, so every request but the 401 ones carries its
    // credentials; an uploader is registered for the upload servlet.
    public class LocalServerFixture : IDisposable
    {
        public readonly string Install;
        public readonly LocalServletManager Server;
        public readonly TestUploader Uploader = new TestUploader();

        public LocalServerFixture()
        {
            Install = Path.GetDirectoryName(Tools.TempFile("x"));
            Copy(Path.Combine(Tools.Root, "003_comquavanexcatjsystem", "install"), Install);
            Server = new LocalServletManager(Install, 0);
            new LocalUser("tester", "secret", "Test User");
            CATUploadServlet.register(Uploader);
        }

        public static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
        }

        public void Dispose() { Server.destroy(); }
    }

    public class TestUploader : CATIUploader
    {
        public string Name, Source;
        public java.io.ByteArrayOutputStream Content = new java.io.ByteArrayOutputStream();
        public string getID(object iSource) { return "t1"; }
        public java.io.OutputStream getTarget(object iSource) { return Content; }
        public string getName(object iSource) { return "test uploader"; }
        public void uploadDone(string iSourceName, object iSource) { Name = iSourceName; Source = (string)iSource; }
    }

    public class LocalServerTests : IClassFixture<LocalServerFixture>
    {
        const string Credentials = "Authorization: Basic dGVzdGVyOnNlY3JldA==\r\n"; // tester:secret
        readonly LocalServerFixture fx;

        public LocalServerTests(LocalServerFixture fx) { this.fx = fx; }

        class Answer
        {
            public int Status;
            public List<string> Headers = new List<string>();
            public string Body;
            public string Header(string name)
            {
                foreach (string h in Headers)
                    if (h.StartsWith(name + ":", StringComparison.OrdinalIgnoreCase)) return h.Substring(name.Length + 1).Trim();
                return null;
            }
            public string Cookie(string name)
            {
                foreach (string h in Headers)
                    if (h.StartsWith("Set-Cookie: " + name + "=")) return h.Substring(12 + name.Length + 1).Split(';')[0];
                return null;
            }
        }

        // Sends one raw request over loopback and reads the answer up to the close.
        Answer Send(string head, string body = "", bool credentials = true)
        {
            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, fx.Server.getListeningPort());
                NetworkStream net = client.GetStream();
                byte[] req = Encoding.ASCII.GetBytes(head + "Host: localhost\r\n" + (credentials ? Credentials : "") + "\r\n" + body);
                net.Write(req, 0, req.Length);
                MemoryStream all = new MemoryStream();
                net.CopyTo(all);
                string text = Encoding.UTF8.GetString(all.ToArray());
                int end = text.IndexOf("\r\n\r\n");
                Answer a = new Answer();
                string[] lines = text.Substring(0, end).Split(new[] { "\r\n" }, StringSplitOptions.None);
                a.Status = int.Parse(lines[0].Split(' ')[1]);
                for (int i = 1; i < lines.Length; i++) a.Headers.Add(lines[i]);
                a.Body = text.Substring(end + 4);
                if (a.Header("Transfer-Encoding") == "chunked") a.Body = Unchunk(a.Body);
                return a;
            }
        }

        static string Unchunk(string text)
        {
            StringBuilder body = new StringBuilder();
            for (int at = 0; ;)
            {
                int eol = text.IndexOf("\r\n", at);
                int size = Convert.ToInt32(text.Substring(at, eol - at), 16);
                if (size == 0) return body.ToString();
                body.Append(text, eol + 2, size);
                at = eol + 2 + size + 2;
            }
        }

        [Fact]
        public void FileIsServedWithTypeDateAndSessionCookieThenNotModified()
        {
            Answer a = Send("GET /file/index.html HTTP/1.1\r\n");
            Assert.Equal(200, a.Status);
            Assert.Equal("text/html", a.Header("Content-Type"));
            Assert.Contains("CATJSystem local server", a.Body);
            Assert.NotNull(a.Cookie("LocalSessionID"));
            string lastModified = a.Header("Last-Modified");
            Assert.EndsWith(" GMT", lastModified);

            Answer again = Send("GET /file/index.html HTTP/1.1\r\nIf-Modified-Since: " + lastModified + "\r\n" +
                                "Cookie: LocalSessionID=" + a.Cookie("LocalSessionID") + "\r\n");
            Assert.Equal(304, again.Status);
            Assert.Equal("", again.Body);
            Assert.Null(again.Cookie("LocalSessionID")); // the session is found again
        }

        [Fact]
        public void FolderWithoutServerFilesStillServesFilesAndAnEmptyOneStarts()
        {
            string install = Path.GetDirectoryName(Tools.TempFile("x"));
            LocalServerFixture.Copy(Path.Combine(Tools.Root, "003_comquavanexcatjsystem", "install"), install);
            Directory.Delete(Path.Combine(install, "resources", "server"), true);
            Assert.Contains("CATJSystem local server", Tools.InDomain<FolderServer>(s => s.Get(install, "/file/index.html")));
            string empty = Path.GetDirectoryName(Tools.TempFile("x"));
            Assert.Contains("Servlet Not Found", Tools.InDomain<FolderServer>(s => s.Get(empty, "/file/index.html")));
        }

        [Fact]
        public void NoCacheServletServesTheFileUnderALeadingIdSegment()
        {
            Answer a = Send("GET /filenocache/1234/index.html HTTP/1.1\r\n");
            Assert.Equal(200, a.Status);
            Assert.Contains("CATJSystem local server", a.Body);
            // Without the id segment the servlet fails: the manager answers 500.
            Assert.Equal(500, Send("GET /filenocache/index.html HTTP/1.1\r\n").Status);
        }

        // CATServletManager.init activated the abend manager on the install folder: each failing
        // request leaves a file of its own there, with the session's last "General" messages.
        [Fact]
        public void FailingRequestsLeaveAbendTraceFiles()
        {
            CATAbendInfoManager.getInstance().setCategorySize("General", 1);
            string session = "Cookie: LocalSessionID=" + Send("GET /file/index.html HTTP/1.1\r\n").Cookie("LocalSessionID") + "\r\n";
            Assert.Equal(500, Send("GET /filenocache/one.html HTTP/1.1\r\n" + session).Status);
            Assert.Equal(500, Send("GET /filenocache/two.html HTTP/1.1\r\n" + session).Status);
            Assert.Contains("Service request /one.html for CATServlet filenocache", Abend("/one.html"));
            string second = Abend("/two.html");
            Assert.DoesNotContain("/one.html", second);
            Assert.Contains("--- Abend Info for General", second);
        }

        string Abend(string request)
        {
            foreach (string f in Directory.GetFiles(fx.Install, "AbendTrace_*.txt"))
            {
                string text = File.ReadAllText(f);
                if (text.Contains("Service request " + request)) return text;
            }
            return null;
        }

        [Fact]
        public void UnknownFilesAndPathsLeavingTheInstallAreNotFound()
        {
            Assert.Equal(404, Send("GET /file/nosuch.html HTTP/1.1\r\n").Status);
            Assert.Equal(404, Send("GET /file/resources/../index.html HTTP/1.1\r\n").Status);
            Assert.Equal(404, Send("GET /file/..\\index.html HTTP/1.1\r\n").Status);
        }

        [Fact]
        public void UnknownServletGetsTheManagersErrorPage()
        {
            Answer a = Send("GET /nosuch/x HTTP/1.1\r\n");
            Assert.Equal(404, a.Status);
            Assert.Contains("<H1>Servlet Not Found</H1>", a.Body);
        }

        [Fact]
        public void LogoutAnswersWithTheCatalogTexts()
        {
            Answer a = Send("GET /logout?close=no&restart=/a'b HTTP/1.1\r\n");
            Assert.Equal(200, a.Status);
            Assert.Contains("<title>Logout</title>", a.Body);
            Assert.Contains("<H1>You are now logged out.</H1>", a.Body);
            Assert.Contains("<A HREF='/a&#39;b'>Log in again</A>", a.Body);
            Assert.Contains("<BODY class=JdgDefBody>", a.Body);
            Assert.Contains("href='/css/LCANav'", a.Body);
            Assert.Contains("<H1>Your session has expired.</H1>", Send("GET /logout?msg=1 HTTP/1.1\r\n").Body);
            // a redirect is followed to a path on this server only
            Assert.Equal(302, Send("GET /logout?redir=/file/index.html HTTP/1.1\r\n").Status);
            Assert.Equal(200, Send("GET /logout?redir=http://example.org/ HTTP/1.1\r\n").Status);
        }

        [Fact]
        public void RegisteredLocalUsersMustGiveCredentials()
        {
            Answer none = Send("GET /file/index.html HTTP/1.1\r\n", credentials: false);
            Assert.Equal(401, none.Status);
            Assert.Equal("Basic realm=\"Test V5 login\"", none.Header("WWW-Authenticate"));
            Assert.Equal(401, Send("GET /file/index.html HTTP/1.1\r\nAuthorization: Basic dGVzdGVyOndyb25n\r\n", credentials: false).Status);

            Answer ok = Send("GET /file/index.html HTTP/1.1\r\n");
            Assert.Equal(200, ok.Status);
            string token = ok.Cookie("LtpaToken2");
            Assert.NotNull(token);
            Assert.Equal(200, Send("GET /file/index.html HTTP/1.1\r\nCookie: LtpaToken2=" + token + "\r\n", credentials: false).Status);
        }

        [Fact]
        public void UploadIsHandedToTheRegisteredUploader()
        {
            string body = "--XyZ\r\nContent-Disposition: form-data; name=\"f\"; filename=\"a.txt\"\r\n" +
                          "Content-Type: text/plain\r\n\r\nline 1\r\n-- not the end\r\n--XyZ--\r\n";
            string head = "POST /upload/ID/t1/FromURL/http://h/x HTTP/1.1\r\nContent-Type: multipart/form-data; boundary=XyZ\r\n" +
                          "Content-Length: " + body.Length + "\r\n";
            Assert.Equal(200, Send(head, body).Status);
            Assert.Equal("a.txt", fx.Uploader.Name);
            Assert.Equal("http://h/x", CATUploadServlet.getParameter(fx.Uploader.Source, "FromURL"));
            Assert.Equal("line 1\r\n-- not the end", fx.Uploader.Content.toString("UTF8"));
            Assert.Equal(404, Send(head.Replace("/t1/", "/t2/"), body).Status);
        }

        [Fact]
        public void SortServicesSortLongArraysBothWays()
        {
            object[] a = new object[40];
            for (int i = 0; i < a.Length; i++) a[i] = new java.lang.Integer((i * 17) % 40);
            CATSortServices.sort(a, CATSortServices.getBasicComparator(java.lang.Class.FromType(typeof(java.lang.Integer))), true);
            for (int i = 0; i < a.Length; i++) Assert.Equal(i, ((java.lang.Integer)a[i]).intValue());
            CATSortServices.sort(a, CATSortServices.getBasicComparator(java.lang.Class.FromType(typeof(java.lang.Integer))), false);
            Assert.Equal(39, ((java.lang.Integer)a[0]).intValue());
            Assert.Equal(0, ((java.lang.Integer)a[39]).intValue());
        }

        [Fact]
        public void MessageCatalogDecodesEscapesAndGivesNullForMissingKeys()
        {
            File.WriteAllText(Path.Combine(fx.Install, "resources", "msgcatalog", "TestCat.CATNls"),
                              "// test\nA = \"x/ny/tz//\";\n");
            // The catalog root is set once per process: read it in a fresh AppDomain.
            Assert.Equal("x\ny\tz/|missing", Tools.InDomain<CatalogReader>(r => r.Read(fx.Install)));
        }
    }

    // A server of its own, as CATJSystemServer starts it, in a fresh AppDomain.
    public class FolderServer : MarshalByRefObject
    {
        public string Get(string install, string path)
        {
            LocalServletManager server = new LocalServletManager(install, 0);
            try { return new WebClient().DownloadString("http://127.0.0.1:" + server.getListeningPort() + path); }
            catch (WebException e) { return new StreamReader(e.Response.GetResponseStream()).ReadToEnd(); }
            finally { server.destroy(); }
        }
    }

    public class CatalogReader : MarshalByRefObject
    {
        public string Read(string install)
        {
            CATMessageCatalog catalog = new CATMessageCatalog(install, "English");
            return catalog.get("TestCat", "A") + "|" + (catalog.get("TestCat", "B") ?? "missing");
        }
    }
}
