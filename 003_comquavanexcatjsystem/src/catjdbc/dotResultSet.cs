/*
 * Wraps an ADO.NET IDataReader in a JDBC-style result set: next() advances the reader, and typed
 * getters read the current row by 1-based column index or by column name. The name-based getters
 * resolve the name with GetOrdinal and call the index-based overload, so the index checks and null
 * handling sit in one place. Each index-based getter records in _wasNull whether the column held
 * database NULL, which wasNull() reports afterwards, and returns null or 0 in that case.
 * getMetaData exposes the reader's schema table through dotResultSetMetaData, close() closes the
 * reader, and provider SystemExceptions are rethrown as SQLException.
 */
namespace com.quavanex.catjsystem.catjdbc {
	using System;
	using System.Runtime.CompilerServices;

	using com.quavanex.catjsystem;
	using com.quavanex.catjsystem.catjdbc;
	using com.quavanex.catjsystem.catjsymonitor;
	using com.ms.vjsharp.cor;
	using com.ms.vjsharp.lang;

	[JavaFlags(48)]
	[JavaInterfaces("1;com/quavanex/catjsystem/catjdbc/ResultSet;")]
	public sealed class dotResultSet : ResultSet {
		/// <summary>
		/// Reader produced by a command's ExecuteReader; the getters read whatever row the last
		/// next() call moved it to.
		/// </summary>
		private readonly System.Data.IDataReader _reader;
		/// <summary>
		/// Null flag of the most recent index-based getter call; it starts false, so wasNull()
		/// before any read reports false.
		/// </summary>
		private bool _wasNull;
		[JavaFlags(8)]
		public static System.DateTime _UnixEpoch = new System.DateTime(1970, 1, 1);
		private static CATIMonitor _trace = CATMonitorManager.get("com.quavanex.catjsystem.catjdbc.ResultSet");


