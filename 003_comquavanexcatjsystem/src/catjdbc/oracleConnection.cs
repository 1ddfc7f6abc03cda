/*
 * Opens an Oracle connection from a JDBC-style URL and credentials, then wraps it in an
 * oracleConnection. getConnection drops the URL prefix and builds a connection string from the
 * data source it finds. It then opens the connection and turns open failures into SQLExceptions.
 * getException maps an OracleException to an SQLException carrying its code.
 */
using System;
using System.Data.OracleClient;

namespace com.quavanex.catjsystem.catjdbc
{
	public class oracleConnection : dotConnection, Connection
	{
		public oracleConnection(OracleConnection iCon, string iURL) : base(iCon, iURL)
		{
		}

		/**
		 * Override 
		 * 
		 * @throws java.sql.SQLException
		 */
		public static Connection getConnection(string iURL, string iUser, string iPassword)
		{
			java.lang.System.err.println("Called oracleConnection.getConnection("+iURL+", "+iUser+", ****)");

			Connection conn = null;
			OracleConnection ora = null;

			// The first 12 characters are skipped without being compared to the prefix, so iURL
			// must be at least that long, or this throws before the try below.
			string iTheURL = iURL.Substring("jdbc:oracle:".Length);

			// Decode the 'thin' URL-string to become a '.Net' URL-string
			string sDotNetUrl = null;
			
			// For a thin URL, the text after the third colon past '@' becomes the data source;
			// e.g. "jdbc:oracle:thin:@db:1521:ORCL" yields "ORCL". Each missing separator throws
			// an SQLException before any connection is tried.
			if (iTheURL.StartsWith("thin:", StringComparison.Ordinal))
			{
				int iDoubleDotOne = iTheURL.IndexOf('@');
				if(iDoubleDotOne < 0) throw new java.sql.SQLException("Missing '@' in ORACLE connection string");
				
				int iDoubleDotTwo = iTheURL.IndexOf(':', iDoubleDotOne+1);
				if(iDoubleDotTwo < 0) throw new java.sql.SQLException("Missing ':port' in ORACLE connection string");

				string iHostName = iTheURL.Substring(iDoubleDotOne+1, iDoubleDotTwo-(iDoubleDotOne+1));

				int iDoubleDotThree = iTheURL.IndexOf(':', iDoubleDotTwo+1);
				if(iDoubleDotThree < 0) throw new java.sql.SQLException("Missing ':SID' in ORACLE connection string");

				string iPortNo =  iTheURL.Substring(iDoubleDotTwo+1, iDoubleDotThree-(iDoubleDotTwo+1));
				string iDataSource =  iTheURL.Substring(iDoubleDotThree+1);


				// .... Tnsnames.ora should have this alias
				sDotNetUrl = "Data Source="+iDataSource+";User ID="+iUser+";Password="+iPassword+";Enlist=no";
			}
			else
			{
				// Any other form, e.g. "jdbc:oracle:ORCL", uses the whole remainder "ORCL" as the
				// data source.
				sDotNetUrl = "Data Source="+iTheURL+";User ID="+iUser+";Password="+iPassword+";Enlist=no";
			}

			try
			{
				ora = new OracleConnection(sDotNetUrl);
				// Both the constructor and Open sit inside the try, so their SystemExceptions are
				// rethrown through dotException.getSQLException.
				ora.Open();
				
				conn = new oracleConnection(ora, iURL);
			}
			catch(System.SystemException    iException)
			{
				throw dotException.getSQLException(iException);
			}

			

			java.lang.System.err.println("oracleConnection returns="+conn+"\n");
			
			return conn;
		}

		/** 
		 * Converts System.Exception as mapped in prototype Connection
		 *  
		 * Change the mapping to become consistent with 'Oracle'
		 * @param iException
		 */
		public static java.sql.SQLException getException(System.SystemException iException)
		{
			java.sql.SQLException theSQLException = null;
			
			// The argument must be an OracleException; any other SystemException fails this cast
			// with InvalidCastException. The Oracle code becomes both the SQL state text and the
			// vendor code.
			OracleException e = (OracleException) iException;
			theSQLException = new java.sql.SQLException(e.Message, ""+e.Code, e.Code);

			return theSQLException;
		}
	}
}
