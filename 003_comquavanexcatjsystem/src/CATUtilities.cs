/*
 * Static helpers for searching a path list of directories for files, building and caching the
 * dictionary path, copying a file, sorting a Vector, and reversible text encodings. The path
 * searches split the list on the platform path separator and try its directories in order;
 * searchFileNames relies on sort, which on first use looks up Collections.sort by reflection and
 * otherwise falls back to CATSortServices. encodeBinary and decodeBinary carry bytes as text over
 * _encodeTable, and the hex string functions convert text to bytes with ENCODING or the platform
 * default around them. The HTML-free pair escapes characters behind a special character using a
 * substitution table.
 */
using System;
using com.ms.vjsharp;
using com.ms.vjsharp.lang;

using com.quavanex.catjsystem.catjsyenv;
using System.Collections;

namespace com.quavanex.catjsystem {
// $PackageUnique
// $CATPackageVersion = $5.11.0

/// <summary>
/// The <code>CATUtilities</code> class contains a set of static functions 
/// that can be used in any Jsystem program.
/// <P>
/// The CATUtilities class ensures particularly :
/// <UL>
/// <LI> Managing the search for files</LI>
/// <LI> Copying a file</LI>
/// <LI> Encoding/decoding into ASCII7</LI>
/// <LI> Ordering Vector</LI>
/// </UL>
/// </summary>
public partial class CATUtilities {
  /// <summary>
  /// Set by setInServer and read by isInServer; one value for the whole process.
  /// </summary>
  private static bool bInServer;
  /// <summary>
  /// Collections.sort(List) as found by init, or null when it is not available, in which case sort
  /// uses CATSortServices.
  /// </summary>
  private static java.lang.reflect.Method _sort;
  /// <summary>
  /// Becomes true as soon as init starts, so the reflective lookup runs at most once even when it
  /// fails.
  /// </summary>
  private static bool _init;
  /// <summary>
  /// The code shown reads only the first sixteen entries: encodeBinary writes entry n for a
  /// four-bit value n, and decodeDigit maps a character back to its index.
  /// </summary>
  private static readonly char[] _encodeTable = { 'G', 'g', '0', 'L', 'l', '1', 'H', 'h',
    '2', 'U', 'u', '3', 'f', 'F', '4', 'C', 'c', '5', 'K', 'k', '6',
    'I', 'i', '7', 'Q', 'q', '8', 'E', 'e', '9', 'N', 'n', '+', 'W',
    'w', '/', 'O', 'o', '!', 'A', 'a', '\u0000', 'J', 'j', '(', 'M',
    'm', ')', 'B', 'b', '{', 'S', 's', '}', 'T', 't', '<', 'Z', 'z',
    '>', 'X', 'x', ':', 'Y', 'y', ';', 'V', 'v', '&', 'R', 'r', '*',
    'D', 'd', '=', 'P', 'p', '|' };

  private static int[] _decodeTable = { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1,
    -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1,
    -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, 43,
    -1, -1, -1, 47, 0, 20, 40, 60, 1, 21, 41, 61, 2, 22, 42, 62, 3,
    23, 52, 5, 6, 26, 46, 7, 27, 47, 8, 28, 48, 9, 29, 49, 10, 30,
    50, 11, 31, 51, 12, 32, 32, 14, 34, 34, 15, 35, 35, 16, 36, 36,
    17, 37, 37, 18, 38, 38, 19, 39, 39, -1, 55, -1, 33, -1, 13, -1,
    53, 53, 38, 24, 44, 44, -1, 25, 45, 45, -1, 57, 57, -1, 58, 58,
    -1, 56, 56, -1, 38, 38, -1, 54, 54, 33 };

  /// <summary>
  /// Escape character of the HTML-free encoding; a literal '@' in the input is written doubled.
  /// </summary>
  private static char _htmlFreeSpecialChar = '@';
  private static char[][] _htmlFreeEncoderTab = { new char[] { '>', 'Q' }, new char[] { '<', 'R' },
    new char[] { '\'', 'S' }, new char[] { '\"', 'T' }, new char[] { '(', 'U' }, new char[] { ')', 'V' }, new char[] { '|', 'W' },
    new char[] { ':', 'X' }, new char[] { ';', 'Y' } };

