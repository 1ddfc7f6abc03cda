using System;
using com.ms.vjsharp.cor;
namespace com.quavanex.catjsystem.catjsyeventlog
{
	using CATIMonitor = com.quavanex.catjsystem.catjsymonitor.CATIMonitor;
	
	public class CATEventManagerImpl:CATServer
	{
		private static CATIMonitor _trace = com.quavanex.catjsystem.catjsymonitor.CATMonitorManager.get("com.quavanex.catjsystem.catjsyeventlog.CATEventManagerImpl");
		/// <summary>
		/// Name of the persistency instance of an event log kept apart from the "JSystem" store.
		/// </summary>
		private const System.String EVENTLOG_PERSISTENCY = "CATJsyEventLog";
		private bool _active; // The global monitoring activation. 
		private bool _defaultThematicsActivity; // Tells if we monitor the thematics by default if they are not specified.
		private int _defaultThematicsFilter; // Tells for which event type by default a thematics is monitored.
		private bool _valid; // Is the manager valid ?
		private System.String _connectionName;
		private CATSetting _setting;
		private System.String[] _dbConnection;
		private java.util.Hashtable _thematics; // The list of monitored thematics
		
		public CATEventManagerImpl()
		{
			_trace.traceText("Initilializing CATEventManagerImpl...");
			_active = false;
			_valid = false;
			_thematics = new java.util.Hashtable();
		}
		
		/// <summary>
		/// Reads the event log settings of the environment (repository "EventLog"): Active,
		/// DefaultThematicsActivity, DefaultThematicsFilter (event types, every type when not set)
		/// and Persistency, the store of the events given as the Persistency0..n parameters are but
		/// joined by ';' (none: the "JSystem" store). The manager is valid once that store answers.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public override void  init(com.quavanex.catjsystem.catjsyenv.CATEnvironment iEnv)
		{
			_trace.traceText("init");
			_setting = new CATSetting(iEnv, false);
			System.String repo = getSettingRepository();
			_active = _setting.getBoolean(repo, "Active", false);
			_defaultThematicsActivity = _setting.getBoolean(repo, "DefaultThematicsActivity", false);
			_defaultThematicsFilter = _setting.getInt(repo, "DefaultThematicsFilter", CATIEventThematics.Constants.ERROR_TYPE | CATIEventThematics.Constants.INFORMATION_TYPE | CATIEventThematics.Constants.WARNING_TYPE | CATEventThematics.LASTING_TYPE);
			java.util.StringTokenizer tokens = new java.util.StringTokenizer(_setting.getString(repo, "Persistency", ""), ";");
			if (tokens.hasMoreTokens())
			{
				_dbConnection = new System.String[tokens.countTokens()];
				for (int i = 0; i < _dbConnection.Length; i++)
					_dbConnection[i] = tokens.nextToken();
				_connectionName = EVENTLOG_PERSISTENCY;
				com.quavanex.catjsystem.catjsypersistency.CATPersistencyManager.createInstance(_connectionName, _dbConnection);
			}
			else
			{
				_dbConnection = null;
				_connectionName = com.quavanex.catjsystem.catjsyenv.CATEnvironment.PERSISTENCY;
			}
			try
			{
				com.quavanex.catjsystem.catjsypersistency.CATPersistencyManager.checkConnection(_connectionName);
				_valid = true;
			}
			catch (System.Exception e)
			{
				_trace.traceText(new java.lang.StringBuffer().append("Event log store ").append(_connectionName).append(" not available: ").append(com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(e).ToString()).ToString());
				_valid = false;
			}
			_trace.traceText(new java.lang.StringBuffer().append("init: active=").append(_active).append(" valid=").append(_valid).append(" connection=").append(_connectionName).ToString());
		}
		
		public override void  destroy()
		{
			_trace.traceText("destroy");
			_setting = null;
			_dbConnection = null;
			_valid = false;
		}
		
		public virtual System.String[] getConnectionDriver()
		{
			return _dbConnection;
		}
		
		public virtual System.String getConnectionName()
		{
			return _connectionName;
		}
		
		public virtual void  setActive(bool iFlag)
		{
			_active = iFlag;
		}
		
		public virtual bool isActive()
		{
			return _active;
		}
		
		public virtual bool getDefaultThematicsGlobalActivity()
		{
			return _defaultThematicsActivity;
		}
		
		public virtual void  setDefaultThematicsGlobalActivity(bool iActivity)
		{
			_defaultThematicsActivity = iActivity;
		}
		
		public virtual void  setDefaultThematicsActivity(int iType, bool iActivity)
		{
			// Setting a type that is already on, or clearing one already off, returns early.
			if (iActivity == getDefaultThematicsActivity(iType))
			    return ;
			if (iActivity)
			    _defaultThematicsFilter |= iType;
			else
			    _defaultThematicsFilter &= ~iType;
		}
		
		public virtual bool getDefaultThematicsActivity(int iType)
		{
            bool result;
            // A mask matches if any of its bits is in the filter, so a multi-bit mask counts as
            // active when only one of its types is enabled.
            if ((iType & _defaultThematicsFilter) == 0)
			result=false;
        else
			result=true;
            return result;
		}
		
		public virtual bool isValid()
		{
			return _valid;
		}
		
		public virtual CATIEventThematics getThematics(System.String iName)
		{
			// Thematics are created on first lookup and cached by name, so two lookups of one name
			// share the same object and its flags.
			CATEventThematics t = (CATEventThematics) _thematics.get(iName);
			if (t == null)
			{
				// The new thematics gets the current _setting; after destroy() that is null.
				t = new CATEventThematics(this, iName, _setting);
				_thematics.put(iName, t);
			}
			return t;
		}
		
		public virtual java.util.Enumeration getThematics()
		{
			return _thematics.elements();
		}
		
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual int getDefaultThematicsFilter()
		{
			return _defaultThematicsFilter;
		}
		
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual System.String getSettingRepository()
		{
			return "EventLog";
		}
		
		/// <summary>
		/// Formats an array as "{a, b, c}"; an empty array gives "{}".
		/// </summary>
		private static System.String toString(object[] tab)
		{
			java.lang.StringBuffer buf = new java.lang.StringBuffer("{");
			for (int i = 0; i < tab.Length; i++)
			{
				if (i > 0)
					buf.append(", ");
				buf.append(new java.lang.StringBuffer().append("").append(tab[i]).ToString());
			}
			
			buf.append("}");
			return buf.ToString();
		}
	}
}
