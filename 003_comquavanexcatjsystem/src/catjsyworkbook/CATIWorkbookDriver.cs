/*
 * Declares storage of named byte content: list the names, get, set or delete content by name.
 */
using System;
namespace com.quavanex.catjsystem.catjsyworkbook
{

	[com.ms.vjsharp.cor.JavaInterface]
	public interface CATIWorkbookDriver
	{
		System.String[] getList();
		void  delete(System.String iName);
		sbyte[] @get(System.String iName);
		bool @set(System.String iName, sbyte[] iContent);
	}
}
