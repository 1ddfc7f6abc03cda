/*
 * Provides three data services: a row reader over a database cursor, a small in-memory table store
 * with its own row reader, and a user and group directory built from pluggable drivers. The
 * database reader holds a statement and a connection until close, or the session's stop, hands
 * both back to the CATJDBCConnection that supplied them. The memory store keeps each table as a
 * vector of Object[] rows; select filters those rows by equality and wraps the matches in a
 * CATMemoryResultSet, whose position starts before the first row and moves on each next. CATPO's
 * init reads a "%"-separated driver order from settings, loads each driver class named in an XML
 * definition file, and keeps the drivers in that order. User, login and group lookups check the
 * three built-in users first and then ask the drivers in turn.
 */
using System;
using com.ms.vjsharp;
namespace com.quavanex.catjsystem.catjsypersistency.jdbc
{
	[com.ms.vjsharp.cor.JavaInterfaces("2;com/quavanex/catjsystem/catjsypersistency/CATResultSet;com/quavanex/catjsystem/CATRequestListener;"), com.ms.vjsharp.cor.JavaFlags(32)]
	public partial class CATJDBCResultSet:com.quavanex.catjsystem.catjsypersistency.CATResultSet, com.quavanex.catjsystem.CATRequestListener
	{
		/// <summary>
		/// Statement the rows came from; close hands it to freeStatement and sets this field to
		/// null.
		/// </summary>
		private com.quavanex.catjsystem.catjdbc.Statement _stmt;
		private com.quavanex.catjsystem.catjdbc.Connection _connection;
		/// <summary>
		/// Receives the statement and the connection back in close.
		/// </summary>
		private CATJDBCConnection _jdbcconnection;
		/// <summary>
		/// Row cursor; set to null by close, and close uses that null to tell that it has already
		/// run.
		/// </summary>
		private com.quavanex.catjsystem.catjdbc.ResultSet _rs;
		private com.quavanex.catjsystem.catjsypersistency.CATTable _table;
		/// <summary>
		/// Selected columns in the order of their result positions; null means the table's own
		/// columns, which getRow and indexOf then use instead.
		/// </summary>
		private com.quavanex.catjsystem.catjsypersistency.CATColumn[] _resultCols;
		/// <summary>
		/// Given by the creator and returned unchanged by getCount; reading rows with next does not
		/// change it.
		/// </summary>
		private int _count;
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public CATJDBCResultSet(com.quavanex.catjsystem.catjsypersistency.CATTable iTable, com.quavanex.catjsystem.catjsypersistency.CATColumn[] iResultCols, com.quavanex.catjsystem.catjdbc.Statement iStmt, com.quavanex.catjsystem.catjdbc.Connection iConnection, com.quavanex.catjsystem.catjdbc.ResultSet iRS, CATJDBCConnection iJDBCConnection, int iCount)
		{
			// Only stores its arguments; from here until close this object holds the statement and
			// the connection.
			_count = iCount;
			_table = iTable;
			_resultCols = iResultCols;
			_stmt = iStmt;
			_connection = iConnection;
			_jdbcconnection = iJDBCConnection;
			_rs = iRS;
		}
		/// <summary>
		/// Nothing to do at session start, because the rows are already open when the constructor
		/// runs.
		/// </summary>
		public virtual void  start(com.quavanex.catjsystem.CATSession iSession)
		{
		}
		public virtual void  stop(com.quavanex.catjsystem.CATSession iSession)
		{
			// Ending the session releases the statement and the connection even if the caller
			// never closed the rows.
			close();
		}
		public virtual int  getCount()
		{
			return _count;
		}
		public virtual bool  next()
		{
			// An SQL error is printed and reported as the end of the rows, so a while (next())
			// loop stops instead of throwing.
			try
			{
				return _rs.next();
			}
			catch (java.sql.SQLException e)
			{
				((java.lang.Throwable) e).printStackTrace();
				return false;
			}
		}
		/// <summary>
		/// The text of the named column (its alias in a join) of the current row, whatever the
		/// column's kind, as the other stores give it; SQL errors are printed and read as null, as
		/// are NULL values.
		/// </summary>
		public virtual System.String  getString(System.String iName)
		{
			try
			{
				// An index of 0 means the name was not found among the known columns, so the value
				// is then read by column label.
				int tIndex = indexOf(iName);
				if (tIndex == 0)
					return _rs.getString(iName);
				// Reading by position and calling ToString gives text for any kind of column; an
				// integer column holding 42 gives "42".
				System.Object tValue = _rs.getObject(tIndex);
				return tValue == null?null:tValue.ToString();
			}
			catch (java.sql.SQLException e)
			{
				((java.lang.Throwable) e).printStackTrace();
				return null;
			}
		}
		/// <summary>
		/// 1-based position of the named column among the result columns (all the table's columns
		/// for a select of all columns of a plain table), 0 when not known.
		/// </summary>
		private int indexOf(System.String iName)
		{
			// For a join, names are matched against column aliases, which can differ from the
			// columns' own names.
			com.quavanex.catjsystem.catjsypersistency.CATJoinTable tJoin = _table as com.quavanex.catjsystem.catjsypersistency.CATJoinTable;
			// A join with no explicit result columns has no known column order, so tCols is null
			// and every name gives 0.
			com.quavanex.catjsystem.catjsypersistency.CATColumn[] tCols = _resultCols != null?_resultCols:(tJoin == null?_table.getColumns():null);
			if (tCols == null)
				return 0;
			for (int i = 0; i < tCols.Length; i++)
			{
				// An alias takes priority over the name: a column "ID" with alias "A_ID" matches
				// "A_ID" but not "ID".
				System.String tName = tJoin != null && tJoin.getAlias(tCols[i]) != null?tJoin.getAlias(tCols[i]):tCols[i].getName();
				// The names must match exactly, and when two columns share a name the first one
				// wins.
				if (com.ms.vjsharp.lang.StringImpl.equals(tName, iName))
					return i + 1;
			}
			return 0;
		}
		/// <summary>
		/// A NULL value or an SQL error reads as 0.
		/// </summary>
		public virtual int  getInteger(System.String iName)
		{
			try
			{
				// No wasNull check is made here, unlike in getRow, so a NULL and a stored 0 both
				// return 0.
				return _rs.getInt(iName);
			}
			catch (java.sql.SQLException e)
			{
				((java.lang.Throwable) e).printStackTrace();
				return 0;
			}
		}
		public virtual sbyte[] getBytes(System.String iName)
		{
			try
			{
				// Read by column label; an SQL error and a NULL value both give null.
				return _rs.getBytes(iName);
			}
			catch (java.sql.SQLException e)
			{
				((java.lang.Throwable) e).printStackTrace();
				return null;
			}
		}
		/// <summary>
		/// The current row, one value per result column (every column of the table for a select
		/// of all columns): strings, java.lang.Integer for integer columns, byte arrays for blobs,
		/// and the database value for the other kinds; null for NULL.
		/// </summary>
		public virtual System.Object[] getRow()
		{
			// Result positions are 1-based: tCols[i] is read from result column i + 1, so this
			// array must list the columns in the select's order.
			com.quavanex.catjsystem.catjsypersistency.CATColumn[] tCols = _resultCols != null?_resultCols:_table.getColumns();
			System.Object[] tRow = new System.Object[tCols.Length];
			try
			{
				for (int i = 0; i < tCols.Length; i++)
				{
					// The column's kind picks the getter; for example, a CATColumnBlob at index 2
					// is read with getBytes(3).
					if (tCols[i] is com.quavanex.catjsystem.catjsypersistency.CATColumnString)
						tRow[i] = _rs.getString(i + 1);
					else if (tCols[i] is com.quavanex.catjsystem.catjsypersistency.CATColumnInteger)
					{
						int tValue = _rs.getInt(i + 1);
						// wasNull reports on the last value read, so it has to come right after
						// this getInt; otherwise a NULL would become Integer 0.
						tRow[i] = _rs.wasNull()?null:new java.lang.Integer(tValue);
					}
					else if (tCols[i] is com.quavanex.catjsystem.catjsypersistency.CATColumnBlob)
						tRow[i] = _rs.getBytes(i + 1);
					else
						tRow[i] = _rs.getObject(i + 1);
				}
			}
			catch (java.sql.SQLException e)
			{
				((java.lang.Throwable) e).printStackTrace();
				// An error anywhere discards the whole row, so the caller gets null rather than a
				// partly filled array.
				return null;
			}
			return tRow;
		}
		/// <summary>
		/// Closes the rows and gives the statement and the connection back to their
		/// CATJDBCConnection; a second close (the session's stop after an explicit close) does
		/// nothing.
		/// </summary>
		public virtual void  close()
		{
			// A null cursor means close has already run.
			if (_rs == null)
				return ;
			try
			{
				// A failure to close the cursor is printed, and the statement and the connection
				// are still handed back.
				_rs.close();
			}
			catch (java.sql.SQLException e)
			{
				((java.lang.Throwable) e).printStackTrace();
			}
			// Cleared first, so that a second call returns at the guard above.
			_rs = null;
			// The statement goes back before its connection, and each field is set to null so that
			// it is not released twice.
			_jdbcconnection.freeStatement(_stmt);
			_stmt = null;
			_jdbcconnection.freeConnection(_connection);
			_connection = null;
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;"), com.ms.vjsharp.cor.JavaFlags(4227077)]
		public virtual System.Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		[com.ms.vjsharp.cor.JavaFlags(4227073)]
		public override System.String ToString()
		{
			// Gives the Java-style text of the object.
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
	}
}
namespace com.quavanex.catjsystem.catjsypersistency.memory
{
	using System.Collections;
	using com.quavanex.catjsystem.catjsypersistency;
	using com.ms.vjsharp.lang;
	/// <summary>
	/// Stores tables only inside this object: each table name maps to a vector of rows, and each
	/// row is an Object[] in the table's column order. Every method that reads or changes rows is
	/// synchronized on this instance, so concurrent callers never see a half-done change.
	/// </summary>
	public class CATMemoryConnection:CATConnection
	{
		/// <summary>
		/// Maps a table name to its Vector of Object[] rows; getTable creates each entry the first
		/// time that table is used.
		/// </summary>
		private java.util.Hashtable _tables;
		/// <summary>
		/// The instance definition is not read; every new connection starts with no tables.
		/// </summary>
		public CATMemoryConnection(CATInstanceDefinition iInstance)
		{
			_tables = new java.util.Hashtable();
		}
		// ---------------------------------------------------------------------
		public override CATResultSet selectExt(CATTable iTable, System.String[] iCols, int[] iComparators, System.Object[] iValues, System.String[] iResultCols, bool iDistinct, System.String[] iOrderBy, bool[] iAscending)
		{
			
			return null;
		}
		// ---------------------------------------------------------------------
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public override CATResultSet  select(CATTable iTable, System.String[] iCols, System.Object[] iValues, System.String[] iResultCols)
		{
            // MethodImplOptions.Synchronized on an instance method locks this object for the whole
            // call.
            CATMemoryConnection diff = this;
			java.util.Vector l = new java.util.Vector();
			java.util.Vector vec = diff.getTable(iTable.getName());
			CATColumn[] cols = iTable.getColumns();
			// pos stays null when there are no filter columns, and then every row matches.
			int[] pos = null;
			if (iCols != null && iCols.Length > 0)
			{
				// Maps each filter name to its position in the table, e.g. columns (ID, NAME, AGE)
				// with iCols {"AGE","ID"} give pos {2, 0}.
				pos = new int[iCols.Length];
				int n;
				for (n = 0; n < iCols.Length; n++)
				{
					for (int m = 0; m < cols.Length; m++)
						if (cols[m].getName().Equals(iCols[n]))
						{
							pos[n] = m;
							break;
						}
				}
			}
			java.util.Enumeration e = vec.elements();
			while (e.hasMoreElements())
			{
				// The row arrays stored in the table are added as they are, so the result shares
				// them with the table.
				System.Object[] o = (System.Object[]) e.nextElement();
				if (pos == null)
					l.addElement(o);
				else
				{
					int i;
					// Each filter value must equal the row's value at pos[i], and null matches
					// only null; the first mismatch breaks out of the loop early.
					for (i = 0; i < pos.Length; i++)
					{
						int j = pos[i];
						if (o[j] == null && iValues[i] != null)
						{
							break;
						}
						if (o[j] != null && iValues[i] == null)
						{
							break;
						}
						if (o[j] != null && !o[j].Equals(iValues[i]))
						{
							break;
						}
					}
					// i reaches pos.Length only when no break happened. For example, row
					// {1,"Ann",30} with pos {2,0} and values {30,1} passes both checks and is
					// added.
					if (i == pos.Length)
						l.addElement(o);
				}
			}
			// iResultCols is not applied here, so each row keeps every table column, and the
			// result set looks columns up by the table's names.
			return new CATMemoryResultSet(l, iTable);
		}
		// ---------------------------------------------------------------------
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public override CATResultSet  group(CATTable iTable, System.String[] iCols, System.Object[] iValues, System.String[] iResultCols)
		{
			// No grouping happens: this returns exactly the rows that select returns.
			return select(iTable, iCols, iValues, iResultCols);
		}
		// ---------------------------------------------------------------------
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public override void  delete(CATTable iTable, System.String[] iCols, System.Object[] iValues)
		{
            CATMemoryConnection diff = this;
			java.util.Vector vec = diff.getTable(iTable.getName());
			CATColumn[] cols = iTable.getColumns();
			// Unlike select, iCols must not be null; an empty array matches every row, so every
			// row of the table is deleted.
			int[] pos = new int[iCols.Length];
			int n;
			for (n = 0; n < iCols.Length; n++)
			{
				for (int m = 0; m < cols.Length; m++)
					if (cols[m].getName().Equals(iCols[n]))
					{
						pos[n] = m;
						break;
					}
			}
			// index collects the positions of matching rows in increasing order; it is sized to
			// the row count because every row could match.
			int[] index = new int[vec.size()]; int i = 0;
			java.util.Enumeration e = vec.elements();
			int index1 = 0;
			while (e.hasMoreElements())
			{
				System.Object[] o = (System.Object[]) e.nextElement();
				int p;
				for (p = 0; p < pos.Length; p++)
				{
					int j = pos[p];
					if (o[j] == null && iValues[p] != null)
					{
						break;
					}
					if (o[j] != null && iValues[p] == null)
					{
						break;
					}
					if (o[j] != null && !o[j].Equals(iValues[p]))
					{
						break;
					}
				}
				if (p == pos.Length)
				{
					index[i] = index1;
					i++;
				}
				index1++;
			}
			// Rows are removed from the highest position down, so earlier removals don't shift
			// positions still to be removed; matches at 1 and 3 remove 3 first, then 1.
			for (int j = i - 1; j >= 0; j--)
				vec.removeElementAt(index[j]);
		}
		// ---------------------------------------------------------------------
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public override void  insert(CATTable iTable, System.String[] iCols, System.Object[][] iValues)
		{
            CATMemoryConnection diff = this;
			java.util.Vector vec = diff.getTable(iTable.getName());
			CATColumn[] cols = iTable.getColumns();
			int[] pos = new int[iCols.Length];
			for (int n = 0; n < iCols.Length; n++)
			{
				for (int m = 0; m < cols.Length; m++)
					if (cols[m].getName().Equals(iCols[n]))
					{
						pos[n] = m;
						break;
					}
			}
			for (int i = 0; i < iValues.Length; i++)
			{
				// Each new row is full table width, and columns missing from iCols stay null; with
				// columns (ID, NAME, AGE), iCols {"NAME"} and values {{"Ann"}}, the stored row is
				// {null,"Ann",null}.
				System.Object[] atVal = new System.Object[cols.Length];
				for (int j = 0; j < pos.Length; j++)
					atVal[pos[j]] = iValues[i][j];
				vec.addElement(atVal);
			}
		}
		// ---------------------------------------------------------------------
		public override void  check()
		{
		}
		// ---------------------------------------------------------------------
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		private java.util.Vector  getTable(System.String iName)
		{
			// Creating the table on first lookup means a select on an unknown table returns an
			// empty result instead of failing.
			java.util.Vector vec = (java.util.Vector) _tables.get(iName);
			if (vec == null)
			{
				vec = new java.util.Vector();
				_tables.put(iName, vec);
			}
			return vec;
		}
	}
}
namespace com.quavanex.catjsystem.catjsypersistency.memory
{
	[com.ms.vjsharp.cor.JavaInterfaces("1;com/quavanex/catjsystem/catjsypersistency/CATResultSet;")]
	public class CATMemoryResultSet:com.quavanex.catjsystem.catjsypersistency.CATResultSet
	{
		/// <summary>
		/// The matching rows, which are the same arrays the memory table holds.
		/// </summary>
		private java.util.Vector _vector;

