/*
 * Tests Sage300CreOdbcClient against a temp SQLite file opened through ODBC. Exec and
 * CreateTableFor prepare tables, and Rows reads them back as raw value arrays, so each test can
 * check what the client read or wrote. Each test instance has its own database file, deleted in
 * Dispose. The client built by Client points its Pervasive connection at a driver name the test
 * expects to fail, so Pervasive reads come back as failures.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using PriviNia.Partners.Sage300Cre.Odbc;
using PriviNia.Partners.Sage300Cre.Odbc.Client;
using PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline;
using Xunit;

namespace PriviNia.Tests.Sage300CreOdbc
{
    /// <summary>
    /// A temp SQLite file, reached through unixODBC and the SQLite3 ODBC driver (Debian packages
    /// unixodbc and libsqliteodbc), stands in for the Timberline data source.
    /// </summary>
    public class Sage300CreOdbcClientTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets a new Guid and its own database
        /// file.
        /// </summary>
        readonly string _db = Path.Combine(Path.GetTempPath(), $"tl_{Guid.NewGuid():N}.db");
        string ConnectionString => $"Driver=SQLite3;Database={_db}";

        /// <summary>
        /// File.Delete does nothing if the file was never created, as in tests that create no
        /// table.
        /// </summary>
        public void Dispose() => File.Delete(_db);

        /// <summary>
        /// All statements share one connection and run in order. The first that fails throws and
        /// stops the rest.
        /// </summary>
        void Exec(params string[] statements)
        {
            using (var connection = new OdbcConnection(ConnectionString))
            {
                connection.Open();
                foreach (var sql in statements)
                    using (var command = new OdbcCommand(sql, connection))
                        command.ExecuteNonQuery();
            }
        }

        /// <summary>A table with one column for every property of the model.</summary>
        void CreateTableFor<TModel>(string table)
        {
            // String, double?, DateTime? and TimeSpan? get their own SQL types, and every other
            // property type becomes INTEGER.
            string Type(Type t) => t == typeof(string) ? "VARCHAR(50)" : t == typeof(double?) ? "DOUBLE"
                : t == typeof(DateTime?) ? "DATE" : t == typeof(TimeSpan?) ? "TIME" : "INTEGER";
            // Column names equal property names, which lets the client's reads and writes find
            // every model column.
            Exec($"CREATE TABLE {table} ({string.Join(", ", typeof(TModel).GetProperties().Select(p => $"{p.Name} {Type(p.PropertyType)}"))})");
        }

        /// <summary>
        /// GetValues fills each array in column order, putting DBNull.Value where a column is null.
        /// </summary>
        List<object[]> Rows(string sql)
        {
            var rows = new List<object[]>();
            using (var connection = new OdbcConnection(ConnectionString))
            {
                connection.Open();
                using (var reader = new OdbcCommand(sql, connection).ExecuteReader())
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
            }
            return rows;
        }

        /// <summary>
        /// With no list the client gets a null log action. Otherwise each query text it logs is
        /// added to the list.
        /// </summary>
        Sage300CreOdbcClient Client(List<string> log = null) => new Sage300CreOdbcClient(new Sage300CreOdbcConfig
        {
            TimberlineConnectionString = ConnectionString,
            TimberlinePathString = _db,
            PervasiveConnectionString = "Driver=NoSuchPervasiveDriver",
            PervasiveConstrucDbName = "CONSTRUC",
        }, log == null ? (Action<string>)null : log.Add);

        [Fact]
        public void Timberline_rows_are_read_from_the_mapped_table_into_the_model()
        {
            // The second row leaves name, date and time null to check that they map to null model
            // values.
            Exec("CREATE TABLE PRS_SYSTEM__DEPARTMENT (Department VARCHAR(20), Department_Name VARCHAR(50), Date_Stamp DATE, Time_Stamp TIME)",
                 "INSERT INTO PRS_SYSTEM__DEPARTMENT VALUES ('10', 'Field', '2021-03-04', '13:45:10')",
                 "INSERT INTO PRS_SYSTEM__DEPARTMENT VALUES ('20', NULL, NULL, NULL)");
            var log = new List<string>();

            var response = Client(log).GetAllPrsSystemDepartment();

            Assert.True(response.Success, response.OdbcRawErrorText);
            var rows = response.Results.OrderBy(d => d.Department).ToList();
            Assert.Equal(new[] { "10", "20" }, rows.Select(d => d.Department));
            Assert.Equal("Field", rows[0].Department_Name);
            Assert.Equal(new DateTime(2021, 3, 4), rows[0].Date_Stamp);
            Assert.Equal(new TimeSpan(13, 45, 10), rows[0].Time_Stamp);
            Assert.Null(rows[1].Date_Stamp);
            Assert.Null(rows[1].Time_Stamp);
            // Exactly one query is logged, with the table name in brackets.
            Assert.Equal("SELECT * FROM [PRS_SYSTEM__DEPARTMENT]", log.Single());
        }

        [Fact]
        public void Active_reads_leave_out_inactive_vendors_closed_jobs_and_closed_commitments()
        {
            // V2 is inactive and J2 closed, C1 is closed, and J3 and C3 have null status, which
            // the active reads are expected to keep.
            Exec("CREATE TABLE APM_MASTER__VENDOR (Vendor VARCHAR(10), Inactive INTEGER)",
                 "INSERT INTO APM_MASTER__VENDOR VALUES ('V1', 0), ('V2', 1)",
                 "CREATE TABLE JCM_MASTER__JOB (Job VARCHAR(15), Status VARCHAR(15))",
                 "INSERT INTO JCM_MASTER__JOB VALUES ('J1', 'In progress'), ('J2', 'Closed'), ('J3', NULL)",
                 "CREATE TABLE JCM_MASTER__COMMITMENT (Commitment VARCHAR(15), Closed INTEGER)",
                 "INSERT INTO JCM_MASTER__COMMITMENT VALUES ('C1', 1), ('C2', 0), ('C3', NULL)");
            var client = Client();

            Assert.Equal(new[] { "V1" }, client.GetActiveApmMasterVendorTm().Results.Select(v => v.Vendor));
            Assert.Equal(new[] { "J1", "J3" }, client.GetActiveJcmMasterJobTm().Results.Select(j => j.Job).OrderBy(j => j));
            Assert.Equal(new[] { "C2", "C3" }, client.GetActiveJcmMasterCommitmentTm().Results.Select(c => c.Commitment).OrderBy(c => c));
            // GetAll applies no status filter, so all three jobs are returned.
            Assert.Equal(3, client.GetAllJcmMasterJobTm().Results.Count());
        }

        [Fact]
        public void Lite_cost_codes_read_only_their_own_columns_of_the_cost_code_table()
        {
            // Group_Cost_Code is made INTEGER to match its model property; every other lite column
            // is text.
            var liteColumns = typeof(JcmMasterCostCodeTmLite).GetProperties().Select(p => p.Name + (p.Name == "Group_Cost_Code" ? " INTEGER" : " VARCHAR(30)"));
            // A column the lite model lacks and whose text would not convert to it if it were read.
            Exec($"CREATE TABLE JCM_MASTER__COST_CODE ({string.Join(", ", liteColumns)}, Original_Estimate VARCHAR(5))",
                 "INSERT INTO JCM_MASTER__COST_CODE (Job, Cost_Code, Group_Cost_Code, Category_3, Original_Estimate) VALUES ('J1', '100', 2, 'L', 'n/a')");

            var response = Client().GetAllJcmMasterCostCodeTmLite();

            Assert.True(response.Success, response.OdbcRawErrorText);
            var code = response.Results.Single();
            Assert.Equal(("J1", "100", 2, "L"), (code.Job, code.Cost_Code, code.Group_Cost_Code, code.Category_3));
            // The full model would read the unconvertible column, so its read reports failure
            // instead of throwing.
            Assert.False(Client().GetAllJcmMasterCostCodeTm().Success);
        }

        [Fact]
        public void Commitment_update_writes_only_writable_columns_of_the_keyed_row()
        {
            // The table gets one column per JcmMasterCommitmentTm property, so any column the
            // update names exists.
            CreateTableFor<JcmMasterCommitmentTm>("JCM_MASTER__COMMITMENT");
            Exec("INSERT INTO JCM_MASTER__COMMITMENT (Commitment, Description, Vendor, Closed, Commitment_Notes) VALUES ('C1', 'old', 'V1', 0, 'note'), ('C2', 'other', 'V2', 0, NULL)");

            // The update changes Description, Vendor, Closed and the notes, but only some of these
            // changes are expected to reach the table.
            var rows = Client().UpdateJcmMasterCommitmentTm(new[]
            {
                new JcmMasterCommitmentTm { Commitment = "C1", Description = "new", Vendor = "V9", Closed = 1, Commitment_Notes = null },
            });

            Assert.Equal(1, rows);
            var table = Rows("SELECT Commitment, Description, Vendor, Closed, Commitment_Notes FROM JCM_MASTER__COMMITMENT ORDER BY Commitment");
            // Description and Closed take the new values, while Vendor and Commitment_Notes keep
            // "V1" and "note".
            Assert.Equal(new object[] { "C1", "new", "V1", 1, "note" }, table[0]);
            // C2, which has a different key, is untouched, and the returned count of 1 covers only
            // C1.
            Assert.Equal(new object[] { "C2", "other", "V2", 0, DBNull.Value }, table[1]);
        }

        [Fact]
        public void Insert_adds_a_row_without_its_read_only_columns()
        {
            CreateTableFor<PrsSystemCertifiedClass>("PRS_SYSTEM__CERTIFIED_CLASS");

            // Certified_Class and Operator_Stamp are set on the model but are expected to come
            // back null in the table.
            var rows = Client().InsertTimberline(new[]
            {
                new PrsSystemCertifiedClass { Certified_Class = "CC1", Description = "Carpenter", Operator_Stamp = "me", Certified_Class_File_Lnks = "a.pdf" },
            });

            Assert.Equal(1, rows);
            Assert.Equal(new object[] { DBNull.Value, "Carpenter", DBNull.Value, "a.pdf" },
                Rows("SELECT Certified_Class, Description, Operator_Stamp, Certified_Class_File_Lnks FROM PRS_SYSTEM__CERTIFIED_CLASS").Single());
        }

        [Fact]
        public void Failed_reads_come_back_as_error_text_and_only_pervasive_ones_are_kept()
        {
            // The vendor table was never created and the Pervasive driver does not exist, so both
            // reads fail.
            var client = Client();

            var timberline = client.GetAllApmMasterVendorTm();
            var pervasive = client.GetAllAccount_GLM();

            Assert.False(timberline.Success);
            // The short error text names the model type that failed to load.
            Assert.Contains("ApmMasterVendorTm", timberline.OdbcShortErrorText);
            Assert.False(pervasive.Success);
            // Only the Pervasive failure is kept, and it is the same response object the read
            // returned.
            Assert.Same(pervasive, client.OdbcFailures().Single());
        }

        [Fact]
        public void Writes_need_a_mapped_type_and_a_key_and_throw_otherwise()
        {
            var client = Client();
            var time = new[] { new PrtNewTimeTm { Employee = "E1" } };

            // With no table mapped for PrtNewTimeTm, the insert throws KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => client.InsertTimberline(time));
            // Once a table is mapped, the update gets past the lookup and throws
            // InvalidOperationException instead.
            client.TimberlineQueryMap.AddQueryFor<PrtNewTimeTm>(_db, "PRT_NEW__TIME");
            Assert.Throws<InvalidOperationException>(() => client.UpdateTimberline(time));
        }

        [Fact]
        public void Names_are_cleaned_and_bracketed_once()
        {
            // The quote is doubled, the semicolon, double quote, CR and LF are dropped, and the
            // result is put in brackets. A name already in brackets is not bracketed again.
            Assert.Equal("[Ven''dor]", new SafeOdbc("Ven'dor;\"\r\n").ToString());
            Assert.Equal("[JCM_MASTER__JOB]", new SafeOdbc("[JCM_MASTER__JOB]").ToString());
        }
    }
}
