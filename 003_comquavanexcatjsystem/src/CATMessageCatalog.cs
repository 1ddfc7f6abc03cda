/*
 * Loads message catalog files and answers text lookups by catalog name and key for one language. A
 * constructor picks the language's subfolder and code page from CATCodePageV5Map; the search root
 * _path is static and is set by the first constructor that finds it unset. getCatalog checks the
 * static cache; otherwise it parses the .CATNls file with the nested CATNlsProperties reader, can
 * fill missing keys from the English catalog, and caches the result.
 */
using java.io;
using java.util;

namespace com.quavanex.catjsystem
{
public partial class CATMessageCatalog
{
  private string _CP;
  private string _prefix;
  private   static string _path;     // Root path under which catalogues should be searched
  /// <summary>
  /// Shared by all instances and guarded by locking on itself; keyed by prefix, catalog name, "@"
  /// and _path.
  /// </summary>
  private   static Hashtable _catalogs = new Hashtable();

  private static Properties EMPTY_PPTY = new Properties();


  private const string _rootPrefix= "resources/msgcatalog/";

  private static CATTrace _trace= new CATTrace("com.quavanex.catjsystem.CATMessageCatalog");

  private static bool _VirtualNLS = false;

  /// <summary>
  /// iConcat becomes the search root only if no root is set yet; otherwise it is ignored.
  /// </summary>
  public CATMessageCatalog(string iConcat, string iLocale)
  {
    _trace.println("Locale=[["+iLocale+"]]\n");

    int langPos = CATCodePageV5Map.getLanguageIndex(iLocale);
    // Index 0 maps to the root folder itself, while other languages use the table's first column
    // as a subfolder; the third column is the code page used to decode files.
    _prefix = _rootPrefix + ((langPos==0)?"":CATCodePageV5Map.table[langPos][0]+"/");
    _CP = CATCodePageV5Map.table[langPos][2];

    lock (this)
    {
      if (_path == null)  _path = iConcat;
    }

    _trace.println(_prefix);
    _trace.println(_CP);
  }

  public CATMessageCatalog(com.quavanex.catjsystem.catjsyenv.CATEnvironment iEnv, string iLocale)
  {
    lock (this)
    {
      // Only the first constructor to find _path unset reads CATInstallPath and CATNlsTest; the
      // virtual NLS flag it may set is static and applies to every later catalog.
      if (_path == null)
      {
        _path = iEnv.getValue("CATInstallPath", null);
        string nlstest = iEnv.getValue("CATNlsTest", "0");
        if (nlstest.Trim().Equals("1"))
        {
          _trace.println("-> Virtual NLS mode on");
          _VirtualNLS=true;
        }
      }
    }

    int langPos = CATCodePageV5Map.getLanguageIndex(iLocale);
    _prefix = _rootPrefix + ((langPos==0)?"":CATCodePageV5Map.table[langPos][0]+"/");
    _CP = CATCodePageV5Map.table[langPos][2];
    // In virtual NLS mode each language other than index 0 is redirected to a test folder, with a
    // separate folder when the table's locale is "ja".
    if ((langPos!=0) && _VirtualNLS)
    {
      if (CATCodePageV5Map.table[langPos][1].Equals("ja"))
        _prefix = _rootPrefix + "DbcsTest/";
      else
        _prefix = _rootPrefix + "NlsTest/";
    }

    if (_trace.isActivated())
    {
      _trace.println("Locale=[["+iLocale+"]]");

      _trace.println(_prefix);
      _trace.println(_CP);
      _trace.println("");
    }
  }

  /// <summary>
  /// Also sets the static flag, so catalogs built later for languages other than index 0 are
  /// redirected too; this method picks the test folder by code page, not by locale.
  /// </summary>
  public virtual void forceVirtualNls()
  {
    _VirtualNLS=true;
    if ("SJIS".Equals(_CP) || "Cp932".Equals(_CP))
      _prefix = _rootPrefix + "DbcsTest/";
    else
      _prefix = _rootPrefix + "NlsTest/";

    if (_trace.isActivated())
    {
      _trace.println("VirtualNls activated");

      _trace.println(_prefix);
      _trace.println(_CP);
      _trace.println("");
    }
  }

  public       string  getIfDefined(string iName, string iKey)
  {
    return get(iName, iKey, false);
  }
  public       string  get         (string iName, string iKey)
  {
    return get(iName, iKey, false);
  }

