/*
 * Declares column description: getColumnCount gives the number of columns and getColumnName maps
 * an int column to its name.
 */
using System;
namespace com.quavanex.catjsystem.catjdbc
{

	[com.ms.vjsharp.cor.JavaInterface]
	public interface ResultSetMetaData
	{
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		int  getColumnCount();		
		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/sql/SQLException;")]
		System.String getColumnName(int column);
	}
}
