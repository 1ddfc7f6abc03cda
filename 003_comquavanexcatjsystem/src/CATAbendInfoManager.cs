using System.Runtime.CompilerServices;
using com.ms.vjsharp.lang;
using java.io;
using java.lang;
using java.util;

namespace com.quavanex.catjsystem {

    /// <summary>
    /// Manager in charge of storing abend information (CATAbend messages,
    /// fatal errors, critical errors, exceptions) and dumping them when needed,
    /// typically in abend trace files.
    /// This manager defines categories, with a max size for each. For instance,
    /// you may want to store the last 100 CATAbend messages while storing only
    /// the last 3 exceptions. This manager keeps information per CATSession. The
    /// max size of a category applies to each session.
    /// It provides APIs for storing, erasing informations, and dumping abend trace files.
    /// Information are stored according to the active CATSession. There must be an
    /// active CATSession for using this manager.<br>
    /// To store information in this manager:
    /// <blockquote><pre>
    /// CATAbendInfoManager.getInstance().storeAbendInfo("Category1", "Some info about category 1");
    /// </pre></blockquote>
    /// The information may be specialized:
    /// <blockquote><pre>
    /// CATAbendInfoManager.getInstance().storeAbendInfo("SpecializedInfoCategory", new CATIAbendInfo() {
    ///  public void dump(PrintWriter iWriter) {
    ///    iWriter.println("My specialized info...");
    ///  }
    /// });
    /// </pre></blockquote>
    /// To erase information, simply close the associated CATSession.
    /// </summary>
    public partial class CATAbendInfoManager {
        /// <summary>
        /// Every storeAbendInfo overload and dumpAbendTrace return at once while this flag is
        /// false; activate sets it.
        /// </summary>
        private bool _activated;
        private string _abendTracePath;
        
        private static CATAbendInfoManager _instance = null;
        /// <summary>
        /// Maps a session ID, or "No session" when there is no session, to a Hashtable of category
        /// name to a Stack of CATIAbendInfo, oldest first.
        /// </summary>
        private Hashtable _sessionTable;
        /// <summary>
        /// Maps a session ID to its CATSession so a dump can print the user and properties; entries
        /// without a session are never put here.
        /// </summary>
        private Hashtable _sessionIDTable;
        /// <summary>
        /// Holds the max size per category, shared by all sessions; a missing entry means the
        /// default of 5.
        /// </summary>
        private Hashtable _maxTable;
        private com.quavanex.catjsystem.catjsyenv.CATEnvironment _env;

        private CATAbendInfoManager()
        {
            _sessionTable = new Hashtable();
            _maxTable = new Hashtable();
            _sessionIDTable = new Hashtable();
        }

        /// <summary>
        /// Gets the instance of the abend manager.
        /// </summary>
        /// <returns>the manager</returns>
        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        public static CATAbendInfoManager getInstance()
        {
            // Locking the type object and marking the method synchronized take the same monitor,
            // so the lazy creation happens once per application domain.
            lock (typeof(CATAbendInfoManager))
            {
                if (_instance == null) _instance = new CATAbendInfoManager();
                return _instance;
            }
        }

        /// <summary>
        /// Activates the manager: from now on information is stored, and abend trace files are
        /// generated in iAbendTracePath with the variables of iEnv.
        /// </summary>
        /// <param name="iEnv">the environment of the application</param>
        /// <param name="iAbendTracePath">the abend directory of the application</param>
        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        public virtual void activate(com.quavanex.catjsystem.catjsyenv.CATEnvironment iEnv, string iAbendTracePath)
        {
            _env = iEnv;
            _abendTracePath = iAbendTracePath;
            _activated = true;
        }

        /// <summary>
        /// Stores information about an abend in a specified category.<p>
        /// Does nothing if the manager is not activated.<p>
        /// Information are stored in the current session.
        /// </summary>
        /// <param name="iCategory">the category</param>
        /// <param name="iMessage">the abend message</param>
        [MethodImplAttribute(MethodImplOptions.Synchronized)]
		public virtual void storeAbendInfo(string iCategory, string iMessage)
		{
			CATSession session = CATSession.getCurrentSession();
            storeAbendInfo(session, iCategory, new SimpleAbendInfo(this, iMessage));
		}

        /// <summary>
        /// Stores an <tt>CATIAbendInfo</tt> in a specified category.<p>
        /// Does nothing if the manager is not activated.<p>
        /// Information are stored in the current session.
        /// </summary>
        /// <param name="iCategory">the category</param>
        /// <param name="iAbendInfo">the abend info to store</param>
        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        public virtual void storeAbendInfo(string iCategory, CATIAbendInfo iAbendInfo) {
            CATSession session = CATSession.getCurrentSession();
            storeAbendInfo(session, iCategory, iAbendInfo);
        }

        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        public virtual void storeAbendInfo(CATSession iSession, string iCategory, string iMessage)
        {
            storeAbendInfo(iSession, iCategory, new SimpleAbendInfo(this, iMessage));
        }

