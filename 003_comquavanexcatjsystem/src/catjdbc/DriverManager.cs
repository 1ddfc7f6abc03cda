/*
 * Opens database connections by URL prefix. "jdbc:db2:" and "jdbc:oracle:" URLs go with their
 * credentials to their connection classes, and "jdbc:mis:" URLs go, URL only, to misConnection.
 * After a connection is returned, the URL and credentials are kept in static fields, so the
 * one-argument overload can reopen the same database under the name "jdbc/JSystem". That overload
 * throws until the three-argument one has succeeded once. The static trace monitor is also used by
 * the other connection classes in this namespace.
 */
using System;
using com.quavanex.catjsystem.catjsymonitor;
using java.sql;
using xObject = com.ms.vjsharp.lang.ObjectImpl;
using xString = com.ms.vjsharp.lang.StringImpl;
using com.ms.vjsharp.cor;
namespace com.quavanex.catjsystem.catjdbc
{
	public class DriverManager
	{
		[JavaFlags(8)] public static CATIMonitor _trace = CATMonitorManager.get("com.quavanex.catjsystem.catjdbc.DriverManager");
		private static String _url;
		private static String _dbUser;
		private static String _dbPassword;
		private static Connection _con;
		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public static Connection getConnection(String iURL, String iUser, String iPassword)
		{
			// The password is written as asterisks in the trace text.
			DriverManager._trace.traceText(new System.Text.StringBuilder().Append("Called DriverManager.getConnection(").Append(iURL).Append(",").Append(iUser).Append(",").Append("********").Append(")").ToString());
			Connection con = null;
			// All three values are checked before the stored connection is consulted or any driver
			// is tried.
			if (iURL == null || iUser == null || iPassword == null)
				throw new SQLException("null URL, user or password");
			if (DriverManager._con != null)
				return DriverManager._con;
			if (xString.startsWith(iURL,"jdbc:db2:"))
				con = db2Connection.getConnection(iURL,iUser,iPassword);
			else
			{
				if (xString.startsWith(iURL,"jdbc:oracle:"))
					con = oracleConnection.getConnection(iURL,iUser,iPassword);
				else
				{
					// Any other prefix throws, so null is returned only if a driver class itself
					// returns null.
					if (xString.startsWith(iURL,"jdbc:mis:"))
						con = misConnection.getConnection(iURL);
					else
						throw new SQLException(new System.Text.StringBuilder().Append("Error: unknown prefix for database URL ").Append(iURL).ToString());
				}
			}
			DriverManager._trace.traceText(new System.Text.StringBuilder().Append("DriverManager.getConnection(").Append(iURL).Append(",").Append(iUser).Append(",").Append("********").Append(") return=").Append(con).ToString());
			// The database reached here is the one getConnection("jdbc/JSystem") opens later.
			if (con != null)
			{
				DriverManager._url = iURL;
				DriverManager._dbUser = iUser;
				DriverManager._dbPassword = iPassword;
			}
			return con;
		}
		[JavaThrownExceptions("1;java/sql/SQLException;")]
		public static Connection getConnection(String iName)
		{
			DriverManager._trace.traceText(new System.Text.StringBuilder().Append("Called DriverManager.getConnection(").Append(iName).Append(")").ToString());
			Connection con = null;
			// The name must equal "jdbc/JSystem" exactly; any difference in case or spacing
			// throws.
			if (iName == null || !xString.equals(iName,"jdbc/JSystem"))
				throw new SQLException("Error: only jdbc/JSystem database is currently supported.");
			if (DriverManager._url == null || DriverManager._dbUser == null || DriverManager._dbPassword == null)
				throw new SQLException(new System.Text.StringBuilder().Append("Error: DriverManager.getConnection(\"jdbc/JSystem\") does not work without prior call to ").Append("DriverManager.getConnection(URL,user,password)").ToString());
			// Goes through the three-argument overload, so the same prefix routing and tracing
			// apply, and a success stores the same values again.
			con = DriverManager.getConnection(DriverManager._url,DriverManager._dbUser,DriverManager._dbPassword);
			DriverManager._trace.traceText(new System.Text.StringBuilder().Append("DriverManager.getConnection(").Append(iName).Append(") return=").Append(con).ToString());
			return con;
		}
		public DriverManager()
		{
		}
		[JavaFlags(4227077)]
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual System.Object MemberwiseClone()
		{
			xObject.clone(this);
			return base.MemberwiseClone();
		}
		[JavaFlags(4227073)] public override System.String ToString()
		{
			return xObject.jloToString(this);
		}
	}
}
