/*
 * Fetches the body of a URL with GET, or sends a serialized body with POST and hands the reply to
 * a deserializer. Remote requests go through HttpWebRequest and HttpWebResponse, with an optional
 * proxy; requests recognized as local are written as raw HTTP/1.1 over a LocalSocket. Each entry
 * point calls initialize, then loops through initTransportLayer, sendRequestHeader,
 * sendRequestBody and receiveResponseHeader, and retries once after a 401 or a 407 that
 * process401Status or process407Status can answer. Proxy settings, proxy credentials and per-host
 * credentials are static and shared by all instances. The instance fields hold one exchange at a
 * time, and each call resets them.
 */
using System;

using System.Collections;
using System.Text;
using System.Net;
using vjmscor = com.ms.vjsharp.cor;
using StringImpl = com.ms.vjsharp.lang.StringImpl;
using com.quavanex.catjsystem.catjsymonitor;
using com.quavanex.catjsystem.catjsyhttp.localserver;

namespace com.quavanex.catjsystem.catjsyhttp
{
	using java.io;
	using java.lang;
	using java.net;
	using java.util;

	/// <summary>
	/// @ignore
	/// </summary>
  public partial class HttpConnection
  {
    /// <summary>
    /// Prints the problem code and accepts the certificate only when that code is 0.
    /// </summary>
    private class AcceptAllCertificatePolicy : ICertificatePolicy
    {
      public virtual bool CheckValidationResult(ServicePoint srvPoint, global::System.Security.Cryptography.X509Certificates.X509Certificate certificate, WebRequest request, int certificateProblem)
      {
        java.lang.System.@out.println("AcceptAllCertificatePolicy certificateProblem " + certificateProblem);
        return certificateProblem == 0;
      }
    }

    /// <summary>
    /// @ignore
    /// </summary>
    public class HeaderNameEnumeration : Enumeration
    {
      /// <summary>
      /// Index of the next key to return.
      /// </summary>
      private int count;
      /// <summary>
      /// Number of keys, taken when the enumeration is created.
      /// </summary>
      private int max;
      private HttpConnection owner;

      /// <summary>
      /// Enumerates the distinct header names of the owner's header collection, by index.
      /// </summary>
      public HeaderNameEnumeration(HttpConnection owner)
      {
        this.owner = owner;
        max = owner._headerCollection.Count;
      }

      public virtual bool hasMoreElements()
      {
        return count < max;
      }

      public virtual object nextElement()
      {
        // Returns the key at the current index, then advances. A name with several values comes
        // out once, because the collection's keys are distinct.
        return owner._headerCollection.GetKey(count++);
      }
    }

    /// <summary>
    /// Method and header names used both to build requests and to look up response headers.
    /// </summary>
    public const string HEADER_GET = "GET";
    public const string HEADER_POST = "POST";
    public const string HEADER_HEAD = "HEAD";
    public const string HEADER_PUT = "PUT";
    public const string HEADER_HOST = "Host";
    public const string HEADER_CONTENT_TYPE = "Content-Type";
    public const string HEADER_CONTENT_TYPE_JMS = "ContentType";
    public const string HEADER_CONTENT_LENGTH = "Content-Length";
    public const string HEADER_AUTHORIZATION = "Authorization";
    public const string HEADER_PROXY_AUTHORIZATION = "Proxy-Authorization";
    public const string HEADER_LOCATION = "Location";
    public const string HEADER_TRANSFER_ENCODING = "Transfer-Encoding";
    //CATJWSPatchForPersonalization
    public const string HEADER_ACCEPT_LANGUAGE = "Accept-Language";

    // TRACE
    private static CATIMonitor mon;

    ///////////////////////////////
    // HTTP protocol information
    ///////////////////////////////
    private const string CrLf = "\r\n";
    /// <summary>
    /// Challenge headers read from 401 and 407 responses; each is also prefixed to the value handed
    /// to the login exit.
    /// </summary>
    private const string ProxyAuthenticate = "Proxy-Authenticate";
    private const string Authenticate = "WWW-Authenticate";

    ////////////////////////////////
    // Configured information
    ////////////////////////////////
    private static string httpProxyHost;
    /// <summary>
    /// Used only when httpProxyHost is set; the default 80 is left out of the proxy URL.
    /// </summary>
    private static int httpProxyPort;

    /// <summary>
    /// The https proxy; its default port 443 is left out of the proxy URL.
    /// </summary>
    private static string httpsProxyHost;
    private static int httpsProxyPort;

    /// <summary>
    /// Passed to WebProxy as the bypass-local flag and the bypass list.
    /// </summary>
    private static bool bypassLocalAddress;
    private static String[] bypassMask;

    /// <summary>
    /// keepConnection sets KeepAlive only on requests that do not go through a proxy; useChunked
    /// lets a body be chunked when no length was given.
    /// </summary>
    private static bool keepConnection;
    private static bool useChunked;
    /// <summary>
    /// Parsed from the timeout setting; 0 when it is not set.
    /// </summary>
    private static long keepAliveTimeout;

    /// <summary>
    /// Each is null or holds complete "Name: value" header lines, split at the first ": " when
    /// applied. process407Status can replace them at run time for every instance.
    /// </summary>
    private static string[] httpProxyAuth;
    private static string[] httpsProxyAuth;
	/// <summary>
	/// @ignore
	/// </summary>
    private static Hashtable hostauth;

    /// <summary>
    /// Shared empty result for absent headers, so callers can test Length without a null check.
    /// </summary>
    private static readonly String[] noValue = new String[0];

