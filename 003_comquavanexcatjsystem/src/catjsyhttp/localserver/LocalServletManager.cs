using System;
using java.util;
using java.net;
using java.io;
using System.Threading;
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.catjsymonitor;
using com.quavanex.catjsystem.catjsyhttp.localserver;




namespace com.quavanex.catjsystem.catjsyhttp.localserver
{
	/// <summary>
	/// Class <code>LocalServletManager</code> listens on a local port and serves the incoming HTTP requests
	/// through a servlet manager. It checks the credentials of the requests and manages the sessions.
	/// <ul>
	/// <li>
	/// It can be instantiated by means of its empty constructor.
	/// </li>
	/// <li>
	/// It can be also instantiated by means of a constructor with parameters which opens the listening port.
	/// </li>
	/// </ul>
	/// </summary>
	public partial class LocalServletManager : java.lang.Runnable, CATIAlarmListener
	{
		private partial class WorkingThread : java.lang.Runnable
		{
			private Socket socket;

			private LocalServletManager manager;

			private string threadName;

			/// <summary>
			/// Initializes a newly created 'WorkingThread' object
			/// </summary>
			/// <param name="socket">
			///
			/// </param>
			/// <param name="manager">
			///
			/// </param>
			public WorkingThread(Socket socket, LocalServletManager manager)
			{
				this.socket = socket;
				this.manager = manager;
			}

			/// <summary>
			/// Serves the one request of the connection, then closes it.
			/// </summary>
			public virtual void run()
			{
				threadName = java.lang.Thread.currentThread().getName();
				try
				{
					java.io.InputStream input = socket.getInputStream();
					java.io.OutputStream output = socket.getOutputStream();
					// In debug mode the raw request and response are echoed on the console.
					if (mon.isDebugging())
					{
						input = new DebugInputStream(input, java.lang.System.@out);
						output = new DebugOutputStream(output, java.lang.System.@out);
					}
					LocalSocketRequest req = new LocalSocketRequest(input, "localhost", manager.getListeningPort());
					LocalSocketResponse resp = new LocalSocketResponse(output, req);
					manager.service(req, resp);
					resp.endOfStream();
				}
				catch (System.Exception ex)
				{
					mon.traceException(threadName + ": request failed", com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(ex));
				}
				finally
				{
					cleanupSocket(socket);
				}
			}

			/// <exception cref="java.lang.CloneNotSupportedException">
			///
			/// </exception>
			public virtual object MemberwiseClone()
			{
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}

			public override string ToString()
			{
				return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			}

		}

		private class DebugInputStream : java.io.InputStream
		{
			private java.io.InputStream orig;

			private java.io.OutputStream debug;

			/// <summary>
			/// Initializes a newly created 'DebugInputStream' object
			/// </summary>
			/// <param name="orig">
			///
			/// </param>
			/// <param name="debug">
			///
			/// </param>
			public DebugInputStream(java.io.InputStream orig, java.io.OutputStream debug)
			{
				this.orig = orig;
				this.debug = debug;
			}

			/// <exception cref="java.io.IOException">
			///
			/// </exception>
			public override int read()
			{
				int r;
				r = orig.read();
				if (r != -1)
					debug.write(r);
				return r;
			}

			/// <exception cref="java.lang.CloneNotSupportedException">
			///
			/// </exception>
			public override object MemberwiseClone()
			{
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}

			public override string ToString()
			{
				return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			}

		}

		private class DebugOutputStream : java.io.OutputStream
		{
			private java.io.OutputStream orig;

			private java.io.OutputStream debug;

			/// <summary>
			/// Initializes a newly created 'DebugOutputStream' object
			/// </summary>
			/// <param name="orig">
			///
			/// </param>
			/// <param name="debug">
			///
			/// </param>
			public DebugOutputStream(java.io.OutputStream orig, java.io.OutputStream debug)
			{
				this.orig = orig;
				this.debug = debug;
			}

			/// <exception cref="java.io.IOException">
			///
			/// </exception>
			public override void write(int b)
			{
				debug.write(b);
				orig.write(b);
			}

			/// <exception cref="java.io.IOException">
			///
			/// </exception>
			public override void flush()
			{
				orig.flush();
			}

