/*
 * Declares a statement whose values are bound by index with the set methods before it runs. Its
 * executeUpdate and executeQuery take no SQL text, unlike the Statement overloads it inherits.
 * Each member is marked as able to throw java.sql.SQLException.
 */
using System;
namespace com.quavanex.catjsystem.catjdbc
{

	[com.ms.vjsharp.cor.JavaInterface]
	[com.ms.vjsharp.cor.JavaInterfaces("1;com/quavanex/catjsystem/catjdbc/Statement;")]
	public interface PreparedStatement : Statement
	{
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		void  setString(int iIndex, System.String iValue);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		void  setInt(int iIndex, int iValue);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		void  setBytes(int iIndex, sbyte[] iValue);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		void  setObject(int iIndex, System.Object iValue);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		void  setDate(int iIndex, java.sql.Date iValue);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		int  executeUpdate();
		/// <summary>
		/// setBinaryStream needs the byte count iLength along with the stream, so the caller must
		/// know the length before binding.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		void  setBinaryStream(int iIndex, java.io.InputStream iIn, int iLength);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		ResultSet executeQuery();
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		void  setTimestamp(int iIndex, java.sql.Timestamp iTime);
		/// <summary>
		/// setNull takes an int SQL type code instead of a value, so a null can still be bound with
		/// a type.
		/// </summary>
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		void  setNull(int iIndex, int iSqlType);
	}
}
