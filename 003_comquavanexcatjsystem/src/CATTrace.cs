using System;
using com.ms.vjsharp;
using com.ms.vjsharp.lang;

using com.quavanex.catjsystem.catjsyenv;
using com.quavanex.catjsystem.catjsymonitor;

namespace com.quavanex.catjsystem {
// $PackageUnique
// $CATPackageVersion = $5.11.0

public class CATTrace {
  private static CATEnvironment             _env;
  private CATIMonitor                       _monitor;
  private String                            _name;

  /// <include-doc type='class' name='com.quavanex.catjsystem.CATTrace' method='getTrace'/>
  public static CATTrace getTrace(String iName) {
    // Returns null when no monitor is registered under this name, so callers must check before
    // tracing.
    CATIMonitor lMonitor = CATMonitorManager.get(iName);
    if (lMonitor == null)
      return null;
    return new CATTrace(lMonitor, iName);
  }

  private CATTrace(CATIMonitor iMonitor, String iName) {
    _monitor = iMonitor;
    _name    = iName;
  }

  /// <include-doc type='class' name='com.quavanex.catjsystem.CATTrace' method='println'/>
  public void println(String iTrace) {
    _monitor.traceText(iTrace);
  }

  /// <include-doc type='class' name='com.quavanex.catjsystem.CATTrace' method='printStackTrace'/>
  public void printStackTrace(java.lang.Throwable e) {
    _monitor.traceException("Exception:", e);
  }

  /// <include-doc type='class' name='com.quavanex.catjsystem.CATTrace' method='activate'/>
  public virtual void activate(bool iFlag)
  {
    // The in-memory monitor state is switched first; persisting the setting below is best effort
    // and only happens once init has supplied an environment.
    CATMonitorManager.activateTrace(_name, iFlag);

    if (_env != null)
    {
      try
      {
        CATSetting lSetting = new CATSetting(_env, false);
        // Stores the flag under the "CATTrace" section keyed by trace name, which is what init
        // reads back on the next start.
        lSetting.setBoolean("CATTrace", _name, iFlag, 0);
        lSetting.saveRepo("CATTrace");
      }
      catch (System.Exception e)
      {
        java.lang.Throwable jnetex = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(e);
         jnetex.printStackTrace();
      }
    }
  }

  /// <include-doc type='class' name='com.quavanex.catjsystem.CATTrace' method='isActivated'/>
  public virtual bool isActivated()
  {
    return _monitor.isTracing(0);
  }

  /// <include-doc type='class' name='com.quavanex.catjsystem.CATTrace' method='getTraces'/>
  public static String[] getTraces() {
    return CATMonitorManager.getTraces();
  }

  /// <include-doc type='class' name='com.quavanex.catjsystem.CATTrace' method='init'/>
  public static void init(CATEnvironment iEnv) {
    // The environment is kept before activating anything so that each activate call below can also
    // persist its flag.
    _env = iEnv;
    try {
      String[]    lNames;
      CATSetting  lSetting = new CATSetting(iEnv, false);
      lNames = lSetting.getAttributes("CATTrace");
      for (int i=0; i<lNames.Length; i++)
      {
        String n = lNames[i];
        // getTrace returns null for a name with no monitor; that surfaces as an exception caught
        // below and stops the remaining names.
        CATTrace  t = com.quavanex.catjsystem.CATTrace.getTrace(n);
        // Names absent from the saved settings default to inactive.
        t.activate(lSetting.getBoolean("CATTrace", n, false));
      }
    }
    catch (System.Exception e) {
      java.lang.Throwable jnetex = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(e);
       jnetex.printStackTrace();
     }
  }

}
}
