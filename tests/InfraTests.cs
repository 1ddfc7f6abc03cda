using System;
using System.Collections.Generic;
using System.IO;
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.catjsydynamicproxy;
using com.quavanex.catjsystem.catjsytransaction;
using com.quavanex.catjsystem.catjsymonitor;
using Xunit;

namespace BackEnd.Tests
{
    public interface IInfraCalc { int add(int a, int b); string tag(string s, ref int n); void ping(object o); }
    public interface IInfraCalc2 : IInfraCalc { long big(); }
    public interface IInfraOther { }

    public class InfraTests
    {
        class Listener : CATIMonitorListener
        {
            public List<string> got = new List<string>();
            public void writeToClient(string m) { lock (got) got.Add(m); }
        }

        class Sample { public int x = 3; public string s = "hi"; public int[] arr = { 1, 2 }; }

        static Listener Listen(string trace)
        {
            Listener l = new Listener();
            ((CATMonitor) CATMonitorManager.get(trace)).addListener(l);
            return l;
        }

        static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "infra-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // --- traces and monitors

        [Fact]
        public void TraceSwitchedOnWritesToItsMonitorAndSwitchedOffDoesNot()
        {
            CATTrace trace = CATTrace.getTrace("InfraTests.switch");
            Listener l = Listen("InfraTests.switch");
            trace.println("before");
            trace.activate(true);
            trace.println("while on");
            Assert.True(trace.isActivated());
            trace.activate(false);
            trace.println("after");
            Assert.False(trace.isActivated());
            Assert.Single(l.got);
            Assert.StartsWith("TRC ", l.got[0]);
            Assert.EndsWith(" while on \r\n", l.got[0]);
        }

        [Fact]
        public void TraceFileGetsTheLinesOfSwitchedOnTracesOnlyWhileItExists()
        {
            string file = Path.Combine(TempDir(), "traces");
            File.WriteAllText(file, "");
            CATMonitorManager.setTraceConfigurationFile(file);
            CATTrace web = CATTrace.getTrace("InfraTests.web", "Browser");
            web.activate(true);
            web.println("one");
            new CATTrace("InfraTests.quiet").println("never");
            string text = File.ReadAllText(file);
            Assert.Contains("[Browser] one \r\n", text);
            Assert.DoesNotContain("never", text);
            Assert.Contains("InfraTests.web", CATTrace.getTraces());
            File.Delete(file);
            web.println("two");
            Assert.False(File.Exists(file));
            web.activate(false);
        }

        [Fact]
        public void MonitorFormatsEntriesAndSendsCheckpointsOnlyWhileDebugging()
        {
            CATMonitor m = (CATMonitor) CATMonitorManager.get("InfraTests.monitor");
            Listener l = Listen("InfraTests.monitor");
            m.bTrace = true;
            m.traceFormat = 4;
            m.traceEntry("f", new object[] { 1, "a" });
            m.checkPoint("cp", new Sample());
            m.bDebugging = true;
            m.checkPoint("cp", new Sample());
            Assert.Equal(2, l.got.Count);
            Assert.Equal("TRC InfraTests.monitor Entering... f param 0=1,param 1=a \r\n", l.got[0]);
            string ckp = l.got[1];
            Assert.StartsWith("CKP InfraTests.monitor cp 0,0,", ckp);
            Assert.Contains(typeof(Sample).FullName, ckp);
            Assert.Equal(ckp.Length - 1, ckp.IndexOf('\n'));
        }

        [Fact]
        public void StreamerListsFieldsWithHandlesForSubObjectsOnly()
        {
            CATMonitorObjectStreamer streamer = new CATMonitorObjectStreamer(new Sample());
            streamer.stream("stack");
            string fields = streamer.stream(0);
            Assert.Contains("-1,1,System.Int32 x,t000133", fields);
            Assert.Contains("-1,1,System.String s,t00026869", fields);
            Assert.Contains("1,1,System.Int32[] arr,uSystem.Int32[2]", fields);
            Assert.Equal("-1,0,?,u? unregistered object", streamer.stream(7));
            Assert.Contains("-1,0,System.Int32[1],t000132", streamer.stream(1));
        }

        // --- abend info

        public class FailingServlet : CATServlet
        {
            public override void request(string iPathInfo, CATSession iSession, CATServletRequest iRequest)
            {
                throw new java.lang.IllegalStateException("failing " + iPathInfo);
            }
        }

        // As CATServletManager.service runs a request: in a transaction, and a failure is dumped.
        [Fact]
        public void FailingRequestLeavesAnAbendTraceFile()
        {
            string dir = TempDir();
            CATAbendInfoManager abend = CATAbendInfoManager.getInstance();
            abend.activate(new com.quavanex.catjsystem.catjsyenv.CATEnvironment(null), dir);
            object[] request = { new FailingServlet(), "/x", "fail", null, null };
            java.lang.Throwable failure = Assert.Throws<java.lang.IllegalStateException>(
                () => CATTransactionManager.execute(new CATServletManager(), request));
            abend.dumpAbendTrace(failure, null);
            string text = Dump(dir, "java.lang.IllegalStateException: failing /x");
            Assert.Contains("Service request /x for CATServlet fail", text);
        }

