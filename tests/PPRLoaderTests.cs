/*
 * Runs the loader program once per check through Tools.Run and asserts on its exit code and on its
 * standard output and error read together. The checks cover which export kind is reported and
 * which loader tool the run is handed to, the messages of a change-order import, and passing a
 * failing tool's exit code back to the caller. They also check that a missing or malformed export
 * ends with exit code 1 before any import starts.
 */
using System.IO;
using Xunit;

namespace BackEnd.Tests
{
    public class PPRLoaderTests
    {
        /// <summary>
        /// Each call gets a hub database path in a new temp directory, so no two runs share
        /// database state.
        /// </summary>
        static int Loader(string args, out string output)
        {
            return Tools.Run("PPRLoader.exe", args, Tools.TempFile("hubdb.xml"), out output);
        }

        [Fact]
        public void ChangeOrderExportIsImportedByCOLoader()
        {
            string output;
            int exit = Loader("-co " + Path.Combine(Tools.Samples, "co-export.xml") + " -project P1", out output);
            Assert.Equal(0, exit);
            Assert.Contains("CO XML export file is in ascii format.", output);
            Assert.Contains("New change order 'Wing rib change' (ECO-100).", output);
            Assert.Contains("Import done without errors.", output);
        }

        [Fact]
        public void VersionUuidChoosesTheToolAndABinaryExportIsRecognisedNotRead()
        {
            string output;
            // The same co-export.xml that -co reports as a CO export is reported as another export
            // kind under -lca. The run is then handed to the LCA loader, which echoes the -lca
            // argument it was given.
            Assert.Equal(0, Loader("-lca " + Path.Combine(Tools.Samples, "co-export.xml"), out output));
            Assert.Contains("ENOVIA V5 XML export file is in ascii format.", output);
            Assert.Contains("LCALoader stand-in called with: -lca", output);

            Assert.Equal(0, Loader("-vpm " + Path.Combine(Tools.Samples, "vpm-export.xml"), out output));
            Assert.Contains("VPM V4 XML export file is in ascii format.", output);
            Assert.Contains("VPMLoader stand-in called with: -vpm", output);

            // A binary file yields an empty version UUID and is only reported as binary, not
            // parsed, yet the run still reaches the LCA loader and exits 0.
            Assert.Equal(0, Loader("-lca " + Path.Combine(Tools.Samples, "binary-export.bin"), out output));
            Assert.Contains("XML export file version UUID is ''.", output);
            Assert.Contains("in binary format", output);
            Assert.Contains("LCALoader stand-in", output);
        }

        [Fact]
        public void ToolExitCodeIsPassedOn()
        {
            string output;
            // NOSUCH names no project, so the import fails. The loader's closing line must quote
            // the same nonzero code it returns.
            int exit = Loader("-co " + Path.Combine(Tools.Samples, "co-export.xml") + " -project NOSUCH", out output);
            Assert.NotEqual(0, exit);
            Assert.Contains("Fatal error: Project 'NOSUCH' not found.", output);
            Assert.Contains("done with errors (exitcode=" + exit + ")", output);
        }

        [Fact]
        public void MissingOrBrokenExportStopsBeforeAnyTool()
        {
            string output;
            // An export path that does not exist ends with exit code 1 and a not-found message.
            Assert.Equal(1, Loader("-co nosuchfile.xml", out output));
            Assert.Contains("not found...", output);

            // An unterminated start tag makes version UUID detection fail. The absent "Import
            // started" line shows no tool was launched.
            string broken = Tools.TempFile("broken.xml");
            File.WriteAllText(broken, "<Package VersionUUID=\"x\"");
            Assert.Equal(1, Loader("-co " + broken, out output));
            Assert.Contains("Errors occurred during detection of Version UUID", output);
            Assert.DoesNotContain("Import started", output);
        }
    }
}
