using System;

namespace com.quavanex.catjsystem.catjdbc
{
//Interface
public interface Connection
{
    public static class Constants {

    /// <summary>
    /// Values returned by getDatabaseBrand.
    /// </summary>
    public const int BRAND_DB2    = 1;


    public const int BRAND_ORACLE = 2;


    /// <summary>
    /// Values for setTransactionIsolation.
    /// </summary>
    public const int TRANSACTION_READ_UNCOMMITTED = 1;


    public const int TRANSACTION_READ_COMMITTED = 2;
    }


    void close() /* throws java.sql.SQLException*/;

    void setAutoCommit(bool autoCommit) /* throws java.sql.SQLException*/;

    void commit() /* throws java.sql.SQLException*/;

    void rollback() /* throws java.sql.SQLException*/;

    Statement createStatement() /* throws java.sql.SQLException*/;

    PreparedStatement prepareStatement(String iSql) /* throws java.sql.SQLException*/;

    String getURL() /* throws java.sql.SQLException*/;

    DatabaseMetaData getMetaData() /* throws java.sql.SQLException*/;

    void setTransactionIsolation(int iLevel) /* throws java.sql.SQLException*/;

    int getDatabaseBrand();
}
}
