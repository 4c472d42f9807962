/*
 * Tests SqlHelper's DBConv converters for database field values and the query-building helpers of
 * ViewpointSqlHelper. The converter tests pin down how DBNull, null and blank values map and that
 * unboxing needs the exact boxed type. The helper tests check WHERE joining, IN-list building and
 * the parameterised company filter, the last reached through reflection.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using SqlHelper;
using Xunit;

namespace PriviNia.Tests.SqlHelperTests
{
    public class DBConvTests
    {
        [Fact]
        public void Converters_map_field_values()
        {
            var when = new DateTime(2024, 3, 1);

            Assert.Equal("ABC", DBConv.FromDBString("ABC"));
            Assert.Equal(5, DBConv.FromDBInt(5));
            Assert.Equal(7, DBConv.FromDBSmallInt((short)7));
            // A boxed byte of 255 comes back whole through the nullable tiny-int converter.
            Assert.Equal(255, DBConv.FromDBNullTinyInt((byte)255));
            Assert.Equal(1.25m, DBConv.FromDBNumeric(1.25m));
            Assert.Equal(when, DBConv.FromDBNullDateTime(when));
            Assert.Equal(9L, DBConv.FromDBNullBigInt(9L));
            Assert.True(DBConv.FromDBYN("Y"));
        }

        [Fact]
        public void Nulls_and_blanks_map_to_null_or_zero()
        {
            // DBNull becomes null in the nullable converters and 0 in FromDBInt and FromDBNumeric.
            // A whitespace-only string also becomes null, and FromDBNullBigInt accepts a plain
            // null.
            Assert.Null(DBConv.FromDBNullInt(DBNull.Value));
            Assert.Equal(0, DBConv.FromDBInt(DBNull.Value));
            Assert.Equal(0.00m, DBConv.FromDBNumeric(DBNull.Value));
            Assert.Null(DBConv.FromDBNullNumeric(DBNull.Value));
            Assert.Null(DBConv.FromDBString(DBNull.Value));
            Assert.Null(DBConv.FromDBString("   "));
            Assert.Null(DBConv.FromDBNullBigInt(null));
        }

        [Fact]
        public void Unboxing_needs_the_exact_type()
        {
            // FromDBSmallInt(5) passes a boxed int, which cannot unbox as a short. FromDBTinyInt
            // refuses DBNull rather than giving 0 as FromDBInt does, and the Y check is
            // case-sensitive.
            Assert.Throws<InvalidCastException>(() => DBConv.FromDBSmallInt(5));
            Assert.Throws<InvalidCastException>(() => DBConv.FromDBTinyInt(DBNull.Value));
            Assert.False(DBConv.FromDBYN("y"));
        }
    }

    public class ViewpointSqlHelperTests
    {
        private readonly ViewpointSqlHelper _helper =
            new ViewpointSqlHelper("Server=none", new GnetLogger.Logger(typeof(ViewpointSqlHelperTests)));

        /// <summary>
        /// Blank clauses are dropped. One clause is appended as a plain WHERE, while two or more
        /// are each parenthesised and joined with AND, with the exact spacing asserted.
        /// </summary>
        [Theory]
        [InlineData(new[] { " ", "" }, "SELECT Seq FROM pSeqView")]
        [InlineData(new[] { "UPDCo = 1", " " }, "SELECT Seq FROM pSeqView WHERE UPDCo = 1")]
        [InlineData(new[] { "UPDCo = 1", "PRCo = 100" }, "SELECT Seq FROM pSeqView WHERE  (UPDCo = 1 )  AND ( PRCo = 100 ) ")]
        public void Query_string_joins_where_clauses(string[] where, string expected)
        {
            Assert.Equal(expected, _helper.BuildQueryString("SELECT Seq FROM pSeqView", where.ToList()));
        }

        [Fact]
        public void In_statement_quotes_and_dedupes()
        {
            // One value gives an equality and several give an IN list without duplicates, so 1, 2,
            // 2 gives (1,2). The last argument is true for the quoted strings and false for the
            // ints, and an empty list gives an empty string.
            Assert.Equal(" Name = 'O''Neil'", _helper.ConvertListToINStatement(new List<string> { "O'Neil" }, "Name", true));
            Assert.Equal(" Co In (1,2) ", _helper.ConvertListToINStatement(new List<int> { 1, 2, 2 }, "Co", false));
            Assert.Equal("", _helper.ConvertListToINStatement(new List<int>(), "Co", false));
        }

        [Theory]
        [InlineData(new[] { 5 }, "SELECT * FROM HQCO WHERE HQCo = @co", "@co")]
        [InlineData(new[] { 1, 2 }, "SELECT * FROM HQCO WHERE HQCo IN (@co0, @co1)", "@co0,@co1")]
        public void Company_filter_is_parameterised(int[] companies, string sql, string names)
        {
            // BuildQueryCommand is non-public, so it is called through reflection. The {0} in the
            // template becomes = @co for one company or IN (@co0, @co1) for two, with one int
            // parameter per company, in order.
            var build = typeof(ViewpointSqlHelper).GetMethod("BuildQueryCommand", BindingFlags.NonPublic | BindingFlags.Instance);
            var cmd = (SqlCommand)build.Invoke(_helper, new object[] { companies, "SELECT * FROM HQCO WHERE HQCo{0}", null });

            Assert.Equal(sql, cmd.CommandText);
            Assert.Equal(names, string.Join(",", cmd.Parameters.Cast<SqlParameter>().Select(p => p.ParameterName)));
            Assert.Equal(companies, cmd.Parameters.Cast<SqlParameter>().Select(p => (int)p.Value));
        }

        [Fact]
        public void Static_data_query_needs_companies()
        {
            // An empty company list is refused with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => _helper.QueryViewpointStaticData(new List<int>(), "SELECT 1{0}", null));
        }
    }
}
