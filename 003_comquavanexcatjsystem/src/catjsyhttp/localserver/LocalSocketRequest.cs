/*
 * Parses one HTTP request head from a socket input stream in the constructor, then replaces that
 * stream with a wrapper that yields only the body: chunked, or the number of bytes given by
 * Content-Length. The accessors work from the stored request line and the header table. Parameters
 * are parsed lazily, either from the query string or, for a form-encoded POST, by reading the body
 * through the same wrapped stream. Once parameters have been read from a POST body, getInputStream
 * returns a stream that has already been consumed. Sessions are found and created through the
 * static table in LocalSocketSession, keyed by the LocalSessionID cookie.
 */
using vjcommon = com.ms.vjsharp.lang;
namespace com.quavanex.catjsystem.catjsyhttp.localserver
{
    using System;
    
    
	public class LocalSocketRequest
	{
		public override string ToString()
		{
			return vjcommon.ObjectImpl.jloToString(this);
		}
		public virtual string getProtocol()
		{
			return this.protocol;
		}
		public virtual System.Object MemberwiseClone()
		{
			vjcommon.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		/// <summary>
		/// Starts as the raw socket stream. Once the constructor has finished, it holds the
		/// body-only wrapper.
		/// </summary>
		private java.io.InputStream inputStream;
		private string method;
		/// <summary>
		/// The raw request target exactly as sent, query string included; nothing is
		/// percent-decoded.
		/// </summary>
		private string location;
		private string protocol;
		private string host;
		private int port;
		private string servletPath;
		private string pathInfo;
		private string contextPath;
		/// <summary>
		/// Keys are lower-cased names and values are trimmed. When a name repeats, the later line
		/// replaces the earlier value.
		/// </summary>
		private java.util.Hashtable headers;
		/// <summary>
		/// Keeps the spelling of the first occurrence of each name. The check is case-sensitive, so
		/// "Host" and "host" are both listed.
		/// </summary>
		private java.util.Vector headerNames;
		private java.util.Locale locale;
		/// <summary>
		/// Reads the request line and the header lines from the stream, which is left at the start
		/// of the body. The servlet path is the first segment of the request URI ("/logout" for
		/// "/logout/a/b?x=1") and the path info the rest ("/a/b"), null when there is none. Header
		/// names are looked up without regard to case.
		/// </summary>
		public LocalSocketRequest(java.io.InputStream inputStream, string host, int port)
		{
			this.inputStream = inputStream;
			this.host = host;
			this.port = port;
			this.contextPath = "";
			this.headers = new java.util.Hashtable();
			this.headerNames = new java.util.Vector();
			string line = this.readLine();
			if (line == null)
				throw new java.io.IOException("No request line");
			// "GET /a?x=1 HTTP/1.1" gives method "GET", location "/a?x=1" and protocol "HTTP/1.1".
			// A two-token line takes "HTTP/1.0" as its protocol.
			java.util.StringTokenizer st = new java.util.StringTokenizer(line, " ");
			if (st.countTokens() < 2)
				throw new java.io.IOException("Malformed request line: " + line);
			this.method = st.nextToken();
			this.location = st.nextToken();
			this.protocol = st.hasMoreTokens() ? st.nextToken() : "HTTP/1.0";
			// Stops at the empty line that ends the head, or at end of stream. Either way the
			// stream is left at the first body byte.
			while ((line = this.readLine()) != null && vjcommon.StringImpl.length(line) > 0)
			{
				int pos = vjcommon.StringImpl.indexOf(line, ':');
				// A header line without a colon is ignored and not stored.
				if (pos == - (1))
					continue;
				string name = vjcommon.StringImpl.trim(vjcommon.StringImpl.substring(line, 0, pos));
				if (!this.headerNames.contains(name))
					this.headerNames.addElement(name);
				this.headers.put(vjcommon.StringImpl.toLowerCase(name), vjcommon.StringImpl.trim(vjcommon.StringImpl.substring(line, pos + 1)));
			}
			// The body is what the head announces: chunked, or Content-Length bytes (none without).
			string length = this.getHeaderValue("Content-Length");
			if (vjcommon.StringImpl.equalsIgnoreCase("chunked", this.getHeaderValue("Transfer-Encoding")))
				this.inputStream = new com.quavanex.catjsystem.CATChunkedInputStream(this.inputStream);
			else
				this.inputStream = new com.quavanex.catjsystem.catjsyhttp.ContentLengthInputStream(this.inputStream, length == null ? 0 : java.lang.Integer.parseInt(vjcommon.StringImpl.trim(length)));
			string uri = this.getRequestURI();
			// The search starts at index 1 so that the leading slash is skipped. For "/" or
			// "/logout" no second slash is found, so the whole URI becomes the servlet path.
			int slash = vjcommon.StringImpl.indexOf(uri, '/', 1);
			if (slash == - (1))
			{
				this.servletPath = uri;
				this.pathInfo = null;
			}
			else
			{
				this.servletPath = vjcommon.StringImpl.substring(uri, 0, slash);
				this.pathInfo = vjcommon.StringImpl.substring(uri, slash);
			}
		}
		/// <summary>
		/// One line of the request head, without its CR LF (or LF); null at the end of the stream.
		/// Bytes are read one at a time so that nothing of the body is consumed.
		/// </summary>
		private string readLine()
		{
			java.lang.StringBuffer line = new java.lang.StringBuffer();
			int c = this.inputStream.read();
			// Returning null here, and "" for a blank line, lets the header loop tell end of
			// stream apart from the end of the head.
			if (c == - (1))
				return null;
			while (c != - (1) && c != '\n')
			{
				if (c != '\r')
					line.append((char) (c & 255));
				c = this.inputStream.read();
			}
			return line.ToString();
		}
		/// <summary>
		/// The result is cached after the first call. Only the first language tag is used.
		/// "en-us;q=0.8,fr" is cut at the comma, then at the semicolon, giving Locale("en","US"). A
		/// tag without a hyphen, such as "fr", gives Locale("fr","FR") because the country is the
		/// upper-cased language.
		/// </summary>
		public virtual java.util.Locale getLocale()
		{
			if (this.locale == null)
			{
				string str = this.getHeaderValue("Accept-Language");
				if (str == null)
				{
					this.locale = java.util.Locale.getDefault();
				}
				else
				{
					int pos = vjcommon.StringImpl.indexOf(str, ',');
					if (pos != - (1))
					{
						str = vjcommon.StringImpl.substring(str, 0, pos);
					} //if (pos != - (1))
					pos = vjcommon.StringImpl.indexOf(str, ';');
					if (pos != - (1))
					{
						str = vjcommon.StringImpl.substring(str, 0, pos);
					} //if (pos != - (1))
					str = vjcommon.StringImpl.trim(str);
					pos = vjcommon.StringImpl.indexOf(str, '-');
					string language = null;
					string country = null;
					if (pos == - (1))
					{
						language = str;
						country = vjcommon.StringImpl.toUpperCase(str);
					}
					else
					{
						language = vjcommon.StringImpl.substring(str, 0, pos);
						country = vjcommon.StringImpl.toUpperCase(vjcommon.StringImpl.substring(str, pos + 1));
					} //if (pos == - (1))
					this.locale = new java.util.Locale(language, country);
				} //if (str == null)
			}
			return this.locale;
		}
		public virtual string getParameter(string iName)
		{
			// Triggers the lazy parse. Only one value is kept per name; when a name repeats, the
			// last occurrence wins.
			return vjcommon.__n214b0f1c28eed475ce67c68b.genCastToString(this.getParameters().get(iName));
		}
		public virtual java.util.Enumeration getParameterNames()
		{
			return this.getParameters().keys();
		}
		public virtual string getRequestURI()
		{
			// Strips the query string without decoding: "/a%20b?x=1" gives "/a%20b".
			int pos = vjcommon.StringImpl.indexOf(this.location, '?');
			if (pos != - (1))
				return vjcommon.StringImpl.substring(this.location, 0, pos);
			return this.location;
		}
		public virtual java.io.InputStream getInputStream()
		{
			return this.inputStream;
		}
		public virtual string getContentType()
		{
			return this.getHeaderValue("Content-Type");
		}
		/// <summary>
		/// Returns -1 when the header is absent. A non-numeric value makes parseInt throw.
		/// </summary>
		public virtual int getContentLength()
		{
			string contentLength = this.getHeaderValue("Content-Length");
			if (contentLength == null)
				return - (1);
			return java.lang.Integer.parseInt(contentLength);
		}
		public virtual string getContextPath()
		{
			return this.contextPath;
		}
		public virtual string getHeader(string iName)
		{
			return this.getHeaderValue(iName);
		}
		/// <summary>
		/// This method and getRemoteUser and getAttribute return a constant null.
		/// </summary>
		public virtual string getRemoteHost()
		{
			return null;
		}
		public virtual string getMethod()
		{
			return this.method;
		}
		public virtual string getScheme()
		{
			return "http";
		}
		public virtual int getServerPort()
		{
			return this.port;
		}
		/// <summary>
		/// Returns milliseconds since the epoch, or -1 when the header is absent. Text that does
		/// not match the GMT pattern of getDateProducer throws IllegalArgumentException instead of
		/// ParseException.
		/// </summary>
		public virtual long getDateHeader(string iName)
		{
			long timeValue = - (1L);
			string dateString = this.getHeaderValue(iName);
			if (dateString != null)
			{
				try
				{
					java.util.Date date = ((java.text.DateFormat) this.getDateProducer()).parse(dateString);
					timeValue = date.getTime();
				}
				catch (java.text.ParseException)
				{
					throw new java.lang.IllegalArgumentException("Malformed Date/Time " + dateString);
				}
			} //if (dateString != null)
			return timeValue;
		}
		public virtual string getServletPath()
		{
			return this.servletPath;
		}
		public virtual string getPathInfo()
		{
			return this.pathInfo;
		}
		public virtual string getServerName()
		{
			return this.host;
		}
		public virtual string getRemoteUser()
		{
			return null;
		}
		public virtual string getAttribute(string iName)
		{
			return null;
		}
		/// <summary>
		/// Splits on ';', trims each piece and divides it at its first '='. "a=1; b" gives a="1"
		/// and b="". Values are not decoded. Without a Cookie header the result is an empty array.
		/// </summary>
		public virtual com.quavanex.catjsystem.CATCookie[] getCookies()
		{
			string cookieString = this.getHeader("Cookie");
			java.util.StringTokenizer st;
			com.quavanex.catjsystem.CATCookie[] cookies;
			int i;
			string token;
			int pos;
			if (cookieString == null)
			{
				return new com.quavanex.catjsystem.CATCookie[0];
			} //if (cookieString == null)
			st = new java.util.StringTokenizer(cookieString, ";");
			cookies = new com.quavanex.catjsystem.CATCookie[st.countTokens()];
			for (i = 0; i < cookies.Length; i++)
			{
				token = vjcommon.StringImpl.trim(st.nextToken());
				pos = vjcommon.StringImpl.indexOf(token, '=');
				cookies[i] = new com.quavanex.catjsystem.CATCookie();
				cookies[i].setName(pos != - (1)?vjcommon.StringImpl.substring(token, 0, pos):token);
				cookies[i].setValue(pos != - (1)?vjcommon.StringImpl.substring(token, pos + 1):"");
			} //for (i = 0; i < cookies.Length; i++)
			return cookies;
		}
		/// <summary>
		/// Reuses the session named by the cookie if it is registered. Otherwise a new session is
		/// created and stored in the shared table under its generated id. No cookie is added to any
		/// response here.
		/// </summary>
		public virtual com.quavanex.catjsystem.catjsyhttp.localserver.LocalSocketSession getSession()
		{
			com.quavanex.catjsystem.catjsyhttp.localserver.LocalSocketSession session = this.getExistingSession();
			if (session == null)
			{
				session = new com.quavanex.catjsystem.catjsyhttp.localserver.LocalSocketSession();
				com.quavanex.catjsystem.catjsyhttp.localserver.LocalSocketSession.putSession(session);
			} //if (session == null)
			return session;
		}
		/// <summary>
		/// The cookie name is matched ignoring case, and only the first match is used. An id not
		/// present in the table gives null.
		/// </summary>
		public virtual com.quavanex.catjsystem.catjsyhttp.localserver.LocalSocketSession getExistingSession()
		{
			com.quavanex.catjsystem.catjsyhttp.localserver.LocalSocketSession session = null;
			string cookieString = this.getHeaderValue("Cookie");
			if (cookieString != null)
			{
				java.util.StringTokenizer st = new java.util.StringTokenizer(cookieString, ";");
				while (st.hasMoreTokens())
				{
					string token = vjcommon.StringImpl.trim(st.nextToken());
					int pos = vjcommon.StringImpl.indexOf(token, '=');
					if (pos != - (1) && vjcommon.StringImpl.equalsIgnoreCase(vjcommon.StringImpl.substring(token, 0, pos), "LocalSessionID"))
					{
						string cookie = vjcommon.StringImpl.substring(token, pos + 1);
						session = com.quavanex.catjsystem.catjsyhttp.localserver.LocalSocketSession.getSession(cookie);
                        break;
					}
				} //while (st.hasMoreTokens())
			} //if (cookieString != null)
			return session;
		}
		/// <summary>
		/// A single formatter shared by every request, created on first use.
		/// </summary>
		private static java.text.SimpleDateFormat _formatter;
		private java.text.SimpleDateFormat getDateProducer()
		{
			if (_formatter == null)
			{
				// English day and month names, because the locale is US. Times are in GMT, so
				// parsed times do not depend on the server time zone.
				_formatter = new java.text.SimpleDateFormat("EEE, dd MMM yyyy HH:mm:ss zzz", java.util.Locale.US);
				_formatter.setTimeZone(java.util.TimeZone.getTimeZone("GMT"));
			} //if (_formatter == null)
			return _formatter;
		}
		/// <summary>
		/// Both stored keys and the looked-up name are lower-cased, which makes the lookup
		/// case-insensitive.
		/// </summary>
		public virtual string getHeaderValue(string iName)
		{
			return vjcommon.__n214b0f1c28eed475ce67c68b.genCastToString(this.headers.get(vjcommon.StringImpl.toLowerCase(iName)));
		}
		/// <summary>
		/// Null until the first parameter call. After that it is cached, even if it is empty.
		/// </summary>
		private java.util.Hashtable @params;
		private java.util.Hashtable getParameters()
		{
			if (@params == null)
			{
				@params = new java.util.Hashtable();
				int pos = vjcommon.StringImpl.indexOf(this.location, '?');
				// When there is a query string, the body is never read for parameters, even on a
				// POST.
				if (pos > - (1))
					this.extractParameters(vjcommon.StringImpl.substring(this.location, pos + 1));
				else
				{
					// The method must be exactly "POST". The content type must match the form type
					// as a whole (case ignored), so a value with "; charset=..." appended is not
					// parsed.
					if (vjcommon.StringImpl.equals("POST", method))
					{
						string contentType = this.getContentType();
						if (contentType != null && vjcommon.StringImpl.equalsIgnoreCase(contentType, "application/x-www-form-urlencoded"))
						{
							java.io.ByteArrayOutputStream byteArray = new java.io.ByteArrayOutputStream();
							sbyte[] b;
							int numRead;
							b = new sbyte[1024];
							numRead = 0;
							// Reads the bounded body wrapper until it returns no more bytes. An
							// IOException ends the read silently, and whatever was collected is
							// still parsed.
							while (numRead >= 0)
							{
								try
								{
									numRead = this.inputStream.read(b);
								}
								catch (java.io.IOException)
								{
									numRead = - (1);
								}
								if (numRead <= 0)
								{
									break;
								} //if (numRead <= 0)
								byteArray.write(b, 0, numRead);
							}
							// createString turns the bytes into a string before percent-decoding
							// runs.
							this.extractParameters(vjcommon.StringImpl.createString(byteArray.toByteArray()));
						}
					}
				} //if (pos > - (1))
			} //if (@params == null)
			return this.@params;
		}
		private void extractParameters(string iParameterString)
		{
			// "a=1&b&c=x%20y" gives a="1", b="" and c="x y". StringTokenizer skips empty pieces
			// such as the one in "&&". Names and values are each decoded.
			java.util.StringTokenizer st = new java.util.StringTokenizer(iParameterString, "&");
			while (st.hasMoreTokens())
			{
				string token = st.nextToken();
				string name = token;
				string value_Renamed = "";
				int pos = vjcommon.StringImpl.indexOf(token, '=');
				if (pos != - (1))
				{
					name = vjcommon.StringImpl.substring(token, 0, pos);
					value_Renamed = vjcommon.StringImpl.substring(token, pos + 1);
				} //if (pos != - (1))
				this.@params.put(this.decode(name), this.decode(value_Renamed));
			}
		}
		private string decode(string iEncodedString)
		{
			System.Text.StringBuilder stringBuffer = new System.Text.StringBuilder();
			for (int i = 0; i < vjcommon.StringImpl.length(iEncodedString); i++)
			{
				char c = vjcommon.StringImpl.charAt(iEncodedString, i);
				if (c == '%')
				{
					// The two characters after '%' are read as hex, so "%41" gives 'A'. Each
					// escape becomes one char, so a multi-byte UTF-8 sequence becomes several
					// chars. A '%' with fewer than two characters after it makes substring throw,
					// and non-hex digits make parseInt throw.
					string sCode = vjcommon.StringImpl.substring(iEncodedString, i + 1, i + 3);
					int iCode = java.lang.Integer.parseInt(sCode, 16);
					stringBuffer.Append((char) iCode);
					i += 2;
				}
				else
				{
					if (c == '+')
						stringBuffer.Append(' ');
					else
						stringBuffer.Append(c);
				} //if (c == '%')
			} //for (int i = 0; i < vjcommon.StringImpl.length(iEncodedString); i++)
			return stringBuffer.ToString();
		}
	}
}
