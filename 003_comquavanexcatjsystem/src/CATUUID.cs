using System;
using com.ms.vjsharp;
using com.ms.vjsharp.lang;


namespace com.quavanex.catjsystem {
// $PackageUnique
// $CATPackageVersion = $5.11.0

/// <summary>
/// The <code>CATUUID</code> class is used for building unique string
/// identifier
/// <p>
/// String structure is 2 int unique and a long (time of creation)
/// </summary>
public sealed class CATUUID {
  private static CATTrace _trace;

  /// <summary>
  /// Generates an information string representing a talking totaly random
  /// network identifier 
  /// </summary>
  private static String generateNoNetworkID() {
    String idString =  java.lang.Thread.activeCount() + java.lang.System.getProperty("os.version") +
      java.lang.System.getProperty("user.name") + java.lang.System.getProperty("java.version");
    _trace.println(idString);
    return idString;
  }

  //-------------------------
  // Object Attribute data
  //-------------------------
  private int unique;
  private long time;
  //-------------------------
  // Class Attribute data
  //-------------------------
  private static String address;
  private static int hostUnique;
  private static Object mutex;
  private static long lastTime;

  /// <include-doc type='method' name='CATUUID' />
  public CATUUID() {
     // The lock serialises construction so that no two instances share the same millisecond time
     // value.
     lock (mutex) {
      bool good = false;
      while(!good) {
        time = java.lang.System.currentTimeMillis();
        // When less than DELAY has passed since the last identifier, the thread sleeps and reads
        // the clock again until the gap is reached.
        if (time < lastTime + DELAY) {
          try {
            java.lang.Thread.sleep(DELAY);
          } catch (java.lang.InterruptedException e) {
          }
        } else {
          // Recording the accepted time keeps later identifiers strictly DELAY or more apart,
          // which makes time distinct per process.
          lastTime =  time;
          good  =  true;
        }
      }
      unique = hostUnique;
    }
  }

  /// <include-doc type='method' name='toString' />
  public override String/*!java.lang.String!*/ ToString() {
    // Format is unique, then time, both in hexadecimal, then the address, separated by dashes; for
    // example unique 255 and time 4096 give "ff-1000-" followed by the address.
    return java.lang.Integer.toString(unique, 16) + "-" + java.lang.Long.toString(time, 16) + "-" + address;
  }

  private String prependZero(String/*!java.lang.String!*/ @string, int size) {
    int length = StringImpl.length(@string);
    if (length == size )
      return(@string);
    // Left-pads with zeros to size characters, so "1f" with size 4 gives "001f"; size minus length
    // must be between 0 and 8.
    return(StringImpl.substring("00000000", 0, size-length) + @string);
  }

  /// <include-doc type='method' name='equals' />
  public override bool Equals(Object/*!java.lang.Object!*/ obj) {
    if ((obj != null) && (obj is CATUUID)) {
      CATUUID id = (CATUUID)obj;
      if ((unique == id.unique) && (time == id.time) &&
          (address.Equals(address)))
        return (true);
    }
    return(false);
  }
private static char[] hexValue;
private static long DELAY;

  /// <summary>
  /// Class setup: the address is the host's network address, or the information string of
  /// generateNoNetworkID when the host has none; the host unique is drawn at random once per
  /// process, so two processes on one host differ; identifiers are at least one millisecond apart.
  /// </summary>
  static CATUUID() {
    _trace = new CATTrace("com.quavanex.catjsystem.CATUUID");
    mutex = new Object();
    lastTime = 0;
    DELAY = 1;
    try {
      address = java.net.InetAddress.getLocalHost().getHostAddress();
    } catch (java.net.UnknownHostException e) {
      address = generateNoNetworkID();
    }
    hostUnique = (int) (new java.util.Random().nextLong() & 0x7FFFFFFF);
  }
}
}
