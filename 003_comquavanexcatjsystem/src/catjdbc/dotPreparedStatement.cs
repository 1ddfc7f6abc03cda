/*
 * Binds positional parameters onto the ADO.NET command held in the inherited _cmd field and then
 * runs it, turning each Java-style setter call into an IDbDataParameter with an explicit DbType
 * and value. Every setter takes a 1-based index, pads the command's parameter list with blank
 * parameters up to that index, and writes into slot index-1, so values can be set in any order
 * before executeUpdate or executeQuery runs the command. setDate and setTimestamp route through
 * setObject, which holds the mapping from Java value types and dates to .NET types.
 * SystemExceptions raised by the provider are rethrown as SQLException through
 * dotException.getSQLException.
 */
namespace com.quavanex.catjsystem.catjdbc {
	using System;
	using System.Runtime.CompilerServices;

	using com.quavanex.catjsystem;
	using com.quavanex.catjsystem.catjdbc;
	using com.quavanex.catjsystem.catjsymonitor;
	using com.ms.vjsharp.cor;
	using com.ms.vjsharp.lang;

	[JavaInterfaces("1;com/quavanex/catjsystem/catjdbc/PreparedStatement;")]
	[JavaFlags(32)]
	public class dotPreparedStatement : dotStatement, PreparedStatement {
		/// <summary>
		/// Count of 100-nanosecond DateTime ticks at 1970-01-01, which setObject adds to Java
		/// milliseconds times 10,000 to build a DateTime for Date and Timestamp values.
		/// </summary>
		[JavaFlags(8)]
		static public long _UnixEpochTicks = 621355968000000000;

		private static CATIMonitor _trace = CATMonitorManager.get("com.quavanex.catjsystem.catjdbc.PreparedStatement");



