/*
 * Builds a read-only user and group directory from an XML file and answers lookups against it in
 * memory. The constructor finds the file, either from the name itself in ODT mode or from a
 * settings entry. It reads every group first and then every user, so a user's group references
 * resolve no matter where the groups appear in the file. Users are keyed as "name:login", and each
 * starts with the shared everybody group. A second driver reads no file: it makes a bare user for
 * any login or ID on first request and caches it. A factory builds plain users.
 */
using com.quavanex.catjsystem.catjsymonitor;
namespace com.quavanex.catjsystem.catjsypo
{
    /// <summary>Directory-enabled component (File)</summary>
    /// <remarks>
    /// Component(s) required to enable a Persistent Object Directory (user catalog).
    /// OS dependent
    /// </remarks>
    [com.ms.vjsharp.cor.JavaInterfaces("1;com/quavanex/catjsystem/catjsypo/CATIPODriver;")]
    public sealed class CATPODriverFile : com.quavanex.catjsystem.catjsypo.CATIPODriver
    {
        /// <summary>
        /// Driver name; it prefixes every user key, so login "u1" under driver "corp" is stored as
        /// "corp:u1".
        /// </summary>
        private readonly string _name;
        
        /// <summary>
        /// Group id to security ID. It is seeded with the everybody group before parsing, so a
        /// groupref of "everybody" resolves.
        /// </summary>
        private java.util.Hashtable _groups;
        
        /// <summary>
        /// Users keyed by "name:login". The same string is passed as the user's ID, so the key and
        /// getID() match.
        /// </summary>
        private java.util.Hashtable _users;
        
        /// <summary>
        /// Supplies the ODT-mode flag here and the everybody group to each Group's getParents.
        /// </summary>
        private com.quavanex.catjsystem.catjsypo.CATPO _po;
        
        /// <summary>
        /// Only assigned outside ODT mode; it stays null in ODT mode.
        /// </summary>
        private com.quavanex.catjsystem.CATSetting _settings;
        
        /// <summary>
        /// One monitor shared by every instance, used for entry, exit and text tracing.
        /// </summary>
        private static com.quavanex.catjsystem.catjsymonitor.CATIMonitor _trace = CATMonitorManager.get("com.quavanex.catjsystem.catjsypo.CATPODriverFile");
        
