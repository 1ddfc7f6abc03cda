/*
 * Opens an OLE DB connection for URLs of the form jdbc:mis:<source> and wraps it in a
 * misConnection. getConnection removes the length of the jdbc:mis: prefix, quotes the rest as the
 * Data Source of a connection string with a fixed provider, opens it, and logs the call and its
 * result to standard error.
 */
namespace com.quavanex.catjsystem.catjdbc {
	using System;
	using System.Data.OleDb;

	using com.quavanex.catjsystem;
	using com.quavanex.catjsystem.catjdbc;
	using com.ms.vjsharp.cor;
	using com.ms.vjsharp.lang;

	[JavaInterfaces("1;com/quavanex/catjsystem/catjdbc/Connection;")]
	public class misConnection : dotConnection, Connection {

		public misConnection(OleDbConnection iCon, string iURL) : base(iCon, iURL)
		{
		}

		[JavaThrownExceptions("1;java/sql/SQLException;"), JavaFlags(8)]
		public static new Connection getConnection(string iURL)
		{
			java.lang.System.err.println(new java.lang.StringBuffer().append("Called misConnection.getConnection(").append(iURL).append(")").ToString());
			Connection conn = null;
			// Substring runs outside the try, so a null URL or one shorter than the prefix throws
			// a .NET exception rather than SQLException. Example: jdbc:mis:Web gives Data
			// Source="Web".
			string str = iURL.Substring("jdbc:mis:".Length);
			java.lang.StringBuffer buffer = new java.lang.StringBuffer("Provider= \"MSIDXS\";Data Source=\"");
			buffer.append(str);
			buffer.append('"');
			OleDbConnection sqlConn = null;
			try
			{
				sqlConn = new OleDbConnection(buffer.ToString());
				sqlConn.Open();
				conn = new misConnection(sqlConn, iURL);
			}
			catch (System.SystemException se)
			{
				System.SystemException error;
				error = se;
				throw dotException.getSQLException(error);
			}
			java.lang.System.err.println(new java.lang.StringBuffer().append("misConnection returns=").append((object) conn).append("\n").ToString());
			return conn;
		}
	}
}