  /// <summary>
  /// Charset name for the hex string conversions; when null both directions use the platform
  /// default charset.
  /// </summary>
  private static string ENCODING;

  /// <summary>
  /// Returns the first existing file named iName in the directories of iConcatenation, tried in
  /// order, as a canonical path; null when no directory has it, or as soon as one canonical path
  /// cannot be computed, which ends the search.
  /// </summary>
  public static java.io.File searchFile(string iConcatenation, string iName)
  {
    string lStr;
    java.util.StringTokenizer lTokenizer = new java.util.StringTokenizer(
      iConcatenation, java.io.File.pathSeparator);
    for (; lTokenizer.hasMoreTokens(); ) {
      lStr = (string)lTokenizer.nextToken();
      java.io.File lFile = new java.io.File( lStr, iName);
      try {
        // Canonicalizing resolves relative parts such as "..", so the returned File is absolute.
        lFile = new java.io.File(lFile.getCanonicalPath());
      } catch (java.io.IOException e) {
        return null;
      }
      if (lFile.exists()) 
        return lFile;
    }
    return null;
  }

  /// <summary>
  /// Collects the files ending in iExtension from subdirectory iSubDirectory of each directory in
  /// the path list; a name already found in an earlier directory is skipped, so earlier directories
  /// hide later ones.
  /// </summary>
  public static java.io.File[] searchFiles(string iConcatenation, string iSubDirectory,
      string iExtension)
  {
    string lStr;
    java.util.Hashtable lHash = new java.util.Hashtable();
    java.util.StringTokenizer lTokenizer = new java.util.StringTokenizer(
      iConcatenation, java.io.File.pathSeparator);
    while(lTokenizer.hasMoreTokens())
    {
      lStr = lTokenizer.nextToken();
      java.io.File lFile = new java.io.File( lStr, iSubDirectory);
      if (lFile.isDirectory()) 
      {
        string[] lDirectoryContent = lFile.list();
        for (int i = 0; i < lDirectoryContent.Length; i++)
          if (StringImpl.endsWith(lDirectoryContent[i], iExtension) && 
              !lHash.containsKey(lDirectoryContent[i]))
          {
            java.io.File lFile2 = new java.io.File(lFile, lDirectoryContent[i]);
            lHash.put(lDirectoryContent[i],lFile2);
          }
      }
    }
    // The array follows the Hashtable's enumeration order, not the path order and not a sorted
    // order.
    int j = 0;
    int lStringSize = lHash.size();
    java.io.File[] lFilesArray = new java.io.File[lStringSize];
    java.util.Enumeration enumerator = lHash.elements();
    for(; enumerator.hasMoreElements(); j++)
      lFilesArray[j] = (java.io.File)enumerator.nextElement();

    return lFilesArray;
  }

  /// <summary>
  /// Like searchFiles but returns the names with the extension cut off, without duplicates and
  /// sorted; for example "b.xml" in one directory and "a.xml" and "b.xml" in another, with ".xml",
  /// give { "a", "b" }.
  /// </summary>
  public static string[] searchFileNames(string iConcatenation, string iSubDirectory,
      string iExtension)
  {
    string lStr;
    java.util.Vector lVector = new java.util.Vector();
    java.util.StringTokenizer lTokenizer = new java.util.StringTokenizer(
      iConcatenation, java.io.File.pathSeparator);
    while(lTokenizer.hasMoreTokens())
    {
      lStr = lTokenizer.nextToken();
      java.io.File lFile = new java.io.File( lStr, iSubDirectory);
      if (lFile.isDirectory()) 
      {
        string[] lDirectoryContent = lFile.list();
        for (int i = 0; i < lDirectoryContent.Length; i++)
          if (StringImpl.endsWith(lDirectoryContent[i], iExtension))
          {
            // endsWith guarantees iExtension is the suffix, so "a.xml" minus ".xml" leaves "a".
            string lFileName = StringImpl.substring(lDirectoryContent[i],
                0,StringImpl.length(lDirectoryContent[i])-
                StringImpl.length(iExtension));
            if (!lVector.contains(lFileName))
              lVector.addElement(lFileName);
          }

      }
    }
    CATUtilities.sort(lVector);
    int lNbElts = lVector.size();
    string[] lResult = new string[lNbElts];

    lVector.copyInto(lResult);

    return(lResult);
  }