			/// <exception cref="java.lang.CloneNotSupportedException">
			///
			/// </exception>
			public override object MemberwiseClone()
			{
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}

			public override string ToString()
			{
				return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			}

		}

		/// <summary>
		/// Wake up time event to check active sessions whatever the requests.
		/// </summary>
		private static long _wakeupTime = 300000;

		private java.net.ServerSocket serverSocket;

		private long _timeout;

		/// <summary>
		/// Servet manager
		/// </summary>
		public CATServletManager _manager;

		/// <summary>
		/// Redirect host name
		/// </summary>
		private string _redirectHostName;

		/// <summary>
		/// Local tracing
		/// </summary>
		private static CATIMonitor mon = CATMonitorManager.get("LocalServletManager");

		/// <summary>
		/// Name of the environment that the local server's servlets and sessions share.
		/// </summary>
		private const string ENVIRONMENT = "LocalServletManager";

		public static LocalServletManager _instance;

		public const string CATJWS_SIMULATION_SERVER = "CATJWS_SIMULATION_SERVER";

		/// <summary>
		/// Initializes a newly created <code>LocalServletManager</code> object
		/// </summary>
		public LocalServletManager()
		{
			_manager = new CATServletManager();
			_redirectHostName = null;
		}

		/// <summary>
		/// Initializes a newly created 'LocalServletManager' object
		/// </summary>
		/// <param name="installPath">
		/// install path
		/// </param>
		/// <param name="port">
		/// port
		/// </param>
		/// <param name="bShare">
		/// Sharing mode
		/// </param>
		/// <param name="timeOut">
		/// session timeout (milliseconds)
		/// </param>
		/// <exception cref="java.io.IOException">
		///
		/// </exception>
		public LocalServletManager(string installPath, int port, bool bShare, int timeOut)
		{
			com.quavanex.catjsystem.catjsypersistency.CATInstanceDefinition idef;
			bool InServer;
			//
			_manager = new CATServletManager();
			_redirectHostName = null;
			//
			serverSocket = new java.net.ServerSocket(port);
			_timeout = timeOut;
			// The in-server flag is forced to true only during init and thread start, then
			// restored to its prior value.
			InServer = CATUtilities.isInServer();
			idef = null;
			if (!InServer)
			{
				// Shared persistency is used only when sharing is requested and the code is not
				// already running inside a server.
				if (bShare)
					idef = com.quavanex.catjsystem.catjsypersistency.CATPersistencyManager.getInstance("JSystem");
			}
			CATUtilities.setInServer(true);
			init(installPath, idef);
			java.lang.Thread workingThread = new java.lang.Thread(this);
			// A daemon thread does not keep the process alive once the application exits.
			workingThread.setDaemon(true);
			workingThread.setName("LocalServletManagerWorkingThread");
			workingThread.start();
			CATUtilities.setInServer(InServer);
		}

		/// <summary>
		/// Initializes a newly created 'LocalServletManager' object
		/// </summary>
		/// <param name="installPath">
		/// install path
		/// </param>
		/// <param name="port">
		/// port
		/// </param>
		/// <exception cref="java.io.IOException">
		///
		/// </exception>
		public LocalServletManager(string installPath, int port)
			: this(installPath, port, false, -1) {}

		/// <summary>
		/// Initializes a newly created 'LocalServletManager' object
		/// </summary>
		/// <param name="installPath">
		/// install path
		/// </param>
		/// <param name="port">
		/// port
		/// </param>
		/// <param name="bShare">
		/// Sharing mode
		/// </param>
		/// <exception cref="java.io.IOException">
		///
		/// </exception>
		public LocalServletManager(string installPath, int port, bool bShare)
			: this(installPath, port, bShare, -1) {}

		public virtual int getListeningPort()
		{
			return serverSocket.getLocalPort();
		}

		/// <summary>
		/// Initialization phase. This avoids rewriting of it in the
		/// subclass. The purpose is to keep a standard initialization.
		/// </summary>
		public virtual void init(string installPath)
		{
			init(installPath, (com.quavanex.catjsystem.catjsypersistency.CATInstanceDefinition) null);
		}

