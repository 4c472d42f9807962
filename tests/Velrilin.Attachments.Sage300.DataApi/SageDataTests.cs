/*
 * Checks SageData<T> against the default SageDb data. Reads map rows onto VendorRow or JObject
 * under default column names, renamed columns move into __custom_fields, and inserts and updates
 * write under the table's real column names. In that data Misc1 is stored in a column named
 * Region, so each write test reads Region back to prove the mapping. CustomFieldsSql sets up
 * VENDOR_CF, whose Vendor column is the key the custom field writes need. The last test checks
 * only the SQL text that SqlGenerator builds.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.DataApi;
using Xunit;

namespace PriviNia.Tests.Sage300DataApi
{
    public class SageDataTests
    {
        /// <summary>
        /// Vendor and Rating differ only in the sixth value, 1 against 0, and only Vendor acts as
        /// the key: updating without it throws NoKeysProvidedException.
        /// </summary>
        private const string CustomFieldsSql = @";CREATE TABLE VENDOR_CF (Vendor TEXT, Rating TEXT);
            INSERT INTO TS_MODE_COLUMN_NAME VALUES ('VENDOR_CF','Vendor','Vendor','Vendor','Vendor id',1,1,'');
            INSERT INTO TS_MODE_COLUMN_NAME VALUES ('VENDOR_CF','Rating','Rating','Rating','Rating',0,2,'')";

        /// <summary>
        /// Reads VENDOR_T ordered by Vendor, so results come in a fixed order; the filter is
        /// optional.
        /// </summary>
        private static SageDataReadParameters Vendors(string where = null) =>
            new SageDataReadParameters { TableName = "VENDOR_T", WhereClause = where, OrderByFields = new[] { "Vendor" } };

        [Fact]
        public void Read_ReturnsRowsUnderDefaultColumnNames()
        {
            using (var db = new SageDb())
            {
                var rows = new SageData<VendorRow>(db.Connection()).Read(Vendors("Name <> 'x'")).ToList();

                // Misc1 is read from the Region column under its default name, and Changed_Date is
                // parsed into a date.
                Assert.Equal(new[] { "V1", "V2" }, rows.Select(r => r.Vendor));
                Assert.Equal("East", rows[0].Misc1);
                Assert.Equal(2024, rows[0].Changed_Date.Value.Year);
            }
        }

        [Fact]
        public void ReadJObject_MovesRenamedColumnsIntoCustomFieldsUnlessTurnedOff()
        {
            using (var db = new SageDb())
            {
                var data = new SageData<object>(db.Connection());

                // By default renamed columns are moved; moveRenamed: false keeps them under their
                // default names.
                var moved = data.ReadJObject(Vendors("Vendor = 'V1'")).Single();
                var kept = data.ReadJObject(Vendors("Vendor = 'V1'"), moveRenamed: false).Single();

                // Misc1 leaves the row and reappears under __custom_fields as _renamed_ followed
                // by its table column name, Region.
                Assert.Equal("East", (string)moved["__custom_fields"]["_renamed_Region"]);
                Assert.Null(moved["Misc1"]);
                Assert.Equal("V1", (string)moved["Vendor"]);
                Assert.Null(moved["Misc3"]);
                Assert.Equal("East", (string)kept["Misc1"]);
                // With moving turned off, no __custom_fields object is added at all.
                Assert.Null(kept["__custom_fields"]);
            }
        }

        /// <summary>
        /// Misc2 (field 5) was renamed to "Phone", the screen name of the standard Phone column (field
        /// 4): only Misc2 moves into the custom fields, Phone stays in the row.
        /// </summary>
        [Fact]
        public void ReadJObject_KeepsTheColumnWhoseScreenNameARenamedColumnTook()
        {
            using (var db = new SageDb(@";CREATE TABLE DUP_T (Phone TEXT, Phone_5 TEXT);
                INSERT INTO TS_MODE_COLUMN_NAME VALUES ('DUP_T','Phone','Misc2','Phone','Misc 2',0,5,'');
                INSERT INTO TS_MODE_COLUMN_NAME VALUES ('DUP_T','Phone','Phone','Phone','Phone',0,4,'');
                INSERT INTO DUP_T VALUES ('555-0100','North')"))
            {
                var row = new SageData<object>(db.Connection()).ReadJObject(new SageDataReadParameters { TableName = "DUP_T" }).Single();

                // Phone keeps its own value in the row.
                Assert.Equal("555-0100", (string)row["Phone"]);
                // The only custom field is Misc2's value, taken from the Phone_5 column.
                Assert.Equal(new[] { "North" }, ((JObject)row["__custom_fields"]).Properties().Select(p => (string)p.Value));
            }
        }

        [Fact]
        public void Insert_WritesTheSetPropertiesUnderTheTableColumnNames()
        {
            using (var db = new SageDb())
            {
                var connection = db.Connection();
                // A connection from GetConnectionWithRetry, called with a null argument, is passed
                // in, so Insert uses the caller's connection.
                using (var odbc = connection.GetConnectionWithRetry(null))
                    new SageData<VendorRow>(connection).Insert("VENDOR_T", new VendorRow { Vendor = "V3", Misc1 = "North" }, odbc);

                // Only set properties are written: Misc1 goes to Region, and Name, left unset,
                // stays NULL.
                Assert.Equal("North", db.Scalar("SELECT Region FROM VENDOR_T WHERE Vendor = 'V3' AND Name IS NULL"));
            }
        }

        [Fact]
        public void Update_SetsNonKeyColumnsOfTheKeyedRow_NullTextAsEmptyAndNullDateAsNull()
        {
            using (var db = new SageDb())
            {
                // The row is found by its key, Vendor V1, and every other column is overwritten
                // from Input, the unset ones included.
                var count = new SageData<VendorRow>(db.Connection()).Update(new SageDataUpdateParameters<VendorRow>
                {
                    TableName = "VENDOR_T",
                    Input = new VendorRow { Vendor = "V1", Misc1 = "South" }
                });

                // count is the number of rows changed.
                Assert.Equal(1, count);
                // The unset text column Name becomes an empty string, and the unset Changed_Date
                // becomes NULL.
                Assert.Equal(1L, System.Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM VENDOR_T WHERE Vendor = 'V1' AND Name = '' AND Region = 'South' AND Changed_Date IS NULL")));
                // Only the keyed row changes; V2 keeps its Name.
                Assert.Equal("Beta", db.Scalar("SELECT Name FROM VENDOR_T WHERE Vendor = 'V2'"));
            }
        }

        [Fact]
        public void Update_WithColumnFilter_WritesOnlyThoseColumns_AndNothingWhenNoneLeft()
        {
            using (var db = new SageDb())
            {
                var data = new SageData<VendorRow>(db.Connection());
                var input = new VendorRow { Vendor = "V2", Name = "Changed", Misc1 = "North" };

                // The filter tests each column's DefaultName, so only Misc1 is written, into
                // Region, and Name's new value is ignored.
                var count = data.Update(new SageDataUpdateParameters<VendorRow> { TableName = "VENDOR_T", Input = input, ColumnFilterExpression = c => c.DefaultName == "Misc1" });
                // A filter that excludes every column leaves nothing to set, so no update runs and
                // 0 rows are reported.
                var none = data.Update(new SageDataUpdateParameters<VendorRow> { TableName = "VENDOR_T", Input = input, ColumnFilterExpression = c => false });

                Assert.Equal(1, count);
                Assert.Equal(0, none);
                Assert.Equal(1L, System.Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM VENDOR_T WHERE Vendor = 'V2' AND Name = 'Beta' AND Region = 'North'")));
            }
        }

        [Fact]
        public void CustomFields_AreInsertedWhenMissingAndUpdatedWhenPresent()
        {
            using (var db = new SageDb(CustomFieldsSql))
            {
                var connection = db.Connection();
                var data = new SageData<object>(connection);
                var row = new SageDataReadParameters { TableName = "VENDOR_CF", WhereClause = "Vendor = 'V1'" };
                using (var odbc = connection.GetConnection())
                {
                    // No V1 row exists in VENDOR_CF before the insert.
                    Assert.False(data.CheckIfExists(row, odbc));
                    // Unknown matches no column and is left out, so the insert still succeeds.
                    data.InsertCustomFields("VENDOR_CF", new Dictionary<string, object> { ["Vendor"] = "V1", ["Rating"] = "A", ["Unknown"] = 1 }, odbc);
                    Assert.True(data.CheckIfExists(row, odbc));
                    // Now that the row exists, the update finds it by its Vendor key and changes
                    // Rating from A to B.
                    data.UpdateCustomFields("VENDOR_CF", new Dictionary<string, object> { ["Vendor"] = "V1", ["Rating"] = "B" }, odbc);
                }

                Assert.Equal("B", db.Scalar("SELECT Rating FROM VENDOR_CF WHERE Vendor = 'V1'"));
            }
        }

        [Fact]
        public void UpdateCustomFields_WithoutTheKey_Throws()
        {
            using (var db = new SageDb(CustomFieldsSql))
            {
                var connection = db.Connection();
                using (var odbc = connection.GetConnection())
                    Assert.Throws<NoKeysProvidedException>(() =>
                        new SageData<object>(connection).UpdateCustomFields("VENDOR_CF", new Dictionary<string, object> { ["Rating"] = "B" }, odbc));
            }
        }

        [Fact]
        public void SqlGenerator_BracketsReservedColumnNames()
        {
            // Both names are plain SageColumns with Name equal to DefaultName, so only the
            // reserved-word check can set them apart.
            var columns = new List<SageColumn> { new SageColumn { Name = "Union", DefaultName = "Union" }, new SageColumn { Name = "Local", DefaultName = "Local" } };

            // Union is a reserved word and is bracketed, while Local is left bare; the columns are
            // joined by a comma with no space.
            Assert.Equal("SELECT [Union],Local FROM PRM_T", new Velrilin.Attachments.Sage300.DataApi.SqlGenerator().Read(columns, new SageDataReadParameters { TableName = "PRM_T" }));
        }
    }
}
