using System;
using xString = com.ms.vjsharp.lang.StringImpl;
using com.ms.vjsharp.cor;
namespace com.quavanex.catjsystem
{
	public class CATFileServletNoCache: CATFileServlet
	{
		/// <summary>
		/// The leading segment of the URIs built by getURI: it changes with every start of the
		/// server, so that browsers never reuse a copy cached by an earlier run.
		/// </summary>
		private static readonly String _id = "/" + java.lang.System.currentTimeMillis();
		[JavaThrownExceptions("1;java/io/IOException;")]
		public override void request(String iPath, CATSession iSession, CATServletRequest iRequest)
		{
			// Drops the first path segment, so "/abc/img/x.gif" is served as "/img/x.gif"; a path
			// with no second '/' gives index -1 and substring throws.
			String mpath = xString.substring(iPath,xString.indexOf(iPath,(int)'/',1));
			base.request(mpath,iSession,iRequest);
		}
		public override long getLastModified(String iPath, CATSession iSession, CATServletRequest iRequest)
		{
			String mpath = xString.substring(iPath,xString.indexOf(iPath,(int)'/',1));
			return base.getLastModified(mpath,iSession,iRequest);
		}
		public static String getURI(CATSession iSession, String iPath)
		{
			// Inserts _id between the servlet URI and the path as the segment that request()
			// strips again.
			return new System.Text.StringBuilder().Append(CATServletManager.getURI(iSession,"filenocache")).Append(CATFileServletNoCache._id).Append(iPath).ToString();
		}
	}
}
