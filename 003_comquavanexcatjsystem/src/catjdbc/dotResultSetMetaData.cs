/*
 * Answers column metadata from the schema table that dotResultSet.getMetaData takes from the
 * reader, where each row of the table describes one result column. getColumnCount counts those
 * rows, and getColumnName finds a column by matching its ordinal. Provider SystemExceptions become
 * SQLException.
 */
namespace com.quavanex.catjsystem.catjdbc {
	using System;

	using com.quavanex.catjsystem;
	using com.quavanex.catjsystem.catjdbc;
	using com.ms.vjsharp.cor;
	using com.ms.vjsharp.lang;

	[JavaInterfaces("1;com/quavanex/catjsystem/catjdbc/ResultSetMetaData;")]
	[JavaFlags(32)]
	public class dotResultSetMetaData : ResultSetMetaData {
		private readonly System.Data.DataTable _dataTable;


		public dotResultSetMetaData(System.Data.DataTable iDataTable)
		{
			this._dataTable = iDataTable;
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual int getColumnCount()
		{
			int count = 0;
			try
			{
				count = this._dataTable.Rows.Count;
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
			return count;
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual string getColumnName(int iColumn)
		{
			string stringParam = null;
			try
			{
				System.Data.DataRowCollection rows = this._dataTable.Rows;
				int count = rows.Count;
				for (int i = 0; i < count; i++)
				{
					System.Data.DataRow row = rows[i];
					// Reads row[1] as the 0-based ordinal and row[0] as the name, comparing
					// against iColumn-1 because callers use 1-based indexes. Example:
					// getColumnName(2) returns the name in the row whose ordinal is 1; if no row
					// matches, the SQLException below is thrown.
					int ordinal = java.lang.Integer.parseInt(row[1].ToString());
					if (ordinal == (iColumn - 1))
					{
						stringParam = row[0].ToString();
						break;
					}
				}
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
			if (stringParam == null)
			{
				throw new java.sql.SQLException(new java.lang.StringBuffer().append("Column '").append(iColumn).append("' does not exists").ToString());
			}
			return stringParam;
		}

		[JavaFlags(4227077), JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual object MemberwiseClone()
		{
			ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}

		[JavaFlags(4227073)]
		public override string ToString()
		{
			return ObjectImpl.jloToString(this);
		}
	}
}
