/*
 * Holds per-session attributes, an optional LocalUser and an activity timestamp. A static table
 * maps session ids to live sessions. A session is findable by id only after putSession has
 * registered it. LocalSocketRequest.getSession does this for new sessions, and the LocalSessionID
 * cookie names the id to look up.
 */
using vjcommon = com.ms.vjsharp.lang;
namespace com.quavanex.catjsystem.catjsyhttp.localserver
{
    using System;
    
    
	
	public class LocalSocketSession
	{
		public override string ToString()
		{
			return vjcommon.ObjectImpl.jloToString(this);
		}
		public virtual System.Object MemberwiseClone()
		{
			vjcommon.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		private string Id;
		/// <summary>
		/// -1 while the session is active. deactivate stores the current time in milliseconds, and
		/// activate sets it back to -1.
		/// </summary>
		private long _lastActive;
		private LocalUser _localUser;
		private java.util.Hashtable properties;
		/// <summary>
		/// Shared by every session in the process, keyed by getId().
		/// </summary>
		private static java.util.Hashtable sessions = new java.util.Hashtable();
		public LocalSocketSession()
		{
			this._lastActive = - (1);
			this.properties = new java.util.Hashtable();
			// The generated id is "LocalSession" followed by the identity hash code. The session
			// is not registered until putSession is called.
			this.Id = "LocalSession" + java.lang.System.identityHashCode(this);
		}
		public LocalSocketSession(string id)
		{
			this._lastActive = - (1);
			this.properties = new java.util.Hashtable();
			// Uses the id as given. The session is not registered in the table.
			Id = id;
		}
		public virtual string getId()
		{
			return Id;
		}
		public virtual System.Object getAttribute(string iName)
		{
			return this.properties.get(iName);
		}
		public virtual void  setAttribute(string iName, System.Object iValue)
		{
			this.properties.put(iName, iValue);
		}
		public virtual void  removeAttribute(string iName)
		{
			this.properties.remove(iName);
		}
		public static LocalSocketSession getSession(string Id)
		{
			return (LocalSocketSession) sessions.get(Id);
		}
		public static void  putSession(LocalSocketSession iSession)
		{
			// A session with an id already in the table replaces the earlier one.
			sessions.put(iSession.getId(), iSession);
		}
		public static void  removeSession(LocalSocketSession iSession)
		{
			sessions.remove(iSession.getId());
		}
		
		/// <summary>
		/// Returns the live table itself, so changes made through it affect lookups.
		/// </summary>
		public static java.util.Hashtable getAllSessions()
		{
			return sessions;
		}
		
		public virtual void  activate()
		{
			_lastActive = - (1);
		}
		
		public virtual void  deactivate()
		{
			_lastActive = java.lang.System.currentTimeMillis();
		}

		public virtual long getLastActive()
		{
			return _lastActive;
		}
		
		public virtual void  setLocalUser(LocalUser localUser)
		{
            this._localUser = localUser;
		}
		
		public virtual LocalUser getLocalUser()
		{
            return this._localUser;
		}
	}
}
