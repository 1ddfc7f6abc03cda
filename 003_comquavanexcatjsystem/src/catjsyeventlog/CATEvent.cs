/*
 * Records one logged event with its thematics, type, start time, session, message and added
 * name-value fields, and writes it to two tables when the thematics' manager is valid. The static
 * constructor builds the table definitions and a join of the two once, and looks up the server
 * name that every stored row carries. Storing gives the event a new unique key, then inserts one
 * row in the main table and one row per added field in the extension table under that key. Static
 * accessors expose the definitions and column names to code that queries the log.
 */
using System;
using com.ms.vjsharp.lang;
using com.quavanex.catjsystem.catjsypersistency;
using java.lang;
using java.util;

namespace com.quavanex.catjsystem.catjsyeventlog
{
	public partial class CATEvent : CATIEvent {
		
		private CATEventThematics _thematics;
		private String _msg;
		private Hashtable _fields;
		public long _startTime;
		public short _type;
		private CATSession _session;
		
		private static CATTable _staticTable;
		private static String[] _staticTableFields;
		
		private static CATTable _extTable;
		private static String[] _extTableFields;
		
		private static CATTable _joinTable;
		
		/// <summary>
		/// A short column whose values have names: item i pairs with value i across two parallel
		/// arrays. The arrays must be set, by the three-argument constructor or by setEnum, before
		/// any lookup.
		/// </summary>
		public class CATColumnEnum : CATColumnShort {
			private String[] _items;
			private short[] _values;
			
			public CATColumnEnum(String iName) : base(iName) { }
			
			public CATColumnEnum(String iName, String[] iItems, short[] iValues) : base(iName) {
				_items = iItems;
				_values = iValues;
			}
			
			public virtual void setEnum(String[] iItems, short[] iValues) {
				_items = iItems;
				_values = iValues;
			}
			
			public virtual String[] getItems() { return _items; }
			
			/// <summary>
			/// Searches the items in order and returns null when no item matches.
			/// </summary>
			public virtual Short getValue(String iItem) {
				for (int i=0; i<_items.Length; i++)
					if (StringImpl.equals(_items[i], iItem)) return new Short(_values[i]);
				return null;
			}
			
			/// <summary>
			/// Returns the item of the first matching value, or null.
			/// </summary>
			public virtual String getItem(short iValue) {
				for (int i=0; i<_values.Length; i++)
				if (_values[i] == iValue) return _items[i];
				return null;
			}
		}
		
		private const int KeyLength = 40;
		private const String KeyName = "Key";
		private const String ExtVarName = "Name";
		private const String ExtValName = "Value";
		
		/// <summary>
		/// Host name of this machine, read once in the static constructor.
		/// </summary>
		private static String _serverName;
		
		/// <summary>
		/// The event tables: one row per event in CATEvent (Key, Thematics, Type, StartTime,
		/// Duration and Elapsed of a lasting event, Server, UserLogin, Message), one row per added
		/// field in CATEventExt (Key, Name, Value), and their outer join on Key led by CATEvent.
		/// </summary>
		static CATEvent() {
			_staticTable = new CATTable("CATEvent", new CATColumn[] {
				new CATColumnString(KeyName, KeyLength),
				new CATColumnString("Thematics", 80),
				new CATColumnEnum("Type",
				                  new String[] {"Error", "Information", "Warning", "Lasting"},
				                  new short[] {CATIEventThematics.Constants.ERROR_TYPE, CATIEventThematics.Constants.INFORMATION_TYPE, CATIEventThematics.Constants.WARNING_TYPE, CATEventThematics.LASTING_TYPE}),
				new CATColumnLong("StartTime"),
				new CATColumnLong("Duration"),
				new CATColumnLong("Elapsed"),
				new CATColumnString("Server", 80),
				new CATColumnString("UserLogin", 80),
				new CATColumnString("Message", 2000)});
			// Same order as the columns above; doStore supplies its values in this order.
			_staticTableFields = new String[] {KeyName, "Thematics", "Type", "StartTime", "Duration", "Elapsed", "Server", "UserLogin", "Message"};
			
			_extTable = new CATTable("CATEventExt", new CATColumn[] {
				new CATColumnString(KeyName, KeyLength),
				new CATColumnString(ExtVarName, 80),
				new CATColumnString(ExtValName, 2000)});
			_extTableFields = new String[] {KeyName, ExtVarName, ExtValName};
			
			// Nine main-table columns plus Name and Value from the extension, eleven in all.
			CATColumn[] joinColumns = new CATColumn[_staticTableFields.Length + 2];
			for (int i=0; i<_staticTableFields.Length; i++) joinColumns[i] = _staticTable.getColumns()[i];
			joinColumns[_staticTableFields.Length] = _extTable.getColumn(ExtVarName);
			joinColumns[_staticTableFields.Length + 1] = _extTable.getColumn(ExtValName);
			// The join condition pairs the Key column of each table.
			_joinTable = new CATJoinTable("CATEventJoin", joinColumns, null,
			                              new CATColumn[][] {new CATColumn[] {_staticTable.getColumn(KeyName), _extTable.getColumn(KeyName)}},
			                              _staticTable);
			
			try {
				_serverName = java.net.InetAddress.getLocalHost().getHostName();
			}
			catch (java.net.UnknownHostException) {
				// If the host name cannot be found, rows are stored with localhost as the server.
				_serverName = "localhost";
			}
		}
		
