/*
 * Declares the read side of a query result. next moves a row cursor and returns a bool, and the
 * get methods read columns of the current row. wasNull, getMetaData and close round out the
 * cursor, and each member is marked as able to throw java.sql.SQLException.
 */
using System;
namespace com.quavanex.catjsystem.catjdbc
{

	[com.ms.vjsharp.cor.JavaInterface]
	public interface ResultSet
	{
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		ResultSetMetaData getMetaData();
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		bool next();
		// Get Methods
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		sbyte[] getBytes(int iColIndex);
		/// <summary>
		/// getBytes, getString, getBinaryStream, getBlob and getInt each come in two forms, one by
		/// int column index and one by column name string.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		sbyte[] getBytes(System.String iCName);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		System.String getString(int iColIndex);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		System.String getString(System.String iCName);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		void  close();
		/// <summary>
		/// wasNull takes no column argument, so it can only report state the result set keeps from
		/// an earlier call.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		bool wasNull();
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		java.io.InputStream getBinaryStream(int iColIndex);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		java.io.InputStream getBinaryStream(System.String iCName);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		Blob getBlob(int iColIndex);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		Blob getBlob(System.String iCName);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		int  getInt(int iColIndex);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		int  getInt(System.String iCName);
		/// <summary>
		/// getLong, getObject and getTimestamp have only the index form, so a caller holding a
		/// column name must first find its index, for example through getMetaData.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		long  getLong(int iColIndex);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		System.Object getObject(int iColIndex);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		java.sql.Timestamp getTimestamp(int iColIndex);
	}
}
