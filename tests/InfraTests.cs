using System;
using System.Collections.Generic;
using System.IO;
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.catjsydynamicproxy;
using com.quavanex.catjsystem.catjsymonitor;
using Xunit;

namespace BackEnd.Tests
{
    public interface IInfraCalc { int add(int a, int b); string tag(string s, ref int n); void ping(object o); }
    public interface IInfraCalc2 : IInfraCalc { long big(); char next(char c, ref byte b); }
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

        // A line names the method that traced through the monitor; the trace file gets the lines
        // of switched-on traces only while it exists.
        [Fact]
        public void TraceWritesToItsMonitorAndTheTraceFileOnlyWhileSwitchedOn()
        {
            string file = Path.Combine(TempDir(), "traces");
            File.WriteAllText(file, "");
            CATMonitorManager.setTraceConfigurationFile(file);
            CATTrace trace = CATTrace.getTrace("InfraTests.switch", "Browser");
            Listener l = Listen("InfraTests.switch");
            trace.println("before");
            trace.activate(true);
            trace.println("while on");
            CATMonitorManager.get("InfraTests.switch").traceText("direct");
            new CATTrace("InfraTests.quiet").println("never");
            Assert.True(trace.isActivated());
            string text = File.ReadAllText(file);
            Assert.Contains("[Browser] while on \r\n", text);
            Assert.DoesNotContain("never", text);
            Assert.Contains("InfraTests.switch", CATTrace.getTraces());
            File.Delete(file);
            trace.println("gone");
            Assert.False(File.Exists(file));
            trace.activate(false);
            trace.println("after");
            Assert.False(trace.isActivated());
            Assert.Equal(3, l.got.Count);
            Assert.StartsWith("TRC ", l.got[0]);
            Assert.EndsWith(" [Browser] while on \r\n", l.got[0]);
            Assert.Contains(" BackEnd.Tests.InfraTests.TraceWritesToItsMonitorAndTheTraceFileOnlyWhileSwitchedOn(", l.got[1]);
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
                    case "next": args[1] = (byte) ((byte) args[1] + 1); return (char) ((char) args[0] + 1);
                }
                return null;
            }
        }

        [Fact]
        public void ProxyForwardsCallsWritesBackByRefArgumentsAndRefusesWhatIsNoInterface()
        {
            Handler h = new Handler();
            IInfraCalc2 calc = (IInfraCalc2) Proxy.newProxyInstance(new Type[] { typeof(IInfraCalc2), typeof(IInfraOther) }, h);
            Assert.Equal(5, calc.add(2, 3));
            int n = 5;
            Assert.Equal("<x>", calc.tag("x", ref n));
            Assert.Equal(6, n);
            byte b = 4;
            Assert.Equal('b', calc.next('a', ref b));
            Assert.Equal(5, b);
            calc.ping(null);
            Assert.Equal(1L << 40, calc.big());
            Assert.Equal(new[] { "add(2,3)", "tag(x,5)", "next(a,4)", "ping(null)", "big()" }, h.calls);
            Assert.Same(h, Proxy.getInvocationHandler(calc));
            Assert.Same(calc.GetType(), Proxy.getProxyType(new Type[] { typeof(IInfraOther), typeof(IInfraCalc2) }));

            Assert.Throws<java.lang.IllegalArgumentException>(() => Proxy.getProxyType(new Type[] { typeof(Sample) }));
            Assert.Throws<java.lang.NullPointerException>(() => Proxy.newProxyInstance(new Type[] { typeof(IInfraOther) }, null));
            Assert.Throws<java.lang.IllegalArgumentException>(() => Proxy.getInvocationHandler(new Sample()));
        }

        // --- dates

        [Fact]
        public void DatesFormatParseBackStrictlyAndWriteTheirScriptAndConstructorCall()
        {
            CATDate date = new CATDate(124, 0, 5);
            CATDateFormat french = CATDateFormat.getDefaultDateFormat("French", CATDateFormat.INPUT_FORMAT);
            Assert.Equal("05/01/2024", french.format(date));
            Assert.Equal(date.getTime(), french.parse("05/01/2024").getTime());
            Assert.Equal("2024-01-05", french.parse("05/01/2024").ToString());
            Assert.Equal(11, french.parse("25/12/2020").getMonth());
            Assert.Null(french.parse("32/12/2020"));
            Assert.Null(french.parse("noon"));
            CATDateFormat unknown = CATDateFormat.getDefaultDateFormat("Klingon", CATDateFormat.INPUT_FORMAT);
            Assert.Equal("MM/dd/yyyy", unknown.toPattern());
            Assert.Equal(10, unknown.getMaxLength());
            Assert.Equal("2024-01-05", CATDate.SCRIPT_Date(2024, 1, 5).ToString());
            Assert.Equal("new com.quavanex.catjsystem.CATDate(124, 0, 5)", date.toJava(null));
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
