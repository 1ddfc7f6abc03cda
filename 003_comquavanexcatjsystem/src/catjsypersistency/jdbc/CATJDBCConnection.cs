/*
 * Maps CATConnection's table operations onto JDBC. The constructor picks a connection pool from
 * the instance parameters. Each select, group, delete or insert then takes a connection from that
 * pool, creates the table on first use, builds parameterized SQL and hands the connection back.
 * Reads go through the private selectExt, which builds a count query and a data query side by
 * side, runs the count first, then passes the open statement, connection and result set to a
 * CATJDBCResultSet. Connections have auto-commit switched off when taken and are committed when
 * released, and most errors are printed and swallowed, so callers see a null result or no effect.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.quavanex.catjsystem.catjdbc;
using com.quavanex.catjsystem.catjsytransaction;
using com.ms.vjsharp.lang;

namespace com.quavanex.catjsystem.catjsypersistency.jdbc
{
  public class CATJDBCConnection : CATConnection
  {
    /// <summary>
    /// When true, the constructor first tries a DataSource-backed pool and falls back to the
    /// default pool only if there are at least four parameters; when false, the default pool is
    /// used directly.
    /// </summary>
    public static bool _useDataSource;
    private static CATTrace _trace = CATTrace.getTrace("com.quavanex.catjsystem.catjsypersistency.jdbc.CATJDBCConnection");
    /// <summary>
    /// SQL text of the CATConnection comparators, indexed by their values (EQUAL 0 ... LIKE 6).
    /// </summary>
    private static string[] SQL_COMPARATORS = new string[] { "=", "<=", "<", ">", ">=", "<>", "like" };

    /// <summary>
    /// Null when the constructor could not build a pool; getConnection then returns null, the
    /// operations return without doing anything, and check throws with _error.
    /// </summary>
    public CATIJDBCConnectionPool _pool;
    private bool _db2;
    private bool _oracle;
    private string _error;
    /// <summary>
    /// Tables already checked or created by createTable on this object, so the metadata lookup and
    /// create attempt run once per table.
    /// </summary>
    private java.util.Hashtable _testedTables;
    /// <summary>
    /// Set once the DB2 distinct type catblob is known to exist or has been created.
    /// </summary>
    private bool _isCATBlobCreated;

    /// <summary>
    /// Index 0 of the parameters is the JDBC URL, 1 and 2 are the user and password, and index 3 is
    /// the driver class for the default pool. On failure the pool is left null instead of throwing.
    /// </summary>
    public CATJDBCConnection(CATInstanceDefinition iInstance)
    {
      _pool = null;
      _db2 = false;
      _oracle = false;
      _error = null;
      _testedTables = new java.util.Hashtable();
      _isCATBlobCreated = false;
      // With no parameters there is no URL to work from, so the object stays without a pool and
      // check throws with a null message.
      if (iInstance._parameters.Length < 1)
      {
        _pool = null;
        return;
      }
      // The DB2 flag follows the URL whichever pool serves it: the default pool needs it too, to
      // create tables on a DB2 store.
      _db2 = iInstance._parameters[0].StartsWith("jdbc:db2", StringComparison.Ordinal);
      if (_useDataSource)
      {
        try
        {
          // The Oracle flag is set only on the DataSource path; on the default-pool path it stays
          // false, so the Oracle outer-join form is not generated there.
          _oracle = iInstance._parameters[0].StartsWith("jdbc:oracle", StringComparison.Ordinal);
          // One parameter passes the URL alone; four pass the URL, user, password and fourth
          // value; five pass the fifth value in place of the fourth; any other count passes the
          // first three.
          if (iInstance._parameters.Length == 1)
            _pool = new CATJDBCConnectionPoolDataSource(iInstance._parameters[0]);
          else if (iInstance._parameters.Length == 5)
            _pool = new CATJDBCConnectionPoolDataSource(iInstance._parameters[0], iInstance._parameters[1], iInstance._parameters[2], iInstance._parameters[4]);
          else if (iInstance._parameters.Length == 4)
            _pool = new CATJDBCConnectionPoolDataSource(iInstance._parameters[0], iInstance._parameters[1], iInstance._parameters[2], iInstance._parameters[3]);
          else
            _pool = new CATJDBCConnectionPoolDataSource(iInstance._parameters[0], iInstance._parameters[1], iInstance._parameters[2]);
          // Borrows and closes one connection at once, so an unreachable DataSource fails inside
          // this try and triggers the fallback.
          _pool.get().close();
        }
        catch (Exception)
        {
          // The default pool needs the driver class name at index 3, so the fallback is possible
          // only with four or more parameters.
          if (iInstance._parameters.Length >= 4)
          {
            java.lang.System.@out.println("WARNING : Failed to create DataSource JDBC connection pool, using default implementation");
            try
            {
              _pool = new CATJDBCConnectionPoolDefault(iInstance._parameters[0], iInstance._parameters[1], iInstance._parameters[2], iInstance._parameters[3]);
            }
            catch (Exception ex)
            {
              // Kept so that check can report why there is no pool.
              _error = ThrowableWrapper.wrapThrowable(ex).ToString();
              _pool = null;
            }
          }
          else
          {
            _pool = null;
          }
        }
      }
      else if (iInstance._parameters.Length >= 4)
      {
        try
        {
          _pool = new CATJDBCConnectionPoolDefault(iInstance._parameters[0], iInstance._parameters[1], iInstance._parameters[2], iInstance._parameters[3]);
        }
        catch (Exception ex)
        {
          _error = ThrowableWrapper.wrapThrowable(ex).ToString();
          _pool = null;
        }
      }
      else
      {
        _pool = null;
      }
    }

    /// <summary>
    /// Each string value containing % is matched with like (comparator 6) and every other value
    /// with = (comparator 0). For example, values {"ab%", 5} give comparators {6, 0}. Without
    /// values the comparators stay null, and selectExt uses = throughout.
    /// </summary>
    public override CATResultSet select(CATTable iTable, string[] iCols, object[] iValues, string[] iResultCols)
    {
      int[] comparators = null;
      if (iValues != null)
      {
        comparators = new int[iCols.Length];
        for (int i = 0; i < iValues.Length; i++)
        {
          string value = iValues[i] as string;
          comparators[i] = value != null && value.IndexOf('%') != -1 ? 6 : 0;
        }
      }
      return selectExt(iTable, iCols, comparators, iValues, iResultCols, false, (string[])null, (bool[])null);
    }

    /// <summary>
    /// Uses the same comparator rule as select, but asks selectExt for distinct rows.
    /// </summary>
    public override CATResultSet group(CATTable iTable, string[] iCols, object[] iValues, string[] iResultCols)
    {
      int[] comparators = null;
      if (iValues != null)
      {
        comparators = new int[iCols.Length];
        for (int i = 0; i < iValues.Length; i++)
        {
          string value = iValues[i] as string;
          comparators[i] = value != null && value.IndexOf('%') != -1 ? 6 : 0;
        }
      }
      return selectExt(iTable, iCols, comparators, iValues, iResultCols, true, (string[])null, (bool[])null);
    }

    /// <summary>
    /// Deletes the rows where every given column equals its value; value i binds to placeholder
    /// i+1. Errors are printed, and the connection is still committed and released.
    /// </summary>
    public override void delete(CATTable iTable, string[] iCols, object[] iValues)
    {
      Connection connection = getConnection();
      if (connection == null) return;
      createTable(connection, iTable);
      StringBuilder sql = new StringBuilder();
      sql.Append("delete from ");
      sql.Append(iTable.getName());
      sql.Append(" where ");
      for (int i = 0; i < iCols.Length; i++)
      {
        if (i > 0) sql.Append(" and ");
        sql.Append(iCols[i]);
        sql.Append("= ?");
      }
      _trace.println(sql.ToString());
      try
      {
        PreparedStatement statement = connection.prepareStatement(sql.ToString());
        for (int i = 0; i < iValues.Length; i++)
          statement.setObject(i + 1, toSQL(iValues[i]));
        statement.executeUpdate();
        freeStatement(statement);
      }
      catch (Exception ex)
      {
        ThrowableWrapper.wrapThrowable(ex).printStackTrace();
      }
      freeConnection(connection);
    }

    /// <summary>
    /// Builds one insert statement for the named columns and runs it once per row of iValues. A
    /// failing row is printed and skipped, so the other rows are still inserted and are committed
    /// together when the connection is released.
    /// </summary>
    public override void insert(CATTable iTable, string[] iColumns, object[][] iValues)
    {
      Connection connection = getConnection();
      if (connection == null) return;
      createTable(connection, iTable);
      PreparedStatement statement = null;
      // The SQL uses the names of these resolved columns, so each row's values must follow the
      // order of iColumns.
      CATColumn[] columns = iTable.getColumns(iColumns);
      try
      {
        StringBuilder sql = new StringBuilder();
        sql.Append("insert into ");
        sql.Append(iTable.getName());
        sql.Append(" (");
        for (int i = 0; i < columns.Length; i++)
        {
          if (i > 0) sql.Append(", ");
          sql.Append(columns[i].getName());
        }
        sql.Append(") values (");
        for (int i = 0; i < columns.Length; i++)
        {
          if (i > 0) sql.Append(", ");
          sql.Append("?");
        }
        sql.Append(")");
        _trace.println(sql.ToString());
        statement = connection.prepareStatement(sql.ToString());
        for (int row = 0; row < iValues.Length; row++)
        {
          try
          {
            for (int col = 0; col < columns.Length; col++)
            {
              // Byte arrays are bound as a binary stream with an explicit length; all other values
              // go through toSQL.
              sbyte[] bytes = iValues[row][col] as sbyte[];
              if (bytes != null)
                statement.setBinaryStream(col + 1, new java.io.ByteArrayInputStream(bytes), bytes.Length);
              else
                statement.setObject(col + 1, toSQL(iValues[row][col]));
            }
            statement.executeUpdate();
          }
          catch (Exception ex)
          {
            ThrowableWrapper.wrapThrowable(ex).printStackTrace();
          }
        }
      }
      catch (Exception ex)
      {
        ThrowableWrapper.wrapThrowable(ex).printStackTrace();
      }
      finally
      {
        if (statement != null) freeStatement(statement);
        if (connection != null) freeConnection(connection);
      }
    }

    /// <summary>
    /// Returns a pooled connection with auto-commit off, or null when there is no pool or borrowing
    /// fails. Callers return it through freeConnection, which commits.
    /// </summary>
    public virtual Connection getConnection()
    {
      if (_pool == null) return null;
      Connection connection = null;
      try
      {
        connection = _pool.get();
        connection.setAutoCommit(false);
      }
      catch (Exception ex)
      {
        ThrowableWrapper.wrapThrowable(ex).printStackTrace();
        return null;
      }
      return connection;
    }

    /// <summary>
    /// Commits before giving the connection back to the pool. A commit failure is printed only when
    /// the transaction manager is inactive, and the connection is released either way.
    /// </summary>
    public virtual void freeConnection(Connection iConnection)
    {
      try
      {
        try
        {
          iConnection.commit();
        }
        catch (Exception ex)
        {
          if (!CATTransactionManager._activateTxManager)
            ThrowableWrapper.wrapThrowable(ex).printStackTrace();
        }
        _pool.release(iConnection);
      }
      catch (Exception ex)
      {
        ThrowableWrapper.wrapThrowable(ex).printStackTrace();
      }
    }

    /// <summary>
    /// Returns null instead of throwing when the statement cannot be created.
    /// </summary>
    public virtual Statement getStatement(Connection iConnection)
    {
      try
      {
        return iConnection.createStatement();
      }
      catch (Exception ex)
      {
        ThrowableWrapper.wrapThrowable(ex).printStackTrace();
        return null;
      }
    }

    public virtual void freeStatement(Statement iStatement)
    {
      try
      {
        iStatement.close();
      }
      catch (Exception ex)
      {
        ThrowableWrapper.wrapThrowable(ex).printStackTrace();
      }
    }

    /// <summary>
    /// Creates the table from its column definitions unless it was seen before, is a join table, or
    /// the metadata reports that it exists. The table is recorded before the check, so a failed
    /// creation is not retried by this object.
    /// </summary>
    [Obsolete]
    public virtual void createTable(Connection iConnection, CATTable iTable)
    {
      if (_testedTables.contains(iTable)) return;
      if (iTable is CATJoinTable) return;
      _testedTables.put(iTable, iTable);
      try
      {
        // A metadata failure is printed and creation is still attempted; the handler below absorbs
        // the error for a table that already exists.
        if (iConnection.getMetaData().tableExists(iTable.getName())) return;
      }
      catch (java.sql.SQLException ex)
      {
        ex.printStackTrace();
      }
      Statement statement = null;
      try
      {
        // On DB2, blob columns use the distinct type catblob, which must exist before the create
        // table statement runs.
        if (_db2) createCATBlob(iConnection);
        statement = iConnection.createStatement();
        StringBuilder sql = new StringBuilder();
        sql.Append("create table ");
        sql.Append(iTable.getName());
        sql.Append(" ( ");
        CATColumn[] columns = iTable.getColumns();
        // Each column becomes "name type", for example "CODE varchar(30), QTY int". Doubles, longs
        // and blobs map differently on DB2, booleans are stored as int, and a column of any other
        // kind gets its name with no type.
        for (int i = 0; i < columns.Length; i++)
        {
          CATColumn column = columns[i];
          sql.Append(column.getName());
          sql.Append(" ");
          if (column is CATColumnString)
          {
            sql.Append("varchar(");
            sql.Append(((CATColumnString)column).getMaxLength());
            sql.Append(")");
          }
          else if (column is CATColumnInteger) sql.Append("int");
          else if (column is CATColumnDouble) sql.Append(_db2 ? "double" : "NUMBER");
          else if (column is CATColumnFloat) sql.Append("float");
          else if (column is CATColumnBoolean) sql.Append("int");
          else if (column is CATColumnShort) sql.Append("smallint");
          else if (column is CATColumnLong) sql.Append(_db2 ? "bigint" : "long");
          else if (column is CATColumnDate) sql.Append("date");
          else if (column is CATColumnTime) sql.Append("time");
          else if (column is CATColumnBlob) sql.Append(_db2 ? "catblob" : "blob");
          if (i < columns.Length - 1) sql.Append(", ");
        }
        sql.Append(" )");
        _trace.println(sql.ToString());
        statement.executeUpdate(sql.ToString());
      }
      catch (Exception ex)
      {
        java.lang.Throwable error = ThrowableWrapper.wrapThrowable(ex);
        string message = error.getMessage();
        if (message == null) message = error.ToString();
        if (message != null)
        {
          // table already exists (DB2 / Oracle)
          if (message.IndexOf("SQL0601N", StringComparison.Ordinal) >= 0) return;
          if (message.IndexOf("ORA-00955", StringComparison.Ordinal) >= 0) return;
        }
        error.printStackTrace();
      }
      finally
      {
        if (statement != null)
        {
          try
          {
            statement.close();
          }
          catch (Exception ex)
          {
            ThrowableWrapper.wrapThrowable(ex).printStackTrace();
          }
        }
      }
    }

    /// <summary>
    /// Looks up catblob in the DB2 catalog and creates it as a distinct BLOB type when it is
    /// absent. The flag is set only after the type is found or created, so a failed attempt is
    /// repeated the next time a table is created.
    /// </summary>
    private void createCATBlob(Connection iConnection)
    {
      if (_isCATBlobCreated) return;
      string sql = "select typename from SYSCAT.DATATYPES where typename like 'CATBLOB'";
      PreparedStatement statement = null;
      try
      {
        statement = iConnection.prepareStatement(sql);
        ResultSet resultSet = statement.executeQuery();
        if (resultSet.next()) _isCATBlobCreated = true;
      }
      catch (Exception ex)
      {
        ThrowableWrapper.wrapThrowable(ex).printStackTrace();
      }
      finally
      {
        if (statement != null)
        {
          try
          {
            statement.close();
          }
          catch (Exception ex)
          {
            ThrowableWrapper.wrapThrowable(ex).printStackTrace();
          }
          statement = null;
        }
      }
      if (!_isCATBlobCreated)
      {
        sql = "CREATE DISTINCT TYPE catblob AS BLOB (500K)";
        try
        {
          statement = iConnection.prepareStatement(sql);
          statement.executeUpdate();
          _isCATBlobCreated = true;
        }
        catch (Exception ex)
        {
          ThrowableWrapper.wrapThrowable(ex).printStackTrace();
        }
        finally
        {
          if (statement != null)
          {
            try
            {
              statement.close();
            }
            catch (Exception ex)
            {
              ThrowableWrapper.wrapThrowable(ex).printStackTrace();
            }
          }
        }
      }
    }

    /// <summary>
    /// Throws with the constructor's error when there is no pool, or when the pool gives out no
    /// connection. Otherwise it borrows one connection and releases it straight to the pool without
    /// committing.
    /// </summary>
    public override void check()
    {
      if (_pool == null) throw new java.lang.RuntimeException(_error);
      Connection connection = null;
      try
      {
        connection = _pool.get();
        if (connection != null)
        {
          _pool.release(connection);
          connection = null;
        }
        else
        {
          throw new java.lang.RuntimeException("No database connection available");
        }
      }
      finally
      {
        if (connection != null) _pool.release(connection);
      }
    }

    /// <summary>
    /// Converts CATDate and CATTime through their millisecond time into java.sql types and wraps
    /// byte arrays in a stream; other values pass unchanged to setObject.
    /// </summary>
    private object toSQL(object iValue)
    {
      if (iValue is CATDate) return new java.sql.Date(((CATDate)iValue).getTime());
      if (iValue is CATTime) return new java.sql.Time(((CATTime)iValue).getTime());
      if (iValue is sbyte[]) return new java.io.ByteArrayInputStream((sbyte[])iValue);
      return iValue;
    }

    /// <summary>
    /// Resolves the names against the table and forwards to the column-based overload.
    /// </summary>
    public override CATResultSet selectExt(CATTable iTable, string[] iCols, int[] iComparators, object[] iValues, string[] iResultCols, bool iDistinct, string[] iOrderBy, bool[] iAscending)
    {
      return selectExt(iTable, iTable.getColumns(iCols), iComparators, iValues, iTable.getColumns(iResultCols), iDistinct, iTable.getColumns(iOrderBy), iAscending);
    }

    /// <summary>
    /// Both queries share the same from and where clauses and get the same bound values. The result
    /// owns the statement and connection and carries the count. Returns null when no connection is
    /// available or the data query fails; a failing count only leaves the count at -1.
    /// </summary>
    private CATResultSet selectExt(CATTable iTable, CATColumn[] iSelectCols, int[] iComparators, object[] iValues, CATColumn[] iReturnCols, bool iDistinct, CATColumn[] iOrderBy, bool[] iAscending)
    {
      Connection connection = getConnection();
      if (connection == null) return null;
      createTable(connection, iTable);
      PreparedStatement statement = null;
      ResultSet resultSet = null;
      try
      {
        bool isJoin = false;
        List<CATTable> tables = null;
        List<CATColumn[]> joins = null;
        CATJoinTable joinTable = iTable as CATJoinTable;
        // For a join table, the tables in use are collected from the filter and return columns in
        // first-seen order. A join is written only when two or more tables are involved, using the
        // join pairs whose tables are both among them.
        if (joinTable != null)
        {
          tables = new List<CATTable>();
          if (iSelectCols != null)
          {
            foreach (CATColumn column in iSelectCols)
              if (!tables.Contains(column.getTable())) tables.Add(column.getTable());
          }
          if (iReturnCols != null)
          {
            foreach (CATColumn column in iReturnCols)
              if (!tables.Contains(column.getTable())) tables.Add(column.getTable());
          }
          if (tables.Count >= 2)
          {
            isJoin = true;
            joins = new List<CATColumn[]>();
            for (int i = 0; i < joinTable.getJoin().Length; i++)
            {
              CATColumn[] pair = joinTable.getJoin()[i];
              if (tables.Contains(pair[0].getTable()) && tables.Contains(pair[1].getTable())) joins.Add(pair);
            }
          }
        }

        StringBuilder countSql = new StringBuilder();
        StringBuilder querySql = new StringBuilder();
        // Writing the shared parts to both queries keeps their placeholders in the same order, so
        // both can take the same values.
        Action<string> appendToBoth = text =>
        {
          countSql.Append(text);
          querySql.Append(text);
        };
        // Table-qualified names keep columns apart in joins and are also used for single-table
        // filters and ordering.
        Func<CATColumn, string> qualifiedName = column => column.getTable().getName() + "." + column.getName();

        countSql.Append("select count(");
        querySql.Append("select ");
        if (iDistinct) appendToBoth("distinct ");
        countSql.Append(" * ");
        if (iReturnCols == null)
        {
          querySql.Append(" * ");
        }
        else
        {
          for (int i = 0; i < iReturnCols.Length; i++)
          {
            if (i > 0) querySql.Append(", ");
            // In a join, return columns are qualified and take the join table's alias when one is
            // defined, so same-named columns from different tables stay distinct.
            if (joinTable != null)
            {
              querySql.Append(qualifiedName(iReturnCols[i]));
              string alias = joinTable.getAlias(iReturnCols[i]);
              if (alias != null) querySql.Append(" as ").Append(alias);
            }
            else
            {
              querySql.Append(iReturnCols[i].getName());
            }
          }
        }
        countSql.Append(")");
        appendToBoth(" from ");

        if (joinTable != null)
        {
          // Oracle and inner joins get a plain table list here, with their join conditions added to
          // the WHERE clause further below.
          if (isJoin && joinTable.isOuter() && !_oracle)
          {
            // With a leading table this gives "A left outer join B, C on ..."; without one, the
            // first collected table leads a full outer join. For example, leading table ORDERS
            // with ITEMS gives "ORDERS left outer join ITEMS on" followed by the paired columns.
            if (joinTable.getLeadingTable() != null)
            {
              appendToBoth(joinTable.getLeadingTable().getName());
              appendToBoth(" left outer join ");
              bool separate = false;
              foreach (CATTable table in tables)
              {
                if (table != joinTable.getLeadingTable())
                {
                  if (separate) appendToBoth(", ");
                  else separate = true;
                  appendToBoth(table.getName());
                }
              }
            }
            else
            {
              appendToBoth(tables[0].getName());
              appendToBoth(" full outer join ");
              for (int i = 1; i < tables.Count; i++)
              {
                if (i > 1) appendToBoth(", ");
                appendToBoth(tables[i].getName());
              }
            }
            appendToBoth(" on ");
            for (int i = 0; i < joins.Count; i++)
            {
              if (i > 0) appendToBoth(" and ");
              CATColumn[] pair = joins[i];
              appendToBoth(qualifiedName(pair[0]));
              appendToBoth(" = ");
              appendToBoth(qualifiedName(pair[1]));
            }
          }
          else
          {
            for (int i = 0; i < tables.Count; i++)
            {
              if (i > 0) appendToBoth(", ");
              appendToBoth(tables[i].getName());
            }
          }
        }
        else
        {
          appendToBoth(iTable.getName());
        }

        // joinWhere covers Oracle joins and non-outer joins, which are the cases whose join
        // conditions were not written into the from clause.
        bool filter = iSelectCols != null && iSelectCols.Length > 0;
        bool joinWhere = isJoin && joins.Count > 0 && (_oracle || !joinTable.isOuter());
        if (filter || joinWhere)
        {
          appendToBoth(" where ");
          for (int i = 0; filter && i < iSelectCols.Length; i++)
          {
            if (i > 0) appendToBoth(" and ");
            appendToBoth(qualifiedName(iSelectCols[i]));
            appendToBoth(" ");
            // Comparator values index SQL_COMPARATORS; with no comparators, every column uses =.
            appendToBoth(iComparators == null ? SQL_COMPARATORS[0] : SQL_COMPARATORS[iComparators[i]]);
            appendToBoth(" ?");
          }
          // Oracle marks the side of an outer join that may be missing with (+); the leading
          // table's side is kept.
          if (joinWhere)
          {
            for (int i = 0; i < joins.Count; i++)
            {
              // The first join condition needs a leading " and " only when filter conditions come
              // before it.
              if (filter || i > 0) appendToBoth(" and ");
              CATColumn[] pair = joins[i];
              appendToBoth(qualifiedName(pair[0]));
              // With leading table A, the pair (B.X, A.Y) becomes "B.X(+) = A.Y", which keeps A's
              // rows.
              if (pair[1].getTable() == joinTable.getLeadingTable())
                appendToBoth("(+)");
              appendToBoth(" = ");
              appendToBoth(qualifiedName(pair[1]));
              if (pair[0].getTable() == joinTable.getLeadingTable())
                appendToBoth("(+)");
            }
          }
        }

        // Ordering goes only into the data query, since it does not change the count.
        if (iOrderBy != null && iOrderBy.Length > 0)
        {
          querySql.Append(" order by ");
          for (int i = 0; i < iOrderBy.Length; i++)
          {
            if (i > 0) querySql.Append(", ");
            querySql.Append(qualifiedName(iOrderBy[i]));
          }
        }

        _trace.println("count request: " + countSql);
        // -1 marks a count that failed or returned no row; the data query still runs.
        int count = -1;
        try
        {
          statement = connection.prepareStatement(countSql.ToString());
          if (iValues != null)
          {
            for (int i = 0; i < iValues.Length; i++)
              statement.setObject(i + 1, toSQL(iValues[i]));
          }
          resultSet = statement.executeQuery();
          if (resultSet.next()) count = resultSet.getInt(1);
          _trace.println(" --> count: " + count);
          resultSet.close();
          resultSet = null;
        }
        catch (Exception ex)
        {
          _trace.println(" --> Error while counting request result set.");
          ThrowableWrapper.wrapThrowable(ex).printStackTrace();
        }
        // Closes the count statement before the variable is reused for the data query.
        freeStatement(statement);

        _trace.println("query request: " + querySql);
        statement = connection.prepareStatement(querySql.ToString());
        if (iValues != null)
        {
          for (int i = 0; i < iValues.Length; i++)
            statement.setObject(i + 1, toSQL(iValues[i]));
        }
        resultSet = statement.executeQuery();
        CATJDBCResultSet result = new CATJDBCResultSet(iTable, iReturnCols, statement, connection, resultSet, this, count);
        // The result is registered with the current session as a request listener, when there is a
        // session.
        if (CATSession.getCurrentSession() != null) CATSession.getCurrentSession().addRequestListener(result);
        // ownership of the statement, connection and result set passes to the result
        resultSet = null;
        statement = null;
        connection = null;
        return result;
      }
      catch (Exception ex)
      {
        ThrowableWrapper.wrapThrowable(ex).printStackTrace();
        return null;
      }
      finally
      {
        // Closes whatever was not handed to a result, so on failure the connection is still
        // committed and returned.
        if (resultSet != null)
        {
          try
          {
            resultSet.close();
          }
          catch (Exception ex)
          {
            ThrowableWrapper.wrapThrowable(ex).printStackTrace();
          }
        }
        if (statement != null) freeStatement(statement);
        if (connection != null) freeConnection(connection);
      }
    }
  }
}