        public CATPODriverFile(com.quavanex.catjsystem.catjsypo.CATPO iPO, string iName, com.quavanex.catjsystem.catjsyenv.CATEnvironment iEnv)
        {
            // Both tables must exist before the trace and parse steps below, which fill them.
            _groups = new java.util.Hashtable();
            _users = new java.util.Hashtable();
            {
                object[] __args = new object[] {iPO, iName, iEnv};
                com.quavanex.catjsystem.catjsypo.CATPODriverFile._trace.traceEntry("CATPODriverFile ctor", __args);
            }
;
            this._po = iPO;
            this._name = iName;
            string path = "";
            // A group element in the file with id "everybody" would replace this entry, because
            // put overwrites by key.
            _groups.put("everybody", com.quavanex.catjsystem.catjsypo.CATPO._everybody);
            // In ODT mode the driver name is itself the file path, and no settings are read.
            if (iPO.getODTMode())
                path = iName;
            else
            {
                try
                {
                    _settings = new com.quavanex.catjsystem.CATSetting(iEnv, false);
                    // For driver "corp" this looks up the "Path" value under section
                    // "PO_File_corp", with a fixed default path when it is absent.
                    string key = "PO_File_" + iName;
                    path = _settings.getString(key, "Path", "E:\\po.xml");
                }
                catch (com.quavanex.catjsystem.catjsysetting.CATSettingException err)
                {
                    // On a settings failure the path stays empty and parsing is still attempted
                    // with it.
                    err.printStackTrace();
                }
            }
            try
            {
                com.quavanex.catjsystem.catjsypo.CATPODriverFile._trace.traceText("parsing file: " + path);
                // Only the root's direct children are examined below. Deeper elements are reached
                // only through a user's groupref children.
                com.quavanex.catjsystem.CATXMLNode xml = com.quavanex.catjsystem.CATXMLNode.createNode(new java.io.FileReader(path));
                // First pass collects groups only, so the second pass can resolve any groupref
                // regardless of file order.
                for (java.util.Enumeration e = xml.getChildren(); e.hasMoreElements(); )
                {
                    com.quavanex.catjsystem.CATXMLNode node = (com.quavanex.catjsystem.CATXMLNode) e.nextElement();
                    if (node.tagIs("group"))
                    {
                        // A group without an id is reported and skipped. Two groups with the same
                        // id leave only the later one.
                        string id = node.getAttr("id", null);
                        if (id != null)
                            _groups.put(id, new com.quavanex.catjsystem.catjsypo.CATPODriverFile.Group(this, id));
                        else
                            java.lang.System.err.println("Error: missing 'Name' attribute for <Group> tag");
                    }
                }
                // Second pass builds users now that every group is known.
                for (java.util.Enumeration e = xml.getChildren(); e.hasMoreElements(); )
                {
                    com.quavanex.catjsystem.CATXMLNode node = (com.quavanex.catjsystem.CATXMLNode) e.nextElement();
                    if (node.tagIs("user"))
                    {
                        string login = node.getAttr("id", null);
                        string name = node.getAttr("name", null);
                        string email = node.getAttr("email", null);
                        // The four-argument constructor stores the email. Without one, getMail()
                        // returns null.
                        com.quavanex.catjsystem.catjsypo.User user = null;
                        if (email != null)
                            user = new com.quavanex.catjsystem.catjsypo.User("" + iName + ":" + login, login, name, email);
                        else
                            user = new com.quavanex.catjsystem.catjsypo.User("" + iName + ":" + login, login, name);
                        // Only groupref children count; any other child element of a user is
                        // ignored.
                        for (java.util.Enumeration f = node.getChildren(); f.hasMoreElements(); )
                        {
                            com.quavanex.catjsystem.CATXMLNode n = (com.quavanex.catjsystem.CATXMLNode) f.nextElement();
                            if (n.tagIs("groupref"))
                            {
                                string gp = n.getAttr("ref", null);
                                if (gp != null)
                                {
                                    // An unknown reference is reported but does not stop the user
                                    // from being created with its other groups.
                                    com.quavanex.catjsystem.CATSecurityID group = (com.quavanex.catjsystem.CATSecurityID) _groups.get(gp);
                                    if (group != null)
                                        user._groups.addElement(group);
                                    else
                                        java.lang.System.err.println("Error: invalid group reference " + gp + " for user " + name + "");
                                }
                                else
                                    java.lang.System.err.println("Error: missing group reference for user " + name + "");
                            }
                        }
                        // A second user with the same login under this driver replaces the first.
                        _users.put("" + iName + ":" + login, user);
                    }
                }
            }
            catch (java.io.FileNotFoundException e)
            {
                // A missing file is not fatal: the driver is left with only the everybody group
                // and no users.
                java.lang.System.@out.println("File not found for PODriverFile");
            }
;
            // Also reached after a missing file, since that case is caught above.
            com.quavanex.catjsystem.catjsypo.CATPODriverFile._trace.traceExit("CATPODriverFile ctor", null);
        }
        
        public com.quavanex.catjsystem.catjsypo.CATIUser getUserFromLogin(string iLogin)
        {
            // Takes a bare login and adds this driver's prefix. An unknown login yields null.
            return (com.quavanex.catjsystem.catjsypo.CATIUser) _users.get("" + _name + ":" + iLogin);
        }
        
        public com.quavanex.catjsystem.catjsypo.CATIUser getUserFromID(string iID)
        {
            // Expects the full "name:login" form, as returned by getID(). A bare login will not
            // match.
            return (com.quavanex.catjsystem.catjsypo.CATIUser) _users.get(iID);
        }
        
