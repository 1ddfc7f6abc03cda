/*
 * Represents an error identified by a message catalog name and a message id. It can be chained to
 * a cause and can carry numbered text parameters. The getNLS methods look the id up through
 * CATMessageCatalog for a session's environment and locale, then replace each /pN marker in the
 * text with parameter N. log stores one event in the "System" event thematics of the current
 * session, describing this error and its chain of causes, and marks the error so that later calls
 * do nothing.
 */
using java.util;

namespace com.quavanex.catjsystem
{
public class CATError : java.lang.Exception
{
  //-------------------------------------- CONSTANTS --------------------------------------
  public const int INFO=         0;
  public const int WARNING=      1;
  public const int ERROR=        2;

  //-------------------------------------- ATTRIBUTES -------------------------------------
  private java.lang.Throwable   _father;
  private string      _component;
  private string      _msgId;
  /// <summary>
  /// Set only after an event is stored, so a log call that returns early, for lack of a session or
  /// an active thematics, leaves it false and a later call can still log.
  /// </summary>
  private bool        _alreadyLogged;
  /// <summary>
  /// Keys are the parameter index as decimal text, so index 3 is stored under "3";
  /// replaceParameters looks them up the same way.
  /// </summary>
  private Hashtable   _parameters; // Hashtable of String

  /// <summary>
  /// Escape character for parameter and cause texts written to the event log. Each pair in the
  /// table below maps a control character to the letter written after it.
  /// </summary>
  private static char   _stringSpecialChar = '/';
  /// <summary>
  /// The last row pairs the escape character with itself, so a slash in the text gets its own
  /// escaped form; CATNlsProperties maps the same letters back when reading catalogs.
  /// </summary>
  private static char[][] _stringEncoderTab = {
    new char[] {(char)0x000d, 'r' },
    new char[] {(char)0x000a, 'n' },
    new char[] {(char)0x0009, 't' },
    new char[] {'/', (char)0x002f },
  };

  //-------------------------------------- CONSTRUCTORS -----------------------------------
  public CATError(string iMsgCatalog,
                  string iMsgId)
    : this(null, iMsgCatalog, iMsgId)
  {
  }

  public CATError(java.lang.Throwable iFatherError,
                  string iMsgCatalog,
                  string iMsgId)
    : base("Error from [" + iMsgCatalog + "] Id [" + iMsgId + "]")
  {
    _alreadyLogged = false;
    _father = iFatherError;
    _component = iMsgCatalog;
    _msgId = iMsgId;
  }

  //-------------------------------------- METHODS ----------------------------------------
  public java.lang.Throwable  getFatherError ()
  {
    return _father;
  }
  public string     getComponent   ()
  {
    return _component;
  }
  public string     getMsgId       ()
  {
    return _msgId;
  }

  /**
   * Sets Error parameter.
   * @param iIndex int The parameter index.
   * @param iValue String The parameter value.
   */
  public void       setParameter   (int      iIndex,
                                    string   iValue)
  {
    if (_parameters == null)
      _parameters = new Hashtable();
    _parameters.put(iIndex.ToString(), iValue);
  }

  /**
   * Sets Error session.
   * @param iSession CATSession The associated session.
   * @deprecated
   */
  [System.Obsolete]
  public void       setSession    (CATSession  iSession)
  {
  }


  [System.Obsolete]
  public string     getNLSMessage  ()
  {
    // These variants without a session argument look up the current session themselves and return
    // a fixed placeholder text when there is none.
    CATSession session = CATSession.getCurrentSession();
    if (session == null)
    {
      return "CATError[" + _component + ":" + _msgId + "]";
    }
    return getNLSMessage(session);
  }

  [System.Obsolete]
  public string     getNLSRequest()
  {
    CATSession session = CATSession.getCurrentSession();
    if (session == null)
    {
      return "(no session)";
    }
    return getNLSRequest(session);
  }

  [System.Obsolete]
  public string     getNLSDiagnostic()
  {
    CATSession session = CATSession.getCurrentSession();
    if (session == null)
    {
      return "(no session)";
    }
    return getNLSDiagnostic(session);
  }

  [System.Obsolete]
  public string     getNLSAdvice()
  {
    CATSession session = CATSession.getCurrentSession();
    if (session == null)
    {
      return "(no session)";
    }
    return getNLSAdvice(session);
  }

  public string    getNLSMessage (CATSession iSession)
  {
    // A new catalog object per call costs little, because loaded catalog files are cached
    // statically in CATMessageCatalog.
    CATMessageCatalog catalog = new CATMessageCatalog(iSession.getEnv(), iSession.getLocale());
    string msg = catalog.get(_component, _msgId);
    // When the id has no text of its own, the Request, Diagnostic and Advice texts that do exist
    // are joined with newlines in that order; if none of them exists, the result stays null.
    if (msg == null)
    {
      string alt = catalog.get(_component, _msgId  + ".Request");
      if (alt != null)
      {
        msg=alt;
      }

      alt = catalog.get(_component, _msgId + ".Diagnostic");
      if (alt != null)
      {
        msg = (msg != null) ? (msg + "\n" + alt) : alt;
      }

      alt = catalog.get(_component, _msgId + ".Advice");
      if (alt != null)
      {
        msg = (msg != null) ? (msg + "\n" + alt) : alt;
      }
    }
    return replaceParameters(msg);
  }