        [Fact]
        public void AbendTraceKeepsTheLastMessagesPerCategoryAndNeverOverwritesAFile()
        {
            string dir = TempDir();
            CATAbendInfoManager abend = CATAbendInfoManager.getInstance();
            abend.activate(new com.quavanex.catjsystem.catjsyenv.CATEnvironment(null), dir);
            abend.setCategorySize("InfraTests", 2);
            for (int i = 1; i <= 3; i++)
                abend.storeAbendInfo((CATSession) null, "InfraTests", "message " + i);
            abend.dumpAbendTrace(new java.lang.Exception("first"), null);
            abend.dumpAbendTrace(new java.lang.Exception("second"), null);
            Assert.NotNull(Dump(dir, "java.lang.Exception: second"));
            string text = Dump(dir, "java.lang.Exception: first");
            Assert.DoesNotContain("message 1", text);
            Assert.Contains("--- Abend Info for InfraTests" + Environment.NewLine + "message 2" + Environment.NewLine + "message 3", text);
            Assert.Contains("Not running in WebSphere", text);
        }

        // The manager is shared: other tests' failures may be dumped in the same folder.
        static string Dump(string dir, string exception)
        {
            foreach (string f in Directory.GetFiles(dir, "AbendTrace_*.txt"))
                if (File.ReadAllText(f).Contains(exception + Environment.NewLine))
                    return File.ReadAllText(f);
            return null;
        }

        // --- dynamic proxies

        class Handler : InvocationHandler
        {
            public List<string> calls = new List<string>();
            public object invoke(object proxy, System.Reflection.MethodInfo m, object[] args)
            {
                calls.Add(m.Name + "(" + string.Join(",", Array.ConvertAll(args, a => a == null ? "null" : a.ToString())) + ")");
                switch (m.Name)
                {
                    case "add": return (int) args[0] + (int) args[1];
                    case "tag": args[1] = (int) args[1] + 1; return "<" + args[0] + ">";
                    case "big": return 1L << 40;
                }
                return null;
            }
        }

        [Fact]
        public void ProxyForwardsACallWithItsArguments()
        {
            Handler h = new Handler();
            IInfraCalc calc = (IInfraCalc) Proxy.newProxyInstance(new Type[] { typeof(IInfraCalc) }, h);
            Assert.Equal(5, calc.add(2, 3));
            Assert.Equal("add(2,3)", h.calls[0]);
            Assert.Same(h, Proxy.getInvocationHandler(calc));
        }

        [Fact]
        public void ProxyWritesBackByRefArgumentsAndCoversInheritedInterfaces()
        {
            Handler h = new Handler();
            IInfraCalc2 calc = (IInfraCalc2) Proxy.newProxyInstance(new Type[] { typeof(IInfraCalc2), typeof(IInfraOther) }, h);
            int n = 5;
            Assert.Equal("<x>", calc.tag("x", ref n));
            Assert.Equal(6, n);
            calc.ping(null);
            Assert.Equal(1L << 40, calc.big());
            Assert.Equal(new[] { "tag(x,5)", "ping(null)", "big()" }, h.calls);
            Assert.Same(calc.GetType(), Proxy.getProxyType(new Type[] { typeof(IInfraOther), typeof(IInfraCalc2) }));
        }

        [Fact]
        public void ProxyRefusesClassesNullHandlersAndForeignObjects()
        {
            Assert.Throws<java.lang.IllegalArgumentException>(() => Proxy.getProxyType(new Type[] { typeof(Sample) }));
            Assert.Throws<java.lang.NullPointerException>(() => Proxy.newProxyInstance(new Type[] { typeof(IInfraOther) }, null));
            Assert.Throws<java.lang.IllegalArgumentException>(() => Proxy.getInvocationHandler(new Sample()));
        }

        // --- dates

        [Fact]
        public void DatesFormatAndParseBack()
        {
            CATDate date = new CATDate(124, 0, 5);
            CATDateFormat french = CATDateFormat.getDefaultDateFormat("French", CATDateFormat.INPUT_FORMAT);
            Assert.Equal("05/01/2024", french.format(date));
            Assert.Equal(date.getTime(), french.parse("05/01/2024").getTime());
            Assert.Equal("2024-01-05", french.parse("05/01/2024").ToString());
        }

        [Fact]
        public void InputFormatIsStrictAndUnknownLocalesUseTheFirstRow()
        {
            Assert.Null(CATDateFormat.getDefaultDateFormat("German", CATDateFormat.INPUT_FORMAT).parse("32.01.2024"));
            CATDateFormat unknown = CATDateFormat.getDefaultDateFormat("Klingon", CATDateFormat.INPUT_FORMAT);
            Assert.Equal("MM/dd/yyyy", unknown.toPattern());
            Assert.Equal(10, unknown.getMaxLength());
            Assert.Equal("2024-01-05", CATDate.SCRIPT_Date(2024, 1, 5).ToString());
        }

        // --- alarms

        class Alarm : CATIAlarmListener
        {
            public List<string> order; public string name;
            public void alarm() { lock (order) { order.Add(name); System.Threading.Monitor.PulseAll(order); } }
        }

        [Fact]
        public void AlarmsFireOnceEachInTheOrderTheyFallDue()
        {
            List<string> order = new List<string>();
            CATAlarmManager alarms = CATAlarmManager.getInstance();
            alarms.create(400, new Alarm { order = order, name = "late" });
            alarms.create(100, new Alarm { order = order, name = "early" });
            lock (order)
                while (order.Count < 2)
                    Assert.True(System.Threading.Monitor.Wait(order, 5000));
            System.Threading.Thread.Sleep(200);
            Assert.Equal(new[] { "early", "late" }, order);
        }
    }
}
