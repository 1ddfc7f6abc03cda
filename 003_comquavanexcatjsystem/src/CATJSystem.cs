using System;
namespace com.quavanex.catjsystem {
	[com.ms.vjsharp.cor.JavaInterfaces(@"1;com/quavanex/catjsystem/catjsytransaction/ICATTransactional;")]
	public partial class CATServletManager : com.quavanex.catjsystem.catjsytransaction.ICATTransactional {
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public com.quavanex.catjsystem.catjsyenv.CATEnvironment _env;
		private java.util.Hashtable _servlets;
		private java.util.Hashtable _parameters;
		private com.quavanex.catjsystem.catjsypo.CATPO _po;
		private CATServerManager _serverManager;
		private const string XMLServlet = @".XMLServlet";
		// Servlet URIs are the servlet name itself: LocalSocketRequest's servlet path is the first
		// URI segment, which must match the name of a servlet definition.
		public static string _servletSuffix = "";
		private static CATServletManager _instance;
		private static java.util.Vector _hostaliases = new java.util.Vector();
		private static string localhost;
		private const string RequestURIPropertyName = @"CATServletManagerRequestURIProperty";
		public static IServletContext _ctx;
		public virtual void  init()
		{
			CATUtilities.setInServer(true);
			
			if (com.quavanex.catjsystem.catjsypersistency.CATPersistencyManager.getInstance("JSystem") == null)
			{
				// get parameters for persistency
				int i = 0;
				// Persistency0, Persistency1, ... are read until the first missing index; a gap
				// stops the scan, so Persistency2 is ignored if Persistency1 is absent. With no
				// Persistency0 the array is empty.
				while (getParam(new java.lang.StringBuffer().append("Persistency").append(i).ToString()) != null)
				{
					i++;
				}
				string[] vParams = new string[i];
				
				for (int j = 0; j < vParams.Length; j++)
					vParams[j] = getParam(new java.lang.StringBuffer().append("Persistency").append(j).ToString());
				// instantiate and try to connect
				try
				{
					com.quavanex.catjsystem.catjsypersistency.CATPersistencyManager.createInstance("JSystem", vParams);
					com.quavanex.catjsystem.catjsypersistency.CATPersistencyManager.checkConnection("JSystem");
				}
				catch (System.Exception e)
				{
					com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(e).printStackTrace(java.lang.System.err);
					java.lang.System.err.println("CATServletManager: Persistency services initialization failed.");
					java.lang.System.err.println("                   Application not available");
					// Returns before the environment, traces and servlets are set up, so _instance
					// stays null and internalService will throw "CATServletManager not
					// initialized".
					return ;
				}
			}
			
			try
			{
				_env = new com.quavanex.catjsystem.catjsyenv.CATEnvironment(getParam("Environment"));
				if (_env.getValue("CATInstallPath", null) == null && getParam("WebApplicationRootPath") != null && getParam("WebApplicationRootPath").Length > 0)
				{
					// WebApplicationRootPath is concatenated directly with "resources", so it must
					// already end with a separator for the path to be well formed.
					_env.setValue("CATInstallPath", new java.lang.StringBuffer().append(getParam("WebApplicationRootPath")).append("resources").ToString());
					_env.save();
				}
				
				string iServletRootURI = getParam("ServletRootURI");
				if (iServletRootURI != null && iServletRootURI.Length > 0)
				{
					// A trailing slash is forced so that getURI can append the servlet name
					// directly; for example "/app" becomes "/app/" and "x" gives "/app/x" plus the
					// suffix.
					if (!iServletRootURI.EndsWith("/"))
                        iServletRootURI += "/";
					
					string prevServletRootURI = _env.getValue("CATServletRootURI", null);
					
					// set param 'CATServletRootURI' only if it has changed
					if (prevServletRootURI == null || !prevServletRootURI.Equals(iServletRootURI))
					{
						java.lang.System.@out.println(new java.lang.StringBuffer().append("CATServletManager.init(): setting 'CATServletRootURI'='").append(iServletRootURI).append("' (prev='").append(prevServletRootURI).append("')").ToString());
						_env.setValue("CATServletRootURI", iServletRootURI);
						
						string prevDialogResourcesURI = _env.getValue("CATDialogResourceURI", null);
						// The dialog resource URI is rewritten only when unset or when it was
						// derived from the previous root URI; a value pointing elsewhere is kept.
						if (prevDialogResourcesURI == null || (prevServletRootURI != null && prevDialogResourcesURI.StartsWith(prevServletRootURI, StringComparison.Ordinal)))
						{
							java.lang.System.@out.println(new java.lang.StringBuffer().append("             ... setting 'CATDialogResourceURI'='").append(iServletRootURI).append("file/' (prev='").append(prevDialogResourcesURI).append("')").ToString());
							_env.setValue("CATDialogResourceURI", new java.lang.StringBuffer().append(iServletRootURI).append("file/").ToString());
						}
						
						_env.save();
					}
				}
			}
			catch (System.Exception e)
			{
				com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(e).printStackTrace();
			}
			
			//No more transaction on servlet mode
			if (_env.getValue("CATTransactionOnServlet", "true").Equals("false"))
				com.quavanex.catjsystem.catjsytransaction.CATTransactionManager._activateTxManager = false;
			
			try
			{
				// CATInstallPath may list several directories joined by the platform path
				// separator; only the first one is used for traces, unless the EV5TracesPath
				// system property overrides it.
				java.util.StringTokenizer st = new java.util.StringTokenizer(_env.getValue("CATInstallPath", null), java.io.File.pathSeparator);
				string tracepath = ((string) st.nextToken());
				
				//to get log trace anywhere with -DEV5TracesPath=xxxxxx
				string tmppath = java.lang.System.getProperty("EV5TracesPath");
				if (tmppath != null)
				{
					tracepath = tmppath;
				}
				
				java.lang.System.@out.println(new java.lang.StringBuffer().append("Traces in ").append(tracepath).ToString());
				try
				{
					// An empty traces file is created only outside Production, so in Production
					// the monitor is pointed at a file that may not exist.
					if (!_env.getValue("CATAssert", "Development").Equals("Production"))
					{
						java.io.File vFile = new java.io.File(tracepath, "traces");
						
						if (!(vFile.isFile()))
						{
							java.io.FileOutputStream fo = new java.io.FileOutputStream(vFile);
							fo.close();
						}
					}
				}
				catch (System.Exception e)
				{
					com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(e).printStackTrace();
				}
				com.quavanex.catjsystem.catjsymonitor.CATMonitorManager.setTraceConfigurationFile(tracepath +  java.io.File.separator + "traces");
				CATTrace.init(_env);
				CATAbendInfoManager.getInstance().activate(_env, tracepath);
			}
			catch (System.Exception e)
			{
				com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(e).printStackTrace();
			}


			try
			{
				_serverManager.init(_env);
			}
			catch (System.Exception e)
			{
				com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(e).printStackTrace();
			}
			
			// retrieve P&O infos
			try
			{
				// A failed lookup or a null result both fall through to the default CATPO created
				// below, so getPO never returns null after this point.
				_po = (com.quavanex.catjsystem.catjsypo.CATPO) (System.Object) _serverManager.getServer("CATJsyPO");
			}
			catch (System.Exception e)
			{
				com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(e).printStackTrace();
			}
			if (_po == null)
			{
				java.lang.System.err.println("CATServletManager: P&O services not available");
				_po = new com.quavanex.catjsystem.catjsypo.CATPO();
			}
			
			// look for the 'no loading at startup' mode
			bool loadOnlyAtFirstUse = _env.getValue("ServletInitialization", "true").Equals("false");
			
			// look for the 'lazy loading' mode
			bool lazyLoading = _env.getValue("LazyLoading", "false").Equals("true");
			if (lazyLoading)
			{
				java.lang.System.@out.println("CATServletManager: Lazy Loading activated :");
				java.lang.System.@out.println("                   Servlets will be initialized at first call");
			}
			
			string installPath = _env.getValue("CATInstallPath", null);
			if (installPath == null)
			{
				java.lang.System.err.println(new java.lang.StringBuffer().append("CATServletManager: Parameter ").append("CATInstallPath").append(" not set in environment, init failed.").ToString());
				return ;
			}
			
			// enumerating the servlets resource files
			string[] vServlets = CATUtilities.searchFileNames(installPath, "resources/servlet", XMLServlet);
			
			for (int iCnt = 0; iCnt < vServlets.Length; iCnt++)
			{
				// create the servlet definition object
				CATServletDefinition servletDef = new CATServletDefinition(this, vServlets[iCnt], this, loadOnlyAtFirstUse);
				
				// insert the servlet definition object in the list
				_servlets.put(vServlets[iCnt], servletDef);
				
				// instantiate and initialize the servlet only if explicitly asked
				if (!lazyLoading && !loadOnlyAtFirstUse)
					servletDef.getInstance();
			}
			// Set last, so internalService rejects calls until every servlet definition has been
			// registered.
			_instance = this;
		}
		