  public string    getNLSRequest (CATSession iSession)
  {
    CATMessageCatalog catalog = new CATMessageCatalog(iSession.getEnv(), iSession.getLocale());
    string msg = catalog.get(_component, _msgId + ".Request");
    return replaceParameters(msg);
  }

  public string getNLSDiagnostic (CATSession iSession)
  {
    CATMessageCatalog catalog = new CATMessageCatalog(iSession.getEnv(), iSession.getLocale());
    string msg = catalog.get(_component, _msgId + ".Diagnostic");
    return replaceParameters(msg);
  }
  public string getNLSAdvice (CATSession iSession)
  {
    CATMessageCatalog catalog = new CATMessageCatalog(iSession.getEnv(), iSession.getLocale());
    string msg = catalog.get(_component, _msgId + ".Advice");
    return replaceParameters(msg);
  }

  public virtual void log(int iSeverity)
  {
    if (_alreadyLogged) return;

    CATSession s = CATSession.getCurrentSession();
    if (s == null) return;
    com.quavanex.catjsystem.catjsyeventlog.CATIEventThematics error=
      com.quavanex.catjsystem.catjsyeventlog.CATEventManager.getThematics(s.getEnv(), "System");
    if (!error.isActive()) return;

    // INFO becomes 2, WARNING becomes 4, and ERROR or any other value keeps 1.
    short severity = 1;
    switch (iSeverity)
    {
    case INFO: severity=2; break;
    case WARNING: severity=4; break;
    }

    com.quavanex.catjsystem.catjsyeventlog.CATIEvent @event = error.newEvent(severity, s);
    java.lang.StringBuffer message= new java.lang.StringBuffer("CATError: ");
    java.lang.Throwable   error_f = this;
    // Builds one line over the chain of causes; for example, error Comp/E1 with parameter 1 = x,
    // caused by an IOException, gives CATError: CATError[Comp/E1] P1="x"<IOException: "text".
    // Every entry after the first is prefixed with "<", and parameters come in Hashtable
    // enumeration order.
    while (error_f != null)
    {
      if (error_f != this) message.append("<");
      string cName = error_f.GetType().FullName;
      int lastdot = cName.LastIndexOf('.');
      if (lastdot > 0) cName=cName.Substring(lastdot+1);
      message.append(cName);
      if (error_f is CATError)
      {
        message.append("[");
        message.append(((CATError)error_f)._component);
        message.append("/");
        message.append(((CATError)error_f)._msgId);
        message.append("]");
        if (((CATError)error_f)._parameters != null)
        {
          Enumeration enumeration = ((CATError)error_f)._parameters.keys();
          while (enumeration.hasMoreElements())
          {
            string key = (string)enumeration.nextElement();
            string value = (string)((CATError)error_f)._parameters.get(key);
            message.append(" P");
            message.append(key);
            message.append("=\"");
            message.append(CATUtilities.encode(_stringSpecialChar, _stringEncoderTab, value));
            message.append("\"");
          }
        }
        error_f = ((CATError)error_f)._father;
      }
      else
      {
        // A cause that is not a CATError adds its own message and ends the walk; its own causes
        // are not followed.
        message.append(": \"");
        message.append(CATUtilities.encode(_stringSpecialChar, _stringEncoderTab, error_f.getMessage()));
        message.append("\"");
        error_f=null;
      }
    }

    @event.setMessage(message.ToString());
    @event.store ();
    _alreadyLogged = true;
  }

  /// <summary>
  /// Returns null for null input, and the text unchanged when no parameters are set. With parameter
  /// 1 = "x.txt", "File /p1 missing" finds /p at index 5, reads the digit 1 so that the marker ends
  /// at index 8, and yields "File x.txt missing".
  /// </summary>
  private string replaceParameters(string iMsg)
  {
    if (iMsg == null) return null;
    if (_parameters == null || _parameters.size() == 0) return iMsg;
    java.lang.StringBuffer buffer = new java.lang.StringBuffer(iMsg.Length);
    int from=0, to;
    while (true)
    {
      to = iMsg.IndexOf("/p", from, System.StringComparison.Ordinal);
      if (to >= 0)
      {
        int end;
        int pnum=0;
        char c;
        // Digits are read up to the first non-digit, so /p12 means parameter 12, and /p with no
        // digits reads as parameter 0.
        for (end = to+2 ; end<iMsg.Length ; end++)
        {
          c = iMsg[end];
          if (!char.IsDigit(c)) break;
          pnum = pnum*10 + c - '0';
        }
        string arg = (string)(_parameters.get(pnum.ToString()));
        buffer.append(iMsg.Substring(from, to - from));
        buffer.append(arg);
        // Scanning resumes after the digits, so an inserted value is never searched for markers.
        from=end;
      }
      else
      {
        buffer.append(iMsg.Substring(from));
        break;
      }
    }
    return buffer.ToString();
  }
}
}
