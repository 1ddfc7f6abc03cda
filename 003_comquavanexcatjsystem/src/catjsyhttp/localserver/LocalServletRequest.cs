using System;
using java.io;
using java.util;
using java.lang;
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.catjsyhttp.localserver;

namespace com.quavanex.catjsystem.catjsyhttp.localserver
{
	/// <summary>
	/// A CATServletRequest class for LocalSocketRequest class
	/// </summary>
	public class LocalServletRequest : CATServletRequest
	{
		/// <summary>
		/// Http Request
		/// </summary>
		private LocalSocketRequest _request;

		/// <summary>
		/// Http Response
		/// </summary>
		private LocalSocketResponse _response;

		/// <summary>
		/// Http Writer (Lazy init)
		/// </summary>
		private java.io.OutputStream _outputStream;

		/// <summary>
		/// Http Reader (Lazy init)
		/// </summary>
		private java.io.InputStream _inputStream;

		/// <summary>
		/// Print Writer (Lazy init)
		/// </summary>
		private java.io.PrintWriter _printWriter;

		/// <summary>
		/// redirect absolute URL
		/// </summary>
		public static bool _redirectCompliant = true;

		/// <summary>
		/// Constructor for this builder
		/// </summary>
		/// <param name="iRequest">
		///
		/// </param>
		/// <param name="iResponse">
		///
		/// </param>
		public LocalServletRequest(LocalSocketRequest iRequest, LocalSocketResponse iResponse)
		{
			//
			_request = iRequest;
			// The response locale follows the request locale from construction on, before any
			// handler writes output.
			_response = iResponse;
			//
			_response.setLocale(_request.getLocale());
		}

		/// <summary>
		/// Gets a parameter of the request
		/// </summary>
		/// <param name="iName">
		/// parameter name
		/// </param>
		/// <returns>
		/// The parameter value
		/// </returns>
		public virtual string getParameter(string iName)
		{
			return _request.getParameter(iName);
		}

		/// <summary>
		/// Get request parameters
		/// </summary>
		/// <returns>
		/// request parameters
		/// </returns>
		public virtual java.util.Hashtable getParameters()
		{
			java.util.Enumeration paramNames;
			Hashtable res;
			string key;
			//
			res = new Hashtable();
			paramNames = _request.getParameterNames();
			while (paramNames.hasMoreElements())
			{
				key = ((string) paramNames.nextElement());
				res.put(key, _request.getParameter(key));
			}
			return res;
		}

		public virtual java.util.Enumeration getParameterNames()
		{
			return _request.getParameterNames();
		}

		/// <summary>
		/// Gets the request URI
		/// </summary>
		/// <returns>
		/// The reqested URI
		/// </returns>
		public virtual string getRequestURI()
		{
			return _request.getRequestURI();
		}

		/// <summary>
		/// Returns a writer/output stream for the response
		/// </summary>
		/// <exception cref="java.io.IOException">
		///
		/// </exception>
		public virtual java.io.OutputStream getOutput()
		{
			// The response stream is fetched once and reused, so getOutput and getWriter write to
			// the same stream.
			if (_outputStream == null)
			{
				_outputStream = _response.getOutputStream();
			}
			return _outputStream;
		}

		/// <summary>
		/// Returns a writer/output stream for the response
		/// </summary>
		/// <exception cref="java.io.IOException">
		///
		/// </exception>
		public virtual java.io.PrintWriter getWriter()
		{
			if (_printWriter == null)
			{
				// The PrintWriter buffers; handlers must flush it for text to reach the response
				// stream.
				_printWriter = new java.io.PrintWriter(getOutput());
			}
			return _printWriter;
		}

		/// <summary>
		/// Returns a reader/input stream for the request
		/// </summary>
		/// <exception cref="java.io.IOException">
		///
		/// </exception>
		public virtual java.io.InputStream getInput()
		{
			if (_inputStream == null)
				_inputStream = _request.getInputStream();
			return _inputStream;
		}

		/// <summary>
		/// Gets the mime type of the request
		/// </summary>
		/// <returns>
		/// mime type
		/// </returns>
		public virtual string getContentType()
		{
			return _request.getContentType();
		}