		public virtual void  destroy()
		{
			java.util.Enumeration definitions = _servlets.elements();
			while (definitions.hasMoreElements())
				((CATServletDefinition) definitions.nextElement()).destroy();
			
			// Replaced rather than cleared, so later lookups find no definitions and getServlet
			// returns null.
			_servlets = new java.util.Hashtable();
			
			_serverManager.destroy();
			
			// Clearing the static instance makes internalService throw again after shutdown.
			_instance = null;
		}
		
		/// <summary>returns the URI of the servlet identified by the iServlet
		/// parameter.</summary>
		/// <remarks>returns the URI of the servlet identified by the iServlet
		/// parameter. Whatever happens the returned value is valid.</remarks>
		[com.ms.vjsharp.cor.JavaFlags(25)]
		public static string getURI(CATSession iSession, string iServlet)
		{
			// REMARK !!! : only uses iSession because it must be kept the same during the session
			//              as the getLastModified() result is saved in a properties list
			//              this implies also that the CATServletRootURI parameter must be defined
			//              before the session is built on the server side and not changed later
			string value = ((System.String) iSession.getProperty("REDIRECT." + iServlet));
			// A redirect stored by setRedirectURI for this session takes precedence over the
			// computed URI.
			if (value != null)
				return value;
			
			// If CATServletRootURI is unset, StringBuffer.append(null) inserts the text "null" at
			// the start of the URI.
			string baseURL = iSession.getEnv().getValue("CATServletRootURI", null);
            java.lang.StringBuffer buf2 = new java.lang.StringBuffer();
			buf2.append(baseURL).append(iServlet).append(_servletSuffix);
			return buf2.ToString();
		}
		
		/// <summary>returns the KWEQ URI of the servlet identified by the iServlet
		/// parameter.</summary>
		/// <remarks>returns the KWEQ URI of the servlet identified by the iServlet
		/// parameter. Whatever happens the returned value is valid.</remarks>
		[com.ms.vjsharp.cor.JavaFlags(25)]
		public static string getServletURI(string iServlet)
		{
            java.lang.StringBuffer buf3 = new java.lang.StringBuffer();
			buf3.append(iServlet).append(_servletSuffix);
			return buf3.ToString();
		}
		