		/// <summary>
		/// Sets up the servlet manager on an install folder (the folder holding resources/): the
		/// persistency is the shared definition idef, or the in-memory store when there is none and
		/// no "JSystem" persistency exists yet; the environment of the local server gets the install
		/// path and the servlet root URI "/", then the servlet manager is initialized and the
		/// session expiry sweep is armed.
		/// </summary>
		public virtual void init(string installPath, com.quavanex.catjsystem.catjsypersistency.CATInstanceDefinition idef)
		{
			_instance = this;
			if (com.quavanex.catjsystem.catjsypersistency.CATPersistencyManager.getInstance(com.quavanex.catjsystem.catjsyenv.CATEnvironment.PERSISTENCY) == null)
			{
				if (idef != null)
					com.quavanex.catjsystem.catjsypersistency.CATPersistencyManager.createInstance(idef);
				else
					com.quavanex.catjsystem.catjsypersistency.CATPersistencyManager.createInstance(com.quavanex.catjsystem.catjsyenv.CATEnvironment.PERSISTENCY, new string[0]);
			}
			com.quavanex.catjsystem.catjsyenv.CATEnvironment env = new com.quavanex.catjsystem.catjsyenv.CATEnvironment(ENVIRONMENT);
			if (!com.ms.vjsharp.lang.StringImpl.equals(installPath, env.getValue(com.quavanex.catjsystem.catjsyenv.CATEnvironment.INSTALLPATH, null)))
			{
				env.setValue(com.quavanex.catjsystem.catjsyenv.CATEnvironment.INSTALLPATH, installPath);
				env.save();
			}
			_manager.setParam("Environment", ENVIRONMENT);
			_manager.setParam("ServletRootURI", "/");
			_manager.init();
			CATAlarmManager.getInstance().create(_wakeupTime, this);
		}

		/// <summary>
		/// The accept loop: each connection is served by its own working thread. It ends when the
		/// listening socket fails.
		/// </summary>
		public virtual void run()
		{
			int count = 0;
			while (true)
			{
				java.net.Socket socket;
				try
				{
					socket = serverSocket.accept();
				}
				catch (java.io.IOException e)
				{
					java.lang.System.err.println("LocalServletManager: accept failed: " + e.getMessage());
					return;
				}
				count++;
				java.lang.Thread thread = new java.lang.Thread(new WorkingThread(socket, this));
				thread.setDaemon(true);
				// The name marks the thread as in server (CATUtilities.isInServer).
				thread.setName("LocalServletManagerWorkingThread" + count);
				thread.start();
			}
		}

		/// <summary>
		/// Destroys the servlet manager and dereferences HTTP session objects and local HTTP session objects.
		/// </summary>
		public virtual void destroy()
		{
			_manager.destroy();
		}

