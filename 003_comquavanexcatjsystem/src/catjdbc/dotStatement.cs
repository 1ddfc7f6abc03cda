/*
 * Runs plain SQL text through one ADO.NET IDbCommand tied to a dotConnection: each executeQuery or
 * executeUpdate overwrites the command's CommandText before executing, so one statement object can
 * run many queries in turn. The command and _updateCount are shared with dotPreparedStatement,
 * which binds parameters onto the same command. Provider SystemExceptions are rethrown as
 * SQLException.
 */
namespace com.quavanex.catjsystem.catjdbc {
	using System;

	using com.quavanex.catjsystem;
	using com.quavanex.catjsystem.catjdbc;
	using com.quavanex.catjsystem.catjsymonitor;
	using com.ms.vjsharp.cor;
	using com.ms.vjsharp.lang;

	[JavaInterfaces("1;com/quavanex/catjsystem/catjdbc/Statement;")]
	[JavaFlags(32)]
	public class dotStatement : Statement {

		[JavaFlags(20)]
		public readonly dotConnection _con;
		/// <summary>
		/// Command passed in by the creator and disposed by close().
		/// </summary>
		[JavaFlags(20)]
		public readonly System.Data.IDbCommand _cmd;
		/// <summary>
		/// Row count of the last update, kept between calls and written by both this class and
		/// dotPreparedStatement.
		/// </summary>
		[JavaFlags(4)]
		public int _updateCount;
		private static CATIMonitor _trace = CATMonitorManager.get("com.quavanex.catjsystem.catjdbc.Statement");


		public dotStatement(dotConnection iCon, System.Data.IDbCommand iCmd)
		{
			this._updateCount = 0;
			this._con = iCon;
			this._cmd = iCmd;
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual ResultSet executeQuery(string iSql)
		{
			_trace.traceText(new java.lang.StringBuffer().append("calling Statement.executeQuery(").append(iSql).append(")").ToString());
			ResultSet rs = null;
			if (iSql == null)
			{
				throw new java.sql.SQLException("Error: null query passed to executeQuery()");
			}
			try
			{
				// Setting CommandText replaces the SQL left by any earlier call; parameters
				// already on the command are not cleared.
				this._cmd.CommandText = iSql;
				System.Data.IDataReader reader = this._cmd.ExecuteReader();
				rs = new dotResultSet(reader);
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
			return rs;
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual void close()
		{
			_trace.traceText(new java.lang.StringBuffer().append("Statement.close() on ").append((object) this).ToString());
			try
			{
				this._cmd.Dispose();
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual int executeUpdate(string iSql)
		{
			_trace.traceText(new java.lang.StringBuffer().append("calling Statement.executeUpdate(").append(iSql).append(")").ToString());
			try
			{
				this._cmd.CommandText = iSql;
				this._updateCount = this._cmd.ExecuteNonQuery();
				// ExecuteNonQuery reports -1 when no row count applies, such as for a SELECT; that
				// is mapped to 0 so callers always get a non-negative count.
				if (this._updateCount == -1)
				{
					this._updateCount = 0;
				}
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
			_trace.traceText(new java.lang.StringBuffer().append("exiting Statement.executeUpdate(").append(iSql).append(") return=").append(this._updateCount).ToString());
			return this._updateCount;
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