  /// <summary>
  /// The text of iKey in catalog iName of this catalog's language, null when it has none; with
  /// iDefaultEnglish, keys missing from the language's catalog are taken from the English one.
  /// </summary>
  public       string  get         (string iName, string iKey, bool iDefaultEnglish)
  {
    return getCatalog(iName, iDefaultEnglish).getProperty(iKey);
  }

  public       Properties  getCatalog  (string iName)
  {
    return getCatalog(iName, true);
  }

  /// <summary>
  /// The cache key does not include iDefaultEnglish, so the first call that loads a name decides
  /// whether its cached entry was filled from English.
  /// </summary>
  private  Properties  getCatalog  (string iName,
                                    bool iDefaultEnglish)
  {
    lock (_catalogs)
    {
    Properties ppty=null;

    ppty = (Properties) _catalogs.get(_prefix + iName + "@" + _path);
    if (ppty != null) return ppty;

    File catalogFile = searchFile(iName);
    if (catalogFile != null)
    {
      _trace.println(catalogFile.ToString());
      ppty = new CATNlsProperties();
      try
      {
        FileInputStream inputStream = new FileInputStream (catalogFile);
        ((CATNlsProperties)ppty).load(inputStream, _CP);

        inputStream.close ();
      }
      catch (IOException e)
      {
        java.lang.System.@out.println("Error while loading catalog ["+catalogFile.getPath()+"]:");
        e.printStackTrace();
        // A catalog that fails to load is treated as empty. It is still filled from English below
        // and cached, so it gets its own instance, never the shared EMPTY_PPTY.
        ppty = new Properties();
      }

      // Only keys that the language catalog lacks are copied, so its own texts win. The English
      // catalog uses the root prefix and the same static _path, so its lookup does not fall back
      // again.
      if (iDefaultEnglish)
      {
        if (!_prefix.Equals(_rootPrefix))
        {
        CATMessageCatalog english = new CATMessageCatalog((com.quavanex.catjsystem.catjsyenv.CATEnvironment)null, "en");
        Properties pptyEng = english.getCatalog(iName);
        Enumeration enumeration= ((Hashtable) pptyEng).keys();
        while (enumeration.hasMoreElements())
        {
          string key = (string)enumeration.nextElement();
          string englishNlsString1 = ppty.getProperty(key);
          if (englishNlsString1 == null)
          {
            string englishNlsString2 = pptyEng.getProperty(key);
            ((Hashtable) ppty).put(key, englishNlsString2);
          }
        }
        }
      }

      _catalogs.put(_prefix + iName + "@" + _path, ppty);
      return ppty;
    }

    // With no file, the result is the shared empty set, or, with fallback for a non-root language,
    // the same Properties object that is cached for English.
    ppty = EMPTY_PPTY;

    if (iDefaultEnglish)
    {
      if (!_prefix.Equals(_rootPrefix))
      {
      CATMessageCatalog english = new CATMessageCatalog((com.quavanex.catjsystem.catjsyenv.CATEnvironment)null, "en");
      ppty = english.getCatalog(iName);
      }
    }

    _catalogs.put(_prefix + iName + "@" + _path, ppty);
    return ppty;
    }
  }

  private             File      searchFile  (string iName)
  {
    return CATUtilities.searchFile(_path, _prefix + iName + ".CATNls");
  }

  /// <summary>
  /// Only the loaded catalogs are dropped; _path and the virtual NLS flag keep their values.
  /// </summary>
  public static void cleanCache()
  {
	lock(_catalogs)
	{
		_catalogs.clear();
	}
  }

  /// <summary>
  /// Splits the table's locale column at the first underscore into language and country, so an
  /// entry of the form ll_CC gives Locale(ll, CC), and one without an underscore gives an empty
  /// country.
  /// </summary>
  public static Locale getLocale( string iLocale)
  {
    int langPos=CATCodePageV5Map.getLanguageIndex(iLocale);
    string olocale=CATCodePageV5Map.table[langPos][1];

    int pos=olocale.IndexOf('_');
        string ll = olocale;
        string cc = "";
        if (pos > 0)
        {
          ll = olocale.Substring(0, pos);
          cc = olocale.Substring(pos+1);
        }

    return new Locale(ll, cc);
  }



  /// <summary>
  /// Parser for entries of the form key = "value"; separated by blanks or newlines; a key starting
  /// with // turns the rest of its line into a comment. A missing = or ; stops parsing and keeps
  /// the entries already read, while an unquoted value throws an IOException, which getCatalog
  /// turns into an empty catalog.
  /// </summary>
  public class CATNlsProperties : Properties
  {
    public override void load(InputStream iInput)
    {
      load(iInput, null);
    }
    