        public java.util.Enumeration getUsers()
        {
            {
                com.quavanex.catjsystem.catjsypo.CATPODriverFile._trace.traceEntry("CATPODriverFile.getUsers", null);
            }
;
            // The enumeration is over the live table, and Hashtable gives no fixed order.
            java.util.Enumeration enumUsers = _users.elements();
            {
                com.quavanex.catjsystem.catjsypo.CATPODriverFile._trace.traceExit("CATPODriverFile.getUsers", null);
            }
;
            return enumUsers;
        }
        
        public java.util.Enumeration getGroups()
        {
            {
                com.quavanex.catjsystem.catjsypo.CATPODriverFile._trace.traceEntry("CATPODriverFile.getGroups", null);
            }
;
            // Includes the everybody group as well as every group read from the file.
            java.util.Enumeration enumGroups = _groups.elements();
            {
                com.quavanex.catjsystem.catjsypo.CATPODriverFile._trace.traceExit("CATPODriverFile.getGroups", null);
            }
;
            return enumGroups;
        }
        
        /// <summary>
        /// Returns null, not an empty enumeration, when the login is unknown.
        /// </summary>
        public java.util.Enumeration getGroupsFromLogin(string iLogin)
        {
            java.util.Enumeration re = null;
            com.quavanex.catjsystem.catjsypo.CATIUser user = getUserFromLogin(iLogin);
            if (user != null)
                re = user.getParents();
            return re;
        }
        
        [com.ms.vjsharp.cor.JavaFlags(4227077)]
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public new object MemberwiseClone()
        {
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			// The copy is shallow, so it shares the same user and group tables as this driver.
			return base.MemberwiseClone();
        }
        
        /// <summary>Returns a &lt;String&gt; representation of the object.</summary>
        [com.ms.vjsharp.cor.JavaFlags(4227073)]
        public override string ToString()
        {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
        }
        
        [com.ms.vjsharp.cor.JavaFlags(34)]
        [com.ms.vjsharp.cor.InnerAttribute]
        [com.ms.vjsharp.cor.JavaInterfaces("1;com/quavanex/catjsystem/catjsypo/CATIGroup;")]
        private class Group : com.quavanex.catjsystem.CATSecurityID
        {
            /// <summary>
            /// The group id from the file, which getID() returns.
            /// </summary>
            public string _name;
            
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            [com.ms.vjsharp.cor.JavaFlags(32770)]
            private com.quavanex.catjsystem.catjsypo.CATPODriverFile _outer;
            
            public Group(com.quavanex.catjsystem.catjsypo.CATPODriverFile iOuter, string iName) : 
                    base()
            {
                this._outer = iOuter;
                if (iOuter == null)
                {
                    com.ms.vjsharp.lang.ObjectImpl.getClass(iOuter);
                }
;
                _name = iName;
            }
            
            public virtual java.util.Enumeration getParents()
            {
                java.util.Vector vect = new java.util.Vector();
                // A group reports the everybody group as its only parent, in a new one-element
                // enumeration on each call.
                vect.addElement(this._outer._po.getEverybody());
                return vect.elements();
            }
            
            public virtual string getID()
            {
                return _name;
            }
            
            [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            [com.ms.vjsharp.cor.JavaFlags(4227077)]
            public virtual object MemberwiseClone()
            {
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				return base.MemberwiseClone();
            }
            
            [com.ms.vjsharp.cor.JavaFlags(4227073)]
            public override string ToString()
            {
                return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
            }
        }
    }

    [com.ms.vjsharp.cor.JavaInterfaces("1;com/quavanex/catjsystem/catjsypo/CATIPODriver;")]
    public class CATPODriverImport : com.quavanex.catjsystem.catjsypo.CATIPODriver
    {
        /// <summary>
        /// Keyed by the exact string the caller passed, with no driver prefix. Logins and IDs share
        /// this one table.
        /// </summary>
        private java.util.Hashtable _users;
        
        private com.quavanex.catjsystem.catjsypo.CATPO _po;
        