		[JavaFlags(0)]
		public dotResultSet(System.Data.IDataReader iReader)
		{
			this._wasNull = false;
			this._reader = iReader;
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public ResultSetMetaData getMetaData()
		{
			ResultSetMetaData resMD = null;
			try
			{
				// The schema table is fetched again on every call, so each call returns a new
				// metadata object.
				System.Data.DataTable dt = this._reader.GetSchemaTable();
				resMD = new dotResultSetMetaData(dt);
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
			return resMD;
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public bool next()
		{
			bool hasNext = false;
			try
			{
				// Read moves to the next row and returns false once past the last one; the result
				// is traced before it is returned.
				hasNext = this._reader.Read();
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
			_trace.traceText(new java.lang.StringBuffer().append("ResultSet.next() ").append((object) this).append(" returns ").append(hasNext).ToString());
			return hasNext;
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public sbyte[] getBytes(int iColIndex)
		{
			if (iColIndex < 1)
			{
				throw new java.sql.SQLException(new java.lang.StringBuffer().append("Error: Column index '").append(iColIndex).append("' is out of bound").ToString());
			}
			sbyte[] returnedBytes = null;
			// Callers pass 1-based indexes while the reader takes 0-based ordinals, so vpos is one
			// less.
			int vpos = iColIndex - 1;
			try
			{
				if (!this._reader.IsDBNull(vpos))
				{
					// Calling GetBytes with a null buffer returns the field's length without
					// copying; that sizes the array, and the second call copies the whole field
					// from offset 0.
					long numBytes = this._reader.GetBytes(vpos, 0L, null, 0, 0);
					if (numBytes >= 0L)
					{
						int arrayLength = (int)numBytes;
						if (arrayLength < 0)
						{
							throw new java.lang.NegativeArraySizeException();
						}
						byte[] bytes = new byte[arrayLength];
						long bytesRead = this._reader.GetBytes(vpos, 0L, bytes, 0, (int) numBytes);
						// A short read is reported as SQLException naming both counts, for example
						// 3 bytes read while 5 were expected.
						if (bytesRead != numBytes)
						{
							throw new java.sql.SQLException(new java.lang.StringBuffer().append("Error: read ").append(bytesRead).append(" bytes while ").append(numBytes).append(" expected").ToString());
						}
						arrayLength = (int)numBytes;
						if (arrayLength < 0)
						{
							throw new java.lang.NegativeArraySizeException();
						}
						returnedBytes = new sbyte[arrayLength];
						// Each unsigned byte is reinterpreted as signed for the Java-style array,
						// so 255 becomes -1.
						for (int i = 0; i < numBytes; i++)
						{
							returnedBytes[i] = (sbyte) bytes[i];
						}
					}
					this._wasNull = false;
				}
				else
				{
					this._wasNull = true;
				}
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
			return returnedBytes;
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public sbyte[] getBytes(string iCName)
		{
			sbyte[] returnedBytes = null;
			try
			{
				// GetOrdinal gives a 0-based position, so 1 is added for the index-based overload,
				// which subtracts it again. Example: a column at ordinal 2 is read as getBytes(3)
				// with vpos 2. An unknown name makes GetOrdinal throw, and that becomes
				// SQLException here.
				int ordinal = this._reader.GetOrdinal(iCName);
				returnedBytes = this.getBytes(ordinal + 1);
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
			return returnedBytes;
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public string getString(int iColIndex)
		{
			if (iColIndex < 1)
			{
				throw new java.sql.SQLException(new java.lang.StringBuffer().append("Error: Column index '").append(iColIndex).append("' is out of bound").ToString());
			}
			string value = null;
			int vpos = iColIndex - 1;
			try
			{
				if (!this._reader.IsDBNull(vpos))
				{
					value = this._reader.GetString(vpos);
					this._wasNull = false;
				}
				else
				{
					this._wasNull = true;
				}
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
			return value;
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public string getString(string iCName)
		{
			string value = null;
			try
			{
				int ordinal = this._reader.GetOrdinal(iCName);
				value = this.getString(ordinal + 1);
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
			return value;
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public void close()
		{
			_trace.traceText(new java.lang.StringBuffer().append("ResultSet.close() on ").append((object) this).ToString());
			try
			{
				// Closes only the reader; the command belongs to the statement and is disposed by
				// dotStatement.close().
				this._reader.Close();
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public bool wasNull()
		{
			return this._wasNull;
		}


		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public java.io.InputStream getBinaryStream(int iColIndex)
		{
			if (iColIndex < 1)
			{
				throw new java.sql.SQLException(new java.lang.StringBuffer().append("Error: Column index '").append(iColIndex).append("' is out of bound").ToString());
			}
			java.io.InputStream stream = null;
			int vpos = iColIndex - 1;
			try
			{
				// Reads the whole field into memory the same way getBytes does and wraps the
				// signed copy in a ByteArrayInputStream; a NULL column returns null with _wasNull
				// set.
				if (!this._reader.IsDBNull(vpos))
				{
					long numBytes = this._reader.GetBytes(vpos, 0L, null, 0, 0);
					if (numBytes >= 0L)
					{
						int arrayLength = (int)numBytes;
						if (arrayLength < 0)
						{
							throw new java.lang.NegativeArraySizeException();
						}
						byte[] bytes = new byte[arrayLength];
						long bytesRead = this._reader.GetBytes(vpos, 0L, bytes, 0, (int) numBytes);
						if (bytesRead != numBytes)
						{
							throw new java.sql.SQLException(new java.lang.StringBuffer().append("Error: read ").append(bytesRead).append(" bytes while ").append(numBytes).append(" expected").ToString());
						}
						arrayLength = (int)numBytes;
						if (arrayLength < 0)
						{
							throw new java.lang.NegativeArraySizeException();
						}
						sbyte[] returnedBytes = new sbyte[arrayLength];
						for (int i = 0; i < numBytes; i++)
						{
							returnedBytes[i] = (sbyte) bytes[i];
						}
						stream = new java.io.ByteArrayInputStream(returnedBytes);
					}
					this._wasNull = false;
				}
				else
				{
					this._wasNull = true;
				}
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
			return stream;
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public java.io.InputStream getBinaryStream(string iCName)
		{
			java.io.InputStream stream = null;
			try
			{
				int ordinal = this._reader.GetOrdinal(iCName);
				stream = this.getBinaryStream(ordinal + 1);
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
			return stream;
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public Blob getBlob(int iColIndex)
		{
			throw new java.sql.SQLException("AVE: NOT YET IMPLEMENTED");
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public Blob getBlob(string iCName)
		{
			throw new java.sql.SQLException("AVE: NOT YET IMPLEMENTED");
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public int getInt(int iColIndex)
		{
			if (iColIndex < 1)
			{
				throw new java.sql.SQLException(new java.lang.StringBuffer().append("Error: Column index '").append(iColIndex).append("' is out of bound").ToString());
			}
			int value = 0;
			int vpos = iColIndex - 1;
			try
			{
				if (!this._reader.IsDBNull(vpos))
				{
					// A NULL column yields 0, so callers must check wasNull() to tell it apart
					// from a stored 0.
					value = this._reader.GetInt32(vpos);
					this._wasNull = false;
				}
				else
				{
					this._wasNull = true;
				}
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
			return value;
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public int getInt(string iCName)
		{
			int value = 0;
			try
			{
				int ordinal = this._reader.GetOrdinal(iCName);
				value = this.getInt(ordinal + 1);
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
			return value;
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public long getLong(int iColIndex)
		{
			_trace.traceText(new java.lang.StringBuffer().append("resultSet.getInt(").append(iColIndex).append(")").ToString());
			if (iColIndex < 1)
			{
				throw new java.sql.SQLException(new java.lang.StringBuffer().append("Error: Column index '").append(iColIndex).append("' is out of bound").ToString());
			}
			long value = 0L;
			int vpos = iColIndex - 1;
			try
			{
				if (!this._reader.IsDBNull(vpos))
				{
					// GetInt64 reads the field as a 64-bit integer; NULL yields 0 as in getInt.
					value = this._reader.GetInt64(vpos);
					this._wasNull = false;
				}
				else
				{
					this._wasNull = true;
				}
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
			return value;
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public object getObject(int iColIndex)
		{
			if (iColIndex < 1)
			{
				throw new java.sql.SQLException(new java.lang.StringBuffer().append("Error: Column index '").append(iColIndex).append("' is out of bound").ToString());
			}
			object value = null;
			int vpos = iColIndex - 1;
			try
			{
				if (!this._reader.IsDBNull(vpos))
				{
					// GetValue returns the provider's own .NET value such as DateTime or Int32,
					// not a Java wrapper; the IsDBNull check makes NULL come back as null rather
					// than DBNull.Value.
					value = this._reader.GetValue(vpos);
					this._wasNull = false;
				}
				else
				{
					this._wasNull = true;
				}
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
			return value;
		}

		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public java.sql.Timestamp getTimestamp(int iColIndex)
		{
			_trace.traceText(new java.lang.StringBuffer().append("resultSet.getTimestamp(").append(iColIndex).append(")").ToString());
			// Goes through getObject so _wasNull is set and NULL maps to null; any non-null value
			// has to be a DateTime for the cast below to succeed.
			object value = this.getObject(iColIndex);
			if (value == null)
			{
				return null;
			}
			System.DateTime dateTime = (System.DateTime) value;
			// Milliseconds since 1970 are the tick difference divided by 10,000, truncating toward
			// zero. Example: 1970-01-01 00:00:01.5 is 15,000,000 ticks after the epoch, giving
			// 1,500 ms; times before 1970 give negative milliseconds.
			System.TimeSpan timeSpan = dateTime.Subtract(_UnixEpoch);
			long ticks = timeSpan.Ticks;
			long millis = ticks / 10000L;
			return new java.sql.Timestamp(millis);
		}

		[JavaFlags(4227077), JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public object MemberwiseClone()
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
