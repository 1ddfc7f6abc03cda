/*
 * Base for typed table columns. Each subclass writes, reads and compares one value of its type at
 * the current position of a RandomAccessFile, and reports a fixed type code. A column keeps its
 * name for life and gets its owning table from the CATTable constructor through _setTable.
 */
using com.quavanex.catjsystem.catjsypersistency;

namespace com.quavanex.catjsystem.catjsypersistency
{
	#region Source
	public abstract class CATColumn
	{
		#region Constructors
		public CATColumn(string iName)
		{
			_name = iName;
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
		public virtual string getName()
		{
			return _name;
		}
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual void _setTable(CATTable iTable)
		{
			_table = iTable;
		}
		public virtual CATTable getTable()
		{
			return _table;
		}
		public abstract sbyte getColumnIdentifier();
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public abstract object readFromFile(java.io.RandomAccessFile iFile);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public abstract void writeToFile(java.io.RandomAccessFile iFile, object iValue);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
		public abstract bool compareToFile(java.io.RandomAccessFile iFile, object iValue);
		public override string ToString()
		{
			// Column "a" in table "T" prints CATColumn[T.a]; before it is attached it prints
			// CATColumn[(no table).a].
			if (_table == null)
			{
				return new java.lang.StringBuffer().append("CATColumn[(no table).").append(_name).append("]").ToString();
			}
			return new java.lang.StringBuffer().append("CATColumn[").append(_table.getName()).append(".").append(_name).append("]").ToString();
		}
		#endregion
		#region Fields
		private string _name;
		private CATTable _table;
		#endregion
	}
	#endregion
}