    public virtual void load(InputStream iInput, string iEncoding)
    {
      // A null or unsupported encoding falls back to the platform's default reader.
      if (iEncoding == null)
        _input = new BufferedReader(new java.io.InputStreamReader(iInput));
      else
      {
        try
        {
          _input = new BufferedReader(new java.io.InputStreamReader(iInput, iEncoding));
        }
        catch (UnsupportedEncodingException) {
          _input = new BufferedReader(new java.io.InputStreamReader(iInput));
        }
      }
      try
      {
        // Primes curChar; every helper expects it to hold the next unread character.
        nextChar ();
        while (processLine())
          ;
      }
      finally
      {
        _input = null;
        _buffer = null;
        _curLine = null;
      }
    }

    private bool processLine()
    {
      skipChars(BLANK_CHARSET+NEWLINE_CHARSET);
      if ( curChar == -1 )
        return false;
      string key = readUntil(BLANK_CHARSET+SEPARATOR_CHARSET+NEWLINE_CHARSET);
      skipChars(BLANK_CHARSET);
      if (key.StartsWith("//"))
      {
        readUntil(NEWLINE_CHARSET);
        return true;
      }
      if (!readChar('=', BLANK_CHARSET))
        return false;
      skipChars(BLANK_CHARSET);
      string value=readString();
      if (!readChar(';',BLANK_CHARSET))
        return false;
      this.put(key, value);
      return true;
    }

    /// <summary>
    /// A newline increments lineNb, which starts at 0, and resets colNb; carriage returns are not
    /// counted, and _curLine restarts at the first character of each line.
    /// </summary>
    private int nextChar ()
    {
      curChar = _input.read();
      if ( curChar == '\n' )
      {
        lineNb++;
        colNb=0;
      }
      else if (curChar != '\r')
      {
        if (colNb==0) _curLine.setLength(0);
        _curLine.append((char) curChar);
        colNb++;
      }
      return curChar;
    }

    private bool readChar(char c, string skip)
    {
      if (skip != null) skipChars(skip);
      if (curChar != c)
        return false;
      nextChar();
      return true;
    }

    private void skipChars (string chars)
    {
      while ( curChar >= 0  &&  chars.IndexOf((char) curChar) >= 0 )
        nextChar();
    }

    private string readUntil(string chars)
    {
      _buffer.setLength(0);
      while ( curChar >= 0  &&  chars.IndexOf((char) curChar) < 0 )
      {
        _buffer.append((char) curChar);
        nextChar();
      }
      if (_buffer.length()==0)
        return null;
      return _buffer.ToString();
    }

    /// <summary>
    /// Text runs from the opening quote to the next unescaped quote or the end of input. After the
    /// escape character, r, n and t become carriage return, line feed and tab, and any other
    /// character, such as a quote or the escape character itself, is kept; so a/nb reads as a,
    /// newline, b.
    /// </summary>
    private string readString()
    {
      if (!readChar('"', BLANK_CHARSET))
        throw new IOException("Line "+lineNb+" Col "+colNb+": String must be enclosed by double-quotes");
      _buffer.setLength(0);
      while (curChar != '"' && curChar >= 0)
      {
        int c = curChar;
        if ( curChar == SPECIAL_CHAR )
        {
          nextChar();
          // Special part
          // No Escape Char --> we keep the char in its entirety
          c=(char)curChar;
          for ( int i = 0 ; i < ENCODER_TAB.Length ; i++ )
          {
            if ( curChar == ENCODER_TAB[i][0] )
            {
              c = ENCODER_TAB[i][1];
              break;
            }
          }
        }
        _buffer.append ((char)c );
        nextChar();
      }
      nextChar ();
      return _buffer.ToString();
    }

    private java.io.Reader _input;
    private char SPECIAL_CHAR = '/';
    private string BLANK_CHARSET = " \t";
    private string SEPARATOR_CHARSET = "=;";
    private string NEWLINE_CHARSET = "\n\r";
    /// <summary>
    /// Maps the letter after the escape character back to the character it stands for, reversing
    /// the table CATError uses for the event log.
    /// </summary>
    private char[][] ENCODER_TAB = {
      new char[] { 'r', (char)0x000d },
      new char[] { 'n', (char)0x000a },
      new char[] { 't', (char)0x0009 },
      new char[] { '/', (char)0x002f },
    };

    private int curChar;
    private int colNb;
    private int lineNb;
    private java.lang.StringBuffer _buffer = new java.lang.StringBuffer();
    private java.lang.StringBuffer _curLine = new java.lang.StringBuffer();
  }
}
}
