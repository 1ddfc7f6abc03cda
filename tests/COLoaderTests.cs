/*
 * Drives COLoader.exe through Tools.Run, feeding it variants of a sample change-order export
 * written to temp files and a hub database file it fills in, then checks the printed log and that
 * file. It covers a first import followed by a re-import that only updates, and removal of what a
 * smaller export leaves out. It also covers calc-model lookup by pattern, with exit code 5 when
 * nothing matches, and skipping of same-age or older exports unless -force is given once an
 * improvecoperfo registry value is set.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace BackEnd.Tests
{
    public class COLoaderTests
    {
        /// <summary>
        /// Loaded once for the class; every variant below is made by plain text replacement, so
        /// those replacements depend on the exact wording of co-export.xml.
        /// </summary>
        static readonly string Sample = File.ReadAllText(Path.Combine(Tools.Samples, "co-export.xml"));

        static string Export(string xml)
        {
            // COLoader takes the export by path on its -co argument, so each variant has to be
            // written out as a file first.
            string file = Tools.TempFile("export.xml");
            File.WriteAllText(file, xml);
            return file;
        }

        static string WithoutInstance(string xml, string id)
        {
            // Deletes one whole Instance element by id, for example the one with id LNK-2.
            // Singleline lets .*? span line breaks, and the lazy match stops at the first closing
            // Instance tag after it. The type attribute must consist of word characters only.
            return Regex.Replace(xml, "<Instance type=\"\\w+\" id=\"" + id + "\">.*?</Instance>", "", RegexOptions.Singleline);
        }

        static int Import(string export, string hubDb, out string output)
        {
            // Every import targets project P1; the hub database path is passed to Tools.Run on its
            // own rather than on the command line.
            return Tools.Run("COLoader.exe", "-co " + export + " -project P1", hubDb, out output);
        }

        [Fact]
        public void ImportCreatesThenUpdatesChangeOrders()
        {
            string hubDb = Tools.TempFile("hubdb.xml");
            string output;
            Assert.Equal(0, Import(Export(Sample), hubDb, out output));
            Assert.Contains("status=in work", output);
            Assert.Contains("-> [CO] ECO-200", output);
            Assert.Contains("-> [CutII] LNK-2", output);
            Assert.Contains("Found calc model 'PRC1_ENV1.OTD1'.", output);
            Assert.Contains("New change order 'Rib bracket' (ECO-200).", output);
            Assert.Contains("linked 'CutII' to part instance 'PI-002'.", output);
            Assert.Contains("Change order 'Rib bracket' linked to parent change order 'ECO-100'.", output);

            // Importing the same export into the same hubDb must update rather than create: no
            // 'New change order' line, and the parent ECO-100 is stored only once.
            Assert.Equal(0, Import(Export(Sample), hubDb, out output));
            Assert.DoesNotContain("New change order", output);
            Assert.DoesNotContain("Critical error", output);
            Assert.Single(Regex.Matches(File.ReadAllText(hubDb), ">ECO-100<"));
        }

        [Fact]
        public void WhatTheExportNoLongerNamesIsRemoved()
        {
            string hubDb = Tools.TempFile("hubdb.xml");
            string output;
            Assert.Equal(0, Import(Export(Sample), hubDb, out output));

            // Drops the LNK-2 and ECO-200 instances and the Target reference to ECO-200, so the
            // second import no longer names ECO-200 while ECO-100 stays.
            string smaller = WithoutInstance(WithoutInstance(Sample, "LNK-2"), "ECO-200");
            smaller = smaller.Replace("<Target>ECO-200</Target>", "");
            Assert.Equal(0, Import(Export(smaller), hubDb, out output));
            Assert.Contains("Change order 'Wing rib change' removed from part instance 'PI-002'.", output);
            Assert.Contains("Deleting all invalid change orders", output);

            string data = File.ReadAllText(hubDb);
            Assert.Contains(">ECO-100<", data);
            Assert.DoesNotContain(">ECO-200<", data);
        }

        [Fact]
        public void CalcModelIsFoundByPatternAndWhatTheProjectLacksIsReported()
        {
            string output;
            // Without PRCEnvTable the calc model is still found, through the pattern the messages
            // show. PI-999 is a part instance the project lacks; this is reported, but the exit
            // code stays 0.
            string noEnvTable = Sample.Replace("<Value name=\"PRCEnvTable\">ENV1</Value>", "");
            string export = Export(noEnvTable.Replace("<Value name=\"UUID\">PI-003</Value>", "<Value name=\"UUID\">PI-999</Value>"));
            Assert.Equal(0, Import(export, Tools.TempFile("hubdb.xml"), out output));
            Assert.Contains("Found calc model 'PRC1_ENV1.OTD1'.", output);
            Assert.Contains("Part instance 'PI-999' for 'ExtII' relation to change order 'ECO-200' not found.", output);

            // Turning OTD1 into OTD9 leaves no calc model matching PRC1_*.OTD9, which ends the run
            // with exit code 5 instead of 0.
            string otherOtd = noEnvTable.Replace(">OTD1<", ">OTD9<");
            Assert.Equal(5, Import(Export(otherOtd), Tools.TempFile("hubdb.xml"), out output));
            Assert.Contains("No matching calc models 'PRC1_*.OTD9' found in project 'P1'.", output);
        }
    
        [Fact]
        public void WithImproveCOPerfoAnOlderExportIsSkippedUnlessForced()
        {
            // The folder of a temp file serves as a home directory. Mono keeps the CurrentUser
            // registry under .mono/registry there, so values.xml sets improvecoperfo to 1 and
            // CreateCOUnderActionsFolder to 0 for runs given this home.
            string home = Path.GetDirectoryName(Tools.TempFile("home"));
            string key = Path.Combine(home, ".mono/registry/CurrentUser/software/delmia/ergoplan/pprloader");
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "values.xml"), "<values><value name=\"improvecoperfo\" type=\"string\">1</value>"
                + "<value name=\"CreateCOUnderActionsFolder\" type=\"int\">0</value></values>");
            string hubDb = Tools.TempFile("hubdb.xml");
            // Moves the export.at timestamp back to the previous day, so this export compares as
            // older than the sample.
            string older = Export(Sample.Replace("2026-12-01-10.00.00", "2026-11-30-23.59.59"));
            string output;

            Assert.Equal(0, Tools.Run("COLoader.exe", "-co " + Export(Sample) + " -project P1", hubDb, home, out output));
            // The second run with an identical export.at skips ECO-100 instead of rewriting it.
            Assert.Equal(0, Tools.Run("COLoader.exe", "-co " + Export(Sample) + " -project P1", hubDb, home, out output));
            Assert.Contains("change order 'Wing rib change' (ECO-100) skipped, as the 'export.at' is the same.", output);

            // With -force the older export replaces the stored one, and its timestamp ends up in
            // hubDb.
            Assert.Equal(0, Tools.Run("COLoader.exe", "-co " + older + " -project P1 -force", hubDb, home, out output));
            Assert.Contains("Creation of New change order 'Wing rib change' (ECO-100) is forced.", output);
            Assert.Contains(">2026-11-30-23.59.59<", File.ReadAllText(hubDb));

            // The sample is newer than the forced data now stored, so it imports again without a
            // skip.
            Assert.Equal(0, Tools.Run("COLoader.exe", "-co " + Export(Sample) + " -project P1", hubDb, home, out output));
            Assert.DoesNotContain("skipped", output);
            // Without -force the older export is skipped, and the newer timestamp stays in hubDb.
            Assert.Equal(0, Tools.Run("COLoader.exe", "-co " + older + " -project P1", hubDb, home, out output));
            Assert.Contains("Creation of New change order 'Wing rib change' (ECO-100) skipped as it is older data. Use '-force' option.", output);
            Assert.DoesNotContain(">2026-11-30-23.59.59<", File.ReadAllText(hubDb));
            // An export.at that does not parse is compared like any other: the run commits and ends.
            Assert.Equal(0, Tools.Run("COLoader.exe", "-co " + Export(Sample.Replace("2026-12-01", "2026-12-O1")) + " -project P1", hubDb, home, out output));
            Assert.Contains("Commiting all changes.", output);
        }
    }
}