  /// <summary>
  /// Returns CATDictionaryPath from the environment; when it is unset, derives it from
  /// CATInstallPath and stores it back with setValue, so later calls read it directly. Null when
  /// neither value is set.
  /// </summary>
  public static string getCATDictionaryPath(CATEnvironment iEnv)
  {
    string lDictPath = null;

    lDictPath = iEnv.getValue("CATDictionaryPath", (string) null);
    if (lDictPath == null) 
    {
      string lInstallPath = iEnv.getValue("CATInstallPath", (string) null);
      if (lInstallPath != null) 
      {
        string lSeparator = java.io.File.pathSeparator;
        string lDirectorySeparator = java.io.File.separator;
        java.lang.StringBuffer lBuffer = new java.lang.StringBuffer();
        java.util.StringTokenizer lStkn = new java.util.StringTokenizer(lInstallPath,lSeparator);
        while( lStkn.hasMoreTokens()) 
        {
          string lTkn = (string) lStkn.nextToken();
          if ((lTkn != null) && (StringImpl.length(lTkn) > 0))
          {
            // Separators go only between entries: install path "/a:/b" on a system using ':' and
            // '/' gives "/a/code/dictionary:/b/code/dictionary".
            if (lBuffer.length() != 0)
              lBuffer.append(lSeparator);
            lBuffer.append(lTkn);
            lBuffer.append(lDirectorySeparator);
            lBuffer.append("code");
            lBuffer.append(lDirectorySeparator);
            lBuffer.append("dictionary");
          }
        }
        // An install path made only of separators gives, and stores, an empty string.
        lDictPath = lBuffer.ToString();
        iEnv.setValue("CATDictionaryPath", lDictPath);
      }
    }

    return lDictPath;
  }

  /// <summary>
  /// Copies iSource over iDest unless iDest already exists with the same length and modification
  /// time; only size and timestamp are compared, never the content. I/O errors reach the caller.
  /// </summary>
  public static void copyFile(java.io.File iSource, java.io.File iDest)
    //throws java.io.IOException
  {
    if (iDest.exists() && iSource.length() == iDest.length() && 
      iSource.lastModified() == iDest.lastModified())
      return;

    java.io.InputStream lIn = new java.io.FileInputStream(iSource);
    java.io.OutputStream lOut = new java.io.FileOutputStream(iDest);
    sbyte[] lBuffer;
    int i;
    int lBUFFER_SIZE = 4096;
    lBuffer = new sbyte[lBUFFER_SIZE];
    // read returns -1 at the end of the file, ending the loop; each chunk is written with its
    // actual length i, so a last partial buffer is not padded.
    while( (i = lIn.read(lBuffer, 0, lBUFFER_SIZE)) > 0)
      lOut.write(lBuffer, 0, i);
    lOut.flush();
    lOut.close();
    lIn.close();
  }

  /// <summary>
  /// Sorts the Vector in place. With Collections.sort the elements are ordered by their natural
  /// ordering, and a failing reflective call is printed and not rethrown.
  /// </summary>
  public static void sort(java.util.Vector ioVector) {
    if (!_init)
      init();
    
    if (_sort != null) {
      try {
        _sort.invoke(null, new Object[] { ioVector });
      }catch (System.Exception e) {
          java.lang.Throwable jnetex = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(e);
           jnetex.printStackTrace();
         }
    } else {
      // Fallback: copy the elements out, sort the array with the string comparator of
      // CATSortServices, then refill the emptied vector in the sorted order.
      int lSize = ioVector.size();
      Object[] lObjects = new Object[lSize];

      ioVector.copyInto(lObjects);
      CATSortServices.sort(lObjects, CATSortServices.getStringComparator(true), true);
      ioVector.removeAllElements();
      for (int i = 0; i < lObjects.Length; i++)
        ioVector.addElement(lObjects[i]);
    }
  }
  
