/*
 * Builds an HTTP/1.1 response over a socket output stream. Status, headers and cookies are
 * collected first. The head is written lazily by the inner stream on the first body write. At that
 * point the stream chooses plain output if a Content-Length header was set, and chunked output
 * otherwise. The expected order is to set the status, headers and cookies, write through
 * getOutputStream, then call endOfStream. endOfStream writes the head itself when no body was
 * written, terminates chunked output and flushes. After the head is sent, the headerWritten flag
 * makes the setters throw.
 */
using vjcommon = com.ms.vjsharp.lang;
namespace com.quavanex.catjsystem.catjsyhttp.localserver
{
    using System;
    
    
	public class LocalSocketResponse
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
		/// <summary>
		/// Set by the inner stream when the head goes out. From then on setHeader, addCookie,
		/// setStatus and reset throw.
		/// </summary>
		private bool headerWritten;
		private LocalSocketResponse.ResponseOutputStream stream;
		private java.io.OutputStream outputStream;
		private LocalSocketRequest request;
		/// <summary>
		/// Keys are stored exactly as given. The check for "Content-Length" in writeHeaders is
		/// case-sensitive, so a header set as "content-length" does not stop chunking.
		/// </summary>
		private java.util.Hashtable headers;
		private java.util.Vector cookies;
		private int status;
		/// <summary>
		/// One formatter shared by all responses, created on first use.
		/// </summary>
		private static java.text.SimpleDateFormat _formatter;
		public LocalSocketResponse(java.io.OutputStream outputStream, LocalSocketRequest request)
		{
			this.headers = new java.util.Hashtable();
			this.cookies = new java.util.Vector();
			this.status = 200;
			this.outputStream = outputStream;
			this.request = request;
		}
		/// <summary>
		/// Locale("en","US") gives "en-us". A locale without a country gives just the language.
		/// </summary>
		public virtual void  setLocale(java.util.Locale iLocale)
		{
			string lang = iLocale.getLanguage();
			string country = iLocale.getCountry();
			if (vjcommon.StringImpl.length(country) > 0)
				lang = lang + '-' + vjcommon.StringImpl.toLowerCase(country);
			this.setHeader("Content-Language", lang);
		}
		/// <summary>
		/// Every call returns the same wrapper, so all writes share one head and one choice of
		/// chunking.
		/// </summary>
		public virtual java.io.OutputStream getOutputStream()
		{
			if (this.stream == null)
				this.stream = new LocalSocketResponse.ResponseOutputStream(this, this.outputStream);
			return this.stream;
		}
		public virtual void  endOfStream()
		{
			// No stream was ever requested, so the response has no body. The head is sent with
			// Content-Length 0, which avoids chunking, except for HEAD.
			if (this.stream == null)
			{
				this.headers.remove("Transfer-Encoding");
				if (!vjcommon.StringImpl.equals(request.getMethod(), "HEAD"))
					this.headers.put("Content-Length", "0");
				this.stream = new LocalSocketResponse.ResponseOutputStream(this, this.outputStream);
			} //if (this.stream == null)
			this.stream.endOfStream();
			this.outputStream.flush();
		}
		public virtual void  setHeader(string iName, string iValue)
		{
			if (this.headerWritten)
				throw new java.lang.RuntimeException("Too late to set header");
			this.headers.put(iName, iValue);
		}
		public virtual void  addCookie(com.quavanex.catjsystem.CATCookie cookieValue)
		{
			if (this.headerWritten)
				throw new java.lang.RuntimeException("Too late to set header");
			this.cookies.addElement(cookieValue);
		}
		public virtual com.quavanex.catjsystem.CATCookie[] getCookies()
		{
			int nbCookies = this.cookies.size();
			com.quavanex.catjsystem.CATCookie[] cookiesArray;
			cookiesArray = new com.quavanex.catjsystem.CATCookie[nbCookies];
			if (nbCookies > 0)
				this.cookies.copyInto(cookiesArray);
			return cookiesArray;
		}
		public virtual void  sendRedirect(string iURL)
		{
			this.setStatus(302);
			string url = iURL;
			if (vjcommon.StringImpl.startsWith(iURL, "/"))
			{
				string scheme = this.request.getScheme();
				int port = this.request.getServerPort();
				string portString = "";
				// && binds tighter than ||. The port is added when it is not the default for the
				// scheme.
				if (vjcommon.StringImpl.equalsIgnoreCase(scheme, "http") && port != 80 || vjcommon.StringImpl.equalsIgnoreCase(scheme, "https") && port != 443)
					portString = ":" + port;
				url = scheme + "://" + this.request.getServerName() + portString + iURL;
			} //if (vjcommon.StringImpl.startsWith(iURL, "/"))
			this.setHeader("Location", url);
			this.setHeader("Connection", "Keep-Alive");
			this.setContentType("text/html");
			System.Text.StringBuilder page = new System.Text.StringBuilder();
			page.Append(
				"<html><head><title>Object moved</title></head><body><h1>Object Moved</h1>This object may be found <a HREF=\""
			);
			page.Append(url);
			page.Append("\">here</a></body></html>");
			// Counts characters, while the body is written as bytes from getBytes. The two agree
			// only if each character encodes to one byte.
			this.setContentLength(page.Length);
			try
			{
				this.getOutputStream().write(vjcommon.StringImpl.getBytes(page.ToString()));
			}
			catch (java.io.IOException exc)
			{
				exc.printStackTrace();
			}
		}
		public virtual void  setStatus(int iCode)
		{
			if (this.headerWritten)
				throw new java.lang.RuntimeException("Too late to set status");
			this.status = iCode;
		}
		public virtual void  setContentType(string iType)
		{
			this.setHeader("Content-Type", iType);
		}
		public virtual void  setContentLength(int iLength)
		{
			this.setHeader("Content-Length", vjcommon.StringImpl.valueOf(iLength));
		}
		public virtual void  setDateHeader(string iName, long iTime)
		{
			setHeader(
				iName, ((java.text.DateFormat) this.getDateProducer()).format(new java.util.Date(iTime))
			);
		}
		/// <summary>
		/// Clears headers and status only. Cookies that were already added stay.
		/// </summary>
		public virtual void  reset()
		{
			if (this.headerWritten)
				throw new java.lang.IllegalStateException("headers already writen");
			this.headers.clear();
			this.status = 200;
		}
		private java.text.SimpleDateFormat getDateProducer()
		{
			if (_formatter == null)
			{
				_formatter = new java.text.SimpleDateFormat("EEE, dd MMM yyyy HH:mm:ss zzz", java.util.Locale.US);
				_formatter.setTimeZone(java.util.TimeZone.getTimeZone("GMT"));
			} //if (_formatter == null)
			return _formatter;
		}
		/// <summary>
		/// Writes the status line, every header in Hashtable order and one line per cookie, then
		/// the blank line. The reason text is "OK" only for 200 and "KO" for any other code.
		/// Returns whether the body must be chunked.
		/// </summary>
		private bool writeHeaders()
		{
			bool chunked = true;
			System.Text.StringBuilder header = new System.Text.StringBuilder();
			header.Append("HTTP/1.1 ").Append(this.status).Append(' ').Append(this.status != 200?"KO":
				"OK").Append("\r\n");
			java.util.Enumeration enumeration = this.headers.keys();
			string headerName;
			string headerValue;
			while (enumeration.hasMoreElements())
			{
				headerName = (string) enumeration.nextElement();
				headerValue = (string) this.headers.get(headerName);
				header.Append(headerName).Append(": ").Append(headerValue).Append("\r\n");
			} //while (enumeration.hasMoreElements())
			enumeration = this.cookies.elements();
			while (enumeration.hasMoreElements())
			{
				com.quavanex.catjsystem.CATCookie cookie = (com.quavanex.catjsystem.CATCookie) enumeration.nextElement();
				header.Append(cookie.generateServerHeader()).Append("\r\n");
			}
			// With chunked starting true, the XOR inverts containsKey. A Content-Length header
			// gives false and plain output; without one the result is true and the chunked header
			// is added.
			chunked = this.headers.containsKey("Content-Length") ^ chunked;
			if (chunked)
				header.Append("Transfer-Encoding: chunked").Append("\r\n");
			header.Append("\r\n");
			outputStream.write(vjcommon.StringImpl.getBytes(header.ToString()));
			return chunked;
		}
		