		/// <summary>
		/// The command is supplied by the caller and shared with dotStatement; no parameters are
		/// created here, they appear when a setter first reaches an index.
		/// </summary>
		public dotPreparedStatement(dotConnection iCon, System.Data.IDbCommand iCmd) : base(iCon, iCmd)
		{
		}


		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual void setString(int iIndex, string iValue)
		{
			_trace.traceText(new java.lang.StringBuffer().append("called PreparedStatement.setString(").append(iIndex).append(",").append(iValue).append(")").ToString());
			// Indexes are 1-based as in JDBC; 0 or a negative index is rejected before the command
			// is touched, so the parameter list stays unchanged.
			if (iIndex < 1)
			{
				throw new java.sql.SQLException(new java.lang.StringBuffer().append("Error: index ").append(iIndex).append(" out of bounds").ToString());
			}
			try
			{
				int count = _cmd.Parameters.Count;
				// Grows the list with blank parameters so that slot iIndex-1 exists. Example: with
				// 1 parameter and iIndex 3 the loop runs for i = 1 and 2, the count becomes 3, and
				// index 2 is set; the parameter at index 1 keeps whatever CreateParameter gave it
				// until a later setter fills it.
				if (iIndex > count)
				{
					for (int i = count; i < iIndex; i++)
					{
						System.Data.IDbDataParameter parameter = _cmd.CreateParameter();
						_cmd.Parameters.Add(parameter);
					}
				}
				System.Data.IDbDataParameter p = (System.Data.IDbDataParameter) _cmd.Parameters[iIndex - 1];
				p.DbType = System.Data.DbType.String;
				p.Value = iValue;
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				// Provider errors arrive as SystemException and leave as SQLException, so callers
				// handle only the JDBC exception type; the same pattern closes every method in
				// this file.
				throw dotException.getSQLException(error);
			}
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual void setInt(int iIndex, int iValue)
		{
			_trace.traceText(new java.lang.StringBuffer().append("preparedStatement.setInt(").append(iIndex).append(",").append(iValue).append(")").ToString());
			if (iIndex < 1)
			{
				throw new java.sql.SQLException(new java.lang.StringBuffer().append("Error: index ").append(iIndex).append(" out of bounds").ToString());
			}
			try
			{
				int count = _cmd.Parameters.Count;
				if (iIndex > count)
				{
					for (int i = count; i < iIndex; i++)
					{
						System.Data.IDbDataParameter parameter = _cmd.CreateParameter();
						_cmd.Parameters.Add(parameter);
					}
				}
				System.Data.IDbDataParameter p = (System.Data.IDbDataParameter) _cmd.Parameters[iIndex - 1];
				p.DbType = System.Data.DbType.Int32;
				object valueObject = iValue;
				p.Value = valueObject;
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual void setBytes(int iIndex, sbyte[] iValue)
		{
			_trace.traceText(new java.lang.StringBuffer().append("preparedStatement.setBytes(").append(iIndex).append(",").append((object) iValue).append(")").ToString());
			if (iIndex < 1)
			{
				throw new java.sql.SQLException(new java.lang.StringBuffer().append("Error: index ").append(iIndex).append(" out of bounds").ToString());
			}
			try
			{
				int count = _cmd.Parameters.Count;
				if (iIndex > count)
				{
					for (int i = count; i < iIndex; i++)
					{
						System.Data.IDbDataParameter parameter = _cmd.CreateParameter();
						_cmd.Parameters.Add(parameter);
					}
				}
				System.Data.IDbDataParameter p = (System.Data.IDbDataParameter) _cmd.Parameters[iIndex - 1];
				p.DbType = System.Data.DbType.Binary;

				// A null array fails here with NullReferenceException, which is a SystemException
				// and so is rethrown as SQLException by the catch below.
				int size = iValue.Length;
				int arrayLength = size;
				if (arrayLength < 0)
				{
					throw new java.lang.NegativeArraySizeException();
				}
				byte[] bytes = new byte[arrayLength];
				// Each signed byte is reinterpreted as unsigned: in the default unchecked context
				// -1 becomes 255 and 127 stays 127, so the bit pattern handed to the provider
				// matches the Java bytes.
				for (int i = 0; i < size; i++)
				{
					bytes[i] = (byte)iValue[i];
				}

				// Size is set to the array length so the provider binds exactly that many bytes.
				p.Size = size;
				p.Value = bytes;		   
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual int executeUpdate()
		{
			_trace.traceText(new java.lang.StringBuffer().append("called PreparedStatement.executeUpdate() on ").append((object) this).ToString());
			try
			{
				// The raw ExecuteNonQuery result is stored in the shared _updateCount and
				// returned; unlike dotStatement.executeUpdate, a -1 result is passed through as
				// -1.
				_updateCount = _cmd.ExecuteNonQuery();
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
			_trace.traceText(new java.lang.StringBuffer().append("exiting PreparedStatement.executeUpdate() return=").append(_updateCount).ToString());
			return _updateCount;
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual void setBinaryStream(int iIndex, java.io.InputStream iIn, int iLength)
		{
			if (iIndex < 1)
			{
				throw new java.sql.SQLException(new java.lang.StringBuffer().append("Error: index ").append(iIndex).append(" out of bounds").ToString());
			}
			try
			{
				int count = _cmd.Parameters.Count;
				if (iIndex > count)
				{
					for (int i = count; i < iIndex; i++)
					{
						System.Data.IDbDataParameter parameter = _cmd.CreateParameter();
						_cmd.Parameters.Add(parameter);
					}
				}
				System.Data.IDbDataParameter p = (System.Data.IDbDataParameter) _cmd.Parameters[iIndex - 1];
				p.DbType = System.Data.DbType.Binary;
				int arrayLength = iLength;
				if (arrayLength < 0)
				{
					throw new java.lang.NegativeArraySizeException();
				}
				// Reads up to iLength bytes into a buffer of exactly that size, looping because
				// read may return fewer bytes than asked. Example: iLength 10 with reads of 4 and
				// then 6 ends with curPos 10. With iLength 0 the do-while still calls read once,
				// asking for 0 bytes.
				sbyte[] bytes = new sbyte[arrayLength];
				int curPos = 0;
				do
				{
					int bytesRead;
					try
					{
						bytesRead = iIn.read(bytes, curPos, iLength - curPos);
					}
					catch (java.io.IOException ex)
					{
						java.io.IOException ioe;
						ioe = ex;
						// An IOException from the stream becomes an SQLException carrying that
						// exception's text.
						throw new java.sql.SQLException(ioe.ToString());
					}
					// A negative count means end of stream: the loop stops, any bytes not yet
					// filled stay 0, and Size below is still set to iLength.
					if (bytesRead < 0)
					{
						break;
					}
					curPos += bytesRead;
				}
				while (curPos < iLength);
				arrayLength = iLength;
				if (arrayLength < 0)
				{
					throw new java.lang.NegativeArraySizeException();
				}
				// A second copy converts the signed buffer into unsigned bytes for the provider,
				// with the same bit reinterpretation as in setBytes.
				byte[] databytes = new byte[arrayLength];
				for (int i = 0; i < iLength; i++)
				{
					databytes[i] = (byte) bytes[i];
				}
				p.Size = iLength;
				p.Value = databytes;
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual ResultSet executeQuery()
		{
			_trace.traceText(new java.lang.StringBuffer().append("calling PreparedStatement.executeQuery() on ").append((object) this).ToString());
			ResultSet rs = null;
			try
			{
				// Runs the command with the parameters bound so far; the reader is handed to the
				// new dotResultSet, whose close() closes it.
				System.Data.IDataReader reader = _cmd.ExecuteReader();
				rs = new dotResultSet(reader);
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
			_trace.traceText(new java.lang.StringBuffer().append("exiting PreparedStatement.executeQuery() result=").append((object) rs).ToString());
			return rs;
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual void setObject(int iIndex, object iValue)
		{
			if (iValue != null)
			{
				_trace.traceText(new java.lang.StringBuffer().append("called PreparedStatement.setObject(").append(iIndex).append(",").append(iValue).append(") valueType=").append(ObjectImpl.getClass(iValue)).ToString());
			}
			if (iIndex < 1)
			{
				throw new java.sql.SQLException(new java.lang.StringBuffer().append("Error: index ").append(iIndex).append(" out of bounds").ToString());
			}
			try
			{
				int count = _cmd.Parameters.Count;
				if (iIndex > count)
				{
					for (int i = count; i < iIndex; i++)
					{
						System.Data.IDbDataParameter parameter = _cmd.CreateParameter();
						_cmd.Parameters.Add(parameter);
					}
				}
				System.Data.IDbDataParameter p = (System.Data.IDbDataParameter) _cmd.Parameters[iIndex - 1];
				// String is the default, so a null value is bound as a String-typed null.
				System.Data.DbType type = System.Data.DbType.String;
				object val = null;
				bool isNull = false;
				// The checks run in a fixed order and the first match picks the DbType and the
				// unwrapped .NET value; any class not listed throws SQLException after the padding
				// above has already happened, leaving the target slot's type and value untouched.
				if (iValue == null)
				{
					isNull = true;
					val = null;
				}
				else if (__n214b0f1c28eed475ce67c68b.isInstanceOfString(iValue))
				{
					type = System.Data.DbType.String;
					val = iValue;
				}
				else if (iValue is java.lang.Integer)
				{
					type = System.Data.DbType.Int32;
					int tempVal = ((java.lang.Integer) iValue).intValue();
					val = tempVal;
				}
				else if (iValue is java.sql.Date)
				{
					// Milliseconds since 1970 become ticks by multiplying by 10,000 and adding
					// _UnixEpochTicks, then .Date drops the time of day. Example: 86,400,000 ms
					// gives 864,000,000,000 plus 621,355,968,000,000,000 ticks, which is
					// 1970-01-02 00:00:00. The resulting DateTime has unspecified kind, so no
					// time-zone adjustment is applied.
					type = System.Data.DbType.DateTime;
					long dateMillis = ((java.util.Date) ((java.sql.Date) iValue)).getTime();
					long dateTicks = 10000L * dateMillis + _UnixEpochTicks;
					val = new System.DateTime(dateTicks).Date;
				}
				else if (iValue is java.sql.Timestamp)
				{
					// Same tick conversion as for dates but without truncation, so the time of day
					// is kept to the millisecond.
					type = System.Data.DbType.DateTime;
					long timeMillis = ((java.util.Date) ((java.sql.Timestamp) iValue)).getTime();
					long timeTicks = 10000L * timeMillis + _UnixEpochTicks;
					val = new System.DateTime(timeTicks);
				}
				else if (iValue is java.lang.Boolean)
				{
					type = System.Data.DbType.Boolean;
					val = ((java.lang.Boolean) iValue).booleanValue();
				}
				else if (iValue is java.lang.Short)
				{
					type = System.Data.DbType.Int16;
					val = ((java.lang.Short) iValue).shortValue();
				}
				else if (iValue is java.lang.Long)
				{
					type = System.Data.DbType.Int64;
					val = ((java.lang.Long) iValue).longValue();
				}
				else if (iValue is java.lang.Double)
				{
					type = System.Data.DbType.Double;
					val = ((java.lang.Double) iValue).doubleValue();
				}
				else {
					// Float gets its own message; every other unlisted class is named in the
					// generic message below.
					if (iValue is java.lang.Float) {
						throw new java.sql.SQLException("Unsupported type 'Float' passed to setObject()");
					}

					throw new java.sql.SQLException(new java.lang.StringBuffer().append("Unsupported type passed to setObject(): ").append(ObjectImpl.getClass(iValue)).ToString());
				}
				// DbType is set from the chosen type, so the provider does not have to infer it
				// from the value.
				p.DbType = type;
				p.Value = val;
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual void setDate(int iIndex, java.sql.Date iValue)
		{
			// The trace string is only built when debugging is on; the binding, including the
			// index check and truncation to the date part, is done by setObject.
			if (_trace.isDebugging())
			{
				_trace.traceText(new java.lang.StringBuffer().append("preparedStatement.setDate(").append(iIndex).append(",").append((object) iValue).append(")").ToString());
			}
			setObject(iIndex, iValue);
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual void setTimestamp(int iIndex, java.sql.Timestamp iTime)
		{
			_trace.traceText(new java.lang.StringBuffer().append("preparedStatement.setTimestamp(").append(iIndex).append(",").append((object) iTime).append(")").ToString());
			// Delegates to setObject, which binds a DateTime that keeps the time of day.
			setObject(iIndex, iTime);
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public virtual void setNull(int iIndex, int iSqlType)
		{
			_trace.traceText(new java.lang.StringBuffer().append("preparedStatement.setNull(").append(iIndex).append(",").append(iSqlType).append(")").ToString());
			if (iIndex < 1)
			{
				throw new java.sql.SQLException(new java.lang.StringBuffer().append("Error: index ").append(iIndex).append(" out of bounds").ToString());
			}
			try
			{
				int count = _cmd.Parameters.Count;
				if (iIndex > count)
				{
					for (int i = count; i < iIndex; i++)
					{
						System.Data.IDbDataParameter parameter = _cmd.CreateParameter();
						_cmd.Parameters.Add(parameter);
					}
				}
				System.Data.IDbDataParameter p = (System.Data.IDbDataParameter) _cmd.Parameters[iIndex - 1];
				// Only type code -4 selects Binary; every other code, including ones for numbers
				// or dates, binds a String-typed null.
				System.Data.DbType type = System.Data.DbType.String;
				if (iSqlType == -4)
				{
					type = System.Data.DbType.Binary;
				}
				p.DbType = type;
				p.Value = null;
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
		}
	}
}
