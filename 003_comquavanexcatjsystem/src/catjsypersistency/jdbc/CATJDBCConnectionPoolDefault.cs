/*
 * Implements the pool interface without keeping connections: each get opens a fresh DriverManager
 * connection with the stored URL and credentials, and each release closes it. The constructor
 * first loads the named driver class. A missing or unusable driver is only traced, so the failure
 * shows up later when get returns null. The vendor checks look only at the URL prefix.
 */
using System;
using com.quavanex.catjsystem.catjdbc;

namespace com.quavanex.catjsystem.catjsypersistency.jdbc
{
  public class CATJDBCConnectionPoolDefault : CATIJDBCConnectionPool
  {
    private static CATTrace _trace = CATTrace.getTrace("com.quavanex.catjsystem.catjsypersistency.jdbc.CATJDBCConnectionPoolDefault");
    /// <summary>
    /// These fields are per instance, so each pool keeps its own URL and credentials.
    /// </summary>
    private string _dbURL;
    private string _user;
    private string _pwd;

    public CATJDBCConnectionPoolDefault(string idbURL, string iuser, string ipwd, string idriverClassName)
    {
      _dbURL = idbURL;
      _user = iuser;
      _pwd = ipwd;
      try
      {
        java.lang.Class.forName(idriverClassName).newInstance();
      }
      catch (java.lang.ClassNotFoundException)
      {
        _trace.println("Failed to load JDBC driver:" + idriverClassName + " class not found. dbURL is :" + _dbURL);
      }
      catch (java.lang.InstantiationException)
      {
        _trace.println("Failed to load JDBC driver:" + idriverClassName + " instantiation problem. dbURL is :" + _dbURL);
      }
      catch (java.lang.IllegalAccessException)
      {
        _trace.println("Failed to load JDBC driver:" + idriverClassName + " access problem. dbURL is :" + _dbURL);
      }
    }

    /// <summary>
    /// Release only closes the connection; a close failure is printed and not rethrown.
    /// </summary>
    public virtual void release(Connection iConnection)
    {
      try
      {
        iConnection.close();
      }
      catch (java.sql.SQLException ex)
      {
        ex.printStackTrace();
      }
    }

    /// <summary>
    /// On failure, prints the error to standard error and returns null instead of throwing.
    /// </summary>
    public virtual Connection get()
    {
      try
      {
        return DriverManager.getConnection(_dbURL, _user, _pwd);
      }
      catch (java.sql.SQLException ex)
      {
        java.lang.System.err.println(ex.ToString());
        return null;
      }
    }

    /// <summary>
    /// Names pass through unchanged in both directions.
    /// </summary>
    public virtual string mangle(string iString)
    {
      return iString;
    }

    public virtual string unmangle(string iString)
    {
      return iString;
    }

    public virtual bool isDB2()
    {
      return _dbURL.StartsWith("jdbc:db2", StringComparison.Ordinal);
    }

    public virtual bool isIDB()
    {
      return _dbURL.StartsWith("jdbc:idb", StringComparison.Ordinal);
    }

    public virtual bool isOracle()
    {
      return _dbURL.StartsWith("jdbc:oracle", StringComparison.Ordinal);
    }
  }
}
