using System;
using System.Runtime.CompilerServices;

namespace com.quavanex.catjsystem.catjsylm
{
	/// <summary>
	/// The licence manager of the server (CATLicenseServer.getLM). Licences are requested within a
	/// context; a licence is granted only against a licence key, and none is installed with this
	/// product: every request is refused with CATLMException. There is no key and no way around it.
	/// </summary>
	public class CATLM
	{
		private static com.quavanex.catjsystem.catjsymonitor.CATIMonitor _trace = com.quavanex.catjsystem.catjsymonitor.CATMonitorManager.get("com.quavanex.catjsystem.catjsylm.CATLM");

		/// <summary>
		/// The product IC folders of the installation, joined by the path separator.
		/// </summary>
		private String _icpath;

		public CATLM(String iICPath)
		{
			_icpath = iICPath;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual CATLMContext openContext()
		{
			CATLMContext context = new CATLMContext();
			_trace.traceText(new java.lang.StringBuffer().append("openContext -> ").append(context).ToString());
			return context;
		}

		/// <summary>
		/// Asks for licence iLicense in iContext. Refused: no licence key is installed, so the
		/// request ends with CATLMException whatever the other arguments say (iQueue: wait for a
		/// licence to come free; iData: the caller's data attached to the request).
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void request(CATLMContext iContext, String iLicense, bool iQueue, Object iData)
		{
			_trace.traceText(new java.lang.StringBuffer().append("request(").append(iLicense).append(") in ").append(iContext).ToString());
			if (iContext == null || !iContext.isOpen())
				throw new CATLMException(new java.lang.StringBuffer().append("License ").append(iLicense).append(" refused: no open license context").ToString());
			throw new CATLMException(new java.lang.StringBuffer().append("License ").append(iLicense).append(" refused: no license key is installed (product IC path: ").append(_icpath).append(")").ToString());
		}

		/// <summary>
		/// Gives back every licence held in iContext.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void release(CATLMContext iContext)
		{
			_trace.traceText(new java.lang.StringBuffer().append("release ").append(iContext).ToString());
			iContext.getLicenses().removeAllElements();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void closeContext(CATLMContext iContext)
		{
			_trace.traceText(new java.lang.StringBuffer().append("closeContext ").append(iContext).ToString());
			iContext.close();
		}
	}
}
