/*
 * Checks how SageConnection reads Sage 300 column metadata from a seeded SageDb. GetColumnFormat
 * builds an input mask and a regex from a column's format sections, and GetSageColumns keeps names
 * unique when two columns share a screen name.
 */
using System.Linq;
using Velrilin.Attachments.Sage300.DataApi;
using Xunit;

namespace PriviNia.Tests.Sage300DataApi
{
    public class SageConnectionTests
    {
        [Fact]
        public void GetColumnFormat_BuildsMaskAndRegexFromOrderedSections()
        {
            // The sections are inserted out of order; the mask and regex asserted below follow the
            // order of the second value, and the third section adds nothing to either.
            using (var db = new SageDb(@";INSERT INTO CTL_TS__SECTIONS VALUES ('VEN',2,'',2,'Numeric');
                                          INSERT INTO CTL_TS__SECTIONS VALUES ('VEN',1,'-',3,'Alpha');
                                          INSERT INTO CTL_TS__SECTIONS VALUES ('VEN',3,'',0,'Alpha')"))
            using (var odbc = new SageConnection(db.ConnectionString, 1).GetConnection())
            {
                var sage = new SageConnection(db.ConnectionString, 1);

                // Alpha becomes \w and Numeric becomes \d, each allowed from one character up to
                // its length; a column with no format, Name here, returns false.
                Assert.True(sage.GetColumnFormat(odbc, "VENDOR_T", "Vendor", out var format));
                Assert.Equal("###-##", format.Format);
                Assert.Equal(@"^\w{1,3}-\d{1,2}$", format.Regex);
                Assert.False(sage.GetColumnFormat(odbc, "VENDOR_T", "Name", out _));
            }
        }

        /// <summary>
        /// Misc2 (field 5) was renamed to "Phone", the screen name of the standard Phone column: the
        /// one with the higher field number gets its field number appended.
        /// </summary>
        [Theory]
        [InlineData(4, "Phone_5", "Phone")]
        [InlineData(6, "Phone", "Phone_6")]
        public void GetSageColumns_TellsApartColumnsWithTheSameScreenName(int phoneField, string misc2Name, string phoneName)
        {
            using (var db = new SageDb($@";CREATE TABLE DUP_T (Phone TEXT, Phone_5 TEXT, Phone_6 TEXT);
                INSERT INTO TS_MODE_COLUMN_NAME VALUES ('DUP_T','Phone','Misc2','Phone','Misc 2',0,5,'');
                INSERT INTO TS_MODE_COLUMN_NAME VALUES ('DUP_T','Phone','Phone','Phone','Phone',0,{phoneField},'')"))
            {
                var connection = db.Connection();
                using (var odbc = connection.GetConnection())
                {
                    // Keyed by DefaultName, so each column is found by its standard name whatever
                    // it was renamed to.
                    var columns = connection.GetSageColumns(odbc, "DUP_T").ToDictionary(c => c.DefaultName, c => c.Name);

                    Assert.Equal(misc2Name, columns["Misc2"]);
                    Assert.Equal(phoneName, columns["Phone"]);
                }
            }
        }
    }
}