  /// <summary>
  /// A Vector whose superclass is AbstractList means the collections framework is present, so
  /// Collections.sort(List) can be looked up; any other answer or any failure leaves _sort null and
  /// sort uses its fallback.
  /// </summary>
  static private void init() {
    _init = true;
    try {
      String lVectorClassName = java.lang.Class.FromType(typeof(java.util.Vector)).getSuperclass().getName();
      if (lVectorClassName.Equals("java.util.AbstractList")) {
        java.lang.Class     lCollectionClass;
        lCollectionClass = java.lang.Class.forName("java.util.Collections");
        java.lang.Class[]   lArgs = new java.lang.Class[1]; 
        lArgs[0] = java.lang.Class.forName("java.util.List"); 
        _sort = lCollectionClass.getMethod("sort", lArgs);
      }
      else 
        _sort=null;
    }catch (java.lang.ClassNotFoundException e) {
      _sort=null;
     }
    catch (System.Exception e) {
      java.lang.Throwable jnetex = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(e);
      _sort=null;
       jnetex.printStackTrace();
     }
  }

  /// <summary>
  /// Encodes bytes in ASCII7, two characters per byte: the high then the low four bits, each
  /// written as one of the first sixteen characters of _encodeTable; for example the bytes
  /// { 0x1F, 0x00 } give "gCGG". A null array gives null.
  /// </summary>
  public static string encodeBinary(sbyte[] iBytes)
  {
    if (iBytes == null)
      return null;
    java.lang.StringBuffer lBuffer = new java.lang.StringBuffer(iBytes.Length * 2);
    for (int i = 0; i < iBytes.Length; i++)
    {
      // Masking turns the signed byte into 0..255, e.g. -1 becomes 255, so the shift gives 15
      // rather than a negative index.
      int lByte = iBytes[i] & 0xFF;
      lBuffer.append(_encodeTable[lByte >> 4]);
      lBuffer.append(_encodeTable[lByte & 0x0F]);
    }
    return lBuffer.ToString();
  }

  /// <summary>
  /// Decodes a string made by encodeBinary back into its bytes. Each character is read back by its
  /// place among the first sixteen characters of _encodeTable; an odd length or any other
  /// character throws IllegalArgumentException. A null string gives null.
  /// </summary>
  public static sbyte[] decodeBinary(string iString)
  {
    if (iString == null)
      return null;
    int lLength = StringImpl.length(iString);
    if (lLength % 2 != 0)
      throw new java.lang.IllegalArgumentException("Odd length for an encoded binary: " + lLength);
    sbyte[] lBytes = new sbyte[lLength / 2];
    for (int i = 0; i < lBytes.Length; i++)
    {
      int lHigh = decodeDigit(StringImpl.charAt(iString, 2 * i), 2 * i);
      int lLow = decodeDigit(StringImpl.charAt(iString, 2 * i + 1), 2 * i + 1);
      // For example high 15 and low 15 give 255, which the cast stores as -1, the byte
      // encodeBinary started from.
      lBytes[i] = (sbyte) ((lHigh << 4) | lLow);
    }
    return lBytes;
  }

  /// <summary>
  /// Returns the index of iChar among the first sixteen entries of _encodeTable, which is its
  /// four-bit value; iPos serves only the error message.
  /// </summary>
  private static int decodeDigit(char iChar, int iPos)
  {
    for (int i = 0; i < 16; i++)
      if (_encodeTable[i] == iChar)
        return i;
    throw new java.lang.IllegalArgumentException("Invalid character '" + iChar + "' at " + iPos + " in an encoded binary");
  }

  /// <summary>
  /// Encodes the string in ASCII7
  /// </summary>
  /// <param name="iString">the string</param>
  /// <returns>the encoded string</returns>
  /// <exception cref="UnsupportedEncodingException">pb during decoding</exception>
  [Obsolete]
  public static string encode(string iString)
  {
      // Forwards to encodeToHexString with the same result.
      return encodeToHexString(iString);
  }

