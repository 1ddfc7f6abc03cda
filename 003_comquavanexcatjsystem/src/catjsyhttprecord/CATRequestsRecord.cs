/*
 * Keeps the per-session state for recording requests: the target file, a script writer, a request
 * stream and counter, and a checker. An instance is retrieved from a CATSession through its
 * "RequestsRecord" property.
 */
using vjcommon = com.ms.vjsharp.lang;
namespace com.quavanex.catjsystem.catjsyhttprecord
{
    using System;
    
    
	public class CATRequestsRecord
	{
		public override string ToString()
		{
			return vjcommon.ObjectImpl.jloToString(this);
		}
		public virtual System.Object MemberwiseClone()
		{
			vjcommon.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		private CATSession _session;
		private java.io.File _file;
		private com.quavanex.catjsystem.catjsyscriptengine.CATScriptWriter _scriptWriter;
		private bool _recordHeaders;
		private static string[] _headerNames;
		public static CATRequestsRecord get(CATSession iSession)
		{
			// Returns null-or-cast of whatever the session holds under "RequestsRecord".
			return (CATRequestsRecord) iSession.getProperty("RequestsRecord");
		}
		private CATRequestsRecord.CATIRecordChecker _checker;


		/// <summary>
		/// Everything before the first dot of the file name: "run.v2.odt" gives "run".
		/// </summary>
		public virtual string getOdtName()
		{
			string name = this._file.getName();
			int pos = vjcommon.StringImpl.indexOf(name, '.');
			if (pos >= 0)
				name = vjcommon.StringImpl.substring(name, 0, pos);
			return name;
		}
		
		private java.io.OutputStream _requests;
		private int _requestNb;


		[com.ms.vjsharp.cor.JavaInterface()]
		[com.ms.vjsharp.cor.JavaFlags(1545)]
		public interface CATIRecordChecker
		{
			bool record(string iServlet, string iPathInfo, CATServletRequest iRequest);
		}
	}	
}