        /// <summary>
        /// Stores an abend information in a specified category.<p>
        /// Does nothing if the manager is not activated.
        /// </summary>
        /// <param name="iSession">The session from which the information came.
        /// Null should be used if there is no associated session</param>
        /// <param name="iCategory">the category</param>
        /// <param name="iAbendInfo">the information</param>
        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        public virtual void storeAbendInfo(CATSession iSession, string iCategory, CATIAbendInfo iAbendInfo) {
            if (!_activated) return;

            string sessionID = "No session";
            if (iSession != null) sessionID = iSession.getID();
            // Sessions with no CATSession all share the "No session" bucket, so their entries
            // together share one limit per category.
            Hashtable sessionTable = (Hashtable)_sessionTable.get(sessionID);
            if (sessionTable == null) {
                sessionTable = new Hashtable();
                _sessionTable.put(sessionID, sessionTable);
                // The listener is registered only when the session's bucket is first created, so
                // each session gets one listener; closing the session drops both of its table
                // entries.
                if (iSession != null) {
                    iSession.addSessionListener(new SessionListener(this));
                    _sessionIDTable.put(sessionID, iSession);
                }
            }

            Stack stack = (Stack)sessionTable.get(iCategory);
            if (stack == null) {
                stack = new Stack();
                sessionTable.put(iCategory, stack);
            }

            // Push the abend info
            stack.push(iAbendInfo);

            // Keeps the defined size of the category
            Integer max = new Integer(5);
            // Only the lookup is inside the lock; the default of 5 is then stored outside it, so a
            // concurrent setCategorySize for the same new category can be overwritten.
            lock (_maxTable) { max = (Integer)_maxTable.get(iCategory); }
            if (max == null) {
                max = new Integer(5);
                _maxTable.put(iCategory, max);
            }
            // Trims from index 0, the oldest push, so the newest entries survive. With a size of 3
            // and 4 stacked, the first one is dropped. A size of 0 or less empties the stack.
            int size = max.intValue();
            while (size< stack.size()) stack.removeElementAt(0);
        }

        /// <summary>
        /// Defines the max size for a specified category. This applies to any session.
        /// By default the maximum size of a category is 5, unless changed by calling
        /// this method.
        /// </summary>
        /// <param name="iCategory">the category</param>
        /// <param name="iMaxSize">the max size</param>
        public virtual void setCategorySize(string iCategory, int iMaxSize) {
			// This method is not synchronized on the instance, so _maxTable is guarded by its own
			// lock.
			lock (_maxTable) {
        	   _maxTable.put(iCategory, new Integer(iMaxSize));
        	}
        }

        /// <summary>
        /// Generates an abend trace file containing the information stored in this
        /// manager for all sessions, as well as some environment information.
        /// The files are generated in the abend directory of the app.
        /// </summary>
        /// <param name="iThrowable">the exception that triggered this call</param>
        /// <param name="iSession">the session in which this call occurred. May l be null</param>
        public virtual void dumpAbendTrace(Throwable iThrowable, CATSession iSession) {
            if (!_activated) return;
            Calendar date = Calendar.getInstance();
            int day = date.get(Calendar.DATE);
            // Calendar.MONTH is zero-based, so January appears as "_m0" in the file name.
            int month = date.get(Calendar.MONTH);
            int year = date.get(Calendar.YEAR);
            int hour = date.get(Calendar.HOUR_OF_DAY);
            int min = date.get(Calendar.MINUTE);
            StringBuffer buf = new StringBuffer();
            buf.append("AbendTrace_m").append(month).append("_d");
            buf.append(day).append("_y").append(year).append("_h");
            buf.append(hour).append("m").append(min);
            // Example name: "AbendTrace_m5_d3_y2009_h14m7.txt". Minutes are not zero-padded.
            string name = buf.ToString()+".txt";
            File file = new File(this._abendTracePath, name);
            int i = 1;
            // A second dump in the same minute gets "_1", then "_2", and so on, so a trace file is
            // never overwritten.
            while (file.exists()) {
                name = buf.ToString()+"_"+i+".txt";
                file = new File(this._abendTracePath, name);
                i++;
            }
            java.lang.System.@out.println("[CATAbendTraceManager] Generate AbendInfo file "+file.getAbsolutePath());
            FileOutputStream os = null;
            try {
                os = new FileOutputStream(file);
                PrintWriter writer = new PrintWriter(os);
				writer.println("******************************************************");
                writer.println("********* Abend Trace File "+name);
				writer.println("******************************************************");
                writer.println();
                writer.println(""+java.text.DateFormat.getInstance().format(date.getTime()));
                writer.println();
                writer.println("-----------------------------------------");
                writer.println("Dump Exception");
                writer.println();
                // iThrowable must not be null here; the call has no null check.
                iThrowable.printStackTrace(writer);
                writer.println("-----------------------------------------");
                writer.println();
                writer.println("-----------------------------------------");
                writer.println("Dump CATEnvironment");
                writer.println();
                writer.println("Env name: "+this._env.getName());
                string[] variables = this._env.getVariables();
                if (variables != null) {
                    int iMax = variables.Length;
                    for (int i1 = 0; i1 < iMax; i1++) {
                        // A variable with no value is printed with an empty string.
                        writer.println(variables[i1]+" = "+this._env.getValue(variables[i1], ""));
                    }
                }
                writer.println("-----------------------------------------");
                writer.println();
                this.dumpWebSphereConfig(writer);
                java.util.Properties props = java.lang.System.getProperties();
                writer.println("-----------------------------------------");
                writer.println("Dump System Properties");
                writer.println();
				// System properties are read as a Hashtable so that only directly set keys are
				// listed; default properties are left out.
				Enumeration E = ((Hashtable) props).keys();
				while (E.hasMoreElements()) {
					string name2 = (string) E.nextElement();
					string value = props.getProperty(name2);
					writer.println(name2+" = "+value);
				}
                writer.println("-----------------------------------------");
                writer.println();
                string currentSessionID = "No session";
                if (iSession != null) {
                    currentSessionID = iSession.getID();
                    writer.println("Current CATSession ID: "+currentSessionID);
                }
                else writer.println("There is no current active CATSession");
                writer.println();
                // The current session, or the "No session" bucket, is written first. Other
                // sessions follow from _sessionIDTable, so the "No session" bucket is never dumped
                // when a real session is current.
                this.dumpForSession(currentSessionID, writer);
				Enumeration sessionIDE = this._sessionIDTable.keys();
				while (sessionIDE.hasMoreElements()) {
                    string sessionID2 = (string) sessionIDE.nextElement();
                    if (sessionID2.Equals(currentSessionID)) continue;
                    dumpForSession(sessionID2, writer);
                }
                writer.flush();
                writer.close();
                os.close();
            } catch (IOException e) {
                e.printStackTrace();
            }
        }

