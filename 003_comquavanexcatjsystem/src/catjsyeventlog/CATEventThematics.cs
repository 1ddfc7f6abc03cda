/*
 * Decides, for one named thematics, whether an event is recorded. Each instance holds an on/off
 * flag and a bit mask of event types, both seeded from the manager's defaults and the
 * "<name>.Active" / "<name>.Filter" settings. CATEventManagerImpl.getThematics creates and caches
 * these instances. newEvent and startLastingEvent return a real CATEvent or CATLastingEvent only
 * when the manager exists and is active, this thematics is active and the type bit is set.
 * Otherwise they return an inner no-op object, so callers can call setMessage, addField, store or
 * stop without checking.
 */
using System;
using com.ms.vjsharp.cor;
namespace com.quavanex.catjsystem.catjsyeventlog
{
	using CATIMonitor = com.quavanex.catjsystem.catjsymonitor.CATIMonitor;
	
	[JavaInterfaces("1;com/quavanex/catjsystem/catjsyeventlog/CATIEventThematics;")]
	public class CATEventThematics : CATIEventThematics
	{
		private static CATIMonitor _trace = com.quavanex.catjsystem.catjsymonitor.CATMonitorManager.get("com.quavanex.catjsystem.catjsyeventlog.CATEventThematics");
		
		/// <summary>
		/// Bit used for timed events in a filter mask; CATLastingEvent always takes it as its type,
		/// and the manager's default filter ORs it with the error, information and warning types.
		/// </summary>
		public const short LASTING_TYPE = 8;
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public CATEventManagerImpl _eventMgr;
		private System.String _name;
		private bool _active;
		/// <summary>
		/// Bit mask of enabled event types; a type counts as enabled when any of its bits is set
		/// here.
		/// </summary>
		private int _filter;
		
		/// <summary>
		/// Activity and type filter come from the manager's setting repository ("&lt;name&gt;.Active",
		/// "&lt;name&gt;.Filter"), with the manager's defaults for a thematics not set there. Without a
		/// manager (no event log server) the thematics stays inactive.
		/// </summary>
		public CATEventThematics(CATEventManagerImpl iEventMgr, System.String iName, CATSetting iSetting)
		{
			_eventMgr = iEventMgr;
			_name = iName;
			_active = false;
			_filter = 0;
			// Without a manager the thematics stays inactive with an empty filter, and no settings
			// are read.
			if (iEventMgr != null)
			{
				_active = iEventMgr.getDefaultThematicsGlobalActivity();
				_filter = iEventMgr.getDefaultThematicsFilter();
				if (iSetting != null)
				{
					// Each lookup falls back to the value already held, so the per-name key
					// overrides the manager default only when it is set. For a thematics "Db" the
					// keys are "Db.Active" and "Db.Filter" in the manager's "EventLog" repository.
					_active = iSetting.getBoolean(iEventMgr.getSettingRepository(), new java.lang.StringBuffer().append(iName).append(".Active").ToString(), _active);
					_filter = iSetting.getInt(iEventMgr.getSettingRepository(), new java.lang.StringBuffer().append(iName).append(".Filter").ToString(), _filter);
				}
			}
		}
		
		public virtual System.String getName()
		{
			return _name;
		}
		
		public virtual void  setActive(bool iActive)
		{
			_active = iActive;
		}
		
		public virtual bool isActive()
		{
			return _active;
		}
		
		public virtual void  setActive(int iType, bool iActivity)
		{
			// As in the manager, return early when the type already reports the requested
			// state.
			if (iActivity == isActive(iType))
			    return ;
			// The early return compares against "any bit on", so a mask of several bits acts as a
			// group. With filter 8, setActive(12, true) finds isActive(12) true and leaves bit 4
			// off; setActive(12, false) clears bit 8.
			if (iActivity)
			    _filter |= iType;
			else
			    _filter &= ~iType;
		}
		
