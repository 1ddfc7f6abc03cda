/*
 * Holds one user's session state: an id, the user, a locale, an environment, a `CATPO` object, a
 * message catalog, persistent properties and session listeners. It also keeps per-thread data for
 * each request: volatile properties and request listeners. Static tables bind the current thread
 * to a session. A request is expected to run `setCurrentSession`, then any `addRequestListener` or
 * volatile-property calls, then `endRequest`. `endRequest` stops the request listeners, runs a
 * deferred invalidation and unbinds the thread. Custom `writeObject`/`readObject` persist the
 * environment name, locale, user id and the serializable properties and listeners, then rebuild
 * the rest through `initializeCATSession`.
 */
namespace com.quavanex.catjsystem {
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using com.ms.vjsharp.cor;
    using java.io;
    using java.lang;
    using java.util;

    /// <summary>
    /// Session object that can be serialized; its stream layout is fixed by the private
    /// `writeObject` and `readObject` pair below.
    /// </summary>
    [JavaInterfaces("1;java/io/Serializable;")]
    public class CATSession : java.io.Serializable {
        /// <summary>
        /// Class object for this type, set in the static constructor; the static thread-table
        /// methods lock on it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), JavaFlags(0x800a)]
        static internal java.lang.Class av;
        static CATTrace _trace;
        /// <summary>
        /// Sentinel stored in place of a null property value, because `java.util.Hashtable` rejects
        /// null values; `getProperty` maps it back to null.
        /// </summary>
        static object nullObject;
        /// <summary>
        /// One shared empty enumeration, returned whenever a session or thread has no properties to
        /// list.
        /// </summary>
        static CATSession.EmptyEnum emptyEnum;
        /// <summary>
        /// Thread-to-session bindings are keyed by the string form of the current thread's hash
        /// code; `getThreadToSessionTable` picks this table or the client one depending on
        /// `CATUtilities.isInServer()`.
        /// </summary>
        static java.util.Hashtable _serverThreadToSessionTable;
        static java.util.Hashtable _clientThreadToSessionTable;
        /// <summary>
        /// The default is replaced in `initializeCATSession` by the trimmed argument, which may be
        /// null.
        /// </summary>
        string _locale = "English";
        string _id;
        com.quavanex.catjsystem.catjsypo.CATIUser _user;
        com.quavanex.catjsystem.catjsyenv.CATEnvironment _env;
        java.util.Hashtable _properties;
        java.util.Vector _sessionListeners;
        /// <summary>
        /// Per-thread `ThreadLocalData`, keyed by the `Thread` object itself; an entry is created
        /// lazily and removed by `endRequest`.
        /// </summary>
        java.util.Hashtable _threadLocalDatas = new java.util.Hashtable();
        /// <summary>
        /// True only when the environment's `CATAssert` value is exactly "Production"; it decides
        /// whether `Assert` throws or only logs.
        /// </summary>
        bool _production;
        com.quavanex.catjsystem.catjsypo.CATPO _po;
        bool _active = true;
        CATMessageCatalog _messageCatalog;
        com.quavanex.catjsystem.catjsyeventlog.CATILastingEvent _sessionEvent;
        /// <summary>
        /// Set by `invalidate`; the actual teardown waits until `endRequest` on the current thread.
        /// </summary>
        bool _bInvalidateAtEndOfRequest;

        static CATSession() {
            av = java.lang.Class.FromType(typeof(CATSession));
            _trace = new CATTrace("com.quavanex.catjsystem.CATSession");
            nullObject = new object();
            emptyEnum = new CATSession.EmptyEnum();
            _serverThreadToSessionTable = new java.util.Hashtable();
            _clientThreadToSessionTable = new java.util.Hashtable();
        }

