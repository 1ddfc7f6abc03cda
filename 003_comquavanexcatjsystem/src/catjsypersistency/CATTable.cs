/*
 * Names a table and its ordered columns, and looks columns up by name. The public constructor
 * claims each column for this table. A column already owned elsewhere is reported with a printed
 * error and a stack dump, but it is still kept in the list. The parameterless constructor leaves
 * both fields unset for subclasses such as CATJoinTable, which assign _name and _columns directly
 * without claiming the columns.
 */
namespace com.quavanex.catjsystem.catjsypersistency
{
	#region Source
	public class CATTable
	{
		#region Constructors
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public CATTable()
		{
		}
		public CATTable(string iName, CATColumn[] iColumns)
		{
			_name = iName;
			_columns = iColumns;
			// A column owned by another table is still stored here, but its getTable keeps
			// pointing at the first table, so ToString shows that table and CATJoinTable groups
			// the column under it.
			for (int tIndex = 0; tIndex < iColumns.Length; tIndex++)
			{
				if (iColumns[tIndex].getTable() == null)
				{
					iColumns[tIndex]._setTable(this);
					continue;
				}
				java.lang.System.@out.println(new java.lang.StringBuffer().append("CRITICAL ERROR in CATTable[").append(_name).append("]: CATColumn[").append(iColumns[tIndex].getName()).append("] is already declared in CATTable[").append(iColumns[tIndex].getTable().getName()).append("]").ToString());
				java.lang.Thread.dumpStack();
			}
		}
		/// <summary>
		/// A table of text columns, one per name in iColumnNames, each of up to 256 characters;
		/// iDefinition is the qualified name of what the table holds.
		/// </summary>
		public CATTable(string iName, string iDefinition, string[] iColumnNames) : this(iName, stringColumns(iColumnNames))
		{
		}
		#endregion
		#region Methods
		#region MemberwiseClone
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(4227077)]
		public virtual object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		#endregion
		public virtual CATColumn[] getColumns()
		{
			return _columns;
		}
		public virtual CATColumn[] getColumns(string[] iCols)
		{
			// A null list gives null, not an empty array.
			if (iCols == null)
			{
				return null;
			}
			CATColumn[] tCols;
			int tLength = iCols.Length;
			if (tLength >= 0)
			{
				tCols = new CATColumn[tLength];
			}
			else
			{
				throw new java.lang.NegativeArraySizeException();
			}
			for (int tCount = 0; tCount < iCols.Length; tCount++)
			{
				CATColumn tColumn = getColumn(iCols[tCount]);
				// An unknown name is reported but leaves a null slot, so positions stay aligned
				// with iCols: ["a", "zz"] gives [column a, null].
				if (tColumn == null)
				{
					java.lang.System.@out.println(new java.lang.StringBuffer().append("ERROR in CATTable[").append(getName()).append("]: column[").append(iCols[tCount]).append("] not found!").ToString());
				}
				tCols[tCount] = tColumn;
			}
			return tCols;
		}
		public virtual CATColumn getColumn(string iName)
		{
			// This is a linear search by exact name: the first column with that name wins, and
			// null means no match. CATJoinTable overrides it to search aliases.
			for (int tIndex = 0; tIndex < _columns.Length; tIndex++)
			{
				if (com.ms.vjsharp.lang.StringImpl.equals(_columns[tIndex].getName(), iName))
				{
					return _columns[tIndex];
				}
			}
			return null;
		}
		public virtual string getName()
		{
			return _name;
		}
		private static CATColumn[] stringColumns(string[] iColumnNames)
		{
			// The columns are new and belong to no table, so the chained constructor claims all of
			// them.
			CATColumn[] tColumns = new CATColumn[iColumnNames.Length];
			for (int tIndex = 0; tIndex < iColumnNames.Length; tIndex++)
			{
				tColumns[tIndex] = new CATColumnString(iColumnNames[tIndex], 256);
			}
			return tColumns;
		}
		public override string ToString()
		{
			// The output is the class name and table name, then one indented line per column. For
			// example: "com.quavanex.catjsystem.catjsypersistency.CATTable [T]" followed by "
			// CATColumn[T.a]".
			java.lang.StringBuffer tString = new java.lang.StringBuffer();
			tString.append(com.ms.vjsharp.lang.ObjectImpl.getClass(this).getName());
			tString.append(" [");
			tString.append(_name);
			tString.append("]\n");
			for (int tColumnIndex = 0; tColumnIndex < _columns.Length; tColumnIndex++)
			{
				tString.append("   ");
				tString.append(_columns[tColumnIndex].ToString());
				tString.append("\n");
			}
			return tString.ToString();
		}
		#endregion
		#region Fields
		/// <summary>
		/// Public so that CATJoinTable can set the name and column list directly after using the
		/// parameterless constructor.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public string _name;
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public CATColumn[] _columns;
		#endregion
	}
	#endregion
}
