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
  private String                            _component;

  /// <include-doc type='class' name='com.quavanex.catjsystem.CATTrace' method='getTrace'/>
  public static CATTrace getTrace(String iName) {
    // The monitor manager creates the monitor the first time a name is asked for.
    CATIMonitor lMonitor = CATMonitorManager.get(iName);
    return new CATTrace(lMonitor, iName);
  }

  /// <summary>
  /// A trace of component iComponent written to the monitor iName: it is switched with iName and
  /// its lines start with "[iComponent] ".
  /// </summary>
  public static CATTrace getTrace(String iName, String iComponent) {
    CATTrace lTrace = getTrace(iName);
    lTrace._component = iComponent;
    return lTrace;
  }

  /// <summary>
  /// The trace of one of the system's parts, named by a SystemDefinition constant.
  /// </summary>
  public static CATTrace getInstance(String iSystem) {
    return getTrace(iSystem);
  }

  /// <summary>
  /// The general trace of CATJSystem.
  /// </summary>
  public static CATTrace Instance {
    get { return getInstance(SystemDefinition.CATJSystem); }
  }

  public CATTrace(String iName) : this(CATMonitorManager.get(iName), iName) {
  }

  private CATTrace(CATIMonitor iMonitor, String iName) {
    _monitor = iMonitor;
    _name    = iName;
  }

  /// <include-doc type='class' name='com.quavanex.catjsystem.CATTrace' method='println'/>
  public void println(String iTrace) {
    if (_component != null)
      iTrace = "[" + _component + "] " + iTrace;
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
      CATSetting.CATAttribute[] lNames;
      CATSetting  lSetting = new CATSetting(iEnv, false);
      lNames = lSetting.getAttributes("CATTrace");
      for (int i=0; i<lNames.Length; i++)
      {
        String n = lNames[i]._name;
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