        /// <summary>
        /// Generates a fresh `CATUUID` string as the session id, then runs the shared
        /// initialization.
        /// </summary>
        public CATSession(com.quavanex.catjsystem.catjsypo.CATIUser iUser, string iLocale, string iEnv, com.quavanex.catjsystem.catjsypo.CATPO iPO) {
            CATUUID uUID=new CATUUID();
            this.initializeCATSession(uUID.ToString(),iUser,iLocale,iEnv,iPO);
        }
        public CATSession(string iID, com.quavanex.catjsystem.catjsypo.CATIUser iUser, string iLocale, string iEnv, com.quavanex.catjsystem.catjsypo.CATPO iPO) {
            this.initializeCATSession(iID,iUser,iLocale,iEnv,iPO);
        }
        /// <summary>
        /// Shared by both constructors and by `readObject`. The environment must exist before the
        /// message catalog, which is built from it. If `CATEnvironment` throws `CATEnvException`,
        /// the stack trace is printed and `_env` keeps its previous value, so the catalog and event
        /// lookup use that value.
        /// </summary>
        void initializeCATSession(string iID, com.quavanex.catjsystem.catjsypo.CATIUser iUser, string iLocale, string iEnv, com.quavanex.catjsystem.catjsypo.CATPO iPO) {
            _trace.println("New session for user " + ((iUser != null) ? iUser.getName() : "[null]"));
            this._active = true;
            this._id = iID;
            this._user = iUser;
            // A null locale stays null; otherwise surrounding blanks are removed, so " French "
            // becomes "French".
            this._locale = (iLocale == null) ? iLocale : iLocale.Trim();
            this._po = iPO;
            try {
                this._env = new com.quavanex.catjsystem.catjsyenv.CATEnvironment(iEnv);
                if (this._user != null) {
                    this._env.substitute("%USER%", this._user.getLogin());
                }
                // A missing `CATAssert` value defaults to "Development", and an ordinal comparison
                // means "production" in lower case does not count.
                if (string.CompareOrdinal(this._env.getValue("CATAssert", "Development"), "Production") == 0) {
                    this._production = true;
                }
            }
            catch (com.quavanex.catjsystem.catjsyenv.CATEnvException exception1) {
                exception1.printStackTrace();
            }
            this._messageCatalog = new CATMessageCatalog(this._env, this._locale);
            // The lasting event is started only once per object. `setCurrentSession` resumes it,
            // `endRequest` suspends it and `invalidateInternal` stops it.
            if (this._sessionEvent == null) {
                com.quavanex.catjsystem.catjsyeventlog.CATIEventThematics thematics = com.quavanex.catjsystem.catjsyeventlog.CATEventManager.getThematics(this._env, "System");
                if (thematics != null) {
                    this._sessionEvent = thematics.startLastingEvent(this);
                    this._sessionEvent.setMessage("session");
                }
            }
        }