		/// <summary>
		/// Gets the content length of the request
		/// </summary>
		/// <returns>
		/// content length
		/// </returns>
		public virtual int getContentLength()
		{
			return _request.getContentLength();
		}

		/// <summary>
		/// Sets the cache
		/// </summary>
		/// <param name="iCache">
		/// choice of caching or not
		/// </param>
		public virtual void setCache(bool iCache)
		{
			// Passing true adds nothing; it does not remove a no-cache header that was already
			// set.
			if (!iCache)
			{
				_response.setHeader("Cache-Control", "no-cache");
			}
		}

		/// <summary>
		/// Redirect to a local URL
		/// </summary>
		/// <param name="iURL">
		/// the redirected URL
		/// </param>
		/// <exception cref="java.io.IOException">
		/// Problem during writing in OutputStream
		/// </exception>
		public virtual void sendRedirect(string iURL)
		{
			// When _redirectCompliant is set, local URLs are prefixed with the context path, e.g.
			// "/page" under "/app" becomes "/app/page"; sendFullRedirect never adds it.
			if (_redirectCompliant)
			{
				iURL = _request.getContextPath() + iURL;
			}
			_response.sendRedirect(iURL);
		}

		/// <summary>
		/// Redirect to a full URL
		/// </summary>
		/// <param name="iFullURL">
		/// the redirected URL
		/// </param>
		/// <exception cref="java.io.IOException">
		/// Problem during writing in OutputStream
		/// </exception>
		public virtual void sendFullRedirect(string iFullURL)
		{
			_response.sendRedirect(iFullURL);
		}

		/// <summary>
		/// Gets the value of a HTTP header
		/// </summary>
		/// <param name="iName">
		/// header name
		/// </param>
		/// <returns>
		/// The header value
		/// </returns>
		public virtual string getHeader(string iName)
		{
			return _request.getHeader(iName);
		}

		/// <summary>
		/// Gets the browser type by scanning the "User-Agent" value
		/// </summary>
		/// <returns>
		///        browser identifier</returns>
		public virtual CATBrowserProperties getBrowserProperties()
		{
			string userAgent = getHeader("user-agent");
			return CATBrowserProperties.get(userAgent);
		}

		/// <summary>
		/// Gets the name of the remotehost
		/// </summary>
		/// <returns>
		/// The name of the remote host
		/// </returns>
		public virtual string getRemoteHost()
		{
			return _request.getRemoteHost();
		}

		/// <summary>
		/// Sets an error status to the reponse
		/// </summary>
		/// <param name="iCode">
		/// status code
		/// </param>
		/// <exception cref="java.io.IOException">
		/// any IO problem
		/// </exception>
		public virtual void sendError(int iCode)
		{
			// Only the status is set; no error body is written.
			_response.setStatus(iCode);
		}

		/// <summary>
		/// Sets the MIME type of the response
		/// </summary>
		/// <param name="iMimeType">
		/// mime type
		/// </param>
		public virtual void setContentType(string iMimeType)
		{
			_response.setContentType(iMimeType);
		}

		/// <summary>
		/// Sets the content length of the response
		/// </summary>
		/// <param name="iLength">
		/// content length
		/// </param>
		public virtual void setContentLength(int iLength)
		{
			_response.setContentLength(iLength);
		}

		/// <summary>
		/// Sets a HTTP date header of the response
		/// </summary>
		/// <param name="iHeader">
		/// header name
		/// </param>
		/// <param name="iTime">
		/// time
		/// </param>
		public virtual void setDateHeader(string iHeader, long iTime)
		{
			_response.setDateHeader(iHeader, iTime);
		}

		/// <summary>
		/// Sets a HTTP header of the response
		/// </summary>
		/// <param name="iName">
		/// header name
		/// </param>
		/// <param name="iValue">
		/// header value
		/// </param>
		public virtual void setHeader(string iName, string iValue)
		{
			_response.setHeader(iName, iValue);
		}

		/// <summary>
		/// Gets the request method
		/// </summary>
		/// <returns>
		/// The request method
		/// </returns>
		public virtual string getMethod()
		{
			return _request.getMethod();
		}

		/// <summary>
		/// Resets the content of response
		/// </summary>
		/// <exception cref="java.lang.IllegalStateException">
		///
		/// </exception>
		public virtual void resetResponse()
		{
			_response.reset();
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