		/// <returns>
		/// a <code>CATSession</code> object
		/// </returns>
		private CATSession getSession(LocalSocketRequest req, LocalSocketResponse resp, LocalUser usr)
		{
			LocalSocketSession httpSession;
			CATCookie cookie;
			string protocol;
			int port;
			string portSuffix;
			string ctxtUrl;
			object sessionObject;
			CATSession session;
			string locale;
			//
			httpSession = req.getExistingSession();
			// A session already bound to a different user is dropped, so a request carrying
			// another user's credentials never reuses the previous user's session.
			if (httpSession != null && ((object) httpSession.getLocalUser() != (object) usr))
			{
				// Removing it from the global table also stops the alarm sweep from seeing it; a
				// fresh session and cookie follow below.
				LocalSocketSession.removeSession(httpSession);
				httpSession = null;
			}
			//
			if (httpSession == null)
			{
				httpSession = new LocalSocketSession();
				httpSession.setLocalUser(usr);
				LocalSocketSession.putSession(httpSession);
				// The new session id goes back to the browser as the LocalSessionID cookie with
				// path "/", so every URL on this server shares it.
				cookie = new CATCookie();
				cookie.setName("LocalSessionID");
				cookie.setValue(httpSession.getId());
				cookie.setPath("/");
				resp.addCookie(cookie);
			}
			//
			protocol = req.getScheme();
			port = req.getServerPort();
			portSuffix = "";
			if ((com.ms.vjsharp.lang.StringImpl.equalsIgnoreCase(protocol, "http") && port != 80) || (com.ms.vjsharp.lang.StringImpl.equalsIgnoreCase(protocol, "https") && port != 443))
				portSuffix = ":" + port;
			ctxtUrl = protocol + "://" + req.getServerName() + portSuffix;

			// Every host name a client used is registered, so pages generated for that client can
			// refer to the same server under its own name.
			_manager.addHostAlias(ctxtUrl);

			//
			sessionObject = httpSession.getAttribute("CATJSystem.CATSession");
			session = (CATSession) sessionObject;
			if (session == null)
			{
				if (mon.isTracing(1))
					mon.traceText("New session (" +
					com.ms.vjsharp.lang.ObjectImpl.getClass(httpSession).getName() +
					") on env [" + _manager.getParam("Environment") + "]: " +
					httpSession);
				locale = req.getHeader("accept-language");

				com.quavanex.catjsystem.catjsypo.CATIUser user = usr;
				// User resolution order: the credential-checked user, then the login reported by
				// the request, then the anonymous user, so a session always has an owner.
				if (user == null)
					user = _manager.getPO().getUserFromLogin(req.getRemoteUser());
				if (user == null)
					user = (com.quavanex.catjsystem.catjsypo.CATIUser) _manager.getPO().getAnonymous();
				session = new LocalServletSession(httpSession.getId(), user,
											locale, _manager.getParam("Environment"),
											_manager.getPO());
				session.setProperty("HTTP.Server", ctxtUrl);
				session.setProperty("HTTP.SessionObject", httpSession);
				// The CATSession is stored on the socket session so later requests with the same
				// cookie find it instead of creating another.
				httpSession.setAttribute("CATJSystem.CATSession", session);
				session.setProperty("HTTP.Session", httpSession.getId());
				session.setProperty("HTTP.JSessionId", httpSession.getId());

			}
			return session;
		}