        public virtual string getID() {
            return this._id;
        }
        /// <summary>
        /// Returns the environment's `SSOUser` value when one is set, otherwise the user's login;
        /// returns null when there is no user.
        /// </summary>
        public virtual string getUserID() {
            if (this._user != null) {
                if (this._env != null) {
                    return this._env.getValue("SSOUser", this._user.getLogin());
                }
                return this._user.getLogin();
            }
            return null;
        }
        public virtual com.quavanex.catjsystem.catjsypo.CATIUser getUser() {
            return this._user;
        }
        /// <summary>
        /// Besides replacing the user, updates the `%USER%` substitution and `SSOUser`, so
        /// `getUserID` then reports the new login; with no environment only the field changes.
        /// </summary>
        public virtual void setUser(com.quavanex.catjsystem.catjsypo.CATIUser iUser) {
            this._user = iUser;
            if ((this._user != null) && (this._env != null)) {
                this._env.substitute("%USER%", this._user.getLogin());
                this._env.setValue("SSOUser", this._user.getLogin());
            }
        }
        public virtual string getLocale() {
            return this._locale;
        }
        public virtual CATDateFormat getDateFormat(int iFormat) {
            return CATDateFormat.getDefaultDateFormat(this._locale, iFormat);
        }
        public virtual com.quavanex.catjsystem.catjsypo.CATPO getPO() {
            return this._po;
        }
        [JavaFlags(0x11)]
        public CATMessageCatalog getMessageCatalog() {
            return this._messageCatalog;
        }
        /// <summary>
        /// Lists keys of the persistent properties, including keys whose value was set to null.
        /// </summary>
        public virtual java.util.Enumeration properties() {
            if (this._properties == null) {
                return emptyEnum;
            }
            return this._properties.keys();
        }
        /// <summary>
        /// Removing from a session that never had a property returns null without creating the
        /// table.
        /// </summary>
        public virtual object removeProperty(string iName) {
            if (this._properties == null) {
                return null;
            }
            return this._properties.remove(iName);
        }
        /// <summary>
        /// The table is created lazily under a lock on this session, and only the creation is
        /// inside the lock. A null value is stored as the sentinel, so the key stays listed by
        /// `properties()` and still reads back as null.
        /// </summary>
        public virtual void setProperty(string iName, object iObject) {
            lock (this) {
                if (this._properties == null) {
                    this._properties = new java.util.Hashtable();
                }
            }
            this._properties.put(iName, (iObject != null) ? iObject : nullObject);
        }
        public virtual object getProperty(string iName) {
            if (this._properties == null) {
                return null;
            }
            object obj2 = this._properties.get(iName);
            // Translates the null sentinel back to null; a missing key also yields null, so the
            // two cases look the same to callers.
            return ((obj2 != nullObject) ? obj2 : null);
        }
        /// <summary>
        /// Volatile properties are visible only to the calling thread and are discarded when that
        /// thread calls `endRequest`.
        /// </summary>
        public virtual java.util.Enumeration getVolatileProperties() {
            ThreadLocalData data = (ThreadLocalData) this._threadLocalDatas.get(java.lang.Thread.currentThread());
            if (data != null) {
                return data.getVolatileProperties().keys();
            }
            return emptyEnum;
        }
        public virtual object removeVolatileProperty(string iName) {
            ThreadLocalData data = (ThreadLocalData) this._threadLocalDatas.get(java.lang.Thread.currentThread());
            if (data != null) {
                return data.getVolatileProperties().remove(iName);
            }
            return null;
        }
        /// <summary>
        /// A null name or a null value is ignored silently, so a volatile property cannot be
        /// cleared by setting null; use `removeVolatileProperty`.
        /// </summary>
        public virtual void setVolatileProperty(string iName, object iValue) {
            if ((iName == null) || (iValue == null)) {
                return;
            }
            ThreadLocalData data = (ThreadLocalData) this._threadLocalDatas.get(java.lang.Thread.currentThread());
            if (data == null) {
                data = new ThreadLocalData();
                this._threadLocalDatas.put(java.lang.Thread.currentThread(), data);
            }
            data.getVolatileProperties().put(iName, iValue);
        }
        public virtual object getVolatileProperty(string iName) {
            ThreadLocalData data = (ThreadLocalData) this._threadLocalDatas.get(java.lang.Thread.currentThread());
            if (data != null) {
                return data.getVolatileProperties().get(iName);
            }
            return null;
        }
        public virtual com.quavanex.catjsystem.catjsyenv.CATEnvironment getEnv() {
            return this._env;
        }
        [Obsolete]
        public virtual void assert(string iComponent, string iMessageClass, string iMessageDetails) {
            this.Assert(iComponent, iMessageClass, iMessageDetails);
        }
        [Obsolete]
        public virtual void assert_(string iComponent, string iMessageClass, string iMessageDetails) {
            this.Assert(iComponent, iMessageClass, iMessageDetails);
        }
        /// <summary>
        /// Outside production mode the assertion throws `CATRuntimeError`; in production it only
        /// writes one "CATAssert :" line to standard error and execution continues.
        /// </summary>
        public virtual void Assert(string iComponent, string iMessageClass, string iMessageDetails) {
            if (!this._production) {
                throw new CATRuntimeError(iComponent, iMessageClass, iMessageDetails);
            }
            java.lang.System.err.println(new java.lang.StringBuffer().append("CATAssert : ").append(iComponent).append(" ").append(iMessageClass).append(" ").append(iMessageDetails).ToString());
        }
        /// <summary>
        /// A listener's `start` is called once, when it is first added for this thread; adding the
        /// same listener again on the same thread does nothing.
        /// </summary>
        public virtual void addRequestListener(CATRequestListener iListener) {
            ThreadLocalData data = (ThreadLocalData) this._threadLocalDatas.get(java.lang.Thread.currentThread());
            if (data == null) {
                data = new ThreadLocalData();
                this._threadLocalDatas.put(java.lang.Thread.currentThread(), data);
            }
            java.util.Vector requestListeners = data.getRequestListeners();
            if (!requestListeners.contains(iListener)) {
                requestListeners.addElement(iListener);
                iListener.start(this);
            }
        }
        /// <summary>
        /// Ends the current thread's request. It suspends the session event, calls `stop` on each
        /// request listener registered by this thread, performs a pending invalidation, unbinds
        /// this session from the thread and drops the thread's volatile data.
        /// </summary>
        public virtual void endRequest() {
            if (this._sessionEvent != null) {
                this._sessionEvent.suspend();
            }
            ThreadLocalData data = (ThreadLocalData) this._threadLocalDatas.get(java.lang.Thread.currentThread());
            if (data != null) {
                java.util.Enumeration enumeration = data.getRequestListeners().elements();
                while (enumeration.hasMoreElements()) {
                    ((CATRequestListener) enumeration.nextElement()).stop(this);
                }
            }
            if (this._bInvalidateAtEndOfRequest) {
                this.invalidateInternal();
            }
            // Only unbinds the thread if it is currently bound to this same session.
            removeSession(this);
            this._threadLocalDatas.remove(java.lang.Thread.currentThread());
        }
        public virtual void addSessionListener(CATISessionListener iListener) {
            _trace.println("addSessionListener iListener= " + iListener);
            lock (this) {
                if (this._sessionListeners == null) {
                    this._sessionListeners = new java.util.Vector();
                }
            }
            if (!this._sessionListeners.contains(iListener)) {
                this._sessionListeners.addElement(iListener);
            }
        }
        public virtual void removeSessionListener(CATISessionListener iListener) {
            _trace.println("removeSessionListener iListener= " + iListener);
            if (this._sessionListeners != null) {
                this._sessionListeners.removeElement(iListener);
            }
        }
        /// <summary>
        /// Only marks the session; `invalidateInternal` runs at the end of the current request.
        /// </summary>
        public virtual void invalidate() {
            this._bInvalidateAtEndOfRequest = true;
        }
        /// <summary>
        /// Stops the session event, marks the session inactive and resets the license server for
        /// it. Session listeners are closed only when at least one was registered.
        /// </summary>
        public virtual void invalidateInternal() {
            if (this._sessionEvent != null) {
                this._sessionEvent.stop();
            }
            this._active = false;
            _trace.println("End of session for user " + ((this._user != null) ? this._user.getName() : "[null]"));
            // With no listeners the persistent properties are kept; with listeners, each gets
            // `close`, then the listener list and the properties are dropped.
            if (this._sessionListeners == null) {
                CATLicenseServer.reset(this);
            }
            else {
                _trace.println("invalidateInternal _sessionListeners=" + this._sessionListeners);
                java.util.Enumeration enumeration = this._sessionListeners.elements();
                while (enumeration.hasMoreElements()) {
                    ((CATISessionListener) enumeration.nextElement()).close(this);
                }
                this._sessionListeners = null;
                CATLicenseServer.reset(this);
                this._properties = null;
            }
        }
        public virtual bool isActive() {
            return this._active;
        }
        /// <summary>
        /// Synchronized on the type and additionally locked on `av`; it binds the calling thread to
        /// the session and resumes its lasting event. A null session throws on the first field
        /// access.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void setCurrentSession(CATSession iSession) {
            lock (av) {
                if (iSession._sessionEvent != null) {
                    iSession._sessionEvent.resume();
                }
                // The key is the thread's hash code as text, so the three static methods find the
                // same entry only when called from the same thread.
                string str = java.lang.Thread.currentThread().GetHashCode().ToString();
                getThreadToSessionTable().put(str, iSession);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static CATSession getCurrentSession() {
            lock (av) {
                string str = java.lang.Thread.currentThread().GetHashCode().ToString();
                return (CATSession) getThreadToSessionTable().get(str);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void removeSession(CATSession iSession) {
            lock (av) {
                string str = java.lang.Thread.currentThread().GetHashCode().ToString();
                CATSession session = (CATSession) getThreadToSessionTable().get(str);
                if (iSession == session) {
                    getThreadToSessionTable().remove(str);
                }
            }
        }
        /// <summary>
        /// Clears the cache held by `CATMessageCatalog`; this affects every session, not just one.
        /// </summary>
        public static void flushNLS() {
            CATMessageCatalog.cleanCache();
        }
        public virtual void sync() {
        }
        public virtual IServletContext getServletContext() {
            return CATServletManager._ctx;
        }
        [JavaThrownExceptions("1;java/io/IOException;")]
        void writeObject(ObjectOutputStream iOutStream) {
            int num;
            object obj2;
            string str = "";
            if (this._env != null) {
                str = this._env.getName();
            }
            iOutStream.writeObject(str);
            iOutStream.writeObject(this._locale);
            string str2 = "";
            if (this._user != null) {
                str2 = this._user.getID();
            }
            iOutStream.writeObject(str2);
            java.util.Vector vector = new java.util.Vector();
            java.util.Vector vector2 = new java.util.Vector();
            if (this._properties != null) {
                java.util.Enumeration enumeration = this._properties.keys();
                while (enumeration.hasMoreElements()) {
                    string str3 = ((string) enumeration.nextElement());
                    object obj3 = this._properties.get(str3);
                    // Values that are neither `Serializable` nor `string` are left out, and the
                    // count written below covers only the kept pairs.
                    if (((obj3) is java.io.Serializable) || ((obj3) is string)) {
                        vector.addElement(str3);
                        vector2.addElement(obj3);
                    }
                }
            }
            int num2 = vector.size();
            iOutStream.writeInt(num2);
            for (num = 0; num < num2; num++) {
                obj2 = vector2.elementAt(num);
                if (((obj2) is java.io.Serializable) || ((obj2) is string)) {
                    iOutStream.writeObject(vector.elementAt(num));
                    iOutStream.writeObject(obj2);
                }
            }
            java.util.Vector vector3 = new java.util.Vector();
            if (this._sessionListeners != null) {
                java.util.Enumeration enumeration2 = this._sessionListeners.elements();
                while (enumeration2.hasMoreElements()) {
                    object obj4 = enumeration2.nextElement();
                    // Listeners that are not serializable are dropped from the stream; they are
                    // not restored after reading.
                    if (((obj4) is java.io.Serializable) || ((obj4) is string)) {
                        vector3.addElement(obj4);
                    }
                }
            }
            int num3 = vector3.size();
            iOutStream.writeInt(num3);
            for (int i = 0; i < num3; i++) {
                iOutStream.writeObject(vector3.elementAt(i));
            }
            iOutStream.flush();
        }
        [JavaThrownExceptions("2;java/io/IOException;java/lang/ClassNotFoundException;")]
        void readObject(ObjectInputStream iInputStream) {
            string iEnv = ((string) iInputStream.readObject());
            try {
                this._env = new com.quavanex.catjsystem.catjsyenv.CATEnvironment(iEnv);
            }
            catch (com.quavanex.catjsystem.catjsyenv.CATEnvException) {
                throw new java.io.IOException("CATEnvException");
            }
            this._locale = ((string) iInputStream.readObject());
            string iUserID = ((string) iInputStream.readObject());
            if (this._env != null) {
                this._po = (com.quavanex.catjsystem.catjsypo.CATPO) CATServerManager.getServer(this._env, "CATJsyPO");
            }
            if ((this._po != null) && (iUserID != null)) {
                this._user = this._po.getUserFromID(iUserID);
            }
            // Reruns the full initialization, so the message catalog, production flag and lasting
            // event are rebuilt from the restored environment. The id passed is whatever `_id`
            // holds at this point.
            this.initializeCATSession(this._id, this._user, this._locale, this._env.getName(), this._po);
            int num = iInputStream.readInt();
            for (int i = 0; i < num; i++) {
                string iName = ((string) iInputStream.readObject());
                object iObject = iInputStream.readObject();
                // Goes through `setProperty`, so a restored null value is stored as the sentinel
                // again.
                this.setProperty(iName, iObject);
            }
            int num3 = iInputStream.readInt();
            for (int j = 0; j < num3; j++) {
                object obj4 = iInputStream.readObject();
                // Objects that do not implement `CATISessionListener` are read and discarded.
                if ((obj4) is CATISessionListener) {
                    this.addSessionListener((CATISessionListener) obj4);
                }
            }
        }
        [JavaFlags(4)]
        public virtual void beginService() {
            lock (this) {
                this.counter++;
            }
        }
        [JavaFlags(4)]
        public virtual void endService() {
            lock (this) {
                this.counter += -1;
            }
        }
        /// <summary>
        /// Reports true while any `beginService` call is still unmatched.
        /// </summary>
        public virtual bool isServicing() {
            int num;
            if (this.counter != 0) {
                num = 1;
            }
            else {
                num = 0;
            }
            return (num != 0);
        }
        /// <summary>
        /// The table depends on `CATUtilities.isInServer()` at each call, so bindings made in one
        /// mode are not visible in the other.
        /// </summary>
        private static java.util.Hashtable getThreadToSessionTable() {
            if (!CATUtilities.isInServer()) {
                return _clientThreadToSessionTable;
            }
            return _serverThreadToSessionTable;
        }
        [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        new public virtual object MemberwiseClone() {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }
        public override string ToString() {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
        }
        /// <summary>
        /// Count of service calls in progress, changed only under a lock on this session.
        /// </summary>
        private int counter;

        [JavaInterfaces("1;java/util/Enumeration;")]
        public class EmptyEnum : java.util.Enumeration {
            public virtual bool hasMoreElements() {
                return false;
            }
            public virtual object nextElement() {
                throw new NoSuchElementException("Empty Enumerator");
            }
            public EmptyEnum() {
            }
            [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            public new virtual object MemberwiseClone() {
                com.ms.vjsharp.lang.ObjectImpl.clone(this);
                return base.MemberwiseClone();
            }
            public override string ToString() {
                return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
            }
        }
        /// <summary>
        /// Per-thread request data: volatile properties and request listeners, both created empty
        /// in the constructor and never null.
        /// </summary>
        public class ThreadLocalData {
            public java.util.Hashtable _volatileProperties;
            public java.util.Vector _requestListeners;
            public virtual java.util.Hashtable getVolatileProperties() {
                return this._volatileProperties;
            }
            public virtual java.util.Vector getRequestListeners() {
                return this._requestListeners;
            }
            public ThreadLocalData() {
                this._volatileProperties = new java.util.Hashtable();
                this._requestListeners = new java.util.Vector();
            }
            [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            public new virtual object MemberwiseClone() {
                com.ms.vjsharp.lang.ObjectImpl.clone(this);
                return base.MemberwiseClone();
            }
            public override string ToString() {
                return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
            }
        }
    }
}
