using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// 003 keeps its state in statics (servlet manager, persistency, catalogs): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BackEnd.Tests
{
    // Starts the built programs as a user would: with mono, from the tools folder bin/.
    static class Tools
    {
        public static readonly string Root = FindRoot();
        public static readonly string BinDir = Path.Combine(Root, "bin");
        public static readonly string Samples = Path.Combine(Root, "samples");

        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "BackEnd.sln")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }

        public static string TempFile(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "backend-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        // Runs a job in an AppDomain of its own, as a new process would (003 keeps process-wide statics).
        public static string InDomain<T>(Func<T, string> job) where T : MarshalByRefObject
        {
            AppDomain domain = AppDomain.CreateDomain("job" + Guid.NewGuid().ToString("N"), null, AppDomain.CurrentDomain.SetupInformation);
            try { return job((T)domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName)); }
            finally { AppDomain.Unload(domain); }
        }

        public static int Run(string exe, string args, string hubDb, out string output)
        {
            return Run(exe, args, hubDb, null, out output);
        }

        // home: the HOME of the program, whose Mono registry lives in home/.mono/registry.
        public static int Run(string exe, string args, string hubDb, string home, out string output)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", exe + " " + args);
            info.WorkingDirectory = BinDir;
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            if (hubDb != null)
                info.EnvironmentVariables["HUBDB_FILE"] = hubDb;
            if (home != null)
                info.EnvironmentVariables["HOME"] = home;
            using (Process process = Process.Start(info))
            {
                var stdout = process.StandardOutput.ReadToEndAsync();
                var stderr = process.StandardError.ReadToEndAsync();
                process.WaitForExit();
                output = stdout.Result + stderr.Result;
                return process.ExitCode;
            }
        }
    }
}
