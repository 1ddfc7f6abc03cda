/*
 * Implements the connection pool interface with placeholder behaviour: the constructors keep none
 * of their arguments, get returns no connection, and release only closes the connection it is
 * given. mangle and unmangle escape and unescape backslashes unless isDB2 returns true, and in
 * this class isDB2 and isOracle both return false.
 */
#region

using System;
using com.ms.vjsharp.lang;
using JavaFlags = com.ms.vjsharp.cor.JavaFlagsAttribute;
using JavaInterfaces = com.ms.vjsharp.cor.JavaInterfacesAttribute;
using JavaThrownExceptions = com.ms.vjsharp.cor.JavaThrownExceptionsAttribute;
using SystemException = System.Exception;
using StringBuffer = java.lang.StringBuffer;
using SQLException = java.sql.SQLException;
using Connection = com.quavanex.catjsystem.catjdbc.Connection;

#endregion

namespace com.quavanex.catjsystem.catjsypersistency.jdbc
{
	[JavaInterfaces("1;com/quavanex/catjsystem/catjsypersistency/jdbc/CATIJDBCConnectionPool;")]
	[JavaFlags(32)]
	public class CATJDBCConnectionPoolDataSource : CATIJDBCConnectionPool
	{
		public CATJDBCConnectionPoolDataSource(String idbURL)
		{
		}

		public CATJDBCConnectionPoolDataSource(String iJNDIName, String iuser, String ipwd)
		{
		}

		public CATJDBCConnectionPoolDataSource(String idbURL, String iuser, String ipwd, String idriverClassName)
		{
		}

		public virtual void release(Connection iConnection)
		{
			try
			{
				// A failing close is printed and swallowed, so callers never see the SQLException.
				iConnection.close();
			}
			catch (SQLException e)
			{
				e.printStackTrace();
			}
		}

		public virtual Connection get()
		{
			return null;
		}

		public virtual String mangle(String iString)
		{
			// Null stays null; otherwise each backslash is doubled, so the three characters a\b
			// become a\\b.
			if (iString == null) return null;
			if (isDB2()) return iString;
			java.lang.StringBuffer res = new StringBuffer();
			for (int v = 0; v < StringImpl.length(iString); v++)
				if (StringImpl.charAt(iString, v) == '\\')
					res.append("\\\\");
				else res.append(StringImpl.charAt(iString, v));
			return res.ToString();
		}

		public virtual String unmangle(String iString)
		{
			int v;
			if (iString == null) return null;
			if (isDB2()) return iString;
			java.lang.StringBuffer res = new StringBuffer();
			for (v = 0; v < StringImpl.length(iString); v++)
				if (StringImpl.charAt(iString, v) == '\\')
				{
					// A backslash is dropped and the character after it kept as is, so a\\b gives
					// a\b and a\x gives ax; a backslash at the very end is dropped.
					v++;
					if (v < StringImpl.length(iString))
						res.append(StringImpl.charAt(iString, v));
				}
				else
					res.append(StringImpl.charAt(iString, v));
			return res.ToString();
		}

		public virtual bool isDB2()
		{
			return false;
		}

		public virtual bool isOracle()
		{
			return false;
		}
	}
}