        private void dumpForSession(string iSessionID, PrintWriter iWriter) {
            iWriter.println("-----------------------------------------");
            iWriter.println("Dump Abend Info for CATSession "+iSessionID);
            iWriter.println();
            CATSession session = (CATSession)_sessionIDTable.get(iSessionID);
            if (session != null) {
                iWriter.println("Session user: "+session.getUserID());
                iWriter.println();
                Enumeration Properties = session.properties();
                if (Properties != null) {
                    iWriter.println("--- CATSession properties");
					while (Properties.hasMoreElements()) {
                        string property = (string) Properties.nextElement();
                        object value = session.getProperty(property);
                        iWriter.println(property+" = "+value);
                    }
                    iWriter.println();
                }
            }
            Hashtable sessionTable = (Hashtable)_sessionTable.get(iSessionID);
            if (sessionTable != null) {
                Enumeration E = sessionTable.keys();
				while (E.hasMoreElements()) {
                    string category = (string) E.nextElement();
                    iWriter.println("--- Abend Info for "+category);
                    Stack stack = (Stack)sessionTable.get(category);
                    int size = stack.size();
                    for (int i = 0; i < size; i++) {
                        CATIAbendInfo info = (CATIAbendInfo)stack.elementAt(i);
                        try {
                            // A failing dump writes its stack trace to the console and skips that
                            // entry, so one bad entry does not stop the rest of the file.
                            info.dump(iWriter);
                        } catch (System.Exception e) {
							Throwable t = ThrowableWrapper.wrapThrowable(e);
                            t.printStackTrace();
                        }
                    }
                    iWriter.println();
                }
            }
            iWriter.println("-----------------------------------------");
            iWriter.println();
        }

        /// <summary>
        /// Writes the WebSphere settings of the JVM (its "was." and "com.ibm.websphere."
        /// properties), or says that the application does not run in WebSphere.
        /// </summary>
        private void dumpWebSphereConfig(PrintWriter iWriter) {
            iWriter.println("-----------------------------------------");
            iWriter.println("Dump WebSphere Config");
            iWriter.println();
            java.util.Properties props = java.lang.System.getProperties();
            bool found = false;
            Enumeration E = ((Hashtable) props).keys();
            while (E.hasMoreElements()) {
                string name = (string) E.nextElement();
                if (name.StartsWith("was.") || name.StartsWith("com.ibm.websphere.")) {
                    iWriter.println(name+" = "+props.getProperty(name));
                    found = true;
                }
            }
            if (!found) iWriter.println("Not running in WebSphere");
            iWriter.println("-----------------------------------------");
            iWriter.println();
        }

        private class SimpleAbendInfo : CATIAbendInfo {
            private string _message;
            
			private CATAbendInfoManager _manager;
            
			public SimpleAbendInfo(CATAbendInfoManager iManager, string iMessage)
			{
				this._manager = iManager;
                _message = iMessage;
            }

            public virtual void dump(PrintWriter iWriter) {
                iWriter.println(_message);
            }
        }


        private class SessionListener : CATISessionListener {
			private CATAbendInfoManager _manager;
            /// <summary>
            /// Runs when the session closes. It removes the session's stored info and its session
            /// reference.
            /// </summary>
            public virtual void close(CATSession iSession) {
                string sessionID = iSession.getID();
                _manager._sessionTable.remove(sessionID);
                _manager._sessionIDTable.remove(sessionID);
            }

			public SessionListener(CATAbendInfoManager iManager)
			{
				this._manager = iManager;
			}
        }
    }

}
