// Stand-in for IBM's DB2 .NET provider (IBM.Data.DB2), which can't be had here: the errors of the
// PostgreSQL server that does the work, given as DB2 reports them (SQLnnnnN message, SQLSTATE and
// negative SQLCODE), so that code written for DB2 sees the errors it knows.
using System;
using System.Collections;
using System.Data.Common;
using Npgsql;

[assembly: System.Reflection.AssemblyVersion("9.0.0.2")]
[assembly: System.Reflection.AssemblyFileVersion("9.0.0.2")]

namespace IBM.Data.DB2
{
    /// <summary>One error of a DB2Exception.</summary>
    public sealed class DB2Error
    {
        readonly string message, sqlState;
        readonly int nativeError;

        internal DB2Error(string message, string sqlState, int nativeError)
        {
            this.message = message;
            this.sqlState = sqlState;
            this.nativeError = nativeError;
        }

        public string Message { get { return message; } }
        public string SQLState { get { return sqlState; } }
        /// <summary>The SQLCODE, negative for an error.</summary>
        public int NativeError { get { return nativeError; } }
        public override string ToString() { return message; }
    }

    public sealed class DB2ErrorCollection : ICollection
    {
        readonly ArrayList errors = new ArrayList();

        internal void Add(DB2Error error) { errors.Add(error); }
        public DB2Error this[int index] { get { return (DB2Error)errors[index]; } }
        public int Count { get { return errors.Count; } }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return errors.SyncRoot; } }
        public void CopyTo(Array array, int index) { errors.CopyTo(array, index); }
        public IEnumerator GetEnumerator() { return errors.GetEnumerator(); }
    }

    public sealed class DB2Exception : DbException
    {
        readonly DB2ErrorCollection errors;

        DB2Exception(DB2Error error, Exception inner) : base(error.Message, inner)
        {
            errors = new DB2ErrorCollection();
            errors.Add(error);
        }

        public DB2ErrorCollection Errors { get { return errors; } }
        public string SQLState { get { return errors[0].SQLState; } }
        public override int ErrorCode { get { return errors[0].NativeError; } }

        // PostgreSQL SQLSTATE -> DB2 SQLCODE and SQLSTATE, for the errors DB2 code tells apart.
        static readonly string[,] Codes = {
            { "42P07", "-601", "42710" },   // table already there
            { "42710", "-601", "42710" },   // type or other object already there
            { "42P01", "-204", "42704" },   // undefined table
            { "42704", "-204", "42704" },   // undefined object
            { "42703", "-206", "42703" },   // undefined column
            { "42601", "-104", "42601" },   // syntax error
            { "42883", "-440", "42884" },   // no such function
            { "23505", "-803", "23505" },   // duplicate key
            { "23502", "-407", "23502" },   // null in a not null column
            { "22001", "-302", "22001" },   // value too long
            { "42804", "-408", "42821" },   // value of another type than the column
            { "28P01", "-30082", "08001" }, // bad user or password
            { "28000", "-30082", "08001" },
            { "3D000", "-1013", "42705" },  // no such database
            { "25P02", "-1476", "40506" },  // transaction ended by an earlier error
        };

        internal static DB2Exception From(Exception e)
        {
            PostgresException pg = e as PostgresException;
            string text = pg != null ? pg.MessageText : e.InnerException != null ? e.Message + ": " + e.InnerException.Message : e.Message;
            string state = pg != null ? pg.SqlState : "08001";
            int code = pg != null ? -1 : -30081;    // no SQLSTATE: the server could not be reached
            if (pg != null)
                for (int i = 0; i < Codes.GetLength(0); i++)
                    if (Codes[i, 0] == pg.SqlState)
                    {
                        code = int.Parse(Codes[i, 1]);
                        state = Codes[i, 2];
                        break;
                    }
            string message = "[IBM][DB2] SQL" + Math.Abs(code).ToString("0000") + "N  " + text + "  SQLSTATE=" + state;
            return new DB2Exception(new DB2Error(message, state, code), e);
        }

        internal static DB2Exception Of(string message, string state, int code)
        {
            return new DB2Exception(new DB2Error("[IBM][DB2] SQL" + Math.Abs(code).ToString("0000") + "N  " + message + "  SQLSTATE=" + state, state, code), null);
        }
    }
}
