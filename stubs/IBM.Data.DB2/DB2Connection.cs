// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), which can't be had here: a DB2 connection
// whose database is a PostgreSQL database reached through Npgsql. Connection string as for DB2:
// "Server=host:port;Database=name;User ID=user;PWD=password[;Enlist=False]"; without Server the
// database is on this machine (localhost).
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace IBM.Data.DB2
{
    public sealed class DB2Connection : DbConnection
    {
        string connectionString;
        NpgsqlConnection inner;

        public DB2Connection() : this("") { }

        public DB2Connection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal NpgsqlConnection Inner { get { return inner; } }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                if (inner != null && inner.State != ConnectionState.Closed)
                    throw new InvalidOperationException("The connection is open");
                connectionString = value ?? "";
                inner = new NpgsqlConnection(ToNpgsql(connectionString));
            }
        }

        static string ToNpgsql(string db2)
        {
            NpgsqlConnectionStringBuilder pg = new NpgsqlConnectionStringBuilder();
            pg.Host = "localhost";
            // Enlist is fixed to false and no Enlist key in the string is ever read, so this stub
            // never joins an ambient System.Transactions transaction, whatever the string says;
            // the IBM provider honours that key.
            pg.Enlist = false;
            foreach (string part in db2.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq <= 0)
                    continue;
                string key = part.Substring(0, eq).Trim().ToUpperInvariant();
                string value = part.Substring(eq + 1).Trim();
                // Only these keys are read: any other key the IBM provider accepts, such as
                // CurrentSchema or Pooling, is silently ignored here.
                switch (key)
                {
                    case "SERVER":
                        int colon = value.LastIndexOf(':');
                        if (colon > 0)
                        {
                            pg.Host = value.Substring(0, colon);
                            pg.Port = int.Parse(value.Substring(colon + 1));
                        }
                        else
                            pg.Host = value;
                        break;
                    case "DATABASE": pg.Database = value; break;
                    case "USER ID": case "UID": pg.Username = value; break;
                    case "PWD": case "PASSWORD": pg.Password = value; break;
                    case "CONNECT TIMEOUT": pg.Timeout = int.Parse(value); break;
                }
            }
            return pg.ConnectionString;
        }

        public override string Database { get { return inner.Database; } }
        public override string DataSource { get { return inner.DataSource; } }
        /// <summary>
        /// These pass PostgreSQL's values through, so ServerVersion gives the PostgreSQL server's
        /// version rather than the DB2 version string the IBM provider reports.
        /// </summary>
        public override string ServerVersion { get { return inner.ServerVersion; } }
        public override ConnectionState State { get { return inner.State; } }

        public override void Open()
        {
            try
            {
                inner.Open();
            }
            catch (Exception e) when (e is NpgsqlException || e is System.Net.Sockets.SocketException || e is TimeoutException)
            {
                throw DB2Exception.From(e);
            }
        }

        public override void Close() { inner.Close(); }

        public override void ChangeDatabase(string databaseName) { inner.ChangeDatabase(databaseName); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            try
            {
                return new DB2Transaction(this, inner.BeginTransaction(isolationLevel));
            }
            catch (NpgsqlException e)
            {
                throw DB2Exception.From(e);
            }
        }

        public new DB2Command CreateCommand() { return new DB2Command(null, this); }

        protected override DbCommand CreateDbCommand() { return CreateCommand(); }

        /// <summary>
        /// "Tables" gives the user tables as DB2's catalog shows them: TABLE_SCHEMA, TABLE_NAME and
        /// TABLE_TYPE, names in upper case (DB2 keeps unquoted names so).
        /// </summary>
        public override DataTable GetSchema(string collectionName)
        {
            return GetSchema(collectionName, null);
        }

        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            try
            {
                // Every collection but Tables is answered by Npgsql unchanged, so its columns and
                // rows are PostgreSQL's, not the ones the IBM provider returns for that
                // collection.
                if (!string.Equals(collectionName, "Tables", StringComparison.OrdinalIgnoreCase))
                    return inner.GetSchema(collectionName, restrictionValues);
                DataTable pg = inner.GetSchema("Tables");
                DataTable tables = new DataTable("Tables");
                tables.Columns.Add("TABLE_SCHEMA", typeof(string));
                tables.Columns.Add("TABLE_NAME", typeof(string));
                tables.Columns.Add("TABLE_TYPE", typeof(string));
                foreach (DataRow row in pg.Rows)
                {
                    string schema = ((string)row["table_schema"]).ToUpperInvariant();
                    string name = ((string)row["table_name"]).ToUpperInvariant();
                    // restrictions as DB2's: catalog, schema, table name
                    if (restrictionValues != null && restrictionValues.Length > 1 && restrictionValues[1] != null && restrictionValues[1].ToUpperInvariant() != schema)
                        continue;
                    if (restrictionValues != null && restrictionValues.Length > 2 && restrictionValues[2] != null && restrictionValues[2].ToUpperInvariant() != name)
                        continue;
                    tables.Rows.Add(schema, name, "TABLE");
                }
                return tables;
            }
            catch (NpgsqlException e)
            {
                throw DB2Exception.From(e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class DB2Transaction : DbTransaction
    {
        readonly DB2Connection connection;
        readonly NpgsqlTransaction inner;

        internal DB2Transaction(DB2Connection connection, NpgsqlTransaction inner)
        {
            this.connection = connection;
            this.inner = inner;
        }

        internal NpgsqlTransaction Inner { get { return inner; } }
        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return inner.IsolationLevel; } }

        public override void Commit()
        {
            try { inner.Commit(); }
            catch (NpgsqlException e) { throw DB2Exception.From(e); }
        }

        public override void Rollback()
        {
            try { inner.Rollback(); }
            catch (NpgsqlException e) { throw DB2Exception.From(e); }
        }
    }
}
