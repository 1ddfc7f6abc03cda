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
			
			public virtual Short getValue(String iItem) {
				for (int i=0; i<_items.Length; i++)
					if (StringImpl.equals(_items[i], iItem)) return new Short(_values[i]);
				return null;
			}
			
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
		
		private static String _serverName;
		
		public CATEvent(CATEventThematics iThematics, short iType, CATSession iSession) {
			_thematics = iThematics;
			_type = iType;
			_session = iSession;
			_startTime = java.lang.System.currentTimeMillis();
			_fields = new Hashtable();
		}
		
		public virtual void setMessage(String iMessage) { _msg = iMessage; }
		
		public virtual void store() {
			if (_thematics._eventMgr.isValid()) doStore(_thematics._eventMgr.getConnectionName());
		}

		public virtual void addField(String iName, String iValue) { _fields.put(iName, iValue); }
		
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
		
		public static bool isStatic(String iFieldName) {
			for (int i=0; i<_staticTableFields.Length; i++)
				if (StringImpl.equals(_staticTableFields[i], iFieldName)) return true;
			return false;
		}
		
	}
}