    /// <summary>
    /// Reads the proxy, chunking and keep-alive settings from the system properties named in
    /// CATInternetSettings: "http.proxyHost"/"http.proxyPort" (port 80 when not given),
    /// "https.proxyHost"/"https.proxyPort" (443), "http.proxy.username"/"http.proxy.password" and
    /// the https pair (sent as Basic Proxy-Authorization), "bypass.proxy" (masks separated by
    /// ';', ',' or '|', matched as the WebProxy bypass list does), "bypass.local" ("true" to go
    /// direct to local addresses), "soap.useChunkedEncoding" ("true" to chunk request bodies),
    /// "soap.keepAlive" (on unless "false") and "soap.keepAliveTimeout" (milliseconds).
    /// </summary>
    static HttpConnection()
    {
      // Monitor used by every tracing branch below; level 1 logs headers and bodies.
      mon = CATMonitorManager.get("com.quavanex.catjsystem.catjsyhttp.HttpConnection");
      hostauth = new Hashtable();

      httpProxyHost = getSetting(CATInternetSettings.HTTPPROXYHOST);
      // A non-numeric port makes Integer.parseInt throw during type initialization, so the class
      // cannot be used at all.
      httpProxyPort = getSetting(CATInternetSettings.HTTPPROXYPORT)!=null ? Integer.parseInt(getSetting(CATInternetSettings.HTTPPROXYPORT)) : 80;
      httpsProxyHost = getSetting(CATInternetSettings.HTTPSPROXYHOST);
      httpsProxyPort = getSetting(CATInternetSettings.HTTPSPROXYPORT)!=null ? Integer.parseInt(getSetting(CATInternetSettings.HTTPSPROXYPORT)) : 443;
      // Null when no user name is configured, so no Proxy-Authorization header is added.
      httpProxyAuth = proxyAuthorization(getSetting(CATInternetSettings.HTTPPROXYUSR), getSetting(CATInternetSettings.HTTPPROXYPWD));
      httpsProxyAuth = proxyAuthorization(getSetting(CATInternetSettings.HTTPSPROXYUSR), getSetting(CATInternetSettings.HTTPSPROXYPWD));

      // An unset setting is null, which never equals "true", so unset means off.
      bypassLocalAddress = StringImpl.equalsIgnoreCase("true", getSetting(CATInternetSettings.BYPASSLOCAL));
      bypassMask = noValue;
      String mask = getSetting(CATInternetSettings.BYPASSPROXY);
      if( mask!=null )
      {
        // For example, "localhost; *.lan|10.*" gives the three trimmed masks "localhost", "*.lan"
        // and "10.*".
        StringTokenizer tokens = new StringTokenizer(mask, ";,|");
        bypassMask = new String[tokens.countTokens()];
        for( int i=0; i<bypassMask.Length; ++i )
          bypassMask[i] = StringImpl.trim(tokens.nextToken());
      }

      useChunked = StringImpl.equalsIgnoreCase("true", getSetting(CATInternetSettings.SOAPCHUNK));
      // Keep-alive is on unless the setting is exactly "false" in any letter case.
      keepConnection = !StringImpl.equalsIgnoreCase("false", getSetting(CATInternetSettings.SOAPKEEPALIVE));
      keepAliveTimeout = getSetting(CATInternetSettings.SOAPTIMEOUT)!=null ? Long.parseLong(getSetting(CATInternetSettings.SOAPTIMEOUT)) : 0;
    }

    /// <summary>
    /// A setting is the system property of that name; an empty value counts as not set.
    /// </summary>
    private static String getSetting(String iName)
    {
      String value = java.lang.System.getProperty(iName);
      // Whitespace-only counts as unset; otherwise the trimmed value is returned, so " 8080 "
      // becomes "8080".
      return (value!=null && StringImpl.length(StringImpl.trim(value))>0) ? StringImpl.trim(value) : null;
    }

