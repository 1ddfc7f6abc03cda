/*
 * Declares a row cursor: next moves on, the getters read columns by name, and getRow returns a
 * whole row.
 */
using System;
namespace com.quavanex.catjsystem.catjsypersistency
{

	[com.ms.vjsharp.cor.JavaInterface]
	public interface CATResultSet
	{
		int getCount();
		bool next();
		System.String getString(System.String iName);
		int getInteger(System.String iName);
		sbyte[] getBytes(System.String iName);
		System.Object[] getRow();
		void  close();
	}
}