		[com.ms.vjsharp.cor.InnerAttribute()]
		private class ResponseOutputStream : java.io.OutputStream
		{
			private java.io.OutputStream primarydest;
			private java.io.OutputStream secondarydest;
			public override void  close()
			{
				// Closes whichever destination is current, which may be the chunked wrapper.
				this.secondarydest.close();
			}
			public override void  flush()
			{
				this.secondarydest.flush();
			}
			public override void  write(sbyte[] b, int off, int len)
			{
				// The first write through any of the three overloads sends the head and picks the
				// destination. Later writes go straight through.
				if (!al.headerWritten)
				{
					this.secondarydest = !al.writeHeaders()?this.primarydest:
						new com.quavanex.catjsystem.CATChunkedOutputStream(
						this.primarydest);
					al.headerWritten = true;
				} //if (!al.headerWritten)
				this.secondarydest.write(b, off, len);
			}
			public override void  write(sbyte[] b)
			{
				if (!al.headerWritten)
				{
					this.secondarydest = !al.writeHeaders()?this.primarydest:
						new com.quavanex.catjsystem.CATChunkedOutputStream(
						this.primarydest);
					al.headerWritten = true;
				} //if (!al.headerWritten)
				this.secondarydest.write(b);
			}
			public override void  write(int b)
			{
				if (!al.headerWritten)
				{
					this.secondarydest = !al.writeHeaders()?this.primarydest:
						new com.quavanex.catjsystem.CATChunkedOutputStream(
						this.primarydest);
					al.headerWritten = true;
				} //if (!al.headerWritten)
				this.secondarydest.write(b);
			}
			public ResponseOutputStream(LocalSocketResponse enclosingInstance, java.io.OutputStream dest)
			{
				this.al = enclosingInstance;
				this.primarydest = dest;
				this.secondarydest = dest;
			}
			public virtual void  endOfStream()
			{
				// Nothing was written: the head is sent from the same data as writeHeaders, but
				// without a chunked header, and output stays plain.
				if (!al.headerWritten)
				{
					al.headerWritten = true;
					System.Text.StringBuilder header = new System.Text.StringBuilder();
					header.Append("HTTP/1.1 ").Append(al.status).Append(' ').Append(al.status != 200?
						"KO":"OK").Append("\r\n");
					java.util.Enumeration enumeration = al.headers.keys();
					string headerName;
					string headerValue;
					while (enumeration.hasMoreElements())
					{
						headerName = (string) enumeration.nextElement();
						headerValue = (string) al.headers.get(headerName);
						header.Append(headerName).Append(": ").Append(headerValue).Append("\r\n");
					} //while (enumeration.hasMoreElements())
					enumeration = al.cookies.elements();
					while (enumeration.hasMoreElements())
					{
						com.quavanex.catjsystem.CATCookie cookie = (com.quavanex.catjsystem.CATCookie) enumeration.nextElement();
						header.Append(cookie.generateServerHeader()).Append("\r\n");
					}
					header.Append("\r\n");
					al.outputStream.write(vjcommon.StringImpl.getBytes(header.ToString()));
					this.secondarydest = this.primarydest;
				} //if (!al.headerWritten)
				// Only a chunked destination needs a terminator. A failure here is printed and not
				// propagated.
				if (this.secondarydest is com.quavanex.catjsystem.CATChunkedOutputStream)
				{
					try
					{
                        ((com.quavanex.catjsystem.CATChunkedOutputStream) this.secondarydest).endOfStream();
					}
					catch (java.io.IOException e)
					{
						e.printStackTrace();
					}
				} //if (this.secondarydest is com.quavanex.catjsystem.catjsyhttp.localserver.CATChunkedOutputStream)
			}
			public override System.Object MemberwiseClone()
			{
				vjcommon.ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}
			public override string ToString()
			{
				return vjcommon.ObjectImpl.jloToString(this);
			}
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			private LocalSocketResponse al;
		}
	}
}
