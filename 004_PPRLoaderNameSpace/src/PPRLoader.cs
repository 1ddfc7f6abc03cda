/*
 * Works out which import to run for an XML export file and starts the matching loader executable
 * from this program's own install directory, returning that child's exit code as its own. Main
 * builds one instance and sets is64bit from the executable name. It then calls getCommandLine,
 * which fills installDir, xmlFile, projectId and importType while rebuilding the argument string,
 * and only then load, which reads those fields. load checks that the file exists, reads its
 * version UUID and dispatches to one of the invoke methods. sawErrors is shared state: once
 * getXMLFile or getVersionUUID sets it, nothing is launched and the exit code is 1.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using PPRXMLFileCheckerNameSpace;

namespace PPRLoaderNameSpace
{
    /// <summary>
    /// One instance carries all parsed state from argument parsing to process launch, so every
    /// method reads the fields rather than taking them as parameters.
    /// </summary>
    class PPRLoader
    {

        // Version UUID's
        private const string R15_UUID = "6bde1d830001dd38418f34aa0001f125";
        /// <summary>
        /// getVersionUUID compares the file's UUID exactly against these five values, and a match
        /// chooses the ENOVIA V5 path when no flag has already fixed the import type.
        /// </summary>
        private const string R16_UUID = "8386270c000007f04242c552000b2a72";
        private const string R16F_UUID = "8392966a0000439d42bbf22a00031b01";
        private const string R17_UUID = "0000000000000d5443e86d8a000003c7";
        private const string R17F_UUID = "0000000000000d5443e86d98000003c8";

        private string xmlFile;
        private string projectId;
        /// <summary>
        /// Holds one of "Unknown", "VPM", "ENOVIA", "ABF", "CO", "Usage" or "Daemon". Later flags
        /// on the command line overwrite earlier ones, and load switches on this value.
        /// </summary>
        private string importType;
        private string installDir;
        private bool encrypted;
        /// <summary>
        /// Once set, it stays set. load then skips version detection and dispatch and returns 1.
        /// </summary>
        private bool sawErrors;
        /// <summary>
        /// When true, every loader name except the daemon gets a "64" suffix.
        /// </summary>
        private bool is64bit;

        /// <summary>
        /// Private, so Main is the only place an instance is created.
        /// </summary>
        private PPRLoader()
        {
            xmlFile = "";
            projectId = "";
            importType = "Unknown";
            installDir = "";
            encrypted = false;
            sawErrors = false;
            is64bit = false;
        }

        [STAThread]
        public static int Main(string[] args)
        {
            PPRLoader loader = new PPRLoader();

            // Check if we are executing from the 64-bit executable or not
            Process thisProcess = Process.GetCurrentProcess();
            ProcessModule thisModule = thisProcess.MainModule;
            // This is a case-sensitive suffix test on the full path. "...\PPRLoader64.exe" gives
            // true and "...\PPRLoader.exe" gives false.
            if (thisModule.FileName.EndsWith("64.exe"))
            {
                loader.is64bit = true;
            }

            // Besides returning the rebuilt argument string, this call fills installDir, xmlFile,
            // projectId and importType, so it must come before load.
            string commandLine = loader.getCommandLine(args);
            string print;
            if (loader.is64bit)
            {
                print = "PPRLoader64 (64bit) ";
            }
            else
            {
                print = "PPRLoader ";
            }
            print += commandLine;
            print += "\n";
            System.Console.Write(print);

            // The process exit code is the child loader's exit code, 0 for a usage request, or 1
            // if parsing or detection failed.
            int exitcode = loader.load(commandLine);
            return exitcode;
        }

        // Returns the exitcode of the loader module invoked or 0 if no loader invoked to signal no errors
        private int load(string commandLine)
        {
            int exitcode = 0;
            // Returns "" either when no file flag was given or when the named file is missing.
            // Only the missing case sets sawErrors.
            string xmlFile = getXMLFile();

            // First determine version of XML export file/Type of import
            if (sawErrors == false)
                getVersionUUID(xmlFile);

            // Now determine which loader to invoke
            if (sawErrors == false)
            {
                // The order of checks sets precedence. Daemon and usage requests win even when a
                // file is named, and an empty file name sends everything else to invokeSpecials
                // before the type is looked at. "ENOVIA" and a still "Unknown" type both reach the
                // final else branch.
                if (importType.Equals("Daemon"))
                {
                    exitcode = invokeDaemon(commandLine);
                }
                else if (importType.Equals("Usage"))
                {
                    string print = "Please use LCALoader/VPMLoader directly to retrieve usage information.\n";
                    System.Console.Write(print);
                    exitcode = 0;
                }
                else if (xmlFile.Equals(""))
                {
                    exitcode = invokeSpecials(commandLine);
                }
                else if (importType.Equals("VPM"))
                {
                    exitcode = loadVPMV4Data(commandLine);
                }
                else if (importType.Equals("ABF"))
                {
                    exitcode = loadENOVIAV5ABFData(commandLine);
                }
                else if (importType.Equals("CO"))
                {
                    exitcode = loadENOVIAV5COData(commandLine);
                }
                else
                {
                    exitcode = loadENOVIAV5Data(commandLine);
                }
            }
            else
            {
                // Reached when the file was missing or the UUID checker threw.
                string print = "Exiting.\n";
                System.Console.Write(print);
                exitcode = 1;
            }

            return exitcode;
        }

        /// <summary>
        /// Runs VPMLoader or VPMLoader64 from installDir with the rebuilt command line unchanged.
        /// Its result becomes load's exit code.
        /// </summary>
        private int loadVPMV4Data(string commandLine)
        {
            string print = "Invoking VPM V4 import (vpmloader";
            if (is64bit)
                print += "64 ";
            else
                print += " ";
            print += commandLine;
            print += " )...\n";
            System.Console.Write(print);

            string application = "VPMLoader";
            if (is64bit)
                application = "VPMLoader64";

            int exitcode = invokeProcess(application, commandLine, "Import");

            done(exitcode);

            return exitcode;
        }

        private int loadENOVIAV5Data(string commandLine)
        {
            string print = "Invoking ENOVIA VPM V5 import (lcaloader";
            if (is64bit)
                print += "64 ";
            else
                print += " ";
            print += commandLine;
            print += ")...\n";
            System.Console.Write(print);

            string application = "LCALoader";
            if (is64bit)
                application = "LCALoader64";

            int exitcode = invokeProcess(application, commandLine, "Import");

            done(exitcode);

            return exitcode;
        }

        /// <summary>
        /// Starts the same LCALoader executable as the generic V5 import. The "-abf" flag stays in
        /// the forwarded command line because getCommandLine does not rewrite it, and only the
        /// console message differs.
        /// </summary>
        private int loadENOVIAV5ABFData(string commandLine)
        {
            string print = "Invoking ENOVIA VPM V5 ABF import (lcaloader";
            if (is64bit)
                print += "64 ";
            else
                print += " ";
            print += commandLine;
            print += ")...\n";
            System.Console.Write(print);

            string application = "LCALoader";
            if (is64bit)
                application = "LCALoader64";

            int exitcode = invokeProcess(application, commandLine, "Import");

            done(exitcode);

            return exitcode;
        }

        /// <summary>
        /// Runs COLoader or COLoader64 with the unchanged command line, which still carries the
        /// "-co" flag.
        /// </summary>
        private int loadENOVIAV5COData(string commandLine)
        {
            string print = "Invoking ENOVIA VPM V5 Change Order import (coloader";
            if (is64bit)
                print += "64 ";
            else
                print += " ";
            print += commandLine;
            print += ")...\n";
            System.Console.Write(print);

            string application = "COLoader";
            if (is64bit)
                application = "COLoader64";

            int exitcode = invokeProcess(application, commandLine, "Import");

            done(exitcode);

            return exitcode;
        }

        /// <summary>
        /// Chosen when no XML file was named. Every such command is passed through VPMLoader or
        /// VPMLoader64 unchanged.
        /// </summary>
        private int invokeSpecials(string commandLine)
        {
            string print = "Invoking additional command (through vpmloader";
            if (is64bit)
                print += "64 ";
            else
                print += " ";
            print += commandLine;
            print += ")...\n";
            System.Console.Write(print);

            string application = "VPMLoader";
            if (is64bit)
                application = "VPMLoader64";

            int exitcode = invokeProcess(application, commandLine, "Import");

            done(exitcode);

            return exitcode;
        }

        private int invokeDaemon(string commandLine)
        {
            string print = "Invoking daemon/listener (";
            print += commandLine;
            print += ")...\n";
            System.Console.Write(print);

            string application = "PPRDaemon";
            // In 64-bit mode the daemon is looked up in a bin directory beside installDir, reached
            // through "..", and gets no "64" suffix.
            if (is64bit)
                application = "..\\bin\\PPRDaemon";

            int exitcode = invokeProcess(application, commandLine, "Import");

            done(exitcode);

            return exitcode;
        }

        /// <summary>
        /// installDir is the full executable path with the module name and one separator removed.
        /// With "C:\app\PPRLoader.exe" and module "PPRLoader.exe", that gives "C:\app". If the path
        /// does not end with the module name, "." is used.
        /// </summary>
        private string getCommandLine(string[] arguments)
        {
            // First find out our program directory
            Process thisProcess = Process.GetCurrentProcess();
            string process = thisProcess.MainModule.FileName;
            string module = thisProcess.MainModule.ModuleName;
            int process_length = process.Length;
            int module_length = module.Length;
            if (process.EndsWith(module))
                installDir = process.Substring(0, process_length - (module_length + 1));
            else
                installDir = ".";

            string commandLine = "";
            // Reset here so that only flags from this argument list decide the type before UUID
            // detection.
            importType = "Unknown";
            for (int i = 0; i < arguments.Length; i++)
            {
                string argument = arguments[i];
                if (i != 0)
                    commandLine = commandLine + " ";
                // A flag that takes a value is recognised only when another argument follows it.
                // The value is not skipped; it is appended on the next iteration like any other
                // argument.
                if (arguments[i].Equals("-vpm") && i + 1 < arguments.Length)
                    xmlFile = arguments[i + 1];
                else if (arguments[i].Equals("-lca") && i + 1 < arguments.Length)
                    xmlFile = arguments[i + 1];
                else if (arguments[i].Equals("+vpm") && i + 1 < arguments.Length)
                {
                    xmlFile = arguments[i + 1];
                    importType = "VPM";
                    // The "+" forms force the import type and are forwarded as "-vpm", so child
                    // loaders never see a "+" flag.
                    argument = "-vpm";
                }
                else if (arguments[i].Equals("+lca") && i + 1 < arguments.Length)
                {
                    xmlFile = arguments[i + 1];
                    importType = "ENOVIA";
                    argument = "-vpm";
                }
                else if (arguments[i].Equals("-abf") && i + 1 < arguments.Length)
                {
                    xmlFile = arguments[i + 1];
                    importType = "ABF";
                }
                else if (arguments[i].Equals("-co") && i + 1 < arguments.Length)
                {
                    xmlFile = arguments[i + 1];
                    importType = "CO";
                }
                else if (arguments[i].Equals("-project") && i + 1 < arguments.Length)
                    projectId = arguments[i + 1];
                else if (arguments[i].Equals("-usage") || arguments[i].Equals("+usage") || arguments[i].Equals("-help"))
                    importType = "Usage";
                else if (arguments[i].Equals("-daemon"))
                    importType = "Daemon";
                // Arguments are joined with single spaces, so any argument containing a space is
                // wrapped in double quotes to stay one argument for the child. For example,
                // ["-vpm", "C:\my data\f.xml"] gives `-vpm "C:\my data\f.xml"`.
                if (argument.Contains(" "))
                {
                    string quote = "\"";
                    quote += argument;
                    quote += "\"";
                    argument = quote;
                }
                commandLine += argument;
            }

            return commandLine;
        }

        private string getXMLFile()
        {
            // An empty name means no file was requested and is not an error. A named file that
            // does not exist is reported, flagged, and cleared so that later steps treat it as
            // absent.
            if (!xmlFile.Equals("") && !File.Exists(xmlFile))
            {
                sawErrors = true;
                string print = "XML export file \"";
                print += xmlFile;
                print += "\" not found...\n";
                System.Console.Write(print);
                xmlFile = "";
            }

            return xmlFile;
        }

        private string getProjectId()
        {
            return projectId;
        }

        /// <summary>
        /// Any exception from PPRXMLFileChecker sets sawErrors, and the exception itself is
        /// discarded. The UUID picks the import type only when importType is still "" or "Unknown",
        /// so an explicit flag always wins.
        /// </summary>
        private string getVersionUUID(string xmlFile)
        {
            string versionUUID = "";

            if (xmlFile.Equals(""))
                return versionUUID;

            try
            {
                versionUUID = PPRXMLFileChecker.GetVersionUuid(xmlFile);
                encrypted = PPRXMLFileChecker.IsEncrypted(xmlFile);
            }
            catch (Exception)
            {
                sawErrors = true;
            }

            if (sawErrors == false)
            {
                string print = "XML export file version UUID is '";
                print += versionUUID;
                print += "'.\n";
                System.Console.Write(print);

                string version = "";
                    if (versionUUID.Equals(R15_UUID) || versionUUID.Equals(R16_UUID) || versionUUID.Equals(R16F_UUID) || versionUUID.Equals(R17_UUID) || versionUUID.Equals(R17F_UUID))
                    {
                        if (importType.Equals("") || importType.Equals("Unknown"))
                        {
                            importType = "ENOVIA";
                            version = "V5 ";
                        }
                    }
                    else if (!versionUUID.Equals(""))
                    {
                        if (importType.Equals("") || importType.Equals("Unknown"))
                        {
                            importType = "VPM";
                            version = "V4 ";
                        }
                    }
                // When a flag fixed the type, version stays empty and the message shows only
                // importType. encrypted affects nothing except this wording.
                print = importType + " " + version + "XML export file is ";
                if (encrypted)
                    print += "in binary format";
                else
                    print += "in ascii format";
                print += ".\n";
                System.Console.Write(print);
            }
            else
            {
                string print = "Errors occurred during detection of Version UUID of XML export file ";
                print += xmlFile;
                print += ")...\n";
                System.Console.Write(print);
            }

            return versionUUID;
        }

        private int invokeProcess(string application, string commandLine, string task)
        {
            int exitcode = 0;
            // No extension is added, and UseShellExecute is false, so the executable is started
            // directly from installDir rather than through the shell.
            string pprLoader = installDir + Path.DirectorySeparatorChar + application;

            Process process = new Process();
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = false;
            process.StartInfo.FileName = pprLoader;
            process.StartInfo.Arguments = commandLine;
            process.Start();
            // StartTime comes from the child process itself, so the duration below measures the
            // child's run rather than this loader's.
            DateTime start = process.StartTime;

            string print = task;
            print += " started at ";
            print += start.ToString();
            print += ".\n";
            System.Console.Write(print);

            process.WaitForExit();
            // A one-second pause after the child has exited and before ExitTime is read. It does
            // not change the measured duration, because both times come from the child process.
            Thread.Sleep(1000);

            DateTime end = process.ExitTime;
            TimeSpan duration = end - start;

            print = task;
            print += " ended at ";
            print += end.ToString();
            print += ".\n";
            System.Console.Write(print);

            print = "Duration ";
            print += duration.ToString();
            print += ".\n";
            System.Console.Write(print);

            // Read before Close, because Close releases the process handle and Process properties
            // cannot be read after that.
            exitcode = process.ExitCode;
            process.Close();

            print = task;
            if (exitcode == 0)
            {
                print += " done without errors.\n";
            }
            else
            {
                print += " done with errors (exitcode=";
                print += exitcode;
                print += ").\n";
            }

            System.Console.Write(print);

            return exitcode;
        }

        /// <summary>
        /// Prints the final summary line after invokeProcess has already reported the exact exit
        /// code.
        /// </summary>
        private void done(int exitcode)
        {
            if (exitcode == 0)
                System.Console.Write("...Done\n");
            else
                System.Console.Write("...Done with errors\n");
        }
    }
}
