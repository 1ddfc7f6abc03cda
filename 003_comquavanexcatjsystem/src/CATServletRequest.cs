/*
 * Puts request reading and response writing behind one interface. Request members give parameters,
 * the URI, headers, the remote host, the method, content type and length, and the raw input.
 * Response members give an output stream or a writer, redirects, error codes, headers, content
 * settings and caching. Several members note a Java IOException only in comments, and C# does not
 * check exceptions, so callers get no compile-time prompt to handle them.
 */
using System;
using System.Collections;
using System.IO;

namespace com.quavanex.catjsystem
{
//Interface
public interface CATServletRequest
{

//===============================================================================
// Request
//===============================================================================
    String getParameter( String iName );

    /// <summary>
    /// Returns a java.util.Hashtable rather than a .NET collection, so callers read it with
    /// Java-style calls such as get and keys.
    /// </summary>
    java.util.Hashtable getParameters();

    java.util.Enumeration getParameterNames();

    String getRequestURI();

    java.io.OutputStream getOutput() /* throws java.io.IOException*/;

    java.io.PrintWriter getWriter() /* throws java.io.IOException*/;

   java.io.InputStream getInput() /* throws java.io.IOException*/;

    String getContentType();

    int getContentLength();

    void setCache( bool iCache );
//===============================================================================
// Response
//===============================================================================
void sendRedirect(String  iURL) /* throws java.io.IOException*/;

    void sendFullRedirect(String  iFullURL) /* throws java.io.IOException*/;

    String getHeader(String  iName);

    CATBrowserProperties getBrowserProperties();

    String getRemoteHost();

    void sendError(int iCode) /* throws java.io.IOException*/;

    void setContentType(String  iMimeType);

    void setContentLength(int iLength);

    void setDateHeader(String  iHeader, long iTime);

    void setHeader(String  iName, String  iValue);

//===============================================================================
// Others
//===============================================================================
String getMethod();

    void resetResponse() /* throws java.lang.IllegalStateException*/ ;

}
}
