using System;
using com.ms.vjsharp;
using com.ms.vjsharp.lang;

using com.quavanex.catjsystem.catjsylm;
using com.quavanex.catjsystem.catjsymonitor;
using com.quavanex.catjsystem.catjsypersistency;
using com.quavanex.catjsystem.catjsyenv;

namespace com.quavanex.catjsystem {
// $PackageUnique
// $CATPackageVersion = $5.11.0

public sealed class GroupLicensing {

  const String LICENSE = "LICENSE";
  const String GROUP   = "GRP";

  static private readonly CATTable _licTable = new CATTable("LICENSE",
                                                            "com.quavanex.catjsystem.LicenseTable",
                                                            new String[] {"GRP", "LICENSE", "DATA"});

  private static CATIMonitor _trace = CATMonitorManager.get("com.quavanex.catjsystem.GroupLicensing");


  /// <summary>
  /// getConnection. Returns the connection if it exists, if not it creates one and stores it.
  /// </summary>
  private static CATConnection/*!com.quavanex.catjsystem.catjsypersistency.CATConnection!*/ getConnection() 
  //throws CATLMException 
  {
    /* get a connection to the repository */
    CATConnection lConnection = CATPersistencyManager.getConnection("JSystem");

    // Fails with CATLMException when the "JSystem" connection is unavailable; an existing one is
    // checked before it is returned.
    if (lConnection != null) 
    {
      /* check the connection is valid */
      lConnection.check();
    } 
    else 
    {
      throw new CATLMException(new java.lang.RuntimeException("Error in getConnection"));
    }

    return lConnection;
  }

  /// <summary>
  /// getLicenses. The licences granted to a group: the LICENSE column of the group's rows in the
  /// licence table of the "JSystem" repository.
  /// </summary>
  public static java.util.ArrayList getLicenses(String iGroupID)
  //throws CATLMException
  {
    CATConnection lConnection = getConnection();

    CATResultSet lResult = lConnection.select(_licTable,
                                              new String[] {GROUP},
                                              new Object[] {iGroupID},
                                              new String[] {LICENSE});
    if (lResult == null)
      throw new CATLMException(new java.lang.RuntimeException("Error reading the licenses of group " + iGroupID));

    java.util.ArrayList lLicenses = new java.util.ArrayList();
    while (lResult.next())
      lLicenses.add(lResult.getString(LICENSE));
    lResult.close();

    if (_trace.isTracing(0))
      _trace.traceText("GroupLicensing.getLicenses(" + iGroupID + ") -> " + lLicenses.size() + " license(s)");
    return lLicenses;
  }

}
}