		/// <summary>sets the URI returned by next call to getURI() for the specified
		/// servlet.</summary>
		/// <remarks>
		/// sets the URI returned by next call to getURI() for the specified
		/// servlet. Same rules apply than for getURI.
		/// </remarks>
		[com.ms.vjsharp.cor.JavaFlags(25)]
		public static void  setRedirectURI(CATSession iSession, string iServlet, string newURI)
		{
			iSession.setProperty("REDIRECT." + iServlet, newURI);
		}
		
		/// <summary>the servlet name without its leading and closing '/'.</summary>
		private static string servletName(string iServlet)
		{
			if (iServlet != null)
			{
				// removing begining '/'
				if (iServlet.StartsWith("/"))
					iServlet = iServlet.Substring(1);
				
				// removing closing '/'
				if (iServlet.EndsWith("/"))
					iServlet = iServlet.Substring(0, iServlet.Length - 1);
			}
			return iServlet;
		}
		
		/// <summary>
		/// returns the last modification date of the servlet identified by the
		/// iServlet parameter.
		/// </summary>
		/// <remarks>
		/// returns the last modification date of the servlet identified by the
		/// iServlet parameter.
		/// returns -1 if the servlet was not found.
		/// </remarks>
		public virtual long getLastModified(CATSession iSession, string iServlet, string iPathInfo, CATServletRequest iRequest)
		{
			// Sets the thread's current session before the servlet is looked up, so servlet code
			// reached from here can rely on it.
			CATSession.setCurrentSession(iSession);
			
			iServlet = servletName(iServlet);
			
			CATServlet globalServlet = getServlet(iServlet);
			
			if (globalServlet == null)
			{
				java.lang.System.err.println("No servlet registered for [" + iServlet + "]");
				return - 1;
			}
			
			try
			{
				// Any exception from the servlet is reported as -1, the same value as an unknown
				// servlet.
				return globalServlet.getLastModified(iPathInfo, iSession, iRequest);
			}
			catch (System.Exception)
			{
				return - 1;
			}
		}
		
		[com.ms.vjsharp.cor.JavaFlags(17)]
		public string getParam(string iName)
		{
			return ((System.String) _parameters.get(iName));
		}
		
		[com.ms.vjsharp.cor.JavaFlags(17)]
		public void  setParam(string iName, string iValue)
		{
			// A null value is ignored, so an existing parameter cannot be cleared through this
			// method.
			if (iValue != null)
				_parameters.put(iName, iValue);
		}
		
