// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), which can't be had here: a DB2 command run
// by PostgreSQL. What the DB2 server does differently is done here: '?' parameter markers, the
// DB2 statements and catalog that code written for DB2 uses (CREATE DISTINCT TYPE, DOUBLE,
// SYSCAT.DATATYPES), no BOOLEAN type, and a failed statement that leaves the transaction usable
// (PostgreSQL would abort it: each statement in a transaction runs under a savepoint).
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace IBM.Data.DB2
{
    public sealed class DB2Command : DbCommand
    {
        const string Savepoint = "db2_statement";
        readonly NpgsqlCommand inner = new NpgsqlCommand();
        DB2Connection connection;
        DB2Transaction transaction;
        DbDataReader reader;
        string commandText = "";

        public DB2Command() { }

        public DB2Command(string commandText, DB2Connection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public override string CommandText
        {
            get { return commandText; }
            set { commandText = value ?? ""; }
        }

        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }

        public new DB2Connection Connection
        {
            get { return connection; }
            set
            {
                connection = value;
                inner.Connection = value == null ? null : value.Inner;
            }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { Connection = (DB2Connection)value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set
            {
                transaction = (DB2Transaction)value;
                inner.Transaction = transaction == null ? null : transaction.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }

        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }

        public override void Cancel() { inner.Cancel(); }

        /// <summary>DB2 prepares on the server when the statement first runs; nothing to do before.</summary>
        public override void Prepare() { }

        public override int ExecuteNonQuery()
        {
            return Run(() => inner.ExecuteNonQuery(), true);
        }

        public override object ExecuteScalar()
        {
            return Run(() => inner.ExecuteScalar(), true);
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            // The savepoint is not released while the reader is open: the commit ends it.
            reader = Run(() => inner.ExecuteReader(behavior), false);
            return reader;
        }

        T Run<T>(Func<T> execute, bool release)
        {
            Bind();
            NpgsqlTransaction tx = transaction == null ? null : transaction.Inner;
            try
            {
                if (tx != null)
                    tx.Save(Savepoint);
                T result = execute();
                if (tx != null && release)
                    tx.Release(Savepoint);
                return result;
            }
            catch (NpgsqlException e)
            {
                if (tx != null && e is PostgresException)
                {
                    try { tx.Rollback(Savepoint); }
                    catch (NpgsqlException) { }
                }
                throw DB2Exception.From(e);
            }
        }

        // Translates the DB2 text and names the '?' markers' parameters in their order.
        void Bind()
        {
            int markers;
            inner.CommandText = ToPostgres(commandText, out markers);
            if (inner.Parameters.Count < markers)
                throw DB2Exception.Of("The statement has " + markers + " parameter markers but " + inner.Parameters.Count + " values", "07004", -313);
            for (int i = 0; i < inner.Parameters.Count; i++)
            {
                NpgsqlParameter p = inner.Parameters[i];
                p.ParameterName = "p" + (i + 1);
                if (p.Value == null)
                    p.Value = DBNull.Value;
                else if (p.Value is bool)
                    p.Value = (bool)p.Value ? 1 : 0;     // DB2 has no BOOLEAN: 1 or 0
            }
        }

        static readonly Regex DistinctType = new Regex(@"^\s*CREATE\s+DISTINCT\s+TYPE\s+(\w+)\s+AS\s+(\w+)\s*(\([^)]*\))?\s*(WITH\s+COMPARISONS)?\s*$", RegexOptions.IgnoreCase);
        static readonly Regex CreateTable = new Regex(@"^\s*CREATE\s+TABLE\s", RegexOptions.IgnoreCase);
        static readonly Regex DoubleType = new Regex(@"\bDOUBLE\b(?!\s+PRECISION)", RegexOptions.IgnoreCase);
        static readonly Regex BlobType = new Regex(@"\b(BLOB|CLOB)\s*(\(\s*\d+\s*[KMG]?\s*\))?", RegexOptions.IgnoreCase);
        static readonly Regex DataTypes = new Regex(@"\bSYSCAT\s*\.\s*DATATYPES\b", RegexOptions.IgnoreCase);

        internal static string ToPostgres(string sql, out int markers)
        {
            Match m = DistinctType.Match(sql);
            if (m.Success)
                return ToPostgres("CREATE DOMAIN " + m.Groups[1].Value + " AS " + BaseType(m.Groups[2].Value + m.Groups[3].Value), out markers);
            if (CreateTable.IsMatch(sql))
                sql = BlobType.Replace(DoubleType.Replace(sql, "double precision"), t => BaseType(t.Value));
            sql = DataTypes.Replace(sql, "(select upper(typname) as typename from pg_catalog.pg_type) as datatypes");

            StringBuilder pg = new StringBuilder(sql.Length + 16);
            markers = 0;
            char quote = '\0';
            foreach (char c in sql)
            {
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                    pg.Append(c);
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                    pg.Append(c);
                }
                else if (c == '?')
                    pg.Append("@p").Append(++markers);
                else
                    pg.Append(c);
            }
            return pg.ToString();
        }

        static string BaseType(string db2)
        {
            string t = db2.Trim().ToUpperInvariant();
            if (t.StartsWith("BLOB", StringComparison.Ordinal))
                return "bytea";
            if (t.StartsWith("CLOB", StringComparison.Ordinal))
                return "text";
            if (t == "DOUBLE")
                return "double precision";
            return db2;
        }

        /// <summary>
        /// As DB2 frees a statement with its cursor, disposing the command closes the reader it
        /// left open (PostgreSQL runs one statement at a time on a connection).
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (reader != null && !reader.IsClosed)
                    reader.Close();
                inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
