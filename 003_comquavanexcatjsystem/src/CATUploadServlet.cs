using com.ms.vjsharp;
using com.ms.vjsharp.lang;
using System.Collections;

namespace com.quavanex.catjsystem
{
  // $PackageUnique
  // $CATPackageVersion = $5.11.0
  public class CATUploadServlet : CATServlet
  {
    private static CATTrace _trace = new CATTrace("com.quavanex.catjsystem.CATUploadServlet");
    private static java.util.Hashtable _uploaders = new java.util.Hashtable();
    private const string FILENAME = "filename=";
    /// <summary>
    /// Handles an upload: the path names the registered uploader (/ID/&lt;id&gt;/...), the body is a
    /// multipart form whose file part is written to the uploader's target; the path is the source
    /// handed to the uploader, which reads its own parameters from it with getParameter. Then
    /// requestRender answers.
    /// </summary>
    public override void request(string iPathInfo, CATSession iSession, CATServletRequest iRequest)
    {
      string id = getParameter(iPathInfo, "ID");
      CATIUploader uploader = (id == null) ? null : getUploader(id);
      if (uploader == null)
      {
        _trace.println("No uploader registered for " + iPathInfo);
        iRequest.sendError(404);
        return;
      }

      string contentType = iRequest.getContentType();
      sbyte[] separator = (contentType == null) ? null : extractBoundary(contentType);
      if (separator == null)
      {
        iRequest.sendError(400);
        return;
      }

      java.io.InputStream input = iRequest.getInput();
      string fileName = extractFileName(input);
      // the rest of the part's header, up to its empty line
      string line = readLine(input);
      while (line != null && StringImpl.length(line) > 0)
        line = readLine(input);

      _trace.println("Upload of " + fileName + " for " + id);
      java.io.OutputStream target = uploader.getTarget(iPathInfo);
      copyPart(input, target, separator);
      target.close();
      uploader.uploadDone(fileName, iPathInfo);

      requestRender(uploader, iPathInfo, iSession, iRequest);
    }

    /// <summary>
    /// Copies the part's content to the target up to the separator (CR LF -- boundary), which is
    /// consumed and not copied, or up to the end of the stream.
    /// </summary>
    private void copyPart(java.io.InputStream input, java.io.OutputStream target, sbyte[] separator)
    {
      int matched = 0;
      while (matched < separator.Length)
      {
        int b = input.read();
        if (b < 0)
        {
          target.write(separator, 0, matched);
          return;
        }
        if ((sbyte) b == separator[matched])
        {
          matched++;
          continue;
        }
        // A broken match is content; the boundary holds no CR, so only this byte can restart one.
        target.write(separator, 0, matched);
        if ((sbyte) b == separator[0])
          matched = 1;
        else
        {
          matched = 0;
          target.write(b);
        }
      }
    }

    public virtual void requestRender(CATIUploader iUploader, string iPathInfo, 
      CATSession iSession, CATServletRequest iRequest)
    {
    }

    /// <summary>
    /// Reads bytes up to a carriage return, skips the byte after it (the line feed of a CRLF pair)
    /// and decodes the line as UTF-8; returns null at end of stream.
    /// </summary>
    private string readLine(java.io.InputStream data)
    {
      java.io.ByteArrayOutputStream bufferOut = new java.io.ByteArrayOutputStream();
      while (true)
      {
        int i = data.read();
        if (i < 0)
          return null;

        if (i == 13)
        {
          data.read();
          return bufferOut.toString("UTF8");
        }

        // The sbyte cast keeps only the low 8 bits of the value read.
        bufferOut.write((int)((sbyte) i));
      }
    }

    public virtual string extractFileName(java.io.InputStream input)
    {
      CATUploadServlet _local_this = this;
      string line = "";
      try
      {
        // Skips lines until one contains "filename="; at end of stream readLine returns null, so
        // the search then fails instead of ending quietly.
        for (line = _local_this.readLine(input); StringImpl.lastIndexOf(line, FILENAME) == -1;  line = _local_this.readLine(input))
          ;
      }
      catch (java.io.IOException ex)
      {
        java.lang.System.@out.println("Filename not found");
      }

      // Skips "filename=" plus the opening quote and drops the last character, the closing quote;
      // for filename="a.txt" this yields a.txt.
      return StringImpl.substring(line, StringImpl.lastIndexOf(line, FILENAME) + 
        StringImpl.length(FILENAME) + 1, StringImpl.length(line) - 1);
    }

    public virtual sbyte[] extractBoundary(string line)
    {
      int index = StringImpl.lastIndexOf(line, "boundary=");
      if (index == -1)
      {
        java.lang.System.@out.println("Boundary not found");
        return null;
      }

      // 9 is the length of "boundary=", so b holds the boundary value itself.
      sbyte[] b = StringImpl.getBytes(StringImpl.substring(line, index + 9));
      sbyte[] sep;
      sep = new sbyte[b.Length + 4];
      // Builds the separator as it appears between parts in the body: CR, LF, then two hyphens
      // (bytes 13, 10, 45, 45) before the boundary bytes.
      sep[0] = 13;
      sep[1] = 10;
      sep[2] = 45;
      sep[3] = 45;
      java.lang.System.arraycopy((object) b, 0, (object) sep, 4, b.Length);
      return sep;
    }

    public static void register(CATIUploader iUploader)
    {
      _trace.println("Register :" + iUploader.getID(null));
      // Uploaders are keyed by getID(null), so a second registration with the same ID replaces the
      // first.
      _uploaders.put(iUploader.getID(null), iUploader);
    }

    public static void unregister(CATIUploader iUploader)
    {
      _trace.println("Unregister :" + iUploader.getID(null));
      if (_uploaders.containsKey(iUploader.getID(null)))
        _uploaders.remove(iUploader.getID(null));
    }

    public static string getParameter(string iPath, string iName)
    {
      // Everything after "/FromURL/" is one raw value, so it may itself contain slashes; index
      // must be above 0, so a path that starts with the marker is not split.
      int index = StringImpl.indexOf(iPath, "/FromURL/");

      if (StringImpl.equals(iName, "FromURL"))
        return index > 0 ? StringImpl.substring(iPath, index + 9) : null;

      if (index > 0)
        iPath = StringImpl.substring(iPath, 0, index);

      // The rest of the path is read as alternating name and value segments, for example /a/1/b/2
      // gives a=1 and b=2; a trailing name without a value yields null.
      java.util.StringTokenizer stvalues = new java.util.StringTokenizer(iPath, "/");
      while (stvalues.hasMoreTokens())
      {
        string token = stvalues.nextToken();
        string value = !stvalues.hasMoreTokens() ? null : stvalues.nextToken();
        if (StringImpl.equals(token, iName))
          return value;
      }

      return null;
    }

    private CATIUploader getUploader(string iID)
    {
      return (CATIUploader) _uploaders.get(iID);
    }
  }
}
