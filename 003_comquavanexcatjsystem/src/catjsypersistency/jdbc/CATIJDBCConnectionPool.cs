/*
 * Declares a pool that hands out connections with get and takes them back with release. It also
 * offers string mangling and tests for the database kind.
 */
using System;
namespace com.quavanex.catjsystem.catjsypersistency.jdbc
{

	[com.ms.vjsharp.cor.JavaInterface][com.ms.vjsharp.cor.JavaFlags(1544)]
	public interface CATIJDBCConnectionPool
	{
		com.quavanex.catjsystem.catjdbc.Connection @get();
		void  release(com.quavanex.catjsystem.catjdbc.Connection iConnection);
		System.String mangle(System.String iString);
		System.String unmangle(System.String iString);
		bool isDB2();
		bool isOracle();
	}
}