        public CATPODriverImport(com.quavanex.catjsystem.catjsypo.CATPO iPO, string iName, com.quavanex.catjsystem.catjsyenv.CATEnvironment iEnv)
        {
            // The name and environment arguments are not used, and no file or settings are read.
            _users = new java.util.Hashtable();
            this._po = iPO;
        }
        
        public virtual com.quavanex.catjsystem.catjsypo.CATIUser getUserFromLogin(string iLogin)
        {
            // Creates a bare user on first request and caches it, so every login resolves and
            // repeat calls return the same object.
            com.quavanex.catjsystem.catjsypo.CATIUser ue = (com.quavanex.catjsystem.catjsypo.CATIUser) _users.get(iLogin);
            if (ue == null)
            {
                ue = new com.quavanex.catjsystem.catjsypo.CATPODriverImport.User(this, iLogin);
                _users.put(iLogin, ue);
            }
            return ue;
        }
        
        public virtual com.quavanex.catjsystem.catjsypo.CATIUser getUserFromID(string iID)
        {
            // Shares the cache with getUserFromLogin: ID "x" and login "x" return the same object.
            com.quavanex.catjsystem.catjsypo.CATIUser ue = (com.quavanex.catjsystem.catjsypo.CATIUser) _users.get(iID);
            if (ue == null)
            {
                ue = new com.quavanex.catjsystem.catjsypo.CATPODriverImport.User(this, iID);
                _users.put(iID, ue);
            }
            return ue;
        }
        
        public virtual java.util.Enumeration getUsers()
        {
            // This driver enumerates nothing, so callers must handle a null result here and in the
            // two methods below.
            return null;
        }
        
        public virtual java.util.Enumeration getGroups()
        {
            return null;
        }
        
        public virtual java.util.Enumeration getGroupsFromLogin(string iLogin)
        {
            return null;
        }
        
        [com.ms.vjsharp.cor.JavaFlags(4227077)]
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public virtual object MemberwiseClone()
        {
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
        }
        
        /// <summary>Returns a &lt;String&gt; representation of the object.</summary>
        [com.ms.vjsharp.cor.JavaFlags(4227073)]
        public override string ToString()
        {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
        }
        
        [com.ms.vjsharp.cor.JavaFlags(34)]
        [com.ms.vjsharp.cor.InnerAttribute]
        [com.ms.vjsharp.cor.JavaInterfaces("1;com/quavanex/catjsystem/catjsypo/CATIUser;")]
        private class User : com.quavanex.catjsystem.catjsypo.CATIUser
        {
            /// <summary>
            /// Serves as login, name and ID at once.
            /// </summary>
            public string _login;
            
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            [com.ms.vjsharp.cor.JavaFlags(32770)]
            private com.quavanex.catjsystem.catjsypo.CATPODriverImport _outer;
            
            public User(com.quavanex.catjsystem.catjsypo.CATPODriverImport iOuter, string iLogin) : 
                    base()
            {
                this._outer = iOuter;
                if (iOuter == null)
                {
                    com.ms.vjsharp.lang.ObjectImpl.getClass(iOuter);
                }
;
                _login = iLogin;
            }
            
            public virtual java.util.Enumeration getParents()
            {
                java.util.Vector vect = new java.util.Vector();
                // Reports only the everybody group as a parent.
                vect.addElement(this._outer._po.getEverybody());
                return vect.elements();
            }
            
            public virtual string getLogin()
            {
                return _login;
            }
            
            public virtual string getName()
            {
                // No display name is known, so the login is returned.
                return _login;
            }
            
            public virtual string getID()
            {
                return _login;
            }
            
            public virtual string getMail()
            {
                // No mail or attributes are kept, so these getters return null.
                return null;
            }
            
            public virtual string getAttribute(string iName)
            {
                return null;
            }
            
            public virtual string[] getAttributeValues(string iName)
            {
                return null;
            }
            
            [com.ms.vjsharp.cor.JavaFlags(4227077)]
            [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            public virtual object MemberwiseClone()
            {
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				return base.MemberwiseClone();
            }
            
            [com.ms.vjsharp.cor.JavaFlags(4227073)]
            public override string ToString()
            {
                return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
            }
        }
    }