		/// <summary>
		/// Starts at -1, so the first next moves to row 0, and the named getters return null before
		/// that.
		/// </summary>
		private int _pos;

		private CATTable _table;
		public CATMemoryResultSet(java.util.Vector iVector, com.quavanex.catjsystem.catjsypersistency.CATTable iTable)
		{
			_vector = null;
			_pos = - 1;
			_table = null;
			_vector = iVector;
			_table = iTable;
		}
		// ---------------------------------------------------------------------
		public virtual int  getCount()
		{
			// A null vector reads as no rows.
			if (_vector == null)
				return 0;
			return _vector.size();
		}
		// ---------------------------------------------------------------------
		public virtual bool  next()
		{
			if (_vector == null)
				return false;
			// _pos keeps growing after the end, and getItem's bounds check then makes the named
			// getters return null.
			_pos++;
			if (_pos >= _vector.size())
				return false;
			return true;
		}
		// ---------------------------------------------------------------------
		public virtual System.String  getString(System.String iName)
		{
            CATMemoryResultSet diff = this;
			System.Object item = diff.getItem(iName);
			if (item == null)
				return null;
			return item.ToString();
		}
		// ---------------------------------------------------------------------
		public virtual int  getInteger(System.String iName)
		{
            CATMemoryResultSet diff = this;
			System.Object item = diff.getItem(iName);
			if (item == null)
				return 0;
			// Only Integer values are returned; a value of any other type, such as the string "5",
			// reads as 0.
			if (item is java.lang.Integer)
				return ((java.lang.Integer) item).intValue();
			return 0;
		}
		// ---------------------------------------------------------------------
		public virtual sbyte[] getBytes(System.String iName)
		{
            CATMemoryResultSet diff = this;
			System.Object item = diff.getItem(iName);
			if (item == null)
				return null;
			// Only byte arrays are returned; any other stored value gives null.
			if (item is sbyte[])
				return (sbyte[]) item;
			return null;
		}
		// ---------------------------------------------------------------------
		public virtual System.Object[] getRow()
		{
			// Returns the stored array itself, in table column order, for the row the last next
			// moved to.
			return (System.Object[]) _vector.elementAt(_pos);
		}
		// ---------------------------------------------------------------------
		public virtual void  close()
		{
		}
		// ---------------------------------------------------------------------
		private System.Object getItem(System.String iName)
		{
			if (_pos < 0)
				return null;
			if (_vector == null)
				return null;
			if (_pos >= _vector.size())
				return null;
			// The name is resolved against the table's columns, and the first column with that
			// name gives the value.
			System.Object[] tabValues = (System.Object[]) _vector.elementAt(_pos);
			CATColumn[] tabCols = _table.getColumns();
			for (int i = 0; i < tabCols.Length; i++)
				if (tabCols[i].getName().Equals(iName))
					return tabValues[i];
			return null;
		}
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;"), com.ms.vjsharp.cor.JavaFlags(4227077)]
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
namespace com.quavanex.catjsystem.catjsypo
{
	using System;
    using System.Collections;
    using com.quavanex.catjsystem;
    using com.quavanex.catjsystem.catjsymonitor;
    using com.quavanex.catjsystem.catjsysetting;
    using com.quavanex.catjsystem.catjsyenv;
	using com.ms.vjsharp.lang;
	using CATIGroup = com.quavanex.catjsystem.CATSecurityID;
	/// <summary>
	/// Answers user, login and group questions by combining three built-in users with whatever the
	/// loaded drivers know. The built-ins are checked first, so no driver can replace them.
	/// </summary>
	public sealed class CATPO:CATServer
	{
		private User _administrator;
		[com.ms.vjsharp.cor.JavaFlags(8)]
		public static User _everybody;
		private User _anonymous;
		/// <summary>
		/// Drivers in load order; lookups ask them in this order, and the first non-null answer
		/// wins.
		/// </summary>
		private java.util.Vector _drivers;
		/// <summary>
		/// Set to true by switchODTMode and runODTMode; init does not set it back to false.
		/// </summary>
		private bool ODTMode;
		/// <summary>
		/// Suffix of the driver definition files kept under resources/podriver.
		/// </summary>
		private const System.String XMLPODriver = ".XMLPODriver";
		[com.ms.vjsharp.cor.JavaFlags(8)]
		public static com.quavanex.catjsystem.catjsymonitor.CATIMonitor _trace;
		static CATPO()
		{
			_trace = CATMonitorManager.get("com.quavanex.catjsystem.catjsypo.CATPO");
			// The group every user belongs to; it has no parent group itself.
			_everybody = new User("Everybody", "Everybody", "Everybody");
			_everybody._groups.removeAllElements();
		}
		// -------------------------------------------------------------------
		public CATSecurityID getAdministrator()
		{
			return _administrator;
		}
		// -------------------------------------------------------------------
		public CATSecurityID getAnonymous()
		{
			return _anonymous;
		}
		// -------------------------------------------------------------------
		public CATSecurityID getEverybody()
		{
			return _everybody;
		}
		// -------------------------------------------------------------------
		public CATIUser getUserFromLogin(System.String iLogin)
		{
			// A null login is treated as the anonymous user.
			if (iLogin == null)
				return _anonymous;
			if (_anonymous._login.Equals(iLogin))
				return _anonymous;
			if (_administrator._login.Equals(iLogin))
				return _administrator;
			if (_everybody._login.Equals(iLogin))
				return _everybody;
			// Reached only when no built-in user has the login; for example, with two drivers that
			// both know "bob", the first driver's user is returned.
			java.util.Enumeration e = _drivers.elements();
			while (e.hasMoreElements())
			{
				CATIPODriver po = (CATIPODriver) e.nextElement();
				CATIUser u = po.getUserFromLogin(iLogin);
				if (u != null)
					return u;
			}
			// Null when neither a built-in user nor any driver knows the login.
			return null;
		}
		// -------------------------------------------------------------------
		public CATIUser getUserFromID(System.String iID)
		{
			// Lookups by ID follow the same order as lookups by login: null, then the built-ins,
			// then the drivers.
			if (iID == null)
				return _anonymous;
			
			if (_anonymous._id.Equals(iID))
				return _anonymous;
			if (_administrator._id.Equals(iID))
				return _administrator;
			if (_everybody._id.Equals(iID))
				return _everybody;
			java.util.Enumeration e = _drivers.elements();
			while (e.hasMoreElements())
			{
				CATIPODriver po = (CATIPODriver) e.nextElement();
				CATIUser u = po.getUserFromID(iID);
				if (u != null)
					return u;
			}
			return null;
		}
		// -------------------------------------------------------------------
		public java.util.ArrayList getGroupIDsFromUser(CATIUser iUser)
		{
			// Group IDs from all the drivers are merged without duplicates, found by a linear scan
			// of the list gathered so far.
			java.util.ArrayList groupids = new java.util.ArrayList();
			if (iUser != null)
			{
				System.String loginid = iUser.getLogin();
				java.util.Enumeration e = _drivers.elements();
				while (e.hasMoreElements())
				{
					CATIPODriver po = (CATIPODriver) e.nextElement();
					// Drivers are asked for groups by the user's login, not by the user's ID.
					java.util.Enumeration g = po.getGroupsFromLogin(loginid);
					if (g != null)
						while (g.hasMoreElements())
						{
							CATIGroup grp = (CATIGroup) g.nextElement();
							System.String groupid = grp.getID();
							bool b = false;
							for (int i = 0; i < groupids.size(); i++)
								if (groupid.Equals(groupids.get(i)))
								{
									b = true;
									break;
								}
							if (!b)
								groupids.add(groupid);
						}
				}
				// A known user with no groups gets Everybody, so the list is empty only when iUser
				// is null.
				if (groupids.size() == 0)
				{
					_trace.traceText("No groups defined => add Everybody");
					groupids.add(_everybody.getID());
				}
			}
			return groupids;
		}
		// -------------------------------------------------------------------
		public java.util.Enumeration getUserLogins()
		{
			_trace.traceEntry("CATPO.getUsers", null);
			java.util.Enumeration e1 = null;
			// Keyed by login: for a login that appears in several drivers, the user from the first
			// driver is kept, and the returned enumeration follows Hashtable order, not driver
			// order.
			java.util.Hashtable tUsers = new java.util.Hashtable();
			int usersCount = 0;
			java.util.Enumeration e = _drivers.elements();
			_trace.traceText("listing drivers...");
			while (e.hasMoreElements())
			{
				CATIPODriver po = (CATIPODriver) e.nextElement();
				_trace.traceText("checking with driver " + po);
				java.util.Enumeration u = po.getUsers();
				if (u != null)
					while (u.hasMoreElements())
					{
						CATIUser usr = (CATIUser) u.nextElement();
						System.String login = usr.getLogin();
						_trace.traceText("found user login=" + login);
						System.Object oi = tUsers.get(login);
						if (oi == null)
						{
							tUsers.put(login, usr);
							usersCount++;
						}
					}
			}
			e1 = tUsers.elements();
			_trace.traceExit("CATPO.getUsers", e1);
			return e1;
		}
		// -------------------------------------------------------------------
		public java.util.Enumeration getGroups()
		{
			_trace.traceEntry("CATPO.getGroups", null);
			const bool ADD_EVERYBODY = true;
			java.util.Enumeration e1 = null;
			java.util.Hashtable tGroups = new java.util.Hashtable();
			int groupsCount = 0;
			java.util.Enumeration e = _drivers.elements();
			_trace.traceText("listing drivers...");
			while (e.hasMoreElements())
			{
				CATIPODriver po = (CATIPODriver) e.nextElement();
				_trace.traceText("checking with driver " + po);
				java.util.Enumeration u = po.getGroups();
				if (u != null)
					while (u.hasMoreElements())
					{
						CATIGroup context = (CATIGroup) u.nextElement();
						System.String id = context.getID();
						_trace.traceText("found groupid=" + id);
						// A driver's own "Everybody" group is skipped so that the shared static
						// one appears exactly once.
						if (!id.Equals("Everybody"))
						{
							if (tGroups.get(id) == null)
							{
								tGroups.put(id, context);
								groupsCount++;
							}
						}
					}
			}
			// Either way Everybody is in the result; when there are other groups it comes first,
			// followed by them in Hashtable order.
			if (groupsCount > 0)
			{
				java.util.Vector v = new java.util.Vector(1 + groupsCount);
				if (ADD_EVERYBODY)
					v.addElement(_everybody);

				java.util.Enumeration f = tGroups.elements();
				while (f.hasMoreElements())
					v.addElement(f.nextElement());
				e1 = v.elements();
			}
			else
			{
				_trace.traceText("no group defined => return dummy 'EveryBody' group");
				java.util.Vector v = new java.util.Vector();
				
				CATIGroup context = _everybody;
				v.addElement(context);
				e1 = v.elements();
			}
			_trace.traceExit("CATPO.getGroups", e1);
			return e1;
		}
		// -------------------------------------------------------------------
		public CATPO()
		{
			// The drivers list stays empty until init or one of the ODT methods loads drivers.
			_administrator = new User("Administrator", "Administrator", "Administrator");
			_anonymous = new User("Anonymous", "Anonymous", "Anonymous");
			_drivers = new java.util.Vector();
			ODTMode = false;
		}
		// -------------------------------------------------------------------
		public override void  init(CATEnvironment iEnv)
		{
            CATPO diff = this;
			_trace.traceEntry("CATPO.init", new System.Object[]{iEnv});
			// Cleared first, so calling init again reloads the drivers instead of adding
			// duplicates.
			_drivers.removeAllElements();
			CATSetting settings = new CATSetting(iEnv, false);
			// Each driver name in the order has a type, and that type chooses which definition
			// file loadClasses reads.
			System.String[] order = getDriversOrder(settings);
			for (int i = 0; i < order.Length; i++)
				diff.loadClasses(iEnv, order[i], getDriverType(settings, order[i]));
			_trace.traceExit("CATPO.init", null);
		}
		public void  switchODTMode(System.String iName, CATEnvironment iEnv)
		{
            CATPO diff = this;
			_drivers.removeAllElements();
			ODTMode = true;
			// iName is not used; a single driver named "FirstImport" of type "Import" replaces all
			// the others.
			diff.loadClasses(iEnv, "FirstImport", "Import");
		}
		public bool getODTMode()
		{
			return ODTMode;
		}
		public void  runODTMode(System.String iName, CATEnvironment iEnv)
		{
            CATPO diff = this;
			_drivers.removeAllElements();
			ODTMode = true;
			// Loads the single driver named iName with type "File", replacing any drivers already
			// loaded.
			diff.loadClasses(iEnv, iName, "File");
		}
		// -------------------------------------------------------------------
		public java.util.Enumeration getDrivers()
		{
			_trace.traceEntry("CATPO.getDrivers", null);
			// Enumerates the live vector that init and the ODT methods change.
			java.util.Enumeration out_Renamed = _drivers.elements();
			_trace.traceExit("CATPO.getDrivers", out_Renamed);
			return out_Renamed;
		}
		// -------------------------------------------------------------------
		// -------------------------------------------------------------------
		private void loadClasses(CATEnvironment iEnv, System.String name, System.String type)
		{
			_trace.traceEntry("CATPO.loadClasses", new System.Object[]{iEnv, name, type});
			/*
			* Create the XML node
			*/
			System.String jsysdir = iEnv.getValue("CATInstallPath", null);
			if (jsysdir == null)
			{
				System.Console.Error.WriteLine("Parameter CATInstallPath not set, init failed.");
				return ;
			}
			// For example, the type "File" is searched as resources/podriver/File.XMLPODriver
			// under the install path.
			java.io.File node_file = CATUtilities.searchFile(jsysdir, "resources/podriver/" + type + XMLPODriver);
			if (node_file == null)
			{
				_trace.traceText("No XML definition file found for type " + type);
				return ;
			}
			CATXMLNode node = CATXMLNode.createNode(node_file);
			if (node == null)
			{
				_trace.traceText("Failed to parse XML definition file " + node_file);
				return ;
			}
			System.String clname = node.getAttr("Class", null);
			_trace.traceText("className: " + clname);
			// A missing Class attribute is only traced, and execution still goes on to the load
			// below.
			if (clname == null)
				_trace.traceText("Invalid XML definition file " + node_file);
			/*
			*  Create the Class
			*/
			try
			{
				// The first constructor from getConstructors is called with this PO, the driver
				// name and the environment, so it has to accept these three arguments.
				java.lang.Class driverClass = java.lang.Class.forName(clname);
				java.lang.reflect.Constructor[] constructors = driverClass.getConstructors();
				System.Object[] fparas = new System.Object[3];
				fparas[0] = this; fparas[1] = name; fparas[2] = iEnv;
				_trace.traceText("Constructor[]: " + constructors[0].ToString());
				_trace.traceText("Register PO driver [" + type + "]\t");
				_drivers.addElement(constructors[0].newInstance(fparas));
			}
			catch (java.lang.ClassNotFoundException exc)
			{
				// A failed load is traced and that driver is skipped; the other names in the order
				// still load.
				_trace.traceText("Failed to register P&O Driver [" + type + "] - Class not found: " + clname);
			}
			catch (System.Exception ex)
			{
				java.lang.Throwable exc = com.ms.vjsharp.lang.ThrowableWrapper.wrapThrowable(ex);
				_trace.traceText("Failed to register P&O Driver [" + type + "]");
				exc.printStackTrace();
			}
			_trace.traceExit("CATPO.loadClasses", null);
		}
		// -------------------------------------------------------------------
		// static settings access
		// -------------------------------------------------------------------
		/*
		* get drivers name order
		*/
		public static System.String[] getDriversOrder(CATSetting iSettings)
		{
			_trace.traceEntry("CATPO.getDriversOrder", new System.Object[]{iSettings});
			System.String[] out_Renamed = null;
			bool ok = false;
			try
			{
				// The order is a "%"-separated list: "A%B%C" gives {A,B,C}, and StringTokenizer
				// skips empty tokens, so "A%%B" gives {A,B}.
				System.String o = iSettings.getString("CATPOManager", "Order", "");
				java.util.StringTokenizer s = new java.util.StringTokenizer(o, "%");
				out_Renamed = new System.String[s.countTokens()];
				int i = 0;
				while (s.hasMoreTokens())
					out_Renamed[i++] = s.nextToken();
				if (out_Renamed.Length != 0)
					ok = true;
			}
			catch (com.quavanex.catjsystem.catjsysetting.CATSettingException e)
			{
				((java.lang.Throwable) e).printStackTrace();
			}
			// An empty or unreadable order falls back to the single driver ImportFromWAS.
			if (!ok)
			{
				System.String[] defaultDrivers = new System.String[1];
				defaultDrivers[0] = "ImportFromWAS";
				out_Renamed = defaultDrivers;
			}
			if (_trace.isTracing(0))
			{
				int n = out_Renamed.Length;
				if (n > 0)
					for (int i = 0; i < n; i++)
						_trace.traceExit("CATPO.getDriversOrder[" + i + "]=", out_Renamed[i]);
				else
					_trace.traceExit("CATPO.getDriversOrder", out_Renamed);
			}
			return out_Renamed;
		}
		// -------------------------------------------------------------------
		/*
		* set drivers name order
		*/
		public static bool setDriversOrder(CATSetting iSettings, System.String[] iDrivers)
		{
			_trace.traceEntry("CATPO.moveDriverBefore", new System.Object[]{iSettings, iDrivers});
			// Names are joined with "%", e.g. {A,B} becomes "A%B"; a null array stores an empty
			// order, which getDriversOrder then reads as the default.
			System.String order = "";
			if (iDrivers != null)
			{
				java.lang.StringBuffer sb = new java.lang.StringBuffer(30);
				for (int i = 0; i < iDrivers.Length; i++)
				{
					if (i > 0)
						sb.append("%");
					sb.append(iDrivers[i]);
				}
				order = sb.ToString();
			}
			try
			{
				iSettings.setString("CATPOManager", "Order", order, 0);
				return true;
			}
			catch (com.quavanex.catjsystem.catjsysetting.CATSettingException e)
			{
				((java.lang.Throwable) e).printStackTrace();
			}
			return false;
		}
		// -------------------------------------------------------------------
		public static bool moveDriverBefore(CATSetting iSettings, System.String iName)
		{
			_trace.traceEntry("CATPO.moveDriverBefore", new System.Object[]{iSettings, iName});
			System.String[] drivers = getDriversOrder(iSettings);
			// Starts at 1 because the first driver can't move earlier; with order {A,B,C}, moving
			// C gives {A,C,B}, and a first or absent name returns false.
			for (int i = 1; i < drivers.Length; i++)
				if (drivers[i].Equals(iName))
				{
					//  swap drivers i & (i-1)
					System.String d = drivers[i];
					drivers[i] = drivers[i - 1];
					drivers[i - 1] = d;
					return setDriversOrder(iSettings, drivers);
				}
			return false;
		}
		// -------------------------------------------------------------------
		public static bool moveDriverAfter(CATSetting iSettings, System.String iName)
		{
			_trace.traceEntry("CATPO.moveDriverAfter", new System.Object[]{iSettings, iName});
			System.String[] drivers = getDriversOrder(iSettings);
			// Stops before the last driver, which can't move later; with {A,B,C}, moving A gives
			// {B,A,C}.
			for (int i = 0; i < (drivers.Length - 1); i++)
				if (drivers[i].Equals(iName))
				{
					//  swap drivers i & (i+1)
					System.String d = drivers[i];
					drivers[i] = drivers[i + 1];
					drivers[i + 1] = d;
					return setDriversOrder(iSettings, drivers);
				}
			return false;
		}
		// -------------------------------------------------------------------
		public static void setDriver(CATSetting iSettings, System.String iName, System.String iType)
		{
			_trace.traceEntry("CATPO.setDriver", new System.Object[]{iSettings, iName, iType});
			try
			{
				// The type is stored under "D." plus the name, and the name is added to the order
				// only if it is missing; with an empty order, the default makes setDriver("X")
				// store "ImportFromWAS%X".
				iSettings.setString("CATPOManager", "D." + iName, iType, 0);
				System.String[] drivers = getDriversOrder(iSettings);
				for (int i = 0; i < drivers.Length; i++)
					if (drivers[i].Equals(iName))
						return ;
				System.String[] v = new System.String[drivers.Length + 1];
				System.Array.Copy(drivers, 0, v, 0, drivers.Length);
				v[drivers.Length] = iName;
				setDriversOrder(iSettings, v);
			}
			catch (com.quavanex.catjsystem.catjsysetting.CATSettingException e)
			{
				((java.lang.Throwable) e).printStackTrace();
			}
			return ;
		}
		// -------------------------------------------------------------------
		public static void  removeDriver(CATSetting iSettings, System.String iName)
		{
			_trace.traceEntry("CATPO.removeDriver", new System.Object[]{iSettings, iName});
			try
			{
				// Deletes the driver's type and both the LDAP and File setting groups, whichever
				// of them the driver used.
				iSettings.delete("CATPOManager", "D." + iName, 0);
				System.String group = "PO_LDAP_" + iName;
				iSettings.delete(group, "Server", 0);
				iSettings.delete(group, "User", 0);
				iSettings.delete(group, "Password", 0);
				iSettings.delete(group, "RootDN", 0);
				iSettings.delete(group, "UserLoginAttr", 0);
				iSettings.delete(group, "UserNameAttr", 0);
				iSettings.delete(group, "GroupNameAttr", 0);
				iSettings.delete(group, "GroupNameAttr", 0);
				iSettings.delete(group, "RootDN", 0);
				iSettings.delete(group, "CacheTimeout", 0);
				group = "PO_File_" + iName;
				iSettings.delete(group, "Path", 0);
				System.String[] drivers = getDriversOrder(iSettings);
				for (int i = 0; i < drivers.Length; i++)
					if (drivers[i].Equals(iName))
					{
						// Copies the names before and after position i, so removing B from {A,B,C}
						// leaves {A,C}.
						System.String[] val = new System.String[drivers.Length - 1];
						System.Array.Copy(drivers, 0, val, 0, i);
						System.Array.Copy(drivers, i + 1, val, i, drivers.Length - i - 1);
						setDriversOrder(iSettings, val);
						return ;
					}
			}
			catch (com.quavanex.catjsystem.catjsysetting.CATSettingException e)
			{
				((java.lang.Throwable) e).printStackTrace();
			}
			return ;
		}
		// -------------------------------------------------------------------
		public static System.String getDriverType(CATSetting iSettings, System.String iName)
		{
			try
			{
				// ImportFromWAS always has type Import and needs no setting, which lets the
				// default order load without any setup.
				if (iName.Equals("ImportFromWAS"))
					return "Import";
				System.String out_Renamed = iSettings.getString("CATPOManager", "D." + iName, "");
				return out_Renamed;
			}
			catch (com.quavanex.catjsystem.catjsysetting.CATSettingException e)
			{
				// A settings error gives a null type instead of an exception.
				return null;
			}
		}
		// -------------------------------------------------------------------
		// -------------------------------------------------------------------
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/Exception;")]
		public static System.String[] getDriverNames(CATSession iSession)
		{
			_trace.traceEntry("CATPO.getDriverNames", new System.Object[]{iSession});
			// Unlike loadClasses, a missing install path throws an exception here instead of
			// returning.
			System.String jsysdir = iSession.getEnv().getValue("CATInstallPath", null);
			if (jsysdir == null)
				throw new java.lang.Exception("Parameter CATInstallPath not set, init failed.");
			/*
			* Search all <Driver>.XMLPODriver files in <CATInstallPath>/resources/podriver
			* */
			System.String[] result = CATUtilities.searchFileNames(jsysdir, "resources/podriver", XMLPODriver);
			if (_trace.isDebugging())
			{
				for (int k = 0; k < result.Length; k++)
					_trace.traceText(" file[" + k + "]=" + result[k]);
			}
			_trace.traceExit("CATPO.getDriverNames", result);
			return result;
		}
	}
}