		/// <seealso cref="com.quavanex.catjsystem.catjsytransaction.ICATTransactional.getPO()">
		/// </seealso>
		public virtual com.quavanex.catjsystem.catjsypo.CATPO getPO()
		{
			return _po;
		}
		
		
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private CATServlet getServlet(string iName)
		{
			CATServletDefinition servletDef = (CATServletDefinition) _servlets.get(iName);
			
			// no literal servlet name match
			if (servletDef == null)
				return null;
			
			// return the value found in the Hashtable
			return servletDef.getInstance();
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		private void  errNoServlet(string iServlet, CATServletRequest iRequest)
		{
			iRequest.setContentType("text/html");
			// The error status is sent before the body is written; the HTML below is the page
			// content for that 404.
			iRequest.sendError((int) System.Net.HttpStatusCode.NotFound);
			java.io.PrintWriter printer = new java.io.PrintWriter((java.io.Writer) iRequest.getWriter());
			
			/* HTML generation */
			printer.println("<HTML>");
			printer.println("<TITLE>Servlet Not Found</TITLE>");
			printer.println("<BODY><H1>Servlet Not Found</H1>");
			printer.print("No servlet or no valid servlet registered for this URL");
			printer.println("</BODY></HTML>");
			
			printer.flush();
		}
		
		public virtual com.quavanex.catjsystem.catjsyenv.CATEnvironment getEnv()
		{
			return _env;
		}
		
		/// <seealso cref="com.quavanex.catjsystem.catjsytransaction.ICATTransactional.runTransactional(Object)">
		/// </seealso>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
		public virtual void  runTransactional(object iExtraInfo)
		{
			// iExtraInfo must be an Object array of at least five elements in the fixed order
			// described by the comments below; a wrong type or shorter array fails with a cast or
			// index exception.
			object[] objArr = (object[]) iExtraInfo;
			// 0 -> CATServlet
			CATServlet servlet = (CATServlet) objArr[0];
			// 1 -> PathInfo
			string pathInfo = ((System.String) objArr[1]);
			// 2 -> Servlet name
			string servlet1 = ((System.String) objArr[2]);
			// 3 -> CATSession
			CATSession s = (CATSession) objArr[3];
			// 4 -> CATServletRequest
			CATServletRequest r = (CATServletRequest) objArr[4];
			
			CATAbendInfoManager.getInstance().storeAbendInfo("General", "Service request " + pathInfo + " for CATServlet " + servlet1);
			
			servlet.request(pathInfo, s, r);
		}
		
		/// <summary>serves one request: the servlet named iServlet handles it in a transaction,
		/// or the manager answers with its errNoServlet page when no such servlet is
		/// registered. The request of the session ends here.</summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public virtual void  service(CATSession iSession, string iServlet, string iPathInfo, CATServletRequest iRequest)
		{
			CATSession.setCurrentSession(iSession);
			iSession.beginService();
			try
			{
				iServlet = servletName(iServlet);
				
				CATServlet globalServlet = (iServlet == null) ? null : getServlet(iServlet);
				if (globalServlet == null)
				{
					errNoServlet(iServlet, iRequest);
					return ;
				}
				
				try
				{
					com.quavanex.catjsystem.catjsytransaction.CATTransactionManager.execute(this, new object[]{globalServlet, iPathInfo, iServlet, iSession, iRequest});
				}
				catch (System.Exception e)
				{
					// The failure is traced and dumped, and the client gets a 500 when the
					// servlet has not started its answer yet.
					java.lang.Throwable t = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(e);
					t.printStackTrace();
					CATAbendInfoManager.getInstance().dumpAbendTrace(t, iSession);
					try
					{
						iRequest.sendError(500);
					}
					catch (System.Exception)
					{
					}
				}
			}
			finally
			{
				iSession.endService();
				iSession.endRequest();
			}
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public static void  internalService(CATSession iSession, string iServlet, string iPathInfo, CATServletRequest iRequest)
		{
			if (_instance == null)
				throw new java.io.IOException("CATServletManager not initialized");
			
			// Unlike getLastModified, a trailing slash is not removed here, so "a/" does not match
			// servlet "a".
			if (iServlet != null && iServlet.StartsWith("/"))
				iServlet = iServlet.Substring(1);
			
			if (iServlet == null || iServlet.Length == 0)
				throw new java.io.IOException("Invalid servlet specification");
			
			CATServlet globalServlet = _instance.getServlet(iServlet);
			if (globalServlet == null)
				throw new java.io.IOException("servlet " + iServlet + " not defined");
			globalServlet.request(iPathInfo, iSession, iRequest);
		}

		/// <summary>stores an Host Alias URL in a local properties list</summary>
		public virtual void addHostAlias(string @alias)
		{
			// Locks the shared static list because addHostAlias and isHostAlias may run on
			// different request threads.
			lock (_hostaliases)
			{
				if (!_hostaliases.contains(@alias))
					_hostaliases.addElement(@alias);
			}
		}
		
		/// <summary>checks if the "Host Alias" given en parameter is valid</summary>
		public static bool isHostAlias(string @alias)
		{
			// This first check reads the Vector without taking the lock used below.
			if (_hostaliases.contains(@alias))
				return true;
			
			try
			{
				// update _localhost if necessary
				if (localhost == null)
				{
					// modified to remove gethostbyname deadlock.
					string hostname = java.net.InetAddress.getLocalHost().getHostName(); // DEADLOCK if getLocalHostName is done at init first
					// The local address is resolved once and cached in a static; later host
					// changes are not picked up.
					localhost = java.net.InetAddress.getByName(hostname).getHostAddress();
				}
				
				CATParsedURL aliasU = new CATParsedURL(@alias);
				string aliasHostIP = java.net.InetAddress.getByName(aliasU.getHost()).getHostAddress();
				
				// check if alias is the local host, if not do nothing and return
				if (aliasHostIP.Equals(localhost) || aliasHostIP.Equals("127.0.0.1"))
				{
					lock (_hostaliases)
					{
						java.util.Enumeration aliasList = _hostaliases.elements();
						
						// loop to search for an alias
						while (aliasList.hasMoreElements())
						{
							// An alias matches when a registered entry has the same protocol and
							// port; the host part is not compared because it was already shown to
							// be local.
							CATParsedURL item = new CATParsedURL(((System.String) aliasList.nextElement()));
							
							// different protocol -> next iteration
							if (!item.getProtocol().Equals(aliasU.getProtocol()))
                                continue;
							
							// different port -> next iteration
							if (item.getPort() != aliasU.getPort())
                                continue;
							
							// override URL (simulates "lazy" init)
							if (!_hostaliases.contains(@alias))
								_hostaliases.addElement(@alias);
							
							// it is an alias
							return true;
						}
					}
				}
				// no alias found
				return false;
			}
			catch (java.net.UnknownHostException e)
			{
				e.printStackTrace();
				return false;
			}
		}
		public CATServletManager()
		{
			_env = null;
			_servlets = new java.util.Hashtable();
			_parameters = new java.util.Hashtable();
			_po = null;
			_serverManager = new CATServerManager();
		}
		
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual object MemberwiseClone()
		{
			// for visibility check only
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
			// end of check
		}
		
		[com.ms.vjsharp.cor.JavaFlags(4227073)]
		public override string ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
		
		[com.ms.vjsharp.cor.InnerAttribute()]
		[com.ms.vjsharp.cor.JavaFlags(33)]
		public partial class CATServletDefinition {
			private string _name;
			private string _description;
			private string _className;
			private bool _loaded;
			private CATServlet _servletInstance;
			private CATServletManager _manager;
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			[com.ms.vjsharp.cor.JavaFlags(32770)]
			private CATServletManager _outer;
			public CATServletDefinition(CATServletManager outer, string iName, CATServletManager iManager, bool doNotInstantiate)
			{
				_outer = outer;
				_description = null;
				_className = null;
				_loaded = false;
				
				_servletInstance = null;
				_manager = null;
				
				_name = iName;
				_manager = iManager;
				
				// The definition file is located under resources/servlet in the install path as
				// the servlet name plus the .XMLServlet suffix.
				java.io.File vFile = CATUtilities.searchFile(outer._env.getValue("CATInstallPath", null), "resources/servlet/" + iName + XMLServlet);
				
				CATXMLNode vRoot = CATXMLNode.createNode(vFile);
				if (vRoot == null)
				{
					java.lang.System.@out.println(new java.lang.StringBuffer().append("Failed to parse servlet description file : ").append((System.Object) vFile).ToString());
					// Marking a broken definition as loaded stops any later attempt to instantiate
					// it from this file.
					_loaded = true;
				}
				else
				{
					_description = vRoot.getAttr("Description", null);
					_className = vRoot.getAttr("Class", null);
					
					if (_className == null)
					{
						java.lang.System.@out.println(new java.lang.StringBuffer().append("Invalid servlet description file : ").append((System.Object) vFile).ToString());
						_loaded = true;
					}
					else
					{
						// A definition is instantiated here only when the manager allows it and
						// its file sets LazyLoading to "false".
						if (!doNotInstantiate)
							if (vRoot.attrIs("LazyLoading", "false"))
								getInstance();
					}
				}
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			public virtual void  destroy()
			{
				// Setting _loaded before destroying the instance marks the definition as finished
				// so it is not loaded again afterwards.
				_loaded = true;
				
				if (_servletInstance != null)
					_servletInstance.destroy();
			}
			
			public virtual string getName()
			{
				return _name;
			}
			
			/// <summary>returns the servlet of this definition: its class is loaded, named,
			/// given the manager and initialized with the manager's environment the first time
			/// only. null when the definition is broken, destroyed or the servlet failed to
			/// load.</summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			public virtual CATServlet getInstance()
			{
				if (!_loaded)
				{
					_loaded = true;
					try
					{
						CATServlet servlet = (CATServlet) java.lang.Class.forName(_className).newInstance();
						servlet._name = _name;
						servlet.setManager(_manager);
						servlet.init(_manager.getEnv());
						_servletInstance = servlet;
					}
					catch (System.Exception e)
					{
						java.lang.System.@out.println(new java.lang.StringBuffer().append("Failed to load servlet ").append(_name).append(" (").append(_className).append(")").ToString());
						com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(e).printStackTrace();
					}
				}
				return _servletInstance;
			}
			
			[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			[com.ms.vjsharp.cor.JavaFlags(4227077)]
			public virtual object MemberwiseClone()
			{
				// for visibility check only
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				return base.MemberwiseClone();
				// end of check
			}
			
			[com.ms.vjsharp.cor.JavaFlags(4227073)]
			public override string ToString()
			{
				return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			}
		}
	}
	
	
	/// <summary>a wrapping class around the java.text.SimpleDateFormat class</summary>
	/// <version>1.0</version>
	[com.ms.vjsharp.cor.JavaFlags(32)]
	public class CATSimpleDateFormat : CATDateFormat {
		private java.text.SimpleDateFormat _sdf;
		public CATSimpleDateFormat(java.text.SimpleDateFormat iSDF)
		{
			_sdf = iSDF;
		}
		
		/// <seealso cref="com.quavanex.catjsystem.CATDateFormat.getMaxLength()">
		/// </seealso>
		public override int getMaxLength()
		{
			// The maximum length is taken as the pattern length, e.g. "dd/MM/yyyy" gives 10;
			// patterns whose output is longer than the pattern, such as MMMM month names, exceed
			// it.
			return _sdf.toPattern().Length;
		}
		
		/// <seealso cref="com.quavanex.catjsystem.CATDateFormat.toPattern()">
		/// </seealso>
		public override string toPattern()
		{
			return _sdf.toPattern();
		}
		
		/// <seealso cref="com.quavanex.catjsystem.CATDateFormat.format(CATDate)">
		/// </seealso>
		public override string format(CATDate iDate)
		{
			return _sdf.format(new java.util.Date(iDate.getTime()));
		}
		
		/// <seealso cref="com.quavanex.catjsystem.CATDateFormat.parse(String)">
		/// </seealso>
		public override CATDate parse(string iDateString)
		{
			// Parsed with the same pattern as format; text it does not match gives null.
			try
			{
				return new CATDate(_sdf.parse(iDateString));
			}
			catch (java.text.ParseException)
			{
				return null;
			}
		}
	}
	
	
	/// <summary>A class to sort arrays of objects.</summary>
	public partial class CATSortServices {
		private CATSortServices()
		{
		}
		
		/// <summary>Sort an array of immutable objects for any criterium and either in an
		/// ascending or descending order.</summary>
		/// <param name="a">The array to be sorted.</param>
		/// <param name="c">The reference to an object containing a comparison function over the
		/// objects of the array.</param>
		/// <param name="ascending">The sorting order. true for ascending order, false for descending
		/// order.</param>
		public static void  sort(object[] a, CATIComparator c, bool ascending)
		{
			if (a.Length > 0)
				sort(a, 0, a.Length - 1, c, ascending);
		}
		
		/// <summary>Sort the objects located in the range fromIndex, toIndex of an array of
		/// immutable objects for any criterium and either in an ascending or descending
		/// order.</summary>
		/// <param name="a">The array to be sorted.</param>
		/// <param name="fromIndex">The index of the first element (inclusive) in the array to be
		/// sorted.</param>
		/// <param name="toIndex">The index of the last element (inclusive) in the array to be
		/// sorted.</param>
		/// <param name="c">The reference to an object containing a comparison function over the
		/// objects of the array.</param>
		/// <param name="ascending">The sorting order. true for ascending order, false for descending
		/// order.</param>
		public static void  sort(object[] a, int fromIndex, int toIndex, CATIComparator c, bool ascending)
		{
			checkBounds(a.Length, fromIndex, toIndex);
			quickSort(a, fromIndex, toIndex, c, ascending);
		}
		
		/// <summary>Gets an instance of an object implementing the -CATIComparator-
		/// interface. This object contains a comparison function over the -String-
		/// objects.</summary>
		/// <param name="iCaseSensitive">true if the comparison must be case sensitive, false
		/// otherwise.</param>
		/// <returns>An instance of an object implementing the -CATIComparator- interface</returns>
		public static CATIComparator getStringComparator(bool iCaseSensitive)
		{
			return new StringComparator(iCaseSensitive);
		}
		
		/// <summary>Gets an instance of an object implementing the -CATIComparator- interface
		/// corresponding to a Java basic class (i.e. -Number-, -String-, -Boolean- and
		/// -Date-).</summary>
		/// <param name="basicClass">The basic class.</param>
		/// <returns>An instance of an object implementing the -CATIComparator- interface</returns>
		public static CATIComparator getBasicComparator(java.lang.Class basicClass)
		{
			CATIComparator o = null;
			// Checked in order Number, Date, Boolean; any other class, including String, falls
			// back to a case-insensitive string comparator.
			if (java.lang.Class.FromType(typeof(java.lang.Number)).isAssignableFrom(basicClass))
				o = new NumberComparator();
			else if (java.lang.Class.FromType(typeof(java.util.Date)).isAssignableFrom(basicClass))
				o = new DateComparator();
			else if (java.lang.Class.FromType(typeof(java.lang.Boolean)).isAssignableFrom(basicClass))
				o = new BooleanComparator();
			else
				o = new StringComparator(false);
			return o;
		}
		
		/// <summary>private utility method : checks the bounds.</summary>
		/// <param name="arrayLen">The length of the array.</param>
		/// <param name="fromIndex">The lower bound</param>
		/// <param name="toIndex">The upper bound</param>
		private static void  checkBounds(int arrayLen, int fromIndex, int toIndex)
		{
			// Both bounds are inclusive; fromIndex == toIndex is accepted and sorts a single
			// element, which is a no-op.
			if (fromIndex > toIndex)
				throw new java.lang.IllegalArgumentException("fromIndex(" + fromIndex + ") > toIndex(" + toIndex + ")");
			if (fromIndex < 0)
				throw new java.lang.ArrayIndexOutOfBoundsException(fromIndex);
			if (toIndex >= arrayLen)
				throw new java.lang.ArrayIndexOutOfBoundsException(toIndex);
		}
		
		/// <summary>private utility method : performs an insertion sort for small arrays</summary>
		private static void  insertSort(object[] a, int fromIndex, int toIndex, CATIComparator c, bool ascending)
		{
			object temp = null;
			int i;
			for (int j = fromIndex + 1; j <= toIndex; j++)
			{
				temp = a[j];
				i = j - 1;
				while (i >= fromIndex)
				{
					int res = c.compare(a[i], temp);
					if (ascending)
					{
						// Stopping on equality (res <= 0, or res >= 0 descending) keeps equal
						// elements in their original order within the insertion-sorted range.
						if (res <= 0)
							break;
					}
					else
					{
						if (res >= 0)
							break;
					}
					a[i + 1] = a[i];
					i--;
				}
				a[i + 1] = temp;
			}
		}
		
		/// <summary>private utility method : performs a quick sort</summary>
		private static void  quickSort(object[] a, int fromIndex, int toIndex, CATIComparator c, bool ascending)
		{
			int lo = fromIndex;
			int hi = toIndex;
			while (lo < hi)
			{
				// Ranges of 13 elements or fewer (hi - lo <= 12) go to insertion sort; for example
				// lo=0, hi=12 is sorted there without partitioning.
				if ((hi - lo) <= 12)
				{
					insertSort(a, lo, hi, c, ascending);
					return ;
				}
				// partition is expected to return an index k in [lo, hi] with the pivot in its
				// final place, since both sides exclude k.
				int k = partition(a, lo, hi, c, ascending);
				// Recurses into the smaller side and loops on the larger one, which keeps
				// recursion depth logarithmic even when partitions are unbalanced.
				if ((k - lo) <= (hi - k))
				{
					quickSort(a, lo, k - 1, c, ascending);
					lo = k + 1;
				}
				else
				{
					quickSort(a, k + 1, hi, c, ascending);
					hi = k - 1;
				}
			}
		}
		
		/// <summary>private utility method : partitions the range around its middle element and
		/// returns the index where that pivot ends, every element before it sorting first.</summary>
		private static int partition(object[] a, int lo, int hi, CATIComparator c, bool ascending)
		{
			int mid = (lo + hi) / 2;
			object temp = a[mid];
			a[mid] = a[hi];
			a[hi] = temp;
			object pivot = a[hi];
			int store = lo;
			for (int i = lo; i < hi; i++)
			{
				int res = c.compare(a[i], pivot);
				if (ascending ? res < 0 : res > 0)
				{
					temp = a[i];
					a[i] = a[store];
					a[store] = temp;
					store++;
				}
			}
			a[hi] = a[store];
			a[store] = pivot;
			return store;
		}
		
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual object MemberwiseClone()
		{
			// for visibility check only
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
			// end of check
		}
		[com.ms.vjsharp.cor.JavaFlags(4227073)]
		public override string ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
		
		/// <summary>This class contains an implementation of a comparison function between two
		/// Boolean objects.</summary>
		[com.ms.vjsharp.cor.JavaFlags(42)]
		[com.ms.vjsharp.cor.JavaInterfaces(@"1;com/quavanex/catjsystem/CATIComparator;")]
		private class BooleanComparator : CATIComparator {
			/// <summary>Compares two objects.</summary>
			/// <param name="obj1, obj2">The two objects to be compared</param>
			/// <returns>-1 if obj1 &lt; obj2, 0 if obj1 = obj2 or if not Boolean, 1 if obj1 &gt;
			/// obj2.</returns>
			public virtual int compare(object obj1, object obj2)
			{
				// Objects of another type compare as equal, so a mixed array keeps no consistent
				// order for them; false sorts before true.
				if ((obj1 is java.lang.Boolean) && (obj2 is java.lang.Boolean))
				{
					bool a = ((java.lang.Boolean) obj1).booleanValue();
					bool b = ((java.lang.Boolean) obj2).booleanValue();
					if (a == b) return 0;
					if (a) return 1; return - 1;
				}
				return 0;
			}
			[com.ms.vjsharp.cor.JavaFlags(4227077)]
			[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			public virtual object MemberwiseClone()
			{
				// for visibility check only
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				return base.MemberwiseClone();
				// end of check
			}
			[com.ms.vjsharp.cor.JavaFlags(4227073)]
			public override string ToString()
			{
				return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			}
		}
		
		/// <summary>This class contains an implementation of a comparison function between two
		/// Date objects.</summary>
		[com.ms.vjsharp.cor.JavaFlags(42)]
		[com.ms.vjsharp.cor.JavaInterfaces(@"1;com/quavanex/catjsystem/CATIComparator;")]
		private class DateComparator : CATIComparator {
			/// <summary>Compares two objects.</summary>
			/// <param name="obj1, obj2">The two objects to be compared</param>
			/// <returns>-1 if obj1 &lt; obj2, 0 if obj1 = obj2 or if not Date, 1 if obj1 &gt;
			/// obj2.</returns>
			public virtual int compare(object obj1, object obj2)
			{
				if ((obj1 is java.util.Date) && (obj2 is java.util.Date))
				{
					long time1 = ((java.util.Date) obj1).getTime();
					long time2 = ((java.util.Date) obj2).getTime();
					if (time1 < time2)
						return - 1;
					if (time1 > time2)
						return 1;
					return 0;
				}
				return 0;
			}
			[com.ms.vjsharp.cor.JavaFlags(4227077)]
			[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			public virtual object MemberwiseClone()
			{
				// for visibility check only
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				return base.MemberwiseClone();
				// end of check
			}
			[com.ms.vjsharp.cor.JavaFlags(4227073)]
			public override string ToString()
			{
				return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			}
		}
		
		/// <summary>This class contains an implementation of a comparison function between two
		/// Number objects.</summary>
		[com.ms.vjsharp.cor.JavaFlags(42)]
		[com.ms.vjsharp.cor.JavaInterfaces(@"1;com/quavanex/catjsystem/CATIComparator;")]
		private class NumberComparator : CATIComparator {
			/// <summary>Compares two objects.</summary>
			/// <param name="obj1, obj2">The two objects to be compared</param>
			/// <returns>-1 if obj1 &lt; obj2, 0 if obj1 = obj2 or if not Number, 1 if obj1 &gt;
			/// obj2.</returns>
			public virtual int compare(object obj1, object obj2)
			{
				if ((obj1 is java.lang.Number) && (obj2 is java.lang.Number))
				{
					// Compares through doubleValue, so long values above 2^53 that differ only in
					// low bits can compare as equal.
					double d1 = ((java.lang.Number) obj1).doubleValue();
					double d2 = ((java.lang.Number) obj2).doubleValue();
					if (d1 < d2)
						return - 1;
					if (d1 > d2)
						return 1;
					return 0;
				}
				return 0;
			}
			[com.ms.vjsharp.cor.JavaFlags(4227077)]
			[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			public virtual object MemberwiseClone()
			{
				// for visibility check only
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				return base.MemberwiseClone();
				// end of check
			}
			[com.ms.vjsharp.cor.JavaFlags(4227073)]
			public override string ToString()
			{
				return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			}
		}
		
		/// <summary>This class contains an implementation of a comparison function between two
		/// String objects.</summary>
		[com.ms.vjsharp.cor.JavaInterfaces(@"1;com/quavanex/catjsystem/CATIComparator;")]
		[com.ms.vjsharp.cor.JavaFlags(42)]
		private class StringComparator : CATIComparator {
			private bool _ignoreCase;
			public StringComparator(bool iCaseSensitive)
			{
				bool oTrue = true;
				// Stores the inverse of the flag: XOR with true turns iCaseSensitive=true into
				// _ignoreCase=false, and false into true.
				_ignoreCase = iCaseSensitive ^ oTrue;
			}
			
			/// <summary>Compares two objects.</summary>
			/// <param name="obj1, obj2">The two objects to be compared.</param>
			/// <returns>negative value if obj1 &lt; obj2, 0 if obj1 = obj2 or positive value if obj1
			/// &gt; obj2.</returns>
			public virtual int compare(object obj1, object obj2)
			{
				string s1;
				if (obj1 is System.String)
					s1 = ((System.String) obj1);
				else
					s1 = obj1.ToString();
				string s2;
				if (obj2 is System.String)
					s2 = ((System.String) obj2);
				else
					s2 = obj2.ToString();
			
				if (_ignoreCase)
				{
					s1 = s1.ToLower();
					s2 = s2.ToLower();
				}
				
				// Ordinal comparison on the possibly lower-cased strings, so ordering follows
				// character codes rather than culture rules; "B" sorts before "a" when
				// case-sensitive.
				return string.CompareOrdinal(s1, s2);
			}
			[com.ms.vjsharp.cor.JavaFlags(4227077)]
			[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			public virtual object MemberwiseClone()
			{
				// for visibility check only
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				return base.MemberwiseClone();
				// end of check
			}
			[com.ms.vjsharp.cor.JavaFlags(4227073)]
			public override string ToString()
			{
				return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			}
		}
	}
	
	/// <summary>CATSystemException -
	/// generic exception class for CAT exceptions</summary>
	/// <version>1.0</version>
	public class CATSystemException : java.lang.Exception {
		private java.lang.Exception _additionalException;
		
		private string _class;
		private string _component;
		private string _detail;
		
		/// <param name="cat/message detail string">
		/// </param>
		public CATSystemException(string iclass, string icomponent, string idetail)
            : base(icomponent + "." + iclass + " " + idetail)
		{
			_class = iclass;
			_component = icomponent;
			_detail = idetail;
			
			_additionalException = null;
		}
		
		
		
		/// <summary>return message type</summary>
		/// <returns>
		/// message type
		/// </returns>
		/// <seealso cref="CATSystemException.CATSystemException">
		/// </seealso>
		public virtual string getMessageClass()
		{
			return _class;
		}
		
		/// <summary>return component name</summary>
		/// <returns>
		/// component name
		/// </returns>
		/// <seealso cref="CATSystemException.CATSystemException">
		/// </seealso>
		public virtual string getComponent()
		{
			return _component;
		}
		
		/// <summary>return message details</summary>
		/// <returns>
		/// message details
		/// </returns>
		/// <seealso cref="CATSystemException.CATSystemException">
		/// </seealso>
		public virtual string getMessageDetails()
		{
			return _detail;
		}
		
		/// <summary>return full message string</summary>
		/// <returns>
		/// complete message string
		/// </returns>
		/// <seealso cref="CATSystemException.CATSystemException">
		/// </seealso>
		public virtual string getLongMessage()
		{
			return _class + ":" + _component + ":" + _detail;
		}
		
		/// <summary>puts additional exception into CATException object</summary>
		/// <param name="iexception: additional">
		/// exception object
		/// </param>
		public virtual void  putException(java.lang.Exception iexception)
		{
			_additionalException = iexception;
		}
		
		/// <summary>gets additional exception from the CATException object</summary>
		/// <returns>
		/// additional exception object
		/// </returns>
		public virtual java.lang.Exception getException()
		{
			return _additionalException;
		}
		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		public override object MemberwiseClone()
		{
			// for visibility check only
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
			// end of check
		}
	}
	
	
	/// <summary>Represents CATIA Time.</summary>
	public class CATTime {
		private java.util.Calendar calendar;
		private java.util.Date date;
		
		public CATTime(int hour, int minute, int second) : base()
		{
			calendar = java.util.Calendar.getInstance();
			date = new java.util.Date();
			// java.util.Calendar months are zero-based, so month 1 here is February, not January;
			// only the time-of-day fields matter to ToString, which reads HOUR_OF_DAY, MINUTE and
			// SECOND back from the same calendar.
			calendar.set(1970, 1, 1, hour, minute, second);
			calendar.set(java.util.Calendar.MILLISECOND, 0);
			date.setTime(calendar.getTime().getTime());
		}
		
		public CATTime(java.util.Date iDate) : this(iDate.getTime())
		{
		}
		/// <summary>
		/// Keeps the full timestamp in date; only the time-of-day part is used by ToString.
		/// </summary>
		public CATTime(long time) : base()
		{
			calendar = java.util.Calendar.getInstance();
			date = new java.util.Date();
			date.setTime(time);
			calendar.setTime(date);
		}
		
		public override string ToString()
		{
			int hour = calendar.get(java.util.Calendar.HOUR_OF_DAY);
			int minute = calendar.get(java.util.Calendar.MINUTE);
			int second = calendar.get(java.util.Calendar.SECOND);
            System.Text.StringBuilder outStr = new System.Text.StringBuilder();
			string strHour;
			string strMinute;
			string strSecond;
			
			// Pads each field to two digits, so 9:05:00 prints as "09:05:00".
			if (hour < 10)
				strHour = "0" + hour;
			else
				strHour = java.lang.Integer.toString(hour);
			
			if (minute < 10)
				strMinute = "0" + minute;
			else
				strMinute = java.lang.Integer.toString(minute);
			
			if (second < 10)
				strSecond = "0" + second;
			else
				strSecond = java.lang.Integer.toString(second);
			
			outStr.Append(strHour + ":" + strMinute + ":" + strSecond);
			return outStr.ToString();
		}
		
        [System.Obsolete]
		public virtual int getYear()
		{
			// Date-part accessors always throw because this type carries only a time of day.
			throw new java.lang.IllegalArgumentException();
		}
		
        [System.Obsolete]
		public virtual int getMonth()
		{
			throw new java.lang.IllegalArgumentException();
		}
		
        [System.Obsolete]
		public virtual int getDay()
		{
			throw new java.lang.IllegalArgumentException();
		}
		
        [System.Obsolete]
		public virtual int getDate()
		{
			throw new java.lang.IllegalArgumentException();
		}
		
        [System.Obsolete]
		public virtual void  setYear(int i)
		{
			throw new java.lang.IllegalArgumentException();
		}
		
        [System.Obsolete]
		public virtual void  setMonth(int i)
		{
			throw new java.lang.IllegalArgumentException();
		}
		
        [System.Obsolete]
		public virtual void  setDate(int i)
		{
			throw new java.lang.IllegalArgumentException();
		}
		
		public virtual long getTime()
		{
			return date.getTime();
		}
		
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual object MemberwiseClone()
		{
			// for visibility check only
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
			// end of check
		}
	}
}