		/// <exception cref="java.io.IOException">
		///
		/// </exception>
		public virtual void service(LocalSocketRequest req, LocalSocketResponse resp)
		{
			LocalServletManager self = this;
			if (mon.isTracing(1))
				mon.traceText(req.getRequestURI() + " " + req.getMethod());

			LocalUser usr = null;

			// Credential checks run only when LocalUser is active; otherwise usr stays null and
			// the session falls back to the remote or anonymous user.
			if (LocalUser.isActive())
			{
				// do we have credentails in the request?
				bool hasCredentials = false;

				string authorization = req.getHeaderValue("Authorization");
				// Without an Authorization header, the LtpaToken2 cookie is tried; only the first
				// cookie with that name (case-insensitive) is examined.
				if (authorization == null)
				{
					// try V3 or V4 LTPA token
					string cookieheader = req.getHeaderValue("Cookie");
					if (cookieheader != null)
					{
						java.util.StringTokenizer tok = new java.util.StringTokenizer(cookieheader, ";");
						while (tok.hasMoreTokens())
						{
							string cookie = com.ms.vjsharp.lang.StringImpl.trim(tok.nextToken());
							int eq = com.ms.vjsharp.lang.StringImpl.indexOf(cookie, (int) '=');
							// A cookie fragment with no '=' carries no value and is skipped.
							if (eq < 0)
								continue;

							string name = com.ms.vjsharp.lang.StringImpl.substring(cookie, 0, eq);
							if (com.ms.vjsharp.lang.StringImpl.equalsIgnoreCase(name, "LtpaToken2"))
							{
								string LtpaToken = com.ms.vjsharp.lang.StringImpl.substring(cookie, eq + 1);
								usr = LocalUser.getLocalUserFromLtpaToken(LtpaToken);
								hasCredentials = (usr != null);
								break;
							}
						}
					}
				}
				else
				{
					// The "Basic " prefix is stripped when present; any other value is passed to
					// getLocalUser as it is.
					if (com.ms.vjsharp.lang.StringImpl.startsWith(authorization, "Basic "))
						authorization = com.ms.vjsharp.lang.StringImpl.substring(authorization, com.ms.vjsharp.lang.StringImpl.length("Basic "));
					usr = LocalUser.getLocalUser(authorization);
					if (usr != null)
					{
						// After a successful Basic login an LtpaToken2 cookie is issued, so
						// following requests can authenticate by cookie without the header.
						CATCookie c = new CATCookie();
						c.setName("LtpaToken2");
						c.setValue(usr.getLtpaToken());
						c.setPath("/");
						resp.addCookie(c);
						hasCredentials = true;
					}
				}

				if (!hasCredentials)
				{
					// The WWW-Authenticate header with the 401 status makes browsers prompt for
					// Basic credentials.
					resp.setHeader("WWW-Authenticate", "Basic realm=\"Test V5 login\"");

					string html = "<html><head><title>You are not authorized to view this page</title></head>" +
								  "<body bgcolor=\"FFFFFF\">" +
								  "<table width=\"410\" cellpadding=\"3\" cellspacing=\"5\">" +
								  "<tr>" +
								  "<td align=\"left\" valign=\"middle\" width=\"360\">" +
          "<h1 style=\"COLOR:000000; FONT: 13pt/15pt verdana\">You are not authorized to view this page</h1>"+
								  "</td>" +
								  "</tr>" +
								  "</table>" +
								  "</body></html>";

					resp.setStatus(HTTPStatus.SC_UNAUTHORIZED);
					resp.setContentType("text/html");
					// The content length is the character count, which matches the byte count only
					// because the page text is plain ASCII.
					resp.setContentLength(com.ms.vjsharp.lang.StringImpl.length(html));
					resp.getOutputStream().write(com.ms.vjsharp.lang.StringImpl.getBytes(html));
					return;
				}
			}


			//
			// Redirection
			//


			if (_redirectHostName != null)
			{
				string serverName = req.getServerName();
				// A redirect name without a dot is a short host name; the client's domain suffix
				// is then appended to it.
				bool haveDomainName = com.ms.vjsharp.lang.StringImpl.indexOf(_redirectHostName, ".") >= 0;
				// Redirect only when the requested name differs; with a short name, "name.domain"
				// is also accepted as already canonical, e.g. redirect name "srv" accepts
				// "srv.corp.lan" as is.
				if (!com.ms.vjsharp.lang.StringImpl.equals(serverName, _redirectHostName)
					&& (haveDomainName || !com.ms.vjsharp.lang.StringImpl.startsWith(serverName, _redirectHostName + "."))
					&& !(haveDomainName && com.ms.vjsharp.lang.StringImpl.equals(serverName, _redirectHostName))
				)
				{
					java.lang.StringBuffer newTarget = new java.lang.StringBuffer(req.getScheme());
					newTarget.append("://");
					newTarget.append(_redirectHostName);
					if (!haveDomainName)
					{
						int dot = com.ms.vjsharp.lang.StringImpl.indexOf(serverName, ".");
						if (dot >= 0)
						{
							string sufix = com.ms.vjsharp.lang.StringImpl.substring(serverName, dot);
							newTarget.append(sufix);
						}
					}
					int port = req.getServerPort();
					// Only port 80 is left out of the redirect target, even for https.
					if (port != 80)
					{
						newTarget.append(":");
						newTarget.append(port);
					}
					newTarget.append(req.getRequestURI());
					resp.sendRedirect(newTarget.ToString());
					if (mon.isTracing(1))
						mon.traceText("sendRedirect " + newTarget.ToString());
					return;
				}
			}


			//
			// Session and environment management
			//			
			CATSession catjsession = self.getSession(req, resp, usr);
			catjsession.setProperty("HTTP.ContextPath", req.getContextPath());

			// Copy cookies
			CATCookie[] reqCookies = req.getCookies();
			CATCookie[] respCookies = resp.getCookies();

			// Request and response cookies are merged, request ones first, so handlers see the
			// LocalSessionID or LtpaToken2 cookies set during this same request.
			if ((reqCookies != null) || (respCookies != null))
			{
				int reqLength = (reqCookies != null) ? reqCookies.Length : 0;
				int respLength = (respCookies != null) ? respCookies.Length : 0;
				CATCookie[] cookies = new CATCookie[reqLength + respLength];
				//
				for (int i = 0; i < reqLength; ++i)
					cookies[i] = reqCookies[i];
				//
				for (int i2 = 0; i2 < respLength; ++i2)
					cookies[reqLength+i2] = respCookies[i2];
				//
				catjsession.setProperty("CATCookies", cookies);
			}
		
			//
			// Request creation
			string pathInfo = req.getPathInfo();
			if (pathInfo == null)
				pathInfo = req.getAttribute("javax.servlet.include.path_info");
			//
			CATServletRequest catjreq = new LocalServletRequest(req, resp);

			//
			// Cache check
			//
			if (com.ms.vjsharp.lang.StringImpl.equals("GET", req.getMethod()))
			{
				long ifModSince = req.getDateHeader("If-Modified-Since");
				long lastModif = _manager.getLastModified(catjsession, req.getServletPath(), req.getPathInfo(), catjreq);
				// HTTP dates have one-second precision, so lastModified is truncated to whole
				// seconds before comparing, e.g. 12345678 ms becomes 12345000.
				if (lastModif >= 0 && ifModSince >= (lastModif / 1000) * 1000)
				{
					resp.setStatus(HTTPStatus.SC_NOT_MODIFIED);
					// The 304 path ends the session request here because the handler service below
					// is skipped.
					catjsession.endRequest();
					if (mon.isTracing(1))
						mon.traceText("Status 304");
					return;
				}
			}
			//
			LocalSocketSession _catjsession = (LocalSocketSession)catjsession.getProperty("HTTP.SessionObject");
			// The socket session is active only while handlers run; deactivate follows the end of
			// the response stream.
			_catjsession.activate();
			//
			_manager.service(catjsession, req.getServletPath(), req.getPathInfo(), catjreq);

 
			resp.endOfStream();
			//
			_catjsession.deactivate();                                         
		}

