/*
 * Breaks a URL string into protocol, host, port, path and query once, in the constructor, cutting
 * from the left: scheme first, then fragment, query, path, user info and port. The getters return
 * the stored parts, and getFile joins path and query again.
 */
namespace com.quavanex.catjsystem
{
	public class CATParsedURL
	{
		private string protocol;
		private string host;
		private int port;
		private string path;
		private string query;
		private string uri;
		/// <summary>
		/// Splits a URL into its parts. "http://host:8080/a/b?x=1" gives protocol "http", host
		/// "host", port 8080, path "/a/b" and query "x=1". Without a port the protocol's default
		/// is taken (80 for http, 443 for https, -1 otherwise); an empty path is "/" and a URL
		/// without '?' has a null query. uri keeps the URL as it was given.
		/// </summary>
		public CATParsedURL(string iURL)
		{
			uri = iURL;
			string rest = iURL;
			int pos = com.ms.vjsharp.lang.StringImpl.indexOf(rest, "://");
			if (pos != -1)
			{
				protocol = com.ms.vjsharp.lang.StringImpl.toLowerCase(com.ms.vjsharp.lang.StringImpl.substring(rest, 0, pos));
				rest = com.ms.vjsharp.lang.StringImpl.substring(rest, pos + 3);
			}
			else
				protocol = "";
			pos = com.ms.vjsharp.lang.StringImpl.indexOf(rest, '#');
			// The fragment is cut before the query, so "a?x=1#top" yields query "x=1".
			if (pos != -1)
				rest = com.ms.vjsharp.lang.StringImpl.substring(rest, 0, pos);
			pos = com.ms.vjsharp.lang.StringImpl.indexOf(rest, '?');
			if (pos != -1)
			{
				query = com.ms.vjsharp.lang.StringImpl.substring(rest, pos + 1);
				rest = com.ms.vjsharp.lang.StringImpl.substring(rest, 0, pos);
			}
			pos = com.ms.vjsharp.lang.StringImpl.indexOf(rest, '/');
			string authority = rest;
			path = "/";
			if (pos != -1)
			{
				authority = com.ms.vjsharp.lang.StringImpl.substring(rest, 0, pos);
				path = com.ms.vjsharp.lang.StringImpl.substring(rest, pos);
			}
			pos = com.ms.vjsharp.lang.StringImpl.indexOf(authority, '@');
			// Everything up to the first '@' is dropped, so "u:p@h:21" leaves "h:21".
			if (pos != -1)
				authority = com.ms.vjsharp.lang.StringImpl.substring(authority, pos + 1);
			pos = com.ms.vjsharp.lang.StringImpl.lastIndexOf(authority, ":");
			// A colon marks a port only when it comes after the last ']', so "[::1]" stays whole
			// while "[::1]:8080" gives host "[::1]" and port 8080.
			if (pos != -1 && pos > com.ms.vjsharp.lang.StringImpl.lastIndexOf(authority, "]"))
			{
				host = com.ms.vjsharp.lang.StringImpl.substring(authority, 0, pos);
				// A non-numeric or empty port, as in "h:", makes parseInt throw
				// NumberFormatException.
				port = java.lang.Integer.parseInt(com.ms.vjsharp.lang.StringImpl.substring(authority, pos + 1));
			}
			else
			{
				host = authority;
				port = protocol.Equals("http") ? 80 : protocol.Equals("https") ? 443 : -1;
			}
		}
		public virtual string getQuery()
		{
			return query;
		}
		public virtual string getHost()
		{
			return host;
		}
		public virtual string getPath()
		{
			return path;
		}
		public virtual string getFile()
		{
			// Example: path "/a" and query "x=1" give "/a?x=1"; with no query the result is just
			// "/a".
			return (query != null) ? path + '?' + query : path;
		}
		public virtual int getPort()
		{
			return port;
		}
		public virtual string getProtocol()
		{
			return protocol;
		}
		public virtual string getUri()
		{
			return uri;
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(0x408005)]
		public virtual object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}

		[com.ms.vjsharp.cor.JavaFlags(0x408001)]
		public override string ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
	}
}