    /// <summary>Represents an object (user or group) in a Persistent Object Directory (POD)</summary>
    [com.ms.vjsharp.cor.JavaFlags(48)]
    [com.ms.vjsharp.cor.JavaInterfaces("1;com/quavanex/catjsystem/catjsypo/CATIUser;")]
    public sealed class User : com.quavanex.catjsystem.catjsypo.CATIUser
    {
        [com.ms.vjsharp.cor.JavaFlags(16)]
        public readonly string _id;
        
        [com.ms.vjsharp.cor.JavaFlags(16)]
        public readonly string _login;
        
        [com.ms.vjsharp.cor.JavaFlags(16)]
        public readonly string _name;
        
        [com.ms.vjsharp.cor.JavaFlags(16)]
        public readonly string _mail;
        
        /// <summary>
        /// The reference is fixed, but the vector stays mutable: the file driver appends referenced
        /// groups to it after construction.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(16)]
        public readonly java.util.Vector _groups;
        
        public User(string iID, string iLogin, string iName)
        {
            _groups = new java.util.Vector();
            this._id = iID;
            this._login = iLogin;
            this._name = iName;
            this._mail = null;
            // Every user, through either constructor, starts with the everybody group as its first
            // parent.
            _groups.addElement(com.quavanex.catjsystem.catjsypo.CATPO._everybody);
        }
        
        public User(string iID, string iLogin, string iName, string iMail)
        {
            _groups = new java.util.Vector();
            this._id = iID;
            this._login = iLogin;
            this._name = iName;
            this._mail = iMail;
            _groups.addElement(com.quavanex.catjsystem.catjsypo.CATPO._everybody);
        }
        
        /// <summary>Gets the parent groups for this user.</summary>
        public java.util.Enumeration getParents()
        {
            // Enumerates the live vector, so groups appended later are included.
            return _groups.elements();
        }
        
        /// <summary>Gets the user identifier.</summary>
        public string getID()
        {
            return _id;
        }
        
        /// <summary>Gets the user login.</summary>
        public string getLogin()
        {
            return _login;
        }
        
        /// <summary>The user name.</summary>
        public string getName()
        {
            return _name;
        }
        
        public string getMail()
        {
            return _mail;
        }
        
        public string getAttribute(string iName)
        {
            return null;
        }
        
        public string[] getAttributeValues(string iName)
        {
            return null;
        }
        
        [com.ms.vjsharp.cor.JavaFlags(4227077)]
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public new object MemberwiseClone()
        {
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			// A shallow copy, which shares the same group vector as this user.
			return base.MemberwiseClone();
        }
        
        /// <summary>Returns a &lt;String&gt; representation of the object.</summary>
        [com.ms.vjsharp.cor.JavaFlags(4227073)]
        public override string ToString()
        {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
        }
    }
    
    /// <summary>This is a factory class</summary>
    /// <remarks>
    /// <P>This class is used to give the access to the <c>CATIUser</c> constructor.</P>
    /// <P>Because New operator can not be called in distributed transaction.</P>
    /// </remarks>
    public sealed class UserFactory
    {
        public static com.quavanex.catjsystem.catjsypo.CATIUser newUser(string iID, string iLogin, string iName)
        {
            // Uses the three-argument constructor, so the new user has no mail.
            return new com.quavanex.catjsystem.catjsypo.User(iID, iLogin, iName);
        }
        
        /// <summary>Standard Constructor of a UserFactory</summary>
        public UserFactory()
        {
        }
        
        /// <summary>Returns a copy of this UserFactory.</summary>
        [com.ms.vjsharp.cor.JavaFlags(4227077)]
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public new object MemberwiseClone()
        {
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
        }
        
        /// <summary>Returns a &lt;String&gt; representation of the object.</summary>
        [com.ms.vjsharp.cor.JavaFlags(4227073)]
        public override string ToString()
        {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
        }
    }
}
