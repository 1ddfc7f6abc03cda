/*
 * Acts as the license server registered under the name CATJsyLM and hands each session a license
 * context. init turns the CATInstallPath environment value into a product IC search path, and the
 * instance getLM builds the licence manager from that path on first use, so init must run before
 * it. The static getLM and getContext find the server through CATServerManager for the session's
 * environment and refuse any object whose exact type is not CATLicenseServer. getContext opens a
 * context once per session, caches it as a session property and requests every license tied to the
 * user's groups. reset releases and closes that context and removes the property, so the next
 * getContext starts fresh.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;
using java.io;
using java.lang;
using java.security;
using java.util;

namespace com.quavanex.catjsystem
{
	/// <summary>
	/// CATLicenseServer is an implementation of CATServer.
	/// <dl><dt><b>Role:</b><dd>
	/// This is the class that CATIA uses to instanciate the license server since the CATServerManager
	///  instanciate the license server without knowning its type.
	/// </dl>
	/// </summary>
	public partial class CATLicenseServer : CATServer
	{
		/// <summary>
		/// Class object for this type; reset locks on it as well as on its synchronized method
		/// lock.
		/// </summary>
		[JavaFlags(32778)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static java.lang.Class classLock = java.lang.Class.FromType(typeof(CATLicenseServer));

		/// <summary>
		/// Equal to SERVER_NAME and to the literal passed to CATServerManager.getServer below.
		/// </summary>
		public const string SETTING_REPOSITORY = "CATJsyLM";

		/// <summary>
		/// Session property key that caches the opened license context between getContext and
		/// reset.
		/// </summary>
		private const string CONTEXT_PROPERTY = "CATJSystem.CATLMContext";

		private const string SERVER_NAME = "CATJsyLM";

		private string _icpath;

		/// <summary>
		/// This flag is per instance while _lm is static, so each new instance builds a manager on
		/// its first getLM and stores it in the shared field that reset reads.
		/// </summary>
		private bool _isLMInitd;

		private static com.quavanex.catjsystem.catjsylm.CATLM _lm;

		/// <summary>
		/// Entry, exit and detail messages are guarded by isTracing(0), while error texts are sent
		/// unconditionally.
		/// </summary>
		private static com.quavanex.catjsystem.catjsymonitor.CATIMonitor _trace = com.quavanex.catjsystem.catjsymonitor.CATMonitorManager.get("com.quavanex.catjsystem.CATLicenseServer");

		/// <summary>
		/// Initialiate the CATServer.
		/// </summary>
		/// <param name="iEnv"> the corresponding environment.
		/// </param>
		[JavaFlags(4)]
		public override void init(com.quavanex.catjsystem.catjsyenv.CATEnvironment iEnv)
		{
			// A missing CATInstallPath stops initialisation with a RuntimeException.
			string text = iEnv.getValue("CATInstallPath", null);
			if (text == null)
				throw new RuntimeException("CATInstallPath not defined");
			// Each path entry gets code/productIC appended, and entries are rejoined with the same
			// separator; with ":" as separator, "/a:/b" becomes
			// "/a/code/productIC:/b/code/productIC". StringTokenizer skips empty entries, so a
			// value made only of separators gives an empty path.
			StringTokenizer stringTokenizer = new StringTokenizer(text, File.pathSeparator);
			StringBuffer stringBuffer = new StringBuffer();
			while (stringTokenizer.hasMoreElements())
			{
				File file = new File(new File(stringTokenizer.nextToken(), "code"), "productIC");
				// The separator goes only between entries, never before the first.
				if (stringBuffer.length() > 0)
					stringBuffer.append(File.pathSeparator);
				stringBuffer.append(file.ToString());
			}
			_icpath = ((stringBuffer).ToString());
		}

		/// <summary>
		/// Obtains the license local manager.
		/// </summary>
		/// <param name="iSession">the current session.
		/// </param>
		/// <returns> the license local manager </returns>
		public static com.quavanex.catjsystem.catjsylm.CATLM getLM(CATSession iSession)
		{
			CATServer server;
			com.quavanex.catjsystem.catjsylm.CATLM result;
			if (_trace.isTracing(0))
			{
				_trace.traceEntry("CATLicenseServer.getLM(CATSession)", new object[] { iSession });
			}
			// Every failure here (no server, wrong exact type, null manager) is traced and returns
			// null instead of throwing; a subclass instance fails the exact type comparison.
			server = CATServerManager.getServer(iSession.getEnv(), "CATJsyLM");
			result = null;
			if (server != null)
			{
				if (server.GetType() == typeof(CATLicenseServer))
				{
					result = ((CATLicenseServer)server).getLM();
					if (result == null)
					{
						_trace.traceText("Error: license server instance=null");
					}
				}
				else
				{
					_trace.traceText("Error: server.getClass()!=CATLicenseServer.class");
				}
			}
			else
			{
				_trace.traceText("Error: CATServerManager.getServer()=null");
			}
			if (_trace.isTracing(0))
				_trace.traceExit("CATLicenseServer.getLM(CATSession)", result);
			return result;
		}

		/// <summary>
		/// The licence manager of this server, made at the first call on the product IC path that
		/// init found.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual com.quavanex.catjsystem.catjsylm.CATLM getLM()
		{
			// The instance lock keeps two first calls from building two managers; _icpath is only
			// set by init, so init must come first.
			if (!_isLMInitd)
			{
				_lm = new com.quavanex.catjsystem.catjsylm.CATLM(_icpath);
				_isLMInitd = true;
			}
			return _lm;
		}

		/// <summary>
		/// Returns the license context.
		/// </summary>
		public static com.quavanex.catjsystem.catjsylm.CATLMContext getContext(CATSession iSession)
		{
			// Only the group-based path exists; this method traces and delegates.
			_trace.traceText("CATLicenseServer: using per-Group Licensing");
			return getContextNew(iSession);
		}

		private static com.quavanex.catjsystem.catjsylm.CATLMContext getContextNew(CATSession iSession)
		{
			if (_trace.isTracing(0))
			{
				_trace.traceEntry("CATLicenseServer.getContextNew()", new object[] { iSession });
			}
			// A null session throws InvalidParameterException before any lookup.
			if (iSession == null)
				throw new InvalidParameterException("CATLicenseServer.getContext(): iSession=null");
			com.quavanex.catjsystem.catjsylm.CATLMContext context = (com.quavanex.catjsystem.catjsylm.CATLMContext)iSession.getProperty(CONTEXT_PROPERTY);
			// A cached context is returned as is, so licenses are requested only on the call that
			// opens it.
			if (context == null)
			{
				CATServer server = CATServerManager.getServer(iSession.getEnv(), "CATJsyLM");
				if (server == null)
				{
					_trace.traceText("Error: server = null !!");
					return null;
				}
				if (server.GetType() != typeof(CATLicenseServer))
				{
					_trace.traceText("Error: server.getClass()!=CATLicenseServer.class !!");
					return null;
				}
				if (((CATLicenseServer)server).getLM() == null)
				{
					_trace.traceText("Error: ((CATLicenseServer)server).getLM()==null !!");
					return null;
				}
				_trace.traceText("before openContext()");
				context = ((CATLicenseServer)server).getLM().openContext();
				_trace.traceText("before openContext()");
				// The context is stored on the session before any license is requested, so later
				// calls reuse it even if requests fail.
				iSession.setProperty(CONTEXT_PROPERTY, context);
				com.quavanex.catjsystem.catjsypo.CATPO po = iSession.getPO();
				com.quavanex.catjsystem.catjsypo.CATIUser user = iSession.getUser();
				ArrayList arrayList = po.getGroupIDsFromUser(user);
				if (_trace.isTracing(0))
				{
					_trace.traceText("  getContext -> login = " + user.getLogin());
					for (int i = 0; i < arrayList.size(); i++)
					{
						string text = ((string)arrayList.@get(i));
						_trace.traceText("  login: " + user.getLogin() + " belongs to group: " + text);
					}
				}
				// Records licenses already requested in this call, so one shared by several groups
				// is requested once: groups G1 with [A, B] and G2 with [B, C] give requests A, B,
				// C.
				Hashtable hashtable = new Hashtable();
				for (int j = 0; j < arrayList.size(); j++)
				{
					object obj = arrayList.@get(j);
					string iGroupID = ((string)obj);
					try
					{
						ArrayList licenses = GroupLicensing.getLicenses(iGroupID);
						for (int k = 0; k < licenses.size(); k++)
						{
							string text2 = ((string)licenses.@get(k));
							if (_trace.isTracing(0))
								_trace.traceText("  login: " + user.getLogin() + " is supposed to take lic: " + text2);
							object value = hashtable.@get(text2);
							if (value == null)
							{
								if (_trace.isTracing(0))
									_trace.traceText("  login: " + user.getLogin() + " is taking lic: " + text2);
								// A failed request is printed and the license is still marked as
								// taken, so it is not retried for a later group.
								try
								{
									((CATLicenseServer)server).getLM().request(context, text2, false, null);
								}
								catch (com.quavanex.catjsystem.catjsylm.CATLMException ex)
								{
									ex.printStackTrace();
								}
								hashtable.put(text2, text2);
							}
							else
							{
								if (_trace.isTracing(0))
									_trace.traceText("  login: " + user.getLogin() + " has already taken lic: " + text2);
							}
						}
					}
					catch (com.quavanex.catjsystem.catjsylm.CATLMException ex2)
					{
						// If a group's license list cannot be read, the returned value becomes
						// null, but the context already stored on the session stays, so a later
						// getContext returns that stored context.
						ex2.printStackTrace();
						context = null;
					}
				}
			}
			_trace.traceExit("CATLicenseServer.getContextNew()", context);
			return context;
		}

		/// <summary>
		/// Resets the license context.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void reset(CATSession iSession)
		{
			// The classLock monitor is taken inside the synchronized method and released in
			// finally, even when the session check throws.
			object sync = classLock;
			System.Threading.Monitor.Enter(sync);
			try
			{
				if (_trace.isTracing(0))
				{
					_trace.traceEntry("CATLicenseServer.reset()", new object[] { iSession });
				}
				if (iSession == null)
					throw new InvalidParameterException("CATLicenseServer.getContext(): iSession=null");
				com.quavanex.catjsystem.catjsylm.CATLMContext context = (com.quavanex.catjsystem.catjsylm.CATLMContext)iSession.getProperty(CONTEXT_PROPERTY);
				if (context != null)
				{
					// With no manager built yet, the property is removed without releasing
					// anything.
					if (_lm != null)
					{
						try
						{
							// Licenses are released before the context is closed; a failure in
							// either is printed and the property is still removed.
							_lm.release(context);
							_lm.closeContext(context);
						}
						catch (System.Exception e)
						{
							ThrowableWrapper.wrapThrowable(e).printStackTrace();
						}
					}
					// Removing the property makes the next getContext open a new context and
					// request licenses again.
					iSession.removeProperty(CONTEXT_PROPERTY);
				}
				_trace.traceExit("CATLicenseServer.reset()", "");
			}
			finally
			{
				System.Threading.Monitor.Exit(sync);
			}
		}

		/// <summary>
		/// The constructor.
		/// </summary>
		public CATLicenseServer()
		{
			// Starts uninitialised, so the first getLM on this instance builds the manager.
			_isLMInitd = false;
		}
	}
}
