using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text.RegularExpressions;
using Velrilin.Attachments.Sage300.DataApi;

namespace PriviNia.Tests.Sage300DataApi
{
    /// <summary>
    /// A Sage 300 company database in SQLite, reached over ODBC (unixODBC with the "SQLite3" driver
    /// of Debian's libsqliteodbc) instead of the Timberline driver. It holds the table-mode column
    /// list (TS_MODE_COLUMN_NAME), the column format sections and one vendor table, VENDOR_T, whose
    /// Misc1 field the user renamed to "Region" and whose Misc3 field does not exist.
    /// </summary>
    public sealed class SageDb : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "sage030_" + Guid.NewGuid().ToString("N"));
        public string ConnectionString { get; }

        public SageDb(string extraSql = "")
        {
            Directory.CreateDirectory(_dir);
            ConnectionString = $"Driver=SQLite3;Database={Path.Combine(_dir, "sage.db")}";
            Execute(@"CREATE TABLE TS_MODE_COLUMN_NAME (StandardTableName TEXT, StandardColumnName TEXT, DefaultStandardColumnName TEXT,
                        CustomColumnName TEXT, Description TEXT, IsPrimaryKeyColumn INTEGER, FieldNumber INTEGER, fieldcode TEXT);
                      CREATE TABLE CTL_TS__SECTIONS (field_codeformat TEXT, Section INTEGER, Punctuation TEXT, Length INTEGER, Type TEXT);
                      CREATE TABLE VENDOR_T (Vendor TEXT, Name TEXT, Region TEXT, Changed_Date DATETIME);
                      INSERT INTO TS_MODE_COLUMN_NAME VALUES ('VENDOR_T','Vendor','Vendor','Vendor','Vendor id',1,1,'VEN');
                      INSERT INTO TS_MODE_COLUMN_NAME VALUES ('VENDOR_T','Name','Name','Name','Name',0,2,'');
                      INSERT INTO TS_MODE_COLUMN_NAME VALUES ('VENDOR_T','Region','Misc1','Region','Misc 1',0,3,'');
                      INSERT INTO TS_MODE_COLUMN_NAME VALUES ('VENDOR_T','Changed_Date','Changed_Date','Changed_Date','Changed',0,4,'');
                      INSERT INTO TS_MODE_COLUMN_NAME VALUES ('VENDOR_T','Misc3','Misc3','Misc3','Not in table',0,5,'');
                      INSERT INTO VENDOR_T VALUES ('V2','Beta','West',NULL);
                      INSERT INTO VENDOR_T VALUES ('V1','Alpha','East','2024-01-02');" + extraSql);
        }

        public void Execute(string sql)
        {
            using (var connection = new OdbcConnection(ConnectionString))
            {
                connection.Open();
                foreach (var statement in sql.Split(';'))
                {
                    if (string.IsNullOrWhiteSpace(statement)) continue;
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = statement;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        public object Scalar(string sql)
        {
            using (var connection = new OdbcConnection(ConnectionString))
            using (var cmd = connection.CreateCommand())
            {
                connection.Open();
                cmd.CommandText = sql;
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>The part's SageConnection, its SQL run on SQLite (see SqliteDialect).</summary>
        public ISageConnection Connection() => new SqliteSageConnection(new SageConnection(ConnectionString, 1));

        public void Dispose()
        {
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        /// <summary>
        /// Passes every call to the part's SageConnection; only the connection that it reads the table
        /// schema through goes through SqliteDialect.
        /// </summary>
        private sealed class SqliteSageConnection : ISageConnection
        {
            private readonly SageConnection _inner;
            public SqliteSageConnection(SageConnection inner) { _inner = inner; }
            public OdbcConnection GetConnection() => _inner.GetConnection();
            public OdbcConnection GetConnectionWithRetry(GnetLogger.ILogger logger, int retryCount = 5) => _inner.GetConnectionWithRetry(logger, retryCount);
            public List<SageColumn> GetSageColumns(IDbConnection connection, string tableName) => _inner.GetSageColumns(SqliteDialect.Wrap(connection), tableName);
            public bool GetColumnFormat(IDbConnection connection, string tableName, string columnName, out SageColumnFormat format) => _inner.GetColumnFormat(connection, tableName, columnName, out format);
        }

        /// <summary>
        /// SQLite has no "SELECT TOP n": this proxy of IDbConnection (and of the commands it makes)
        /// turns "SELECT TOP 1 x" into "SELECT x LIMIT 1" and passes every other call on unchanged.
        /// </summary>
        private sealed class SqliteDialect : RealProxy
        {
            private readonly object _target;
            private SqliteDialect(object target, Type type) : base(type) { _target = target; }

            public static IDbConnection Wrap(IDbConnection connection) => (IDbConnection)new SqliteDialect(connection, typeof(IDbConnection)).GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var args = call.Args;
                if (call.MethodName == "set_CommandText")
                    args[0] = Regex.Replace((string)args[0], @"^SELECT TOP (\d+) (.*)$", "SELECT $2 LIMIT $1");
                var result = call.MethodBase.Invoke(_target, args);
                if (call.MethodName == "CreateCommand")
                    result = new SqliteDialect(result, typeof(IDbCommand)).GetTransparentProxy();
                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
        }
    }

    /// <summary>A VENDOR_T row under its default (not renamed) column names.</summary>
    public class VendorRow
    {
        public string Vendor { get; set; }
        public string Name { get; set; }
        public string Misc1 { get; set; }
        public DateTime? Changed_Date { get; set; }
    }
}
