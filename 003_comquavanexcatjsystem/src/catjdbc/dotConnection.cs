/*
 * Wraps an ADO.NET connection behind the Connection interface and adds autocommit and transaction
 * handling. With autocommit off, the first createStatement or prepareStatement begins a
 * transaction, and every later command joins it until commit or rollback ends it; the next
 * statement then begins a new one. Each instance registers with the current session, if there is
 * one, so the session's stop call closes it and rolls back any open transaction. The database
 * brand read from the URL decides whether '?' placeholders are rewritten for Oracle.
 */
using System;
using System.Data;
using java.sql;
using xObject = com.ms.vjsharp.lang.ObjectImpl;
using xString = com.ms.vjsharp.lang.StringImpl;
using com.ms.vjsharp.cor;
namespace com.quavanex.catjsystem.catjdbc
{
	[JavaInterfaces("2;com/quavanex/catjsystem/catjdbc/Connection;com/quavanex/catjsystem/CATRequestListener;")][JavaFlags(1056)]
	public abstract class dotConnection: Connection, CATRequestListener
	{
		[JavaFlags(20)] public readonly IDbConnection _con;
		[JavaFlags(20)] public readonly String _url;
		/// <summary>
		/// This stays 0 until getDatabaseBrand finds a known prefix; it is then 1 for DB2 or 2 for
		/// Oracle.
		/// </summary>
		private int _dbBrand = 0;
		private bool _closed = true;
		private bool _isAutoCommit = true;
		private IDbTransaction _transaction = null;
		/// <summary>
		/// Holds the values of the TRANS_ constants below, which the methods write as literals: 1
		/// while a transaction is open, and 2 or 3 after a commit or rollback.
		/// </summary>
		private int _trState = 0;
		/// <summary>
		/// A value of 1 selects ReadUncommitted when a transaction begins. Any other value,
		/// including this default, selects ReadCommitted.
		/// </summary>
		private int _isolation = 2;
		private const int TRANS_NONE = 0;
		private const int TRANS_BEGIN = 1;
		private const int TRANS_COMMIT = 2;
		private const int TRANS_ROLLBACK = 3;
		[JavaFlags(4)] public dotConnection(IDbConnection iCon, String iURL)
		{
			this._con = iCon;
			this._url = iURL;
			this._closed = false;
			CATSession session = CATSession.getCurrentSession();
			if (session != null)
				session.addRequestListener(this);
		}
		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual void close()
		{
			this.close(true);
		}
		[JavaThrownExceptions("1;java/sql/SQLException;")]
		private void close(bool iRelease)
		{
			DriverManager._trace.traceText(new System.Text.StringBuilder().Append("called Connection.close() on ").Append(this).Append("\n").ToString());
			// A second close does nothing. An open transaction is rolled back before the
			// underlying connection is closed.
			if (this._closed == false)
			{
				try
				{
					if (this._transaction != null && this._trState == 1)
						this._transaction.Rollback();
					this._transaction = null;
					this._trState = 0;
					// Only with iRelease is the connection closed and marked closed; otherwise
					// only the transaction is dropped.
					if (iRelease)
					{
						this._con.Close();
						this._closed = true;
					}
				}
				catch (SystemException e)
				{
					throw dotException.getSQLException(e);
				}
			}
		}
		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual void setAutoCommit(bool iAutoCommit)
		{
			DriverManager._trace.traceText(new System.Text.StringBuilder().Append("called Connection.setAutoCommit(").Append(iAutoCommit).Append(") on ").Append(this).ToString());
			// Commits before the flag changes, because commit throws while autocommit is true.
			// Turning autocommit on with an open transaction therefore commits it.
			if (iAutoCommit && this._isAutoCommit == false && this._transaction != null)
				this.commit();
			this._isAutoCommit = iAutoCommit;
		}
		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual void commit()
		{
			DriverManager._trace.traceText(new System.Text.StringBuilder().Append("called Connection.commit() on ").Append(this).ToString());
			if (this._isAutoCommit)
				throw new SQLException("Error: commit() called on connection with autocommit=true");
			// No transaction has begun, so nothing is sent to the database and only the state is
			// recorded.
			if (this._transaction == null)
				this._trState = 2;
			else
			{
				try
				{
					this._transaction.Commit();
				}
				catch (SystemException e)
				{
					throw dotException.getSQLException(e);
				}
				// The transaction is cleared only after a successful Commit, so on failure it
				// stays and a later rollback can still reach it.
				this._transaction = null;
				this._trState = 2;
			}
		}
		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual void rollback()
		{
			DriverManager._trace.traceText(new System.Text.StringBuilder().Append("called Connection.rollback() on ").Append(this).ToString());
			if (this._isAutoCommit)
				throw new SQLException("Error: rollback() called on connection with autocommit=true");
			if (this._transaction == null)
				this._trState = 3;
			else
			{
				try
				{
					this._transaction.Rollback();
				}
				catch (SystemException e)
				{
					throw dotException.getSQLException(e);
				}
				this._transaction = null;
				this._trState = 3;
			}
		}
		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual Statement createStatement()
		{
			DriverManager._trace.traceText(new System.Text.StringBuilder().Append("called Connection.createStatement() on ").Append(this).ToString());
			Statement stmt = null;
			try
			{
				// In manual mode the transaction begins here, on first use, so a connection that
				// never creates a statement never begins one.
				if (this._isAutoCommit == false && this._transaction == null)
				{
					IsolationLevel il = IsolationLevel.ReadCommitted;
					if (this._isolation == 1)
						il = IsolationLevel.ReadUncommitted;
					this._transaction = this._con.BeginTransaction(il);
					this._trState = 1;
				}
				IDbCommand icmd = this._con.CreateCommand();
				if (this._isAutoCommit == false)
				{
					icmd.Connection = this._con;
					icmd.Transaction = this._transaction;
				}
				stmt = new dotStatement(this,icmd);
			}
			catch (SystemException e)
			{
				throw dotException.getSQLException(e);
			}
			DriverManager._trace.traceText(new System.Text.StringBuilder().Append("Connection.createStatement() on ").Append(this).Append(" return=").Append(stmt).Append("\n").ToString());
			return stmt;
		}
		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual PreparedStatement prepareStatement(String iSql)
		{
			DriverManager._trace.traceText(new System.Text.StringBuilder().Append("called Connection.prepareStatement(").Append(iSql).Append(") on ").Append(this).ToString());
			PreparedStatement stmt = null;
			try
			{
				IDbCommand icmd = this._con.CreateCommand();
				// For Oracle, each '?' becomes a numbered named parameter, so "WHERE A=? AND B=?"
				// becomes "WHERE A=:p1 AND B=:p2".
				if (this.getDatabaseBrand() == 2)
				{
					int pCount = 0;
					System.Text.StringBuilder s = new System.Text.StringBuilder();
					for (int i = 0; (i<xString.length(iSql)); i++)
					{
						char c = xString.charAt(iSql,i);
						if (c == '?')
						{
							s.Append(":p");
							pCount++;
							s.Append(pCount);
						}
						else
							s.Append(c);
					}
					icmd.CommandText = s.ToString();
				}
				else
					icmd.CommandText = iSql;
				if (this._isAutoCommit == false)
				{
					if (this._transaction == null)
					{
						IsolationLevel il = IsolationLevel.ReadCommitted;
						if (this._isolation == 1)
							il = IsolationLevel.ReadUncommitted;
						this._transaction = this._con.BeginTransaction(il);
						this._trState = 1;
					}
					icmd.Connection = this._con;
					icmd.Transaction = this._transaction;
					// The command is prepared only in manual mode, after it has joined the
					// transaction.
					icmd.Prepare();
				}
				stmt = new dotPreparedStatement(this,icmd);
			}
			catch (SystemException e)
			{
				throw dotException.getSQLException(e);
			}
			DriverManager._trace.traceText(new System.Text.StringBuilder().Append("exit Connection.prepareStatement() return=").Append(stmt).Append("\n").ToString());
			return stmt;
		}
		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual String getURL()
		{
			return this._url;
		}
		public virtual void start(CATSession iSession)
		{
		}
		public virtual void stop(CATSession iSession)
		{
			DriverManager._trace.traceText(new System.Text.StringBuilder().Append("called Connection.stop(").Append(iSession).Append(") on ").Append(this).ToString());
			if (this._closed == false)
			{
				try
				{
					// Errors while closing at session end are printed, not passed back to the
					// session.
					this.close();
				}
				catch (SQLException e)
				{
					e.printStackTrace();
				}
			}
		}
		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual DatabaseMetaData getMetaData()
		{
			// Each call returns a new metadata object.
			return new DatabaseMetaDataImpl(this);
		}
		public virtual int getDatabaseBrand()
		{
			if (this._dbBrand == 0)
			{
				if (xString.startsWith(this._url,"jdbc:db2"))
					this._dbBrand = 1;
				else
				{
					if (xString.startsWith(this._url,"jdbc:oracle"))
						this._dbBrand = 2;
				}
			}
			return this._dbBrand;
		}
		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual void setTransactionIsolation(int iLevel)
		{
			// The level is read only when a transaction begins, so it does not change a
			// transaction that is already open.
			this._isolation = iLevel;
		}
		[JavaFlags(4227077)]
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public new virtual System.Object MemberwiseClone()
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
