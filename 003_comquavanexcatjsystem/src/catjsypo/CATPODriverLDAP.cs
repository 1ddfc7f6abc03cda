/*
 * Serves users and groups for one named instance, recognising user ids by the instance name
 * followed by a colon. Users are cached in _users with a creation time in seconds, and cleanup
 * either empties the cache or removes entries older than a given age. The nested User exposes
 * login, name, groups and multi-valued attributes; Group is an id with no parents. getUsers and
 * getGroups return null.
 */
#region

using System;
using System.Runtime.CompilerServices;
using java.util;
using com.ms.vjsharp.lang;
using InnerAttribute = com.ms.vjsharp.cor.InnerAttribute;
using JavaFlags = com.ms.vjsharp.cor.JavaFlags;
using JavaInterfaces = com.ms.vjsharp.cor.JavaInterfaces;
using CATEnvironment = com.quavanex.catjsystem.catjsyenv.CATEnvironment;
#endregion

namespace com.quavanex.catjsystem.catjsypo
{
	[JavaInterfaces("1;com/quavanex/catjsystem/catjsypo/CATIPODriver;")]
	public partial class CATPODriverLDAP : CATIPODriver
	{
		private static CATTrace _trace;
		private CATPO _po;
		private int _cacheTimeout; // timeout, in seconds, of the cache
		private Properties _rootEnv; // the environment root of the LDAP driver
		private String _baseName; // the base directory of the LDAP driver
		private String _prefix; // the the prefix associated to this instance
		private Hashtable _users; // users by identifier
		private String[] _attributes; // the attributes to load
		private String _userLoginAttr; // the login attribute
		private String _userNameAttr; // name attribute
		private String _groupNameAttr; // group name attribute
		private Hashtable _groups; // the groups
		private String _name;
		private CATEnvironment _env;

		public CATPODriverLDAP(CATPO iPO, String iName, CATEnvironment iEnv)
		{
			_po = iPO;
			_name = iName;
			// Instance corp gives the prefix corp:, set before init runs.
			_prefix = iName + ":";
			_env = iEnv;
			init();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual CATIUser getUserFromID(String iID)
		{
			// verify that we have the correct prefix
			if (!StringImpl.startsWith(iID, _prefix)) return null;
			// Ids of another instance return null; with prefix corp:, the id corp:jdoe is looked
			// up as login jdoe.
			return getUserFromLogin(StringImpl.substring(iID, StringImpl.length(_prefix)));
		}

		public virtual Enumeration getUsers()
		{
			return null;
		}

		public virtual Enumeration getGroups()
		{
			return null;
		}

		public virtual Enumeration getGroupsFromLogin(String iLogin)
		{
			Enumeration v = null;
			// Null when the login is unknown, otherwise the user's group enumeration.
			CATIUser res = getUserFromLogin(iLogin);
			if (res != null)
				v = res.getParents();
			return v;
		}

		public virtual String getName()
		{
			return _name;
		}

		/**
		* Cleanup the cache
		*/
		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void cleanup(int iTimeout)
		{
			// A timeout of 0 drops the whole cache by replacing the table.
			if (iTimeout == 0)
			{
				// clear the hashtable
				_users = new Hashtable();
				_trace.println("Cache cleared for instance " + _name);
			}
			else
			{
				// cleanup
				Vector del = null;
				// Current time in seconds, the unit of _timestamp and iTimeout.
				long ltimeout = (new java.util.Date()).getTime()/1000;
				Enumeration fenum = _users.elements();
				while (fenum.hasMoreElements())
				{
					CATPODriverLDAP.User u = (CATPODriverLDAP.User) fenum.nextElement();
					// An entry goes when its age is strictly greater than iTimeout: now 1000,
					// stamp 880 and timeout 100 give age 120, so it is removed; an age of exactly
					// 100 stays.
					if (ltimeout - u._timestamp > iTimeout)
					{
						if (del == null) del = new Vector();
						del.addElement(u);
					}
				}
				// Removal runs after the scan so the table isn't changed while enumerated; entries
				// are removed by getID, so the table must be keyed by user ID.
				if (del != null)
				{
					fenum = del.elements();
					while (fenum.hasMoreElements())
					{
						CATPODriverLDAP.User u = (CATPODriverLDAP.User) fenum.nextElement();
						_trace.println("Remove [" + u.getID() + "] from cache");
						_users.remove(u.getID());
					}
				}
			}
			_trace.println(_users.size() + " users in cache for instance " + _name);
		}
		[InnerAttribute, JavaFlags(34)]
		private class User : CATIUser
		{
			public String _id;
			public String _login;
			public String _name;
			public String _mail;
			public Vector _groups;
			public Hashtable _attributes;
			public long _timestamp; // timestamp for caching, in s
			private CATPODriverLDAP outer;
			public User(CATPODriverLDAP outer, String iID, String iLogin, String iName)
			{
				this.outer = outer;
				_groups = new Vector();
				_attributes = new Hashtable();
				_id = iID;
				_login = iLogin;
				_name = iName;
				// Stamped at creation in whole seconds; cleanup measures age from here.
				_timestamp =  (new java.util.Date()).getTime()/1000;
			}

			public virtual Enumeration getParents()
			{
				return _groups.elements();
			}

			public virtual String getID()
			{
				return _id;
			}

			public virtual String getLogin()
			{
				return _login;
			}

			public virtual String getName()
			{
				return _name;
			}

			public virtual String getMail()
			{
				// Reads the first value of the "mail" attribute.
				return getAttribute("mail");
			}

			public virtual String getAttribute(String iName)
			{
				String[] v = getAttributeValues(iName);
				// Missing and empty attributes both give null; otherwise the first value.
				if (v == null) return null;
				if (v.Length == 0) return null;
				return v[0];
			}

			public virtual String[] getAttributeValues(String iName)
			{
				// Each attribute name maps to a Vector of values; a new array is returned, so
				// callers can't change the cached list.
				Vector v = (Vector) _attributes.get(iName);
				if (v == null) return null;
				if (v.size() == 0) return null;
				String[] res = new String[v.size()];
				v.copyInto(res);
				return res;
			}
		}
		[InnerAttribute, JavaFlags(33)]
		public class Group : CATSecurityID
		{
			private String _id;
			private CATPODriverLDAP outer;
			public Group(CATPODriverLDAP outer, String iID)
			{
				this.outer = outer;
				_id = iID;
			}

			public virtual Enumeration getParents()
			{
				// no groups. flat model
				return null;
			}

			public virtual String getID()
			{
				return _id;
			}
		}
	}
}
