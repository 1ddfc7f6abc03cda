/*
 * Serves files found under the directory named by the session's CATInstallPath setting, in answer
 * to GET and HEAD requests. Both request and getLastModified first reject any path containing a
 * ".." segment, then resolve it with CATUtilities.searchFile. On failure request answers 404 or
 * 403; otherwise it sets the content type, Last-Modified and Date headers and, except for HEAD,
 * streams the body. Content types come from a table of extension and type pairs loaded into
 * mimeTable by the static constructor.
 */
using System;
using System.IO;
using com.quavanex.catjsystem;
using System.Resources;
namespace com.quavanex.catjsystem
{
	/// <summary> This class is a servlet serving installed files </summary>
	public class CATFileServlet : CATServlet
	{
		
		private static CATTrace _trace = new CATTrace("com.quavanex.catjsystem.CATFileServlet");

		//------------------------------
		// answers to a GET or HEAD request
		//------------------------------
		/// <summary> handle request for file</summary>
		public override void  request(String iPath, CATSession iSession, CATServletRequest iRequest)
		{
			String path = iPath;
			// A path that fails staysInInstallTree is treated like a missing file and gets 404.
			java.io.File file = staysInInstallTree(path) ? CATUtilities.searchFile(iSession.getEnv().getValue("CATInstallPath", null), path) : null;
			if (file == null)
			{ // the requested file does not exist
				_trace.println(path + " not found");
				iRequest.sendError(404);
				return ;
			}
			if (!file.canRead())
			{ // we are not allowed to read this file
				_trace.println(path + " cannot be read");
				iRequest.sendError(403);
				return ;
			}
			int length = ((int) file.length());
			// the content-length is not set ast this time since it would remove the ability of deflating thn response.
			// cf : CATHttpResponse
			iRequest.setContentType(getMimeType(path));
			iRequest.setDateHeader("Last-Modified", file.lastModified());
			iRequest.setDateHeader("Date", java.lang.System.currentTimeMillis());
			if (!iRequest.getMethod().Equals("HEAD"))
			{
				if (_trace.isActivated())
					_trace.println("Sending " + path);
				java.io.InputStream inputStream = new java.io.FileInputStream(file);
				java.io.OutputStream outputStream = iRequest.getOutput();
				sbyte[] buffer = new sbyte[4096];
				int count;
				// Copies in chunks of at most 4096 bytes, never past the length read before
				// opening; a 10000-byte file goes out as 4096, 4096 and 1808, and a read of -1
				// (end of stream) stops early.
				for (int i = 0; i < length; i += count)
				{
					count = inputStream.read(buffer, 0, Math.Min(4096, length - i));
					if (count < 0)
						break;
					outputStream.write(buffer, 0, count);
				}
				inputStream.close();
			}
			else
				_trace.println("Checking " + path);
		}
		
		public override long getLastModified(String iPath, CATSession iSession, CATServletRequest iRequest)
		{
			java.io.File requestedFile = staysInInstallTree(iPath) ? CATUtilities.searchFile(iSession.getEnv().getValue("CATInstallPath", null), iPath) : null;
			// -1 signals a missing or rejected file.
			long result = requestedFile != null?requestedFile.lastModified():- 1;
			if (_trace.isActivated())
				_trace.println("getLastModified for file " + iPath + " " + new java.text.SimpleDateFormat("yyyy-MM-dd'T'HH:mm:ss.S'Z'").format(new java.util.Date(result)));
			return result;
		}
		private static readonly System.String[] mimetype =new System.String[]{"avi", "video/x-msvideo", "bin", "application/octet-stream", "fdf", "application/vnd.fdf", "gif", "image/gif", "htm", "text/html", "html", "text/html", "ico", "image/ico", "jpg", "image/jpeg", "jpeg", "image/jpeg", "js", "text/javascript", "latin1", "text/plain; charset=iso-8859-1", "mpg", "video/mpeg", "mpeg", "video/mpeg", "mov", "video/quicktime;", "ps", "application/ps", "tif", "image/tiff", "tiff", "image/tiff", "txt", "text/plain", "wrl", "x-world/x-vrml", "zip", "application/zip"};
		
		private static readonly java.util.Hashtable mimeTable = new java.util.Hashtable();

		/// <summary> tells whether a requested path cannot leave the installation folders</summary>
		private static bool staysInInstallTree(String iPath)
		{
			if (iPath == null)
				return false;
			// Splits on both separators so "a\..\b" and "a/../b" are both rejected; a segment of "
			// .. " also counts after trimming.
			foreach (String segment in iPath.Split('/', '\\'))
			{
				if (segment.Trim() == "..")
					return false;
			}
			return true;
		}
		public static System.String getMimeType(System.String filename)
		{
			// Uses the text after the last dot, matched case-sensitively against mimeTable:
			// "index.html" gives text/html, while "README" and "photo.JPG" fall back to
			// text/plain.
			int i = filename.LastIndexOf('.');
			if (i == - 1)
				return "text/plain";
			System.String suffix = filename.Substring(i + 1);
			System.Object mime = (System.Object) mimeTable.@get(suffix);
			return (mime != null)?mime.ToString():"text/plain";
		}
		
		static CATFileServlet()
		{
			// The array alternates extension and type; stopping at Length - 1 keeps a trailing
			// unpaired extension from being read past the end.
			for (int i = 0; i < (mimetype.Length - 1); i += 2)
				mimeTable.put(mimetype[i], mimetype[i + 1]);
		}
	}
}
