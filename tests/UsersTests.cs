/*
 * Loads users and groups into CATPO from a users file, directly through runODTMode or through the
 * PO server that CATServerManager starts. It checks group parents, driver order, ACL grants, UUID
 * layout and how CATError is logged. Jobs that save settings in "JSystem" run as UsersRunner
 * methods in AppDomains of their own. Each returns one string that the test compares as a whole.
 * FileDriverPO saves a File driver named "Users" and its file path before initialising the
 * servers, so the PO server reads them.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.catjsyenv;
using com.quavanex.catjsystem.catjsyeventlog;
using com.quavanex.catjsystem.catjsypersistency;
using com.quavanex.catjsystem.catjsypo;
using Xunit;

namespace BackEnd.Tests
{
    // Users and groups (CATPO and the drivers its definition files name), ACLs, and the small
    // utilities. Jobs that keep settings in "JSystem" run in an AppDomain of their own.
    public class UsersTests
    {
        /// <summary>
        /// The installation folder in the source tree. It holds resources/po/users.xml and the
        /// server and driver definitions read below.
        /// </summary>
        static readonly string Install = Path.Combine(Tools.Root, "003_comquavanexcatjsystem", "install");

        static string InDomain(Func<UsersRunner, string> job)
        {
            return Tools.InDomain(job);
        }

        // A CATPO whose only driver is a File driver on the given users file (ODT mode).
        internal static CATPO FilePO(string install, string usersXml)
        {
            // A fresh temp file per call, so no two CATPO instances share a users file.
            string file = Tools.TempFile("users.xml");
            File.WriteAllText(file, usersXml);
            CATEnvironment env = new CATEnvironment(null);
            env.setValue("CATInstallPath", install);
            CATPO po = new CATPO();
            po.runODTMode(file, env);
            return po;
        }

        /// <summary>
        /// Joins the IDs of the enumerated security IDs with spaces; a null or empty enumeration
        /// gives "".
        /// </summary>
        internal static string Ids(java.util.Enumeration e)
        {
            string s = "";
            while (e != null && e.hasMoreElements())
                s += (s.Length > 0 ? " " : "") + ((CATSecurityID)e.nextElement()).getID();
            return s;
        }

        [Fact]
        public void UserFromTheUsersFileLogsInThroughThePOServerWithGroupsAndParents()
        {
            // The parts, in order: the user's ID, name and mail; its parent groups; the parents of
            // designers; the group IDs; whether lookup by ID returns the same object; the
            // session's login; an unknown login; all logins sorted.
            Assert.Equal("Users:jdoe John Doe jdoe@example.com | Everybody designers reviewers | Everybody | "
                + "Everybody designers reviewers | same | session jdoe | nobody=null | users asmith jdoe",
                InDomain(r => r.Login(Install)));
        }

        [Fact]
        public void DriverOrderDecidesWhichDriverAnswers()
        {
            // At first ImportFromWAS alone answers, with a CATPODriverImport and the bare login as
            // ID. With Users appended it still answers, so jdoe's name is the login. With Users
            // moved first, the file's full name answers, and Administrator's ID carries no
            // "Users:" prefix.
            Assert.Equal("ImportFromWAS CATPODriverImport: anyone=anyone Everybody same | "
                + "ImportFromWAS%Users: jdoe=jdoe | Users%ImportFromWAS: jdoe=John Doe, Administrator=Administrator",
                InDomain(r => r.Order(Install)));
        }

        [Fact]
        public void UsersFileRules()
        {
            CATPO po = FilePO(Install, "<?xml version=\"1.0\"?>\n<po>\n <user id=\"early\" name=\"Early\"><groupref ref=\"late\"/></user>\n"
                + " <group id=\"late\"/>\n <group/>\n <user id=\"lost\" name=\"Lost\"><groupref ref=\"nosuch\"/><groupref/></user>\n"
                + " <user id=\"twice\" name=\"First\"/>\n <user id=\"twice\" name=\"Second\"/>\n"
                + " <user id=\"all\" name=\"All\"><groupref ref=\"everybody\"/></user>\n</po>\n");
            // a group declared after the user still resolves; an unknown or empty ref is dropped
            Assert.Equal("Everybody late", Ids(po.getUserFromLogin("early").getParents()));
            // Both of this user's refs are dropped, which leaves only the built-in Everybody.
            Assert.Equal("Everybody", Ids(po.getUserFromLogin("lost").getParents()));
            // the built-in everybody group may be named too
            Assert.Equal("Everybody Everybody", Ids(po.getUserFromLogin("all").getParents()));
            // A repeated user id keeps the later entry.
            Assert.Equal("Second", po.getUserFromLogin("twice").getName());
            Assert.Null(po.getUserFromLogin("nobody"));
            // A bare login is not an ID, so lookup by ID finds nothing.
            Assert.Null(po.getUserFromID("early"));
            // getGroups yields exactly two groups here: the first has no parents, the second sits
            // under Everybody.
            java.util.Enumeration groups = po.getGroups();
            Assert.Equal("", Ids(((CATSecurityID)groups.nextElement()).getParents()));
            Assert.Equal("Everybody", Ids(((CATSecurityID)groups.nextElement()).getParents()));
            Assert.False(groups.hasMoreElements());

            // a missing users file leaves the driver empty; a missing definition file, no driver
            CATEnvironment env = new CATEnvironment(null);
            env.setValue("CATInstallPath", Install);
            po.runODTMode(Path.Combine(Path.GetTempPath(), "no-such-users.xml"), env);
            Assert.True(po.getDrivers().hasMoreElements());
            Assert.Null(po.getUserFromLogin("early"));
            // An install path without the definition files gives no drivers at all.
            env.setValue("CATInstallPath", Path.GetTempPath());
            po.runODTMode(Path.Combine(Path.GetTempPath(), "no-such-users.xml"), env);
            Assert.False(po.getDrivers().hasMoreElements());
            // Even with no driver, a null login yields the anonymous user.
            Assert.Equal("Anonymous", po.getUserFromLogin(null).getLogin());
        }

        [Fact]
        public void ACLGrantsThroughParentGroupsAndSurvivesStreaming()
        {
            CATPO po = FilePO(Install, File.ReadAllText(Path.Combine(Install, "resources", "po", "users.xml")));
            CATIUser jdoe = po.getUserFromLogin("jdoe"), asmith = po.getUserFromLogin("asmith");
            CATSecurityID designers = null;
            for (java.util.Enumeration e = jdoe.getParents(); e.hasMoreElements(); )
            {
                CATSecurityID g = (CATSecurityID)e.nextElement();
                if (g.getID() == "designers")
                    designers = g;
            }
            CATSecurityToken write = CATSecurityToken.get("Write"), read = CATSecurityToken.get("Read");
            // get returns one shared token object per name.
            Assert.Same(write, CATSecurityToken.get("Write"));
            CATACL acl = new CATACL();
            acl.add(designers, write);
            // The grant is added twice, yet the single remove below revokes it, so a duplicate is
            // not kept as a second grant.
            acl.add(designers, write);
            acl.add(po.getEverybody(), read);
            // jdoe gets Write through designers. asmith, outside designers, gets only Read through
            // Everybody. A null user gets nothing.
            Assert.True(acl.isAuthorized(jdoe, write));
            Assert.False(acl.isAuthorized(asmith, write));
            Assert.True(acl.isAuthorized(asmith, read));
            Assert.False(acl.isAuthorized(null, read));

            java.io.ByteArrayOutputStream bytes = new java.io.ByteArrayOutputStream();
            // stream and unstream carry the grants through bytes, and the copy resolves them
            // against the same user objects.
            acl.stream(bytes);
            CATACL copy = new CATACL();
            copy.unstream(new java.io.ByteArrayInputStream(bytes.toByteArray()));
            Assert.True(copy.isAuthorized(jdoe, write));
            Assert.False(copy.isAuthorized(asmith, write));

            acl.remove(designers, write);
            Assert.False(acl.isAuthorized(jdoe, write));
            Assert.True(acl.isAuthorized(jdoe, read));
        }

        [Fact]
        public void UUIDsAreDistinctAndCarryHostAndTime()
        {
            CATUUID a = new CATUUID(), b = new CATUUID();
            Match ma = Regex.Match(a.ToString(), "^([0-9a-f]+)-([0-9a-f]+)-(.+)$"), mb = Regex.Match(b.ToString(), "^([0-9a-f]+)-([0-9a-f]+)-(.+)$");
            Assert.True(ma.Success && mb.Success, a + " " + b);
            Assert.NotEqual(a.ToString(), b.ToString());
            Assert.False(a.Equals(b));
            Assert.True(a.Equals(a));
            // Read as hex-hex-rest, the first and third parts agree between two UUIDs made in one
            // process. The second part, as a number, grows from a to b.
            Assert.Equal(ma.Groups[1].Value + ma.Groups[3].Value, mb.Groups[1].Value + mb.Groups[3].Value);
            Assert.True(Convert.ToInt64(mb.Groups[2].Value, 16) > Convert.ToInt64(ma.Groups[2].Value, 16));
        }

        [Fact]
        public void CATErrorLogsItsCauseChainOnOneLine()
        {
            // The tab and newline in the texts come out as "/t" and "/n", and "<" leads into the
            // cause, so the whole chain stays on one line.
            Assert.Equal("CATError: CATError[CATJSystem/Err.Save] P1=\"line one/nline two\"<IOException: \"disk/tfull\"",
                InDomain(r => r.LogError(Install)));
        }
    }

    public class UsersRunner : MarshalByRefObject
    {
        static CATEnvironment Open(string install)
        {
            // "JSystem" is created with no store arguments, the same form the memory store test
            // uses.
            CATPersistencyManager.createInstance("JSystem", new string[0]);
            CATEnvironment env = new CATEnvironment("Users");
            env.setValue("CATInstallPath", install);
            return env;
        }

        // The PO server of env's servers, with the File driver "Users" on usersFile as its only driver.
        internal static CATPO FileDriverPO(CATEnvironment env, string usersFile)
        {
            // Makes "Users" the only driver, a File driver on usersFile. Both repos are saved
            // before servers.init, which builds the PO server.
            CATSetting settings = new CATSetting(env, true);
            CATPO.setDriver(settings, "Users", "File");
            CATPO.setDriversOrder(settings, new[] { "Users" });
            settings.setString("PO_File_Users", "Path", usersFile);
            settings.saveRepo("CATPOManager");
            settings.saveRepo("PO_File_Users");
            CATServerManager servers = new CATServerManager();
            servers.init(env);
            // The PO server is looked up by the name of its definition file, CATJsyPO.
            return (CATPO)servers.getServer("CATJsyPO");
        }

        public string Login(string install)
        {
            CATPO po = FileDriverPO(Open(install), Path.Combine(install, "resources", "po", "users.xml"));

            CATIUser user = po.getUserFromLogin("jdoe");
            string designersParent = "";
            for (java.util.Enumeration e = user.getParents(); e.hasMoreElements(); )
            {
                CATSecurityID g = (CATSecurityID)e.nextElement();
                if (g.getID() == "designers")
                    designersParent = UsersTests.Ids(g.getParents());
            }
            java.util.ArrayList ids = po.getGroupIDsFromUser(user);
            string groupIds = "";
            for (int i = 0; i < ids.size(); i++)
                groupIds += (i > 0 ? " " : "") + ids.get(i);
            CATSession session = new CATSession(user, "en", "Users", po);
            string users = "";
            // Logins come in driver order, so they are sorted to keep the result fixed.
            for (java.util.Enumeration e = po.getUserLogins(); e.hasMoreElements(); )
                users += " " + ((CATIUser)e.nextElement()).getLogin();
            string[] sorted = users.Trim().Split(' ');
            Array.Sort(sorted, StringComparer.Ordinal);
            return user.getID() + " " + user.getName() + " " + user.getMail() + " | " + UsersTests.Ids(user.getParents()) + " | " + designersParent
                + " | " + groupIds + " | " + (po.getUserFromID("Users:jdoe") == user ? "same" : "other") + " | session " + session.getUser().getLogin()
                + " | nobody=" + (po.getUserFromLogin("nobody") == null ? "null" : "user") + " | users " + string.Join(" ", sorted);
        }

        public string Order(string install)
        {
            CATEnvironment env = Open(install);
            CATPO po = new CATPO();
            // No driver settings are saved yet, so init gives the default order with only
            // ImportFromWAS.
            po.init(env);
            CATIUser anyone = po.getUserFromLogin("anyone");
            string result = string.Join("%", CATPO.getDriversOrder(new CATSetting(env, true))) + " " + po.getDrivers().nextElement().GetType().Name
                + ": anyone=" + anyone.getID() + " " + UsersTests.Ids(anyone.getParents()) + " " + (po.getUserFromLogin("anyone") == anyone ? "same" : "other");

            CATSetting settings = new CATSetting(env, true);
            // Adding Users without setting an order appends it after ImportFromWAS, and a second
            // init picks it up.
            CATPO.setDriver(settings, "Users", "File");
            settings.setString("PO_File_Users", "Path", Path.Combine(install, "resources", "po", "users.xml"));
            settings.saveRepo("CATPOManager");
            settings.saveRepo("PO_File_Users");
            po.init(env);
            result += " | " + string.Join("%", CATPO.getDriversOrder(settings)) + ": jdoe=" + po.getUserFromLogin("jdoe").getName();
            // moveDriverBefore puts Users first; the setting is saved and init runs again so the
            // change takes effect.
            CATPO.moveDriverBefore(settings, "Users");
            settings.saveRepo("CATPOManager");
            po.init(env);
            return result + " | " + string.Join("%", CATPO.getDriversOrder(settings)) + ": jdoe=" + po.getUserFromLogin("jdoe").getName()
                + ", Administrator=" + po.getUserFromLogin("Administrator").getID();
        }

        public string LogError(string install)
        {
            // A private install holding only the PO and event-log server definitions.
            string copy = Path.GetDirectoryName(Tools.TempFile("x"));
            Directory.CreateDirectory(Path.Combine(copy, "resources", "server"));
            File.Copy(Path.Combine(install, "resources", "server", "CATJsyPO.XMLServer"), Path.Combine(copy, "resources", "server", "CATJsyPO.XMLServer"));
            File.WriteAllText(Path.Combine(copy, "resources", "server", "CATJsyEventLog.XMLServer"),
                "<?xml version=\"1.0\"?>\n<CATServer Class=\"com.quavanex.catjsystem.catjsyeventlog.CATEventManagerImpl\" Description=\"Event log\"/>\n");
            CATEnvironment env = Open(copy);
            CATSetting settings = new CATSetting(env, true);
            settings.setBoolean("EventLog", "Active", true);
            settings.setBoolean("EventLog", "DefaultThematicsActivity", true);
            settings.saveRepo("EventLog");
            CATServerManager servers = new CATServerManager();
            servers.init(env);
            CATPO po = (CATPO)servers.getServer("CATJsyPO");
            // Sets a current session with the anonymous user before any error is logged.
            CATSession.setCurrentSession(new CATSession((CATIUser)po.getAnonymous(), "en", "Users", po));

            CATError error = new CATError(new java.io.IOException("disk\tfull"), "CATJSystem", "Err.Save");
            error.setParameter(1, "line one\nline two");
            error.log(CATError.ERROR);
            // The error is logged twice, yet the test requires exactly one stored event. Any other
            // count is returned as "events: N".
            error.log(CATError.ERROR);
            CATResultSet rs = CATPersistencyManager.getConnection("JSystem").select(CATEvent.getStaticTableDef(), null, null, new[] { "Message" });
            string result = rs.getCount() == 1 && rs.next() ? rs.getString("Message") : "events: " + rs.getCount();
            rs.close();
            return result;
        }
    }
}