    /// <summary>
    /// Builds the Basic header from a user name and a password.
    /// </summary>
    private static String[] proxyAuthorization(String iUser, String iPassword)
    {
      // No user means no header, whatever the password.
      if( iUser==null )
        return null;
      // A missing password gives "user:", so the header is still sent.
      String credentials = iUser + ':' + (iPassword!=null ? iPassword : "");
      // The single element is a full header line, in the same form the login exit returns, so both
      // are applied the same way.
      return new String[]{ HEADER_PROXY_AUTHORIZATION + ": Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials)) };
    }

    // Connection info

    private CATClientCookies _cookieContainer;
    /// <summary>
    /// Parsed target of the current request; also the key for cookies, the base for redirects and
    /// the source of the auth key.
    /// </summary>
    private Uri _requestUri;
    /// <summary>
    /// When true, the request is written as raw HTTP over _localSocket instead of HttpWebRequest.
    /// </summary>
    private bool _bLocalRequest;
    /// <summary>
    /// Passed to LocalSocket: true when a host alias matched in the server, false when the
    /// simulation server property chose local mode.
    /// </summary>
    private bool _bLocalType;
    private LocalSocket _localSocket;

    /// <summary>
    /// True when a proxy is set and not bypassed for _requestUri. It turns off keep-alive and
    /// chunking and turns on the proxy credentials.
    /// </summary>
    private bool _isProxified;
    private WebProxy _webProxy;

    private HttpWebRequest _httpWebRequest;
    /// <summary>
    /// Kept open from receiveResponseHeader until the body is handed over; initTransportLayer and
    /// the finally blocks close it.
    /// </summary>
    private HttpWebResponse _httpWebResponse;
    private String _contentType;
    /// <summary>
    /// Body already serialized by sendRequestHeader so that its length is known; sendRequestBody
    /// then writes these bytes instead of serializing again.
    /// </summary>
    private sbyte[] _clientData;
    private bool _needChunk;   // transfer-encoding is configured by programmer

    /// <summary>
    /// Headers of the last response. receiveResponseHeader replaces it, and the getters and the
    /// enumeration read it.
    /// </summary>
    private WebHeaderCollection _headerCollection;
    /// <summary>
    /// -1 until a response status has been read.
    /// </summary>
    private int _status = -1;
    /// <summary>
    /// @ignore
    /// </summary>
    public String _statusText = null;

    //CATJWSPatchForPersonalization
    private string acceptLanguageValue;

    /// <summary>
    /// Streams closed by getRequestInputStream and dispose.
    /// </summary>
    private OutputStream _out;
    private InputStream  _in;

    // URLs already requested in the current redirect chain
    private Hashtable _redirectVisited;

	/// <summary>
	/// @ignore
	/// </summary>
    public HttpConnection()
    {
      // Shared cookie store: cookies read from responses and written into requests.
      _cookieContainer = com.quavanex.catjsystem.CATClientCookies.getInstance();
      _headerCollection = new WebHeaderCollection();

      //CATJWSPatchForPersonalization
      global::System.Globalization.CultureInfo cinfo = null;
      // Picks the Accept-Language value. The session locale is compared, lowercased, as a prefix
      // of each neutral culture's lowercased DisplayName, and the first match wins; for example
      // "fr" matches a display name such as "French".
      CATSession session = com.quavanex.catjsystem.CATSession.getCurrentSession();
      if(session != null)
      {
        string locale = StringImpl.toLowerCase(session.getLocale());
        global::System.Globalization.CultureInfo[] cultures = global::System.Globalization.CultureInfo.GetCultures(global::System.Globalization.CultureTypes.NeutralCultures);
        for(int i=0;i<cultures.Length;++i)
        {
          if(StringImpl.startsWith(StringImpl.toLowerCase(cultures[i].DisplayName),locale))
          {
            cinfo = cultures[i];
            break;
          }
        }
      }
      // No session, or no matching culture, falls back to the thread's current culture.
      if(cinfo == null)
        cinfo = global::System.Globalization.CultureInfo.CurrentCulture;
      // The lowercased culture name, such as "en-us", is sent as Accept-Language on every request.
      acceptLanguageValue = StringImpl.toLowerCase(cinfo.Name);
    }

	/// <summary>
	/// @ignore
	/// </summary>
    public virtual int getResponseStatus()
    {
      return _status;
    }

	/// <summary>
	/// @ignore
	/// </summary>
    public virtual String getResponseStatusText()
    {
      return _statusText;
    }

	/// <summary>
	/// @ignore
	/// </summary>
    public virtual String getResponseContentType()
    {
      String[] aValues = getResponseHeaderValues( HEADER_CONTENT_TYPE );
      // The first Content-Type value, or "" when the header is absent.
      return aValues.Length > 0 ? aValues[0] : "";
    }

	/// <summary>
	/// @ignore
	/// </summary>
    public virtual String[] getResponseHeaderValues(String key)
    {
      // Looked up in the last response's headers; absence gives the shared empty array.
      String[] values = _headerCollection.GetValues(key);
      return values != null ? values : noValue;
    }

	/// <summary>
	/// @ignore
	/// </summary>
    public virtual Enumeration getResponseHeaderNames()
    {
      return new HeaderNameEnumeration(this);
    }
	[Obsolete]
	/// <summary>
	/// @ignore
	/// </summary>
    public virtual InputStream getURLInputStream(URL iUrl)
    {
      // Same as the string overload, using the URL's external form.
      return getURLInputStream(iUrl.toExternalForm());
    }

	/// <summary>
	/// @ignore
	/// </summary>
    public virtual InputStream getURLInputStream(String iUrl)
    {
      // Clears the results of any earlier call on this instance.
      _status = -1;

      _statusText = null;
      InputStream iStream = null;

      // Chooses local or remote transport and the proxy once; retries in the loop below reuse that
      // choice.
      initialize(iUrl);
      
      // Each flag allows one retry for its challenge; a second 401 or 407 in the same call ends
      // with IOException.
      bool bAuth = false, bProxyAuth = false;

      try
      {
        while(true)
        {
          // Builds a fresh request on every pass, since an HttpWebRequest cannot be sent twice,
          // and a fresh LocalSocket in local mode.
          initTransportLayer();

          try
          {
            // Nothing is sent in the body. A TransportException here is swallowed and the response
            // is still read.
            sendRequestHeader(HEADER_GET, null, bAuth, null);
          }
          catch( TransportException te )
          {
          }

          // Refills _headerCollection and _statusText; remote error statuses come back here rather
          // than as an exception.
          _status = receiveResponseHeader();

          if( _status == 200 )
          {
            // The local body is read straight from the socket, through a chunk decoder when the
            // only Transfer-Encoding value is "chunked". Otherwise the raw socket stream is
            // returned with no length limit.
            if(_bLocalRequest)
            {
              String[] tmp = _headerCollection.GetValues(HEADER_TRANSFER_ENCODING);
              if( tmp != null && tmp.Length == 1 && (StringImpl.equalsIgnoreCase(tmp[0] ,"chunked")))
                iStream = new CATChunkedInputStream(_localSocket.getInputStream());
              else
                iStream = _localSocket.getInputStream();
            }
            else
            {
              // Remote bodies are wrapped as a Java InputStream; the response stays open because
              // the caller reads through it.
              iStream = new Clr2JavaInputStream(_httpWebResponse.GetResponseStream());
            }
            break;
          }
          else if ( _status == 302 )
          {
            // The Location header must appear once and be non-empty; otherwise the redirect is
            // refused with IOException.
            String[] locationArray = _headerCollection.GetValues(HEADER_LOCATION);
            if( locationArray != null && locationArray.Length==1 && StringImpl.length(locationArray[0])>0 )
            {
              String iUrl2 = locationArray[0]; // jis_rfc2396 - allow space characters
              if(StringImpl.startsWith(iUrl2, "/"))
              {
                StringBuilder sb = new StringBuilder();
                sb.Append(_requestUri.Scheme).Append("://").Append(_requestUri.Host);
                if( (StringImpl.equals(_requestUri.Scheme, "http") && _requestUri.Port!=80) ||
                  (StringImpl.equals(_requestUri.Scheme, "https") && _requestUri.Port!=443) )
                  sb.Append(':').Append(_requestUri.Port);
                sb.Append(iUrl2);
                iUrl2 = sb.ToString();
              }
              // A 302 is followed by a fresh connection, which gets its own cookies, proxy and
              // retry state; a chain that comes back to a URL it already requested is refused.
              Hashtable visited = _redirectVisited!=null ? _redirectVisited : new Hashtable();
              // Records the current URL in the table handed down the chain. For a chain A to B to
              // A: A is recorded, B is new and is followed with {A}, then B is recorded and the
              // return to A is found, so IOException is thrown.
              visited.put(_requestUri.AbsoluteUri, _requestUri.AbsoluteUri);
              if( visited.containsKey(new Uri(iUrl2).AbsoluteUri) )
                throw new IOException("cannot redirect");
              // Closes this response before the nested request so that its connection is released.
              if( _httpWebResponse!=null )
              {
                _httpWebResponse.Close();
                _httpWebResponse = null;
              }
              HttpConnection conn = new HttpConnection();
              conn._redirectVisited = visited;
              // The nested call traces its own body; this is why the trace below skips status 302.
              iStream = conn.getURLInputStream(iUrl2);

              break;
            }
            else
            {
              throw new IOException("cannot redirect");
            }
          }
          else if( _status==401 )
          {
            // Retries only if process401Status stored credentials; with bAuth true,
            // sendRequestHeader then adds them for this host and first path segment.
            if( bAuth==true || !process401Status() )
              throw new IOException("request failed with status "+_status);
            bAuth    = true;
          }
          else if( _status==407 )
          {
            // process407Status updates the static proxy credentials, which sendRequestHeader adds
            // on the next pass when the request is proxied.
            if( bProxyAuth==true || !process407Status() )
              throw new IOException("request failed with status "+_status);
            bProxyAuth = true;
          }
          else
          {
            throw new IOException("request failed with status "+_status);
          }
        }
      }
      finally
      {
        // Closes the response only when no stream is handed back, as after an exception; a
        // returned remote stream still needs it open.
        if( iStream==null && _httpWebResponse!=null )
        {
          _httpWebResponse.Close();
          _httpWebResponse = null;
        }
      }

      // TRACE
      if( mon.isTracing(1) && _status!=302 )
      {
        // To trace the body, the whole body is read into memory and replaced at the end by a
        // ByteArrayInputStream, so the caller still gets every byte.
        mon.traceText("========== Response Body ===========");

        // 1 is XML, 2 is text and 0 is a binary dump, chosen from a single Content-Type value.
        // "xml" is tested first, so "text/xml" gives 1.
        int iFormat = 0;

        String[] values = _headerCollection.GetValues(HEADER_CONTENT_TYPE);
        if( values != null && values.Length==1 && StringImpl.length(values[0])>0 )
        if( StringImpl.indexOf(values[0], "xml")!=-1 ) iFormat=1;
        else if( StringImpl.indexOf(values[0], "text")!=-1 ) iFormat=2;

        ByteArrayOutputStream baos = new ByteArrayOutputStream();
        const int iBufLen = 1024;
        sbyte[] buf = new sbyte[0+iBufLen];
        
        int iLen = iStream.read(buf);
        while(iLen != -1)
        {
          baos.write(buf, 0,iLen );
          iLen = iStream.read(buf);
        }
        buf = baos.toByteArray();
        // The network stream is closed here; from now on the caller reads only the buffered copy.
        iStream.close();

        if( iFormat==1 )
        {
          Writer writer = new StringWriter();
          Writer format = new HttpSoapXmlFormatter(writer);
          format.write(StringImpl.createString(buf));
          mon.traceText(writer.ToString());
        }
        else if( iFormat==2 )
        {
          mon.traceText(StringImpl.createString(buf));
        }
        else
        {
          mon.traceText(HttpBinaryFormatter.format(buf));
        }
        iStream = new ByteArrayInputStream(buf);

        mon.traceText("====================================");
      }

      return iStream;
    }
	[Obsolete]
	/// <summary>
	/// @ignore
	/// </summary>
    public virtual void transport(URL iURL, Hashtable httpHeaders, ISerializable input, IDeserializable output)
    {
      // Same as the string overload, using the URL's external form.
      transport(iURL.toExternalForm(), httpHeaders, input, output);
    }

	/// <summary>
	/// @ignore
	/// </summary>
    public virtual void transport(String iUrl, Hashtable httpHeaders, ISerializable input, IDeserializable output)
    {
      // Clears the status of any earlier call on this instance.
      _status = -1;

      InputStream iStream = null;

      // Chooses local or remote transport and the proxy once for all retries.
      initialize(iUrl);
      
      bool bAuth = false, bProxyAuth = false;

      try
      {
        while(true)
        {
          initTransportLayer();

          // A body means POST, with headers first and then the body; no body means GET with the
          // caller's headers.
          if( input != null )
          {
            // May serialize input into _clientData to set Content-Length; sendRequestBody then
            // reuses those bytes. After a 401 or 407 retry, input is serialized again.
            sendRequestHeader(HEADER_POST, httpHeaders, bAuth, input);
            sendRequestBody(input);
          }
          else
          {
            sendRequestHeader(HEADER_GET, httpHeaders, bAuth, null);
          }

          _status = receiveResponseHeader();

          // Same single-retry rule for 401 and 407 as in getURLInputStream.
          if( _status==401 )
          {
            if( bAuth==true || !process401Status() )
              throw new IOException("request failed with status "+_status);
            bAuth    = true;
          }
          else if( _status==407 )
          {
            if( bProxyAuth==true || !process407Status() )
              throw new IOException("request failed with status "+_status);
            bProxyAuth = true;
          }
          else
          {
            // Every other status, errors included, hands its body to the deserializer. Remote
            // error bodies are available because receiveResponseHeader keeps the response carried
            // by the WebException.
            if(_bLocalRequest)
            {
              String[] tmp = _headerCollection.GetValues(HEADER_TRANSFER_ENCODING);
              if( tmp != null && tmp.Length == 1 && (StringImpl.equalsIgnoreCase(tmp[0] ,"chunked")))
                iStream = new CATChunkedInputStream(_localSocket.getInputStream());
              else
                iStream = _localSocket.getInputStream();
            }
            else
            {
              iStream = new Clr2JavaInputStream(_httpWebResponse.GetResponseStream());
            }
            break;
          }
        }

        // TRACE
        if( mon.isTracing(1) )
        {
          mon.traceText("========== Response Body ===========");

          int iFormat = 0;

          String[] values = _headerCollection.GetValues(HEADER_CONTENT_TYPE);
          if( values != null && values.Length==1 && StringImpl.length(values[0])>0 )
          if( StringImpl.indexOf(values[0], "xml")!=-1 ) iFormat=1;
          else if( StringImpl.indexOf(values[0], "text")!=-1 ) iFormat=2;

          // Buffers the whole body for the trace, then gives the deserializer a
          // ByteArrayInputStream over the same bytes.
          ByteArrayOutputStream baos = new ByteArrayOutputStream();
          const int iBufLen = 1024;
          sbyte[] buf = new sbyte[0+iBufLen];
          
          int iLen = iStream.read(buf);
          while(iLen != -1)
          {
            baos.write(buf, 0, iLen);
            iLen = iStream.read(buf);
          }
          buf = baos.toByteArray();
          iStream.close();

          if( iFormat==1 )
          {
            Writer writer = new StringWriter();
            Writer format = new HttpSoapXmlFormatter(writer);
            format.write(StringImpl.createString(buf));
            mon.traceText(writer.ToString());
          }
          else if( iFormat==2 )
          {
            mon.traceText(StringImpl.createString(buf));
          }
          else
          {
            mon.traceText(HttpBinaryFormatter.format(buf));
          }
          iStream = new ByteArrayInputStream(buf);

          mon.traceText("====================================");
        }

        // The deserializer consumes the stream fully before the finally block closes the response.
        output.deserialize(iStream);
      }
      catch(IOException ioe)
      {
        // IOExceptions, such as a refused status or no response, reach the caller as
        // TransportException with the cause attached.
        throw new TransportException(ioe.getMessage(), ioe);
      }
      finally
      {
        // The response is closed once the deserializer is done with its stream, so that its
        // connection is free for the next request.
        if( _httpWebResponse!=null )
        {
          _httpWebResponse.Close();
          _httpWebResponse = null;
        }
        // Drops the serialized body so it is not kept after the call.
        _clientData = null;
      }
    }

	/// <summary>
	/// @ignore
	/// </summary>
    public virtual InputStream getRequestInputStream()
    {
      // Output is closed before the response is read.
      if( _out!=null )
        _out.close();
      _out = null;

      // Reads the status and headers and leaves the stream positioned at the body.
      _status = receiveResponseHeader();

      if( _bLocalRequest )
      {
        // In local mode the body is bounded by chunking or by Content-Length; when neither is
        // present, _in is left as it was.
        long lContentLength = -1;

        String[] tmp = _headerCollection.GetValues(HEADER_TRANSFER_ENCODING);
        if( tmp != null && tmp.Length == 1 && (StringImpl.equalsIgnoreCase(tmp[0] ,"chunked")))
          _in = new CATChunkedInputStream(_localSocket.getInputStream());
        else if( (lContentLength=getResponseContentLength())!=-1 )
          _in = new ContentLengthInputStream(_localSocket.getInputStream(), lContentLength);
      }
      else
      {
        // A remote body is the wrapped response stream.
        _in = new Clr2JavaInputStream( _httpWebResponse.GetResponseStream());
      }
      return _in;
    }

	/// <summary>
	/// @ignore
	/// </summary>
    public virtual void dispose()
    {
      // Close failures are printed, not thrown, so dispose always clears both fields.
      if( _out!=null )
      {
        try
        {
          _out.close();
        }
        catch(IOException ioe)
        {
          ioe.printStackTrace();
        }
      }

      _out = null;

      if( _in!=null )
      {
        try
        {
          while(_in.read()!=-1);
          _in.close();
        }
        catch(IOException ioe)
        {
          ioe.printStackTrace();
        }
      }

      _in = null;
    }

    private void initialize(String iUrl)
    {
      // A malformed URL makes the Uri constructor throw UriFormatException before anything is
      // sent.
      _requestUri = new Uri(iUrl);

      // Inside the server, a request is local when its scheme, host and non-default port match a
      // host alias, its path starts with the session's context path, and its second path segment
      // is not "sso2".
      if(CATUtilities.isInServer())
      {
        String contextpath = (String)CATSession.getCurrentSession().getProperty("HTTP.ContextPath");
        String scheme = _requestUri.Scheme;
        string host = _requestUri.Host;
        int port = _requestUri.Port;
        String port2 = "";
        if( port!=-1 && (StringImpl.equals("http", scheme) && port!=80 || StringImpl.equals("https", scheme) && port!=443) )
          port2 = ":"+port;
        String path = _requestUri.LocalPath;
        bool bSsoCompat = false;
        if(path != null)
        {
          // For the path "/ctx/sso2/x", the '/' after index 1 is at 4, tmpPath becomes "sso2/x"
          // and then "sso2", so the request stays remote.
          int pos = StringImpl.indexOf(path, '/', 1);
          if( pos>0 )
          {
            String tmpPath = StringImpl.substring(path, pos+1);
            pos = StringImpl.indexOf(tmpPath, '/');
            if( pos!=-1 )
              tmpPath = StringImpl.substring(tmpPath, 0, pos);
            if(StringImpl.equals(tmpPath, "sso2")) bSsoCompat = true;
          }
        }
        if( !bSsoCompat && CATServletManager.isHostAlias(scheme+"://"+host+port2) &&
            StringImpl.startsWith(path, contextpath) )
        {
          _bLocalRequest = true;
          _bLocalType = true;
        }
      }

      // The simulation server property forces local mode with _bLocalType false, unless
      // CATJWSDisableLocalSocket is "true". It overrides the server check above.
      if( !(StringImpl.equalsIgnoreCase("true", java.lang.System.getProperty("CATJWSDisableLocalSocket")))
       && (StringImpl.equalsIgnoreCase("true", java.lang.System.getProperty("CATJWS_SIMULATION_SERVER"))))
      {
        _bLocalRequest = true;
        _bLocalType = false;
      }

      // Remote requests build a proxy URL for their scheme from the static settings.
      if(!_bLocalRequest)
      {
        StringBuilder sb = new StringBuilder();

        String scheme = _requestUri.Scheme;

        // http requests use the http proxy; no host means sb stays empty and no proxy is used.
        if( StringImpl.equals("http", scheme) )
        {
          if( httpProxyHost!=null )
          {
            sb.Append("http://").Append(httpProxyHost);
            if( httpProxyPort!=80 )
              sb.Append(':').Append(httpProxyPort);
          }
        }
        else if( StringImpl.equals("https", scheme) )
        {
          if( httpsProxyHost!=null )
          {
            // When the https proxy has the same host and port as the http one, it is addressed
            // with the http scheme and the default port 80.
            if( StringImpl.equals(httpsProxyHost, httpProxyHost) && httpsProxyPort == httpProxyPort)
            {
              sb.Append("http://").Append(httpProxyHost);
              if( httpProxyPort!=80 )
                sb.Append(':').Append(httpProxyPort);
            }
            else
            {
              // Otherwise the https proxy is addressed with the https scheme, and its default port
              // 443 is left out.
              sb.Append("https://").Append(httpsProxyHost);
              if( httpsProxyPort!=443 )
                sb.Append(':').Append(httpsProxyPort);
            }
          }
        }

        String proxyURL = sb.ToString();
        // An empty URL means no proxy is configured for this scheme.
        if( StringImpl.length(proxyURL)>0 )
        {
          _webProxy = new WebProxy(proxyURL, bypassLocalAddress, bypassMask);
          // IsBypassed applies the bypass-local flag and the masks; a bypassed URI still carries
          // the proxy object but is marked not proxied.
          _isProxified = !_webProxy.IsBypassed(_requestUri);
        }
        else
        {
          // With no configured proxy, the ADL_ODT_IN environment variable, when present, selects a
          // built-in proxy with fixed bypass suffixes. A failure reading the environment is traced
          // and treated as absent.
          bool odtInReplay = false;
          try
          {
            global::System.Collections.IDictionary varmap = global::System.Environment.GetEnvironmentVariables();
            odtInReplay = (varmap["ADL_ODT_IN"]!=null);
          }
          catch(global::System.Exception ex)
          {
            if( mon.isTracing(1) )
            {
              mon.traceText("Failed to read environment variables");
              mon.traceText("Exception message: "+ex.Message);
              mon.traceText("Exception stack trace: "+ex.StackTrace);
            }
          }

          if( odtInReplay )
          {
            if( mon.isTracing(1) )
              mon.traceText("Setting internal proxy configuration for ODT replay only");
            _webProxy     = new WebProxy("http://proxy.example:8080", true, new String[]{ ".corp.example", ".intranet.example" });
            _isProxified  = !_webProxy.IsBypassed(_requestUri);
          }
          else
          {
            // Direct connection: no proxy and not proxied.
            _webProxy     = null;
            _isProxified  = false;
          }
        }
      }
    }

    private void initTransportLayer()
    {
      // Local mode opens a new LocalSocket on every attempt.
      if(_bLocalRequest)
        _localSocket = new LocalSocket(_bLocalType, _requestUri);
      else
      {
        // Closes the previous attempt's response so that its connection is freed before the retry.
        if( _httpWebResponse!=null )
        {
          _httpWebResponse.Close();
          _httpWebResponse = null;
        }

        // WebRequest.Create returns an HttpWebRequest only for http and https; any other scheme
        // fails this cast.
        _httpWebRequest = (HttpWebRequest)WebRequest.Create(_requestUri);

        if( _webProxy!=null )
          _httpWebRequest.Proxy = _webProxy;

        // int.MaxValue milliseconds is about 24.8 days, so in practice neither the response nor a
        // read times out.
        _httpWebRequest.Timeout = int.MaxValue;
        _httpWebRequest.ReadWriteTimeout = int.MaxValue;
      }
    }

    private void sendRequestHeader(String method, Hashtable httpHeaders, bool bAuth, ISerializable client)
    {
      // Cleared on each attempt, so a retry never reuses an earlier body buffer or content type.
      _clientData = null;
      _contentType = null;

      if( _bLocalRequest )
      {
        // The request target is path plus query, and "/" when both are empty.
        String reqUrl = _requestUri.LocalPath + _requestUri.Query;
        if( StringImpl.length(reqUrl)==0 )
          reqUrl = "/";

        int iPort = _requestUri.Port;
        String portAsString = "";
        // The Host header carries the port whenever it is positive, default ports included, for
        // example "Host: h:80".
        if( iPort>0 )
          portAsString = ":"+iPort;

        StringBuilder headerBuilder = new StringBuilder();
        headerBuilder.Append(method).Append(' ').Append(reqUrl).Append(" HTTP/1.1").Append(CrLf);
        headerBuilder.Append(HEADER_HOST).Append(": ").Append(_requestUri.Host).Append(portAsString).Append(CrLf);;
        //CATJWSPatchForPersonalization
        headerBuilder.Append(HEADER_ACCEPT_LANGUAGE).Append(": ").Append(acceptLanguageValue).Append(CrLf);

        // Caller headers are written exactly as given; Content-Type is also remembered for tracing
        // the body. bAuth is not consulted on this branch.
        if( httpHeaders!=null )
        {
          Enumeration enumRes = httpHeaders.keys();
          while( enumRes.hasMoreElements() )
          {
            String key = (String)enumRes.nextElement();
            String value = (String)httpHeaders.get(key);

            headerBuilder.Append(key).Append(": ").Append(value).Append(CrLf);

            if( StringImpl.equalsIgnoreCase(key, HEADER_CONTENT_TYPE) )
              _contentType = value;
          }
        }

        // Each cookie entry is a complete "Name: value" line.
        String []cookies = _cookieContainer.writeCookies(_requestUri.AbsoluteUri);
        for (int i = 0; i < cookies.Length; i++)
          headerBuilder.Append(cookies[i]).Append(CrLf);

        // When there is a body, a caller's Transfer-Encoding equal to "chunked" (case-sensitive)
        // or any Content-Length keeps the caller's framing. Otherwise "Transfer-Encoding: chunked"
        // is added and sendRequestBody chunk-encodes.
        _needChunk = false;
        if( client != null )
        {
          bool bSpecifiedLen = false;
          if( httpHeaders != null )
          {
            if( "chunked".Equals(httpHeaders.get(HEADER_TRANSFER_ENCODING)) )
            {
              _needChunk = true;
              bSpecifiedLen = true;
            }
            else if( httpHeaders.get(HEADER_CONTENT_LENGTH)!=null )
            {
              bSpecifiedLen = true;
            }
          }
          if( !bSpecifiedLen )
          {
            headerBuilder.Append(HEADER_TRANSFER_ENCODING).Append(": chunked").Append(CrLf);
            _needChunk = true;
          }
        }

        // The empty line ends the headers; the body, if any, follows from sendRequestBody.
        headerBuilder.Append(CrLf);

        // TRACE
        if( mon.isTracing(1) )
        {
          mon.traceText("========== Request Header ==========");
          mon.traceText(headerBuilder.ToString());
          mon.traceText("====================================");
        }

        _localSocket.getOutputStream().write(StringImpl.getBytes(headerBuilder.ToString()));
      }
      else
      {
        // Remote path: headers go onto the HttpWebRequest instead of a text block.
        _httpWebRequest.Method = method;

        //CATJWSPatchForPersonalization
        _httpWebRequest.Headers[HEADER_ACCEPT_LANGUAGE] = acceptLanguageValue;

        // Starts true and is cleared only by a caller Content-Length.
        _needChunk = true;

        bool specifyTransferEncoding = false;
        if( httpHeaders!=null )
        {
          Enumeration enumRes = httpHeaders.keys();
          while( enumRes.hasMoreElements() )
          {
            String key = (String)enumRes.nextElement();
            String value = (String)httpHeaders.get(key);

            // Content-Length is parsed with Integer.parseInt into ContentLength; a non-numeric
            // value throws.
            if( StringImpl.equalsIgnoreCase(key, HEADER_CONTENT_LENGTH) )
            {
              _needChunk = false;
              _httpWebRequest.ContentLength = Integer.parseInt(value);
            }
            else if( StringImpl.equalsIgnoreCase(key, HEADER_TRANSFER_ENCODING) )
            {
              // The caller's Transfer-Encoding value is not copied; it only forces SendChunked
              // below.
              specifyTransferEncoding = true;
            }
            else if( StringImpl.equalsIgnoreCase(key, HEADER_CONTENT_TYPE) )
            {
              _httpWebRequest.ContentType = value;
              _contentType = value;
            }
            else
              _httpWebRequest.Headers[key] = value;
          }
        }

        // Cookie lines are split at the first ": " into a header name and value.
        String []cookies = _cookieContainer.writeCookies(_requestUri.AbsoluteUri);
        for (int i=0; i<cookies.Length; i++)
        {
          int pos = StringImpl.indexOf(cookies[i], ": ");
          String key = StringImpl.substring(cookies[i], 0, pos);
          String value = StringImpl.substring(cookies[i], pos+2);
          _httpWebRequest.Headers[key] = value;
        }

        if(bAuth)
        {
          String host = StringImpl.substring(_requestUri.LocalPath, 1);
          int pos = StringImpl.indexOf(host, '/');
          if( pos!=-1 ) host = StringImpl.substring(host, 0, pos);
          String key = _requestUri.Host + ';' + host;
          String[] tmpAuth = (String[])hostauth.get(key);
          if( tmpAuth!=null && tmpAuth.Length>0 )
          {
            for( int i=0; i<tmpAuth.Length; ++i)
            {
              pos = StringImpl.indexOf(tmpAuth[i], ": ");
              String key2 = StringImpl.substring(tmpAuth[i], 0, pos);
              String value2 = StringImpl.substring(tmpAuth[i], pos+2);
              _httpWebRequest.Headers[key2] = value2;
            }
          }
        }

        // Proxy credentials are added only when the request really goes through the proxy, and
        // only those for the request's scheme.
        if( _isProxified && StringImpl.equals(_requestUri.Scheme, "http") && httpProxyAuth!=null )
        {
          for( int i=0; i<httpProxyAuth.Length; ++i)
          {
            int pos = StringImpl.indexOf(httpProxyAuth[i], ": ");
            String key = StringImpl.substring(httpProxyAuth[i], 0, pos);
            String value = StringImpl.substring(httpProxyAuth[i], pos+2);
            _httpWebRequest.Headers[key] = value;
          }
        }
        if( _isProxified && StringImpl.equals(_requestUri.Scheme, "https") && httpsProxyAuth!=null )
        {
          for( int i=0; i<httpsProxyAuth.Length; ++i)
          {
            int pos = StringImpl.indexOf(httpsProxyAuth[i], ": ");
            String key = StringImpl.substring(httpsProxyAuth[i], 0, pos);
            String value = StringImpl.substring(httpsProxyAuth[i], pos+2);
            _httpWebRequest.Headers[key] = value;
          }
        }

        // Keep-alive only on direct connections, and only when the setting allows it.
        _httpWebRequest.KeepAlive = (!_isProxified && keepConnection);

        // POST with no Content-Length, direct and with chunking enabled, is sent chunked; through
        // a proxy the same body is buffered and sent with Content-Length. A caller's
        // Transfer-Encoding always makes it chunked.
        _httpWebRequest.SendChunked = (_needChunk && client!=null && !_isProxified && useChunked) || specifyTransferEncoding;

        // P28080 - GET/POST with Content-Length==0
        if( !_httpWebRequest.SendChunked && client!=null )
        {
          // Serializes the body once here so its length is known; sendRequestBody writes
          // _clientData instead of serializing again.
          ByteArrayOutputStream bos = new ByteArrayOutputStream();
          client.serialize(bos);
          _clientData = bos.toByteArray();
          _httpWebRequest.ContentLength = (long)_clientData.Length;
        }

        // TRACE
        if( mon.isTracing(1) )
        {
          mon.traceText("========== Request Header ==========");

          StringBuilder sb = new StringBuilder();
          sb.Append(_httpWebRequest.Method).Append(' ').Append(_httpWebRequest.RequestUri);
          mon.traceText(sb.ToString());

          WebHeaderCollection headerCollection = _httpWebRequest.Headers;
          int hdrCount = headerCollection.Count;
          for(int i=0; i<hdrCount; ++i)
          {
            String key = headerCollection.GetKey(i);
            String[] valueArray = headerCollection.GetValues(key);
            for(int j=0; j<valueArray.Length; ++j)
            {
              sb.Length = 0;
              sb.Append(key).Append(": ").Append(valueArray[j]);
              mon.traceText(sb.ToString());
            }
          }

          // ContentLength -1 means no length was set.
          long contentLength = _httpWebRequest.ContentLength;
          if( contentLength==-1 )
          {
            if( _httpWebRequest.SendChunked )
              mon.traceText(HEADER_TRANSFER_ENCODING+": chunked");
          }
          else
          {
            sb.Length = 0;
            sb.Append("Content-Length: ").Append(contentLength);
            mon.traceText(sb.ToString());
          }
          mon.traceText("====================================");
        }
      }
    }

    private void sendRequestBody(ISerializable client)
    {
      /* TRACE */
      if( mon.isTracing(1) )
      {
        mon.traceText("========== Request Body ============");

        // The body is traced only when a Content-Type was given. If it was not buffered, it is
        // serialized an extra time just for the trace, so serialize must give the same bytes when
        // called twice.
        if(_contentType!=null)
        {
          sbyte[] buf = _clientData;
          if( buf == null )
          {
            ByteArrayOutputStream baos = new ByteArrayOutputStream();
            client.serialize(baos);
            buf = baos.toByteArray();
          }

          // "xml" is tested first, so "application/soap+xml" is formatted as XML; other
          // "application" types are dumped as binary, and the rest as text.
          if( StringImpl.indexOf(_contentType, "xml")!=-1 )
          {
            Writer writer = new StringWriter();
            Writer format = new HttpSoapXmlFormatter(writer);
            format.write(StringImpl.createString(buf));
            mon.traceText(writer.ToString());
          }
          else if( StringImpl.indexOf(_contentType, "application")!=-1 )
          {
            mon.traceText(HttpBinaryFormatter.format(buf));
          }
          else
          {
            mon.traceText(StringImpl.createString(buf));
          }
        }

        mon.traceText("====================================");
      }

      // On the local path sendRequestHeader leaves _clientData null, so the body is chunk-encoded
      // when _needChunk is set and otherwise written raw under the caller's Content-Length.
      if(_bLocalRequest)
      {
        if( _clientData != null )
          _localSocket.getOutputStream().write(_clientData);
        else if(_needChunk)
        {
          CATChunkedOutputStream chunkedOS = new CATChunkedOutputStream(_localSocket.getOutputStream());
          client.serialize(chunkedOS);
          // endOfStream is called after serialize to finish the chunked body.
          chunkedOS.endOfStream();
        }
        else
          client.serialize(_localSocket.getOutputStream());
      }
      else
      {
        try
        {
          // Buffered bytes are written as they are; otherwise the client serializes straight into
          // the request stream, which HttpWebRequest chunks when SendChunked is set.
          JavaOutputStream2Clr out2 = new JavaOutputStream2Clr(_httpWebRequest.GetRequestStream());
          if( _clientData != null )
            out2.write(_clientData);
          else if (client != null)
            client.serialize(out2);
          out2.close();
        }
        catch(WebException e)
        {
          // If the server answers while the body is being sent, that response is kept and
          // receiveResponseHeader uses it instead of calling GetResponse; without a response this
          // becomes IOException.
          _httpWebResponse = (HttpWebResponse)e.Response;
          if( _httpWebResponse==null ) throw new IOException(e.Message);
        }
      }
    }

    /// <summary>
    /// Reads the status line and the headers of the response into the header collection, keeps
    /// the cookies its Set-Cookie headers carry, and returns the status. A local request reads
    /// them from the local socket ("HTTP/1.1 200 OK" then "Name: value" lines up to an empty
    /// line), leaving the socket at the body; a remote one takes them from the response, an error
    /// status included. A request that got no response at all (host unreachable, connection
    /// refused) throws IOException.
    /// </summary>
    private int receiveResponseHeader()
    {
      // A fresh collection per response, so no headers from an earlier attempt or redirect remain.
      _headerCollection = new WebHeaderCollection();
      _statusText = null;
      int status;

      if( _bLocalRequest )
      {
        InputStream iStream = _localSocket.getInputStream();
        String line = readHeaderLine(iStream);
        if( line==null )
          throw new IOException("no response");
        // "HTTP/1.1 404 KO" gives status 404 and status text "KO".
        int pos = StringImpl.indexOf(line, ' ');
        int pos2 = StringImpl.indexOf(line, ' ', pos+1);
        // With no reason phrase, the status text stays null and the status runs to the end of the
        // line.
        if( pos2==-1 )
          pos2 = StringImpl.length(line);
        else
          _statusText = StringImpl.substring(line, pos2+1);
        // A non-numeric status code makes Integer.parseInt throw.
        status = Integer.parseInt(StringImpl.substring(line, pos+1, pos2));

        // Lines without a colon are skipped; reading stops at the empty line or at the end of the
        // stream.
        while( (line = readHeaderLine(iStream))!=null && StringImpl.length(line)>0 )
        {
          pos = StringImpl.indexOf(line, ':');
          if( pos==-1 )
            continue;
          String key = StringImpl.trim(StringImpl.substring(line, 0, pos));
          String value = StringImpl.trim(StringImpl.substring(line, pos+1));
          if( StringImpl.equalsIgnoreCase(key, "Set-Cookie") || StringImpl.equalsIgnoreCase(key, "Set-Cookie2") )
            _cookieContainer.readCookies(line, _requestUri.AbsoluteUri);
          _headerCollection.Add(key, value);
        }
      }
      else
      {
        // The response may already have been set by sendRequestBody.
        if( _httpWebResponse==null )
        {
          try
          {
            _httpWebResponse = (HttpWebResponse)_httpWebRequest.GetResponse();
          }
          catch(WebException e)
          {
            _httpWebResponse = (HttpWebResponse)e.Response;
            if( _httpWebResponse==null ) throw new IOException(e.Message);
          }
        }
        status = (int)_httpWebResponse.StatusCode;
        _statusText = _httpWebResponse.StatusDescription;

        WebHeaderCollection headers = _httpWebResponse.Headers;
        for( int i=0; i<headers.Count; ++i )
        {
          String key = headers.GetKey(i);
          String[] values = headers.GetValues(i);
          if( values==null )
            continue;
          for( int j=0; j<values.Length; ++j )
          {
            // Each value is rebuilt as "Name: value" so the cookie store gets the same form as on
            // the local path.
            if( StringImpl.equalsIgnoreCase(key, "Set-Cookie") || StringImpl.equalsIgnoreCase(key, "Set-Cookie2") )
              _cookieContainer.readCookies(key + ": " + values[j], _requestUri.AbsoluteUri);
            _headerCollection.Add(key, values[j]);
          }
        }
      }

      // TRACE
      if( mon.isTracing(1) )
      {
        mon.traceText("========== Response Header =========");
        mon.traceText(status + " " + _statusText);
        // Get(i) joins several values of one name with commas, so each name is traced once.
        for( int i=0; i<_headerCollection.Count; ++i )
          mon.traceText(_headerCollection.GetKey(i) + ": " + _headerCollection.Get(i));
        mon.traceText("====================================");
      }

      return status;
    }

    /// <summary>
    /// One header line read byte by byte, so that the stream is left at the first byte after it;
    /// the CR LF is dropped. Null at the end of the stream.
    /// </summary>
    private static String readHeaderLine(InputStream iStream)
    {
      StringBuilder sb = new StringBuilder();
      int c = iStream.read();
      // Null only when the stream is already at its end; a last line with no newline is still
      // returned.
      if( c==-1 )
        return null;
      while( c!=-1 && c!='\n' )
      {
        // Every CR is dropped, not only the one before LF.
        if( c!='\r' )
          sb.Append((char)c);
        c = iStream.read();
      }
      return sb.ToString();
    }

    /// <summary>
    /// The Content-Length of the response, or -1 when it has none.
    /// </summary>
    public virtual long getResponseContentLength()
    {
      String[] values = getResponseHeaderValues(HEADER_CONTENT_LENGTH);
      // Only the first value is used; a non-numeric value makes Long.parseLong throw.
      return values.Length>0 ? Long.parseLong(StringImpl.trim(values[0])) : -1;
    }

    private bool process401Status()
    {
      bool bHasAuth = false;

      // Acts only when there is exactly one WWW-Authenticate header; none or several returns
      // false, and the caller then throws IOException.
      String[] aauth = _headerCollection.GetValues(Authenticate);
      if( aauth!=null && aauth.Length==1 )
      {
        CATILogin iLoginExit = CATLogin.getLoginExit();
        if(iLoginExit!=null)
        {
          // The login exit gets the full challenge line and returns header lines, which are stored
          // and later applied whole.
          String[] auth = iLoginExit.login(Authenticate+": "+aauth[0]);
          if(auth!=null && auth.Length>0)
          {
            String host = StringImpl.substring(_requestUri.LocalPath, 1);
            int pos = StringImpl.indexOf(host, '/');
            if( pos!=-1 ) host = StringImpl.substring(host, 0, pos);
            String key = _requestUri.Host + ';' + host;
            // Stored in the static table, so the credentials are shared by all instances; they are
            // sent only on a retry after a 401.
            hostauth.put(key, auth);
            bHasAuth = true;
          }
        }
      }

      return bHasAuth;
    }

    private bool process407Status()
    {
      bool bHasAuth = false;

      // Same rule: exactly one Proxy-Authenticate header, or the caller fails with IOException.
      String[] aauth = _headerCollection.GetValues(ProxyAuthenticate);
      if( aauth!=null && aauth.Length==1 )
      {
        CATILogin iLoginExit = CATLogin.getLoginExit();
        if(iLoginExit!=null)
        {
          String[] auth = iLoginExit.proxyLogin(ProxyAuthenticate+": "+aauth[0]);
          if(auth!=null && auth.Length>0)
          {
            // The credentials replace the static ones for the request's scheme, for all instances.
            // When the http and https proxy hosts are equal (ports are not compared), both schemes
            // share them.
            if(StringImpl.equalsIgnoreCase(_requestUri.Scheme, "https"))
            {
              httpsProxyAuth = auth;
              if( httpProxyHost!=null && httpsProxyHost!=null && StringImpl.equals(httpProxyHost, httpsProxyHost) )
                httpProxyAuth = httpsProxyAuth;
            }
            else
            {
              httpProxyAuth = auth;
              if( httpProxyHost!=null && httpsProxyHost!=null && StringImpl.equals(httpProxyHost, httpsProxyHost) )
                httpsProxyAuth = httpProxyAuth;
            }
            bHasAuth = true;
          }
        }
      }

      return bHasAuth;
    }
  }
}