  /// <summary>
  /// Decodes an ASCII7 string, generated by the function encode
  /// </summary>
  /// <param name="iString">the ASCII7 string</param>
  /// <returns>the original string</returns>
  /// <exception cref="UnsupportedEncodingException">pb during the decoding</exception>
  [Obsolete]
  public static string decode(string iString)
  {
      // Forwards to decodeFromHexString with the same result.
      return decodeFromHexString(iString);
  }

  /// <summary>
  /// Encodes the string in ASCII7
  /// </summary>
  /// <param name="iString">string to encode</param>
  /// <returns>the encoded string</returns>
  /// <exception cref="UnsupportedEncodingException">pb during the encoding</exception>
  public static string encodeToHexString(string iString)
  {
    // Any exception from the charset conversion is printed and null returned instead of thrown.
    try
    {
        sbyte[] lBytes;
        if (ENCODING != null)
            lBytes = StringImpl.getBytes(iString, ENCODING);
        else
            lBytes = StringImpl.getBytes(iString);

        return encodeBinary(lBytes);
    }catch (System.Exception e) {
      java.lang.Throwable jnetex = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(e);
       jnetex.printStackTrace();
      return null;
     }
  }

  /// <summary>
  /// Decodes an ASCII7 string, generatedby the function encode
  /// </summary>
  /// <param name="iString">the ASCII7 string</param>
  /// <returns>the origianl string</returns>
  /// <exception cref="UnsupportedEncodingException">pb during decoding</exception>
  public static string decodeFromHexString(string iString)
  {
    if (iString == null)
      return null;

    try
    {
        // Odd length or an unknown character makes decodeBinary throw IllegalArgumentException,
        // which the catch below turns into null.
        sbyte[] lBytes = decodeBinary(iString);
        if (ENCODING == null)
            return StringImpl.createString(lBytes);
        else
            return StringImpl.createString(lBytes, ENCODING);

    }catch (System.Exception e) {
      java.lang.Throwable jnetex = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(e);
       jnetex.printStackTrace();
      return null;
     }
  }

  /// <summary>
  /// For example "a&gt;b@" gives "a@Qb@@".
  /// </summary>
  public static string encodeToHTMLFreeString(string iString)
  {
      return encode(_htmlFreeSpecialChar, _htmlFreeEncoderTab, iString);
  }

  /// <summary>
  /// Reverses encodeToHTMLFreeString: "a@Qb@@" gives back "a&gt;b@".
  /// </summary>
  public static string decodeFromHTMLFreeString(string iEncodedString)
  {
      return decode(_htmlFreeSpecialChar, _htmlFreeEncoderTab, iEncodedString);
  }


  /// <summary>
  /// Encode the given String into a sequence of character that can be treated
  /// by javascript as a string.
  /// the algoritm replaces:
  /// "\n" by "\\n"
  /// "\r" by "\\r"
  /// "\t" by "\\t"
  /// "\" by "\\\\"
  /// '"' by '\"'
  /// "'" by "\\'"
  /// "&" by "&amp;"
  /// </summary>
  /// <param name="iString">the input String</param>
  /// <returns>the encoded String</returns>
  public static string encodeToJsString(string iString)
  {
    if (iString == null)
      return null;
    // The capacity is only a starting size; escapes make the buffer grow.
    java.lang.StringBuffer lBufferedOut = new java.lang.StringBuffer(StringImpl.length(iString));
    for(int i=0; i<StringImpl.length(iString); i++)
    {
      switch (StringImpl.charAt(iString,i))
      {
                    case '\n':
                             lBufferedOut.append("\\n");
                             break;
                    case '\r':
                             lBufferedOut.append("\\r");
                             break;
                    case '\t':
                             lBufferedOut.append("\\t");
                             break;
                    case '\\':
                             lBufferedOut.append("\\\\");
                             break;
                    case '"':
                             lBufferedOut.append("\\\"");
                             break;
                    case '\'':
                             lBufferedOut.append("\\\'");
                             break;                             
                    // The ampersand becomes an HTML entity rather than a backslash escape.
                    case '&':
                             lBufferedOut.append("&amp;");
                             break;                             
                    default:
                             lBufferedOut.append(StringImpl.charAt(iString,i));
                             break;
      }
    }
    return lBufferedOut.ToString();
  }

