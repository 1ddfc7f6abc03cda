/*
 * Declares a statement that takes SQL text on each call: executeQuery returns a ResultSet and
 * executeUpdate an int.
 */
using System;
namespace com.quavanex.catjsystem.catjdbc
{

	[com.ms.vjsharp.cor.JavaInterface]
	public interface Statement
	{
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		ResultSet executeQuery(System.String iSql);
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		void  close();
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		int  executeUpdate(System.String iSql);
	}
}