		private static void cleanupSocket(Socket socket)
		{
			//
			try
				{
					socket.getInputStream().close();
				}
			catch(System.Exception ex)
			{
				java.lang.Throwable e = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(ex);
				if (mon.isTracing(1))
					mon.traceText("error closing socket inputstream: " + e.getMessage());
			}
			try
				{
					socket.getOutputStream().close();
				}
			catch(System.Exception ex)
			{
				java.lang.Throwable e = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(ex);
				if (mon.isTracing(1))
					mon.traceText("error closing socket outputstream: " + e.getMessage());
			}
			try
				{
					socket.close();
				}
			catch(System.Exception ex)
			{
				java.lang.Throwable e = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(ex);
				if (mon.isTracing(1))
					mon.traceText("error closing socket: " + e.getMessage());
			}
			//
		}

		public virtual void alarm()
		{
			// A timeout of zero or below disables expiry, and the alarm is then not re-armed
			// either.
			if (_timeout > 0)
			{
				long now = java.lang.System.currentTimeMillis();
				Hashtable sessions = LocalSocketSession.getAllSessions();
				List timeOutedSessions = new ArrayList();

				// Expired sessions are collected first and removed after the enumeration, so the
				// table is never changed while its keys are enumerated.
				lock (sessions)
				{
					java.util.Enumeration keyEnum = sessions.keys();
					while (keyEnum.hasMoreElements())
					{
						string id = (string) keyEnum.nextElement();
						LocalSocketSession httpsession = (LocalSocketSession)sessions.get(id);
						long sessionTime = httpsession.getLastActive();
						// A last-active time of zero or less marks a session that is not subject
						// to expiry.
						if (sessionTime > 0 && now >= (sessionTime + _timeout))
						{
							CATSession catsession = (CATSession)httpsession.getAttribute("CATJSystem.CATSession");
							if( catsession != null )
								catsession.invalidateInternal();
							timeOutedSessions.add(httpsession);
						}
					}
					//
					java.util.Iterator it = timeOutedSessions.iterator();
					while (it.hasNext())
					{
						LocalSocketSession s = (LocalSocketSession) it.next();
						sessions.remove(s.getId());
					}
				}
				// The alarm fires once, so it is re-created on each pass to check again after
				// _wakeupTime milliseconds.
				CATAlarmManager.getInstance().create(_wakeupTime, this);
			}
		}

		/// <exception cref="java.lang.CloneNotSupportedException">
		///
		/// </exception>
		/// @java.lang.Override
		public virtual object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}

		public override string ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
	}
}