  /// <summary>
  /// Doubles each iSpecialChar and replaces each character found in the first column of iEncoderTab
  /// by iSpecialChar and that row's second column, first matching row winning; other characters are
  /// copied. Null gives null.
  /// </summary>
  public static string encode(char iSpecialChar, char[][] iEncoderTab, string iStr)
  {
    if (iStr == null)
      return null;
    int max = StringImpl.length(iStr);
    char[] lBuffer = new char[max];
    StringImpl.getChars(iStr, 0, max, lBuffer, 0);
    java.lang.StringBuffer lStringBuffer = new java.lang.StringBuffer(lBuffer.Length);
    for (int pos = 0; pos < lBuffer.Length; pos++)
    {
      // Doubling lets decode tell a literal special character from the start of an escape.
      if (lBuffer[pos] == iSpecialChar)
      {
        lStringBuffer.append(iSpecialChar);
        lStringBuffer.append(iSpecialChar);
      }
      else
      {
        bool lDone = false;
        for (int i = 0; i < iEncoderTab.Length; i++)
        {
          if (lBuffer[pos] == iEncoderTab[i][0])
          {
            lStringBuffer.append(iSpecialChar);
            lStringBuffer.append(iEncoderTab[i][1]);
            lDone = true;
            break;
          }
        }
        if (!lDone)
          lStringBuffer.append(lBuffer[pos]);
      }
    }

    return lStringBuffer.ToString();
  }

  /// <summary>
  /// Reverses encode: special followed by special gives one special, special followed by a
  /// second-column letter gives that row's first-column character. Null gives null.
  /// </summary>
  public static string decode(char iSpecialChar, char[][] iEncoderTab, string iStr)
  {
    if (iStr == null)
      return null;
    int max = StringImpl.length(iStr);
    char[] lBuffer = new char[max];
    StringImpl.getChars(iStr, 0, max, lBuffer, 0);
    java.lang.StringBuffer lStringBuffer = new java.lang.StringBuffer(lBuffer.Length);
    for (int pos = 0; pos < lBuffer.Length; pos++)
    {
      // A special character as the last input character has nothing to escape and is copied as is.
      if (lBuffer[pos] == iSpecialChar && pos + 1 < lBuffer.Length)
      {
        // Step onto the escaped character so the loop's own increment moves past it.
        pos++;
        if (lBuffer[pos] == iSpecialChar)
        {
          lStringBuffer.append(iSpecialChar);
        }
        else
        {
          bool lDone = false;
          for (int i = 0; i < iEncoderTab.Length; i++)
          {
            if (lBuffer[pos] == iEncoderTab[i][1])
            {
              lStringBuffer.append(iEncoderTab[i][0]);
              lDone = true;
              break;
            }
          }
          // An unknown letter after the special character is kept and the special character
          // dropped, so "@z" decodes to "z".
          if (!lDone)
            lStringBuffer.append(lBuffer[pos]);
        }
      }
      else
      {
        lStringBuffer.append(lBuffer[pos]);
      }
    }

    return lStringBuffer.ToString();
  }

  /// <summary>
  /// Answers true if the code is in a server excess, else else it answers false
  /// </summary>
  public static bool isInServer() 
  {
    // True when setInServer(true) was called, or when the current thread's name starts with the
    // prefix, so the answer can differ between threads.
    if (bInServer || StringImpl.startsWith(java.lang.Thread.currentThread().getName(),
        "LocalServletManagerWorkingThread"))
      return true;
    return false;
  }

  /// <summary>
  /// Process-wide flag; setting false does not override the thread-name test in isInServer.
  /// </summary>
  public static void setInServer(bool b) 
  {
    bInServer = b;
  }


}
}
