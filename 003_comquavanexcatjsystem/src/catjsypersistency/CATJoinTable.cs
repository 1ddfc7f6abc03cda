/*
 * Describes a join as a table-like view over columns that still belong to their original tables,
 * with optional aliases overriding their names. The inner-join constructor derives the joined
 * tables from the columns and checks the join pairs. It prints each problem and dumps the stack
 * once, but still builds the object. The outer-join constructor only checks that every column has
 * a table and records the leading table. getColumn resolves names through the aliases.
 */
namespace com.quavanex.catjsystem.catjsypersistency
{
	#region Source
	public class CATJoinTable : CATTable
	{
		#region Constructors
		public CATJoinTable(string iName, CATColumn[] iColumns, string[] iNewNames, CATColumn[][] iJoinCols)
		{
			_outer = false;
			bool tCriticalError = false;
			java.util.Vector tTables = new java.util.Vector();
			// Distinct owning tables are gathered in first-seen order, so columns A.x, A.y and B.z
			// yield [A, B]. Columns without a table are reported and skipped.
			for (int tColumnIndex = 0; tColumnIndex < iColumns.Length; tColumnIndex++)
			{
				if (iColumns[tColumnIndex].getTable() == null)
				{
					java.lang.System.@out.println(new java.lang.StringBuffer().append("ERROR in CATJoinTable: CATColumn[").append(iColumns[tColumnIndex].getName()).append("] doesn't belong to any CATTable").ToString());
					tCriticalError = true;
					continue;
				}
				if (!tTables.contains(iColumns[tColumnIndex].getTable()))
				{
					tTables.addElement(iColumns[tColumnIndex].getTable());
				}
			}
			int tTableCount = tTables.size();
			if (tTableCount >= 0)
			{
				_joinedTables = new CATTable[tTableCount];
			}
			else
			{
				throw new java.lang.NegativeArraySizeException();
			}
			tTables.copyInto((object[])_joinedTables);
			if (_joinedTables.Length < 2)
			{
				java.lang.System.@out.println(new java.lang.StringBuffer().append("ERROR in CATJoinTable: only ").append(_joinedTables.Length).append(" tables are referenced: this doesn't define a join").ToString());
				tCriticalError = true;
			}
			// Each join entry is read as a pair at [0] and [1]. Both sides must come from the
			// listed tables and from two different tables, so (A.x, B.z) passes while (A.x, A.y)
			// is reported.
			for (int tJoinIndex = 0; tJoinIndex < iJoinCols.Length; tJoinIndex++)
			{
				if (!tTables.contains(iJoinCols[tJoinIndex][0].getTable()))
				{
					java.lang.System.@out.println(new java.lang.StringBuffer().append("ERROR in CATJoinTable: join references ").append(iJoinCols[tJoinIndex][0]).append(" which is not defined in the columns list").ToString());
					tCriticalError = true;
				}
				if (!tTables.contains(iJoinCols[tJoinIndex][1].getTable()))
				{
					java.lang.System.@out.println(new java.lang.StringBuffer().append("ERROR in CATJoinTable: join references ").append(iJoinCols[tJoinIndex][1]).append(" which is not defined in the columns list").ToString());
					tCriticalError = true;
				}
				if (iJoinCols[tJoinIndex][0].getTable() == iJoinCols[tJoinIndex][1].getTable())
				{
					java.lang.System.@out.println(new java.lang.StringBuffer().append("ERROR in CATJoinTable: join defined within the same table between ").append(iJoinCols[tJoinIndex][0]).append(" and ").append(iJoinCols[tJoinIndex][1]).ToString());
					tCriticalError = true;
				}
			}
			if (tCriticalError)
			{
				java.lang.Thread.dumpStack();
			}
			// The fields are set even after errors; these checks never throw, so a bad join shows
			// only on standard output.
			_name = iName;
			_columns = iColumns;
			_aliases = iNewNames;
			_joinCols = iJoinCols;
		}
		public CATJoinTable(string iName, CATColumn[] iColumns, string[] iNewNames, CATColumn[][] iJoinCols, CATTable iLeadingTable)
		{
			_outer = false;
			for (int tColumnIndex = 0; tColumnIndex < iColumns.Length; tColumnIndex++)
			{
				if (iColumns[tColumnIndex].getTable() == null)
				{
					java.lang.System.@out.println(new java.lang.StringBuffer().append("CRITICAL ERROR in CATJointTable: CATColumn[").append(iColumns[tColumnIndex].getName()).append("] doesn't belong to any CATTable").ToString());
					java.lang.Thread.dumpStack();
				}
			}
			// This constructor neither fills _joinedTables nor checks the join pairs, so
			// getJoinedTables returns null for an outer join.
			_outer = true;
			_name = iName;
			_columns = iColumns;
			_aliases = iNewNames;
			_joinCols = iJoinCols;
			_leadingTable = iLeadingTable;
		}
		#endregion
		#region Methods
		public virtual bool isOuter()
		{
			return _outer;
		}
		public override CATColumn getColumn(string iName)
		{
			for (int tIndex = 0; tIndex < _columns.Length; tIndex++)
			{
				// A non-null alias replaces the column's own name for lookup. With columns [A.id,
				// B.id] and aliases [null, "bid"], "id" finds A.id and "bid" finds B.id, while B's
				// original name can no longer be reached. When aliases are given, the array must
				// be at least as long as the columns.
				string tColumnName = _aliases != null && _aliases[tIndex] != null?_aliases[tIndex]:_columns[tIndex].getName();
				if (com.ms.vjsharp.lang.StringImpl.equals(tColumnName, iName))
				{
					return _columns[tIndex];
				}
			}
			return null;
		}
		public virtual string getAlias(CATColumn iColumn)
		{
			if (_aliases == null)
			{
				return null;
			}
			for (int tIndex = 0; tIndex < _columns.Length; tIndex++)
			{
				// Columns are matched by reference. Null is returned when there are no aliases,
				// when the column is not in this join, or when its alias slot is null.
				if (_columns[tIndex] == iColumn)
				{
					return _aliases[tIndex];
				}
			}
			return null;
		}
		public virtual CATTable getLeadingTable()
		{
			return _leadingTable;
		}
		public virtual CATColumn[][] getJoin()
		{
			return _joinCols;
		}
		public virtual CATTable[] getJoinedTables()
		{
			return _joinedTables;
		}
		#endregion
		#region Fields
		private CATColumn[][] _joinCols;
		private string[] _aliases;
		private bool _outer;
		private CATTable _leadingTable;
		private CATTable[] _joinedTables;
		#endregion
	}
	#endregion
}