		public CATEvent(CATEventThematics iThematics, short iType, CATSession iSession) {
			_thematics = iThematics;
			_type = iType;
			_session = iSession;
			// The start time is taken here in milliseconds, so a stored event keeps its creation
			// time, not the time it was stored.
			_startTime = java.lang.System.currentTimeMillis();
			_fields = new Hashtable();
		}
		
		public virtual void setMessage(String iMessage) { _msg = iMessage; }
		
		public virtual void store() {
			// When the manager is not valid, nothing is written and no error is raised.
			if (_thematics._eventMgr.isValid()) doStore(_thematics._eventMgr.getConnectionName());
		}

		/// <summary>
		/// Adding a name a second time replaces its value, and java.util.Hashtable rejects a null
		/// name or value.
		/// </summary>
		public virtual void addField(String iName, String iValue) { _fields.put(iName, iValue); }
		
		/// <summary>
		/// Writes the event under a new key: its row in the static table, and one extension row
		/// per added field.
		/// </summary>
		private void doStore(String iConnection) {
			CATConnection con = CATPersistencyManager.getConnection(iConnection);
			String key = generateUniqueKey();
			long duration = 0;
			long elapsed = 0;
			// Only a lasting event stores nonzero Duration and Elapsed.
			if (this is CATLastingEvent) {
				duration = ((CATLastingEvent) this).getDuration();
				elapsed = ((CATLastingEvent) this).getElapsed();
			}
			String user = "";
			// The user login stays empty when there is no session or the session has no user.
			if (_session != null && _session.getUser() != null) user = _session.getUser().getLogin();
			con.insert(_staticTable, _staticTableFields, new Object[][] {
				new Object[] {key, _thematics.getName(), new Short(_type), new Long(_startTime), new Long(duration), new Long(elapsed),
				              _serverName, user, _msg == null ? "" : _msg}});
			// Without added fields, only the main row is written.
			if (_fields.size() == 0) return;
			// Every extension row shares the event's key; two fields give two rows of key, name
			// and value.
			Object[][] rows = new Object[_fields.size()][];
			int i = 0;
			Enumeration names = _fields.keys();
			while (names.hasMoreElements()) {
				String name = (String) names.nextElement();
				rows[i++] = new Object[] {key, name, _fields.get(name)};
			}
			con.insert(_extTable, _extTableFields, rows);
		}
		
		private static String generateUniqueKey() {
			CATUUID uuid = new CATUUID();
			return uuid.ToString();
		}
		
		public static CATTable getStaticTableDef() { return _staticTable; }
		
		public static CATTable getExtensionTableDef() { return _extTable; }
		
		public static CATTable getJoinTableDef() { return _joinTable; }
		
		public static CATColumn getStaticColumn(String iName) {
			for (int i=0; i<_staticTable.getColumns().Length; i++)
				if (StringImpl.equals(_staticTable.getColumns()[i].getName(), iName)) return _staticTable.getColumns()[i];
			return null;
		}

		public static String[] getStaticTableFields() { return _staticTableFields; }
		
		public static String[] getExtensionTableFields() { return _extTableFields; }
		
		/// <summary>
		/// Groups the extension table by Name with no conditions and returns the Name of each
		/// result row, in result order.
		/// </summary>
		public static String[] getExtensionFields(String iConnection) {
			Vector v = new Vector();
			CATConnection con = CATPersistencyManager.getConnection(iConnection);
			CATResultSet rs = con.group(_extTable, new String[0],new Object[0], new String[] {ExtVarName});
			String var;
			while (rs.next()) {
				var = rs.getString(ExtVarName);
				v.addElement(var);
			}
			String[] names = new String[v.size()];
			v.copyInto(names);
			return names; 
		}
		
		/// <summary>
		/// True only when the name exactly equals one of the nine main-table field names.
		/// </summary>
		public static bool isStatic(String iFieldName) {
			for (int i=0; i<_staticTableFields.Length; i++)
				if (StringImpl.equals(_staticTableFields[i], iFieldName)) return true;
			return false;
		}
		
	}
}
