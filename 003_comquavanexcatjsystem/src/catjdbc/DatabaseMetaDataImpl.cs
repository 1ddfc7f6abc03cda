using System;
using System.Data;
using System.Data.Common;
using java.sql;
using xObject = com.ms.vjsharp.lang.ObjectImpl;
using com.ms.vjsharp.cor;
namespace com.quavanex.catjsystem.catjdbc
{
	/// <summary>
	/// Metadata of a dotConnection, read from the provider's schema collections, so it serves DB2,
	/// Oracle and OLE DB connections alike.
	/// </summary>
	[JavaInterfaces("1;com/quavanex/catjsystem/catjdbc/DatabaseMetaData;")]
	public class DatabaseMetaDataImpl : DatabaseMetaData
	{
		private readonly dotConnection _connection;
		public DatabaseMetaDataImpl(dotConnection iConnection)
		{
			this._connection = iConnection;
		}
		/// <summary>
		/// Looks the name up in the provider's "Tables" collection; names are compared without case,
		/// as the databases keep unquoted names in one case (DB2 and Oracle upper).
		/// </summary>
		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual bool tableExists(String iName)
		{
			DriverManager._trace.traceText(new System.Text.StringBuilder().Append("called DatabaseMetaData.tableExists(").Append(iName).Append(") on ").Append(this._connection).ToString());
			try
			{
				DataTable tables = ((DbConnection)this._connection._con).GetSchema("Tables");
				foreach (DataRow row in tables.Rows)
				{
					if (String.Equals(row["TABLE_NAME"] as String, iName, StringComparison.OrdinalIgnoreCase))
						return true;
				}
				return false;
			}
			catch (SystemException e)
			{
				throw dotException.getSQLException(e);
			}
		}
		[JavaFlags(4227077)]
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual System.Object MemberwiseClone()
		{
			xObject.clone(this);
			return base.MemberwiseClone();
		}
		[JavaFlags(4227073)] public override System.String ToString()
		{
			return xObject.jloToString(this);
		}
	}
}