		public virtual bool isActive(int iType)
		{
            bool result;
            // Example: filter 10 (bits 8 and 2) gives isActive(8) true and isActive(4) false.
            if ((iType & _filter) == 0)
			result=false;
        else
			result=true;
            return result;
		}
		
		public virtual CATILastingEvent startLastingEvent(CATSession iSession)
		{
			_trace.traceText("startLastingEvent");
			// The null test comes first so the short-circuit never calls isActive on a missing
			// manager; all four conditions must hold for timing to start.
			if (_eventMgr == null || !_active || !_eventMgr.isActive() || !isActive(LASTING_TYPE))
			{
				// The trace reports the global flag, this thematics' flag and the type bit,
				// printing "NULL" for the global flag when there is no manager.
				_trace.traceText(new java.lang.StringBuffer().append(" inactive. Global: ").append(_eventMgr != null?new java.lang.StringBuffer().append("").append(_eventMgr.isActive()).ToString():"NULL").append(" Me: ").append(_active).append(" Type: ").append(isActive(LASTING_TYPE)).ToString());
				return new InactiveLastingEvent();
			}
			return new CATLastingEvent(this, iSession);
		}
		
		public virtual CATIEvent newEvent(short iType, CATSession iSession)
		{
			_trace.traceText("newEvent");
			// Same gate as startLastingEvent, with the caller's type tested against the filter
			// instead of the lasting bit.
			if (_eventMgr == null || !_active || !_eventMgr.isActive() || !isActive(iType))
			{
				_trace.traceText(new java.lang.StringBuffer().append(" inactive. Global: ").append(_eventMgr != null?new java.lang.StringBuffer().append("").append(_eventMgr.isActive()).ToString():"NULL").append(" Me: ").append(_active).append(" Type: ").append(isActive(iType)).ToString());
				return new InactiveEvent();
			}
			return new CATEvent(this, iType, iSession);
		}
		
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		public virtual System.Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		
		[com.ms.vjsharp.cor.JavaFlags(4227073)]
		public override System.String ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
		
		[JavaInterfaces("1;com/quavanex/catjsystem/catjsyeventlog/CATIEvent;")]
		[com.ms.vjsharp.cor.JavaFlags(42)]
		private class InactiveEvent : CATIEvent
		{
			public virtual void  setMessage(System.String iMessage)
			{
			}
			
			public virtual void  addField(System.String iName, System.String iValue)
			{
			}
			
			public virtual void  store()
			{
			}
			
			[com.ms.vjsharp.cor.JavaFlags(2)]
			public InactiveEvent()
			{
			}
			
			[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			[com.ms.vjsharp.cor.JavaFlags(4227077)]
			public virtual System.Object MemberwiseClone()
			{
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}
			
			[com.ms.vjsharp.cor.JavaFlags(4227073)]
			public override System.String ToString()
			{
				return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			}
		}
		
		[JavaInterfaces("1;com/quavanex/catjsystem/catjsyeventlog/CATILastingEvent;")]
		[com.ms.vjsharp.cor.JavaFlags(42)]
		private class InactiveLastingEvent : CATILastingEvent
		{
			public virtual void  setMessage(System.String iMessage)
			{
			}
			
			public virtual void  addField(System.String iName, System.String iValue)
			{
			}
			
			public virtual void  suspend()
			{
			}
			
			public virtual void  resume()
			{
			}
			
			public virtual void  stop()
			{
			}
			
			[com.ms.vjsharp.cor.JavaFlags(2)]
			public InactiveLastingEvent()
			{
			}
			
			[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
			[com.ms.vjsharp.cor.JavaFlags(4227077)]
			public virtual System.Object MemberwiseClone()
			{
				com.ms.vjsharp.lang.ObjectImpl.clone(this);
				return base.MemberwiseClone();
			}
			
			[com.ms.vjsharp.cor.JavaFlags(4227073)]
			public override System.String ToString()
			{
				return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
			}
		}
	}
}
