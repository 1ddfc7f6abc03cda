/*
 * Runs one create, read, update and delete check against the memory, file and JDBC drivers that
 * CATPersistencyManager creates from a connection's arguments. It then checks file-index
 * compaction and the JDBC store's operators, wildcards and joins. Work that goes through the
 * "JSystem" connection runs as StoreRunner jobs in AppDomains of their own. Each job's string
 * result is compared as a whole, so one assertion traces the whole job. Every row carries the
 * per-run Run value, and selects filter on it, so rows left in a shared database by earlier runs
 * are not counted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.catjsyenv;
using com.quavanex.catjsystem.catjsyeventlog;
using com.quavanex.catjsystem.catjsylm;
using com.quavanex.catjsystem.catjsypersistency;
using Xunit;

namespace BackEnd.Tests
{
    // The stores through CATPersistencyManager, and what 003 keeps in "JSystem": the manager keeps
    // one connection per name per process, so each "JSystem" job runs in an AppDomain of its own,
    // as a new process would. PostgreSQL (through the DB2 stand-in): PERSIST_DB_URL/USER/PASSWORD,
    // by default what .ci/run sets up.
    public class PersistencyTests
    {
        /// <summary>
        /// Twelve hex digits of a new GUID, short enough for the 20-character Run column.
        /// </summary>
        static readonly string Run = Guid.NewGuid().ToString("N").Substring(0, 12);

        /// <summary>
        /// Returns the URL, user, password and driver class, in the order the JDBC driver reads
        /// them. Each of the first three comes from the environment if set. A password passed in
        /// overrides the environment's, which BadStoresGiveTheCodesOwnErrors uses to force a
        /// refused login.
        /// </summary>
        static string[] Jdbc(string password = null)
        {
            return new[] { Environment.GetEnvironmentVariable("PERSIST_DB_URL") ?? "jdbc:db2://127.0.0.1:5432/catjsys",
                           Environment.GetEnvironmentVariable("PERSIST_DB_USER") ?? "catjsys",
                           password ?? Environment.GetEnvironmentVariable("PERSIST_DB_PASSWORD") ?? "catjsys",
                           "com.quavanex.catjsystem.catjdbc.DriverManager" };
        }

        /// <summary>
        /// A file-store argument on a new empty directory, so each call starts with no table files.
        /// </summary>
        static string[] FileStore() { return new[] { "file:" + TempDir() }; }

        /// <summary>
        /// Tools.TempFile makes a new unique directory, and only that directory is kept.
        /// </summary>
        static string TempDir() { return Path.GetDirectoryName(Tools.TempFile("x")); }

        static string InDomain(Func<StoreRunner, string> job)
        {
            return Tools.InDomain(job);
        }

        /// <summary>
        /// Table layout for the create, read, update and delete checks: two string key columns, an
        /// integer and a blob.
        /// </summary>
        static CATTable Parts(string name)
        {
            return new CATTable(name, new CATColumn[] { new CATColumnString("Run", 20), new CATColumnString("Part", 40),
                                                        new CATColumnInteger("Qty"), new CATColumnBlob("Data") });
        }

        /// <summary>
        /// Selects this run's rows and gives their Part=Qty pairs.
        /// </summary>
        static string Rows(CATConnection store, CATTable table)
        {
            return Rows(store.select(table, new[] { "Run" }, new object[] { Run }, new[] { "Part", "Qty" }), "Qty");
        }

        // "Part=<column>" of each row, sorted.
        static string Rows(CATResultSet rs, string column)
        {
            List<string> rows = new List<string>();
            while (rs.next())
                rows.Add(rs.getString("Part") + "=" + rs.getString(column));
            rs.close();
            // The ordinal sort makes the result independent of the store's row order, e.g.
            // "bolt=10 nut=25 pin=30".
            rows.Sort(StringComparer.Ordinal);
            return string.Join(" ", rows);
        }

        // Insert, select with conditions, update (delete and insert again) and delete.
        static void CheckStore(CATConnection store, CATTable table)
        {
            string[] cols = { "Run", "Part", "Qty", "Data" };
            // Three rows with blobs of two, one and zero bytes, so a negative sbyte and an empty
            // blob must both round-trip. Quantities are boxed as java.lang.Integer.
            store.insert(table, cols, new[] { new object[] { Run, "bolt", new java.lang.Integer(10), new sbyte[] { 1, 2 } },
                new object[] { Run, "nut", new java.lang.Integer(20), new sbyte[] { -3 } }, new object[] { Run, "pin", new java.lang.Integer(30), new sbyte[0] } });
            // Both conditions must match, so only the nut row comes back. getCount is read before
            // the first next.
            CATResultSet rs = store.select(table, new[] { "Run", "Part" }, new object[] { Run, "nut" }, new[] { "Part", "Qty", "Data" });
            Assert.Equal(1, rs.getCount());
            Assert.True(rs.next());
            Assert.Equal("nut", rs.getString("Part"));
            Assert.Equal(20, rs.getInteger("Qty"));
            Assert.Equal(new sbyte[] { -3 }, rs.getBytes("Data"));
            Assert.False(rs.next());
            rs.close();
            // An update is a delete followed by an insert, so nut comes back with 25 and an empty
            // blob.
            store.delete(table, new[] { "Run", "Part" }, new object[] { Run, "nut" });
            store.insert(table, cols, new[] { new object[] { Run, "nut", new java.lang.Integer(25), new sbyte[0] } });
            Assert.Equal("bolt=10 nut=25 pin=30", Rows(store, table));
            store.delete(table, new[] { "Run", "Part" }, new object[] { Run, "bolt" });
            Assert.Equal("nut=25 pin=30", Rows(store, table));
        }

        [Fact]
        public void MemoryStoreInsertsSelectsUpdatesAndDeletes()
        {
            // The connection is created with no store arguments. The test name takes this to be
            // the memory store.
            CATPersistencyManager.createInstance("PT.memory", null);
            CheckStore(CATPersistencyManager.getConnection("PT.memory"), Parts("PARTS"));
        }

        [Fact]
        public void FileStoreRowsAreReadByAnotherConnectionAndDeletedRowsCompacted()
        {
            string dir = TempDir();
            CATPersistencyManager.createInstance("PT.file", new[] { "file:" + dir });
            // checkConnection opens the directory store at once. The BadStores test shows that a
            // missing directory fails at this point.
            CATPersistencyManager.checkConnection("PT.file");
            CATTable parts = Parts("PARTS");
            CheckStore(CATPersistencyManager.getConnection("PT.file"), parts);

            // A second connection name on the same directory must read back the rows the first one
            // wrote.
            CATPersistencyManager.createInstance("PT.file2", new[] { "file:" + dir });
            CATConnection again = CATPersistencyManager.getConnection("PT.file2");
            Assert.Equal("nut=25 pin=30", Rows(again, parts));
            // a column left out at insert reads as null, and the row survives compaction
            again.insert(parts, new[] { "Run", "Part" }, new[] { new object[] { Run, "cap" } });
            CATResultSet cap = again.select(parts, new[] { "Run", "Part" }, new object[] { Run, "cap" }, new[] { "Part", "Qty" });
            Assert.Equal(1, cap.getCount());
            cap.close();
            // 2 of 5 rows deleted is not past half: the index keeps them; 3 of 5 is, and it is compacted.
            string index = Path.Combine(dir, "PARTS.index");
            // The index now holds five entries (bolt, nut, pin, the reinserted nut, cap), and two
            // of them are deleted. Deleting the reinserted nut makes three of five, so the file is
            // compacted and its length drops by the asserted amount.
            long before = new FileInfo(index).Length;
            again.delete(parts, new[] { "Run", "Part" }, new object[] { Run, "nut" });
            Assert.Equal(before - 12, new FileInfo(index).Length);
            // With Part as both the selected and the shown column, each pair reads name=name. cap
            // survives compaction although its Qty and Data were never set.
            Assert.Equal("cap=cap pin=pin", Rows(again.select(parts, new[] { "Run" }, new object[] { Run }, new[] { "Part" }), "Part"));
            // pin keeps Qty 30 after compaction, so rows that survive keep their values.
            Assert.Equal("pin=30", Rows(again.select(parts, new[] { "Run", "Part" }, new object[] { Run, "pin" }, new[] { "Part", "Qty" }), "Qty"));
        }

        [Fact]
        public void JdbcStoreOnPostgresSelectsUpdatesDeletesAndJoins()
        {
            CATPersistencyManager.createInstance("PT.jdbc", Jdbc());
            CATPersistencyManager.checkConnection("PT.jdbc");
            CATConnection store = CATPersistencyManager.getConnection("PT.jdbc");
            CATTable parts = Parts("PT_PARTS");
            CheckStore(store, parts);

            // selectExt pairs each condition column with an operator: Run equal and Qty greater
            // than 26. Of nut=25 and pin=30, only pin passes.
            Assert.Equal("pin=30", Rows(store.selectExt(parts, new[] { "Run", "Qty" }, new[] { CATConnection.EQUAL, CATConnection.GREATER },
                new object[] { Run, new java.lang.Integer(26) }, new[] { "Part", "Qty" }, false, null, null), "Qty"));
            // The test requires that "n%" in a string condition matches nut alone, as a prefix
            // wildcard.
            Assert.Equal("nut=25", Rows(store.select(parts, new[] { "Run", "Part" }, new object[] { Run, "n%" }, new[] { "Part", "Qty" }), "Qty"));

            CATTable stock = new CATTable("PT_STOCK", new CATColumn[] { new CATColumnString("Run", 20), new CATColumnString("Part", 40), new CATColumnString("Place", 40) });
            store.insert(stock, new[] { "Run", "Part", "Place" }, new[] { new object[] { Run, "pin", "A1" }, new object[] { Run, "pin", "B2" } });
            // Takes Run and Part from PT_PARTS and Place from PT_STOCK, renaming Place to Shelf.
            // The join matches Part with Part and Run with Run. The last argument, parts, keeps
            // every PT_PARTS row even when no stock row matches.
            CATJoinTable join = new CATJoinTable("PT_PARTSTOCK",
                new CATColumn[] { parts.getColumn("Run"), parts.getColumn("Part"), stock.getColumn("Place") }, new string[] { null, null, "Shelf" },
                new CATColumn[][] { new[] { parts.getColumn("Part"), stock.getColumn("Part") }, new[] { parts.getColumn("Run"), stock.getColumn("Run") } },
                parts);
            CATResultSet rs = store.select(join, new[] { "Run" }, new object[] { Run }, new[] { "Part", "Shelf" });
            Assert.Equal(3, rs.getCount());
            // nut has no stock row, so its Shelf is empty. pin has two stock rows, so it yields
            // two rows, three rows in all.
            Assert.Equal("nut= pin=A1 pin=B2", Rows(rs, "Shelf"));
            // an inner join keeps only the rows that match
            CATJoinTable inner = new CATJoinTable("PT_PARTSTOCK", join.getColumns(), new string[] { null, null, "Shelf" }, join.getJoin());
            Assert.Equal("pin=A1 pin=B2", Rows(store.select(inner, new[] { "Run" }, new object[] { Run }, new[] { "Part", "Shelf" }), "Shelf"));
        }

        [Theory]
        [InlineData("file")]
        [InlineData("jdbc")]
        public void EnvironmentSavedIsReadBackByANewProcess(string kind)
        {
            string[] store = kind == "file" ? FileStore() : Jdbc();
            // The name is unique to this run and store kind, so neither the other theory case nor
            // an earlier run is read back.
            string env = "PT" + Run + kind;
            // Each InDomain call is a fresh domain, so the reading job sees only what the writing
            // job saved. The writer returns "", so the string is the reader's alone. It holds the
            // raw value, then getValues split on ";" with empty parts dropped (/opt/a,/opt/b),
            // then the default "-" for a name never set.
            Assert.Equal("/opt/a;;/opt/b;|/opt/a,/opt/b|-", InDomain(r => r.Env(store, env, "/opt/a;;/opt/b;")) + InDomain(r => r.Env(store, env, null)));
            // Saving a new value replaces the earlier list rather than adding to it.
            Assert.Equal("/opt/c|/opt/c|-", InDomain(r => r.Env(store, env, "/opt/c")) + InDomain(r => r.Env(store, env, null)));
        }

        [Fact]
        public void SettingSetAtOneLevelIsSeenThroughTheLevelsAbove()
        {
            string[] store = FileStore();
            string repo = "PT" + Run;
            // The administrator sets Color=blue and Size=3, and the user level first sees "blue
            // 3". After the user sets red, it sees "red 3" while the administrator level still
            // reads blue.
            Assert.Equal("blue 3 | red 3 blue", InDomain(r => r.Settings(store, repo, true)));
            // a new process reads the saved levels; a user deletion shows the administrator's value again
            Assert.Equal("red 3 blue | blue", InDomain(r => r.Settings(store, repo, false)));
        }

        [Fact]
        public void EventIsStoredInTheEventTablesOnlyForActiveThematics()
        {
            string[] store = FileStore();
            // Only the Disk event is stored: one static row with its message and one extension row
            // with its field. The Quiet thematic is switched off, so its event adds no row.
            Assert.Equal("CATEvent 1 disk full Volume=/data | InactiveEvent 0", InDomain(r => r.Events(store, TempDir())));
        }

        [Fact]
        public void LicenceRequestsOfAGroupAreRefused()
        {
            string[] store = FileStore();
            // A LICENSE row exists for the user's group, yet the context is open with zero
            // licences.
            Assert.Equal("CATLMContext[open, licenses=0]", InDomain(r => r.Licences(store, TempDir(), "G" + Run)));
        }

        [Fact]
        public void BadStoresGiveTheCodesOwnErrors()
        {
            // An unknown URL scheme fails in createInstance itself. The missing directory and the
            // wrong password fail only at checkConnection.
            java.lang.RuntimeException e = Assert.Throws<java.lang.RuntimeException>(() => CATPersistencyManager.createInstance("PT.bad", new[] { "ftp://store" }));
            Assert.Equal("Unknown Persistency Driver", e.getMessage());
            CATPersistencyManager.createInstance("PT.nodir", new[] { "file:" + Path.Combine(TempDir(), "missing") });
            e = Assert.Throws<java.lang.RuntimeException>(() => CATPersistencyManager.checkConnection("PT.nodir"));
            Assert.StartsWith("Directory not found: ", e.getMessage());
            CATPersistencyManager.createInstance("PT.refused", Jdbc("wrong password"));
            e = Assert.Throws<java.lang.RuntimeException>(() => CATPersistencyManager.checkConnection("PT.refused"));
            Assert.Equal("No database connection available", e.getMessage());
            // A name never created is rejected with that name in the message.
            e = Assert.Throws<java.lang.RuntimeException>(() => CATPersistencyManager.checkConnection("PT.undefined"));
            Assert.Equal("Connection not defined [PT.undefined]", e.getMessage());
            // In a fresh domain no JSystem connection was ever created, so asking for group
            // licences raises CATLMException.
            Assert.StartsWith("CATLMException", InDomain(r => r.LicencesWithoutStore()));
        }
    }

    // Runs one job in the AppDomain it was made in.
    public class StoreRunner : MarshalByRefObject
    {
        /// <summary>
        /// Registers the given store under the name "JSystem" and checks it at once, so a bad store
        /// fails before the job's work starts.
        /// </summary>
        static void Open(string[] store)
        {
            CATPersistencyManager.createInstance("JSystem", store);
            CATPersistencyManager.checkConnection("JSystem");
        }

        // Sets and saves CATInstallPath (value given), or reads it back.
        public string Env(string[] store, string name, string value)
        {
            Open(store);
            CATEnvironment env = new CATEnvironment(name);
            // Reading gives three parts split by "|": the raw value, the values joined by commas,
            // and a never-set name with default "-".
            if (value == null)
                return env.getValue("CATInstallPath", null) + "|" + string.Join(",", env.getValues("CATInstallPath")) + "|" + env.getValue("Missing", "-");
            env.setValue("CATInstallPath", value);
            env.save();
            // A writing job returns "", so the test's concatenation shows only the reading job.
            return "";
        }

        public string Settings(string[] store, string repo, bool first)
        {
            Open(store);
            CATEnvironment env = new CATEnvironment(null);
            // Two setting levels are named here: admin is built with true for the Administrator
            // level, and the other CATSetting with false for the user level above it.
            env.setValue("CATUserSettingPath", "Administrator;alice");
            CATSetting admin = new CATSetting(env, true);
            CATSetting alice = new CATSetting(env, false);
            if (first)
            {
                admin.setString(repo, "Color", "blue");
                admin.setInt(repo, "Size", 3);
                admin.saveRepo(repo);
                // Read before the user level writes anything, so Color and Size come through from
                // the administrator level.
                string seen = alice.getString(repo, "Color", "-") + " " + alice.getInt(repo, "Size", 0);
                alice.setString(repo, "Color", "red");
                alice.saveRepo(repo);
                return seen + " | " + alice.getString(repo, "Color", "-") + " " + alice.getInt(repo, "Size", 0) + " " + admin.getString(repo, "Color", "-");
            }
            // In a new domain the saved levels give red from the user level, Size 3 from the
            // administrator, and blue at the administrator level.
            string read = alice.getString(repo, "Color", "-") + " " + alice.getInt(repo, "Size", 0) + " " + admin.getString(repo, "Color", "-");
            alice.delete(repo, "Color");
            alice.saveRepo(repo);
            // After the user's Color is deleted and saved, a new user-level CATSetting sees the
            // administrator's blue again.
            return read + " | " + new CATSetting(env, false).getString(repo, "Color", "-");
        }

        public string Events(string[] store, string install)
        {
            Open(store);
            // Writes a server definition naming the event manager class into the install's
            // resources/server, for CATServerManager.init to start.
            Directory.CreateDirectory(Path.Combine(install, "resources", "server"));
            File.WriteAllText(Path.Combine(install, "resources", "server", "CATJsyEventLog.XMLServer"),
                "<?xml version=\"1.0\"?>\n<Server Class=\"com.quavanex.catjsystem.catjsyeventlog.CATEventManagerImpl\" Description=\"Event log\"/>\n");
            CATEnvironment env = new CATEnvironment("PT");
            env.setValue("CATInstallPath", install);
            CATSetting settings = new CATSetting(env, true);
            // The event log is on and thematics are active by default, but Quiet is switched off.
            // These are saved before the servers are initialised.
            settings.setBoolean("EventLog", "Active", true);
            settings.setBoolean("EventLog", "DefaultThematicsActivity", true);
            settings.setBoolean("EventLog", "Quiet.Active", false);
            settings.saveRepo("EventLog");
            new CATServerManager().init(env);

            CATIEvent e = CATEventManager.getThematics(env, "Disk").newEvent(CATIEventThematics.Constants.ERROR_TYPE, null);
            e.setMessage("disk full");
            e.addField("Volume", "/data");
            e.store();
            CATIEvent quiet = CATEventManager.getThematics(env, "Quiet").newEvent(CATIEventThematics.Constants.ERROR_TYPE, null);
            quiet.store();

            CATConnection con = CATPersistencyManager.getConnection("JSystem");
            // The Disk event's row in the static table is found by its thematic. Its Key then
            // selects its fields in the extension table.
            CATResultSet rs = con.select(CATEvent.getStaticTableDef(), new[] { "Thematics" }, new object[] { "Disk" }, CATEvent.getStaticTableFields());
            rs.next();
            string key = rs.getString("Key"), result = e.GetType().Name + " " + rs.getCount() + " " + rs.getString("Message");
            rs.close();
            rs = con.select(CATEvent.getExtensionTableDef(), new[] { "Key" }, new object[] { key }, CATEvent.getExtensionTableFields());
            rs.next();
            result += " " + rs.getString("Name") + "=" + rs.getString("Value");
            rs.close();
            rs = con.select(CATEvent.getStaticTableDef(), new[] { "Thematics" }, new object[] { "Quiet" }, CATEvent.getStaticTableFields());
            // Quiet has no static row, so the count shown is 0.
            return result + " | " + quiet.GetType().Name + " " + rs.getCount();
        }

        // Through the servers as a session asks for its licence context: the licences of the
        // user's groups are requested, and none is held.
        public string Licences(string[] store, string install, string group)
        {
            Open(store);
            Directory.CreateDirectory(Path.Combine(install, "resources", "server"));
            File.WriteAllText(Path.Combine(install, "resources", "server", "CATJsyLM.XMLServer"),
                "<?xml version=\"1.0\"?>\n<CATServer Class=\"com.quavanex.catjsystem.CATLicenseServer\" Description=\"Licences\"/>\n");
            Directory.CreateDirectory(Path.Combine(install, "resources", "podriver"));
            // Copies the PO server and File driver definitions from the installation, so the
            // servers can build users from users.xml.
            foreach (string f in new[] { "server/CATJsyPO.XMLServer", "podriver/File.XMLPODriver" })
                File.Copy(Path.Combine(Tools.Root, "003_comquavanexcatjsystem", "install", "resources", f), Path.Combine(install, "resources", f));
            // One group, named from the argument, and one user "u" in it.
            File.WriteAllText(Path.Combine(install, "users.xml"), "<po><group id=\"" + group + "\"/><user id=\"u\"><groupref ref=\"" + group + "\"/></user></po>");
            CATEnvironment env = new CATEnvironment("Licences");
            env.setValue("CATInstallPath", install);
            com.quavanex.catjsystem.catjsypo.CATPO po = UsersRunner.FileDriverPO(env, Path.Combine(install, "users.xml"));
            com.quavanex.catjsystem.catjsypo.CATIUser user = po.getUserFromLogin("u");
            CATTable table = new CATTable("LICENSE", "com.quavanex.catjsystem.LicenseTable", new[] { "GRP", "LICENSE", "DATA" });
            // One licence row is keyed by u's first group ID and one by another group.
            CATPersistencyManager.getConnection("JSystem").insert(table, new[] { "GRP", "LICENSE", "DATA" },
                new[] { new object[] { po.getGroupIDsFromUser(user).get(0), "LIC-A", "" }, new object[] { "other", "LIC-B", "" } });
            // The context's string is what the test compares: open, with no licences.
            return CATLicenseServer.getContext(new CATSession(user, "en", "Licences", po)).ToString();
        }

        public string LicencesWithoutStore()
        {
            // Called where no "JSystem" connection was created in this domain. Either result is
            // returned as text, so the test can tell which path ran.
            try { GroupLicensing.getLicenses("G"); return "read"; }
            catch (CATLMException e) { return "CATLMException " + e.getMessage(); }
        }
    }
}
