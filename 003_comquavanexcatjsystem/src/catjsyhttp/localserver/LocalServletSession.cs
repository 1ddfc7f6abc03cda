using java.util;

// CATJSystem:
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.catjsypo;
using com.quavanex.catjsystem.catjsyhttp.localserver;

namespace com.quavanex.catjsystem.catjsyhttp.localserver
{
	/// <summary>
	/// This class encapsulates an HTTP session.
	/// <br> It contains properties, it could also hold objects value in such a V5 variables,
	/// Catia document, and so on.<br>
	/// A session is linked to a global HTTP session.<br>
	/// </summary>
	public class LocalServletSession : CATSession
	{
		/// <summary>
		/// Tracefile
		/// </summary>
		private static CATTrace _trace = CATTrace.getInstance(SystemDefinition.CATJSystem);

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="iUser">
		/// the owner of the new session
		/// </param>
		/// <param name="iLocale">
		/// the default locale of the new session
		/// </param>
		/// <param name="iPO">
		/// the storage of the session
		/// </param>
		public LocalServletSession(com.quavanex.catjsystem.catjsypo.CATIUser iUser, string iLocale, string iEnv, com.quavanex.catjsystem.catjsypo.CATPO iPO)
			: base(iUser, iLocale, iEnv, iPO)
		{
			_trace.println("New session for " + iUser.getName());            
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="iID">
		/// the new session identifier
		/// </param>
		/// <param name="iUser">
		/// the owner of the new session
		/// </param>
		/// <param name="iLocale">
		/// the default locale of the new session
		/// </param>
		/// <param name="iPO">
		/// the storage of the session
		/// </param>
		public LocalServletSession(string iID, com.quavanex.catjsystem.catjsypo.CATIUser iUser, string iLocale, string iEnv, com.quavanex.catjsystem.catjsypo.CATPO iPO)
			: base(iID, iUser, iLocale, iEnv, iPO)
		{
			_trace.println("New session for " + iUser.getName());
		}

		public override void invalidateInternal()
		{
			// The user name is traced before teardown, so getUser must still return the owner at
			// this point.
			_trace.println("End of session for " + getUser().getName());
			LocalSocketSession httpSession = (LocalSocketSession)getProperty("HTTP.SessionObject");
			// The link from the socket session is cut first so that session no longer hands out
			// this invalidated CATSession.
			if (httpSession != null)
				httpSession.removeAttribute("CATJSystem.CATSession");
			base.invalidateInternal();
		}
		
	}
}
