/*
 * Checks the SQL text and parameters that command and query objects build, with no database
 * involved. Flat reduces layout differences so the expected SQL can be written on one line. The
 * tests cover insert column lists, update set and filter clauses, rejection of unknown names, and
 * aliased selects.
 */
using System;
using System.Collections.Generic;
using PriviNia.Partners.Sage100Contractor.Database.Commands;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers.DbInteractionInterfaces;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseModels;
using PriviNia.Partners.Sage100Contractor.Database.Queries;
using PriviNia.Partners.Sage100Contractor.Database.TransactionScripts;
using Xunit;

namespace PriviNia.Tests.Sage100ContractorDatabase
{
    public class SqlGenerationTests
    {
        /// <summary>
        /// Splits on spaces, carriage returns and line feeds, drops empty pieces, and joins the
        /// rest with single spaces. Tabs are not treated as separators.
        /// </summary>
        private static string Flat(string sql) => string.Join(" ", sql.Split(new[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));

        [Fact]
        public void Insert_command_lists_the_given_columns_and_returns_the_identity()
        {
            var id = Guid.NewGuid();
            // LedgerTransactionLines is supplied but does not appear among the inserted columns.
            var query = new InsertLedgerTransaction(new { id, transactionNum = "42", LedgerTransactionLines = new LedgerTransactionLine[0] }).GetQuery();

            // Names match properties whatever their case; the property's casing names the SQL
            // parameter, and a property without a Column attribute is left out.
            Assert.Equal("insert into lgrtrn ( [_idnum], [trnnum] ) values ( @Id, @TransactionNum ) SELECT cast(SCOPE_IDENTITY() as nvarchar(max))", Flat(query.Sql));
            // The values can be read back under the names as they were supplied.
            Assert.Equal(id, query.Parameters["id"]);
            Assert.Equal("42", query.Parameters["transactionNum"]);
        }

        [Fact]
        public void Update_command_sets_update_columns_and_filters_on_all_filter_columns()
        {
            // Status appears in both objects, so the SQL both sets and filters on the same @Status
            // parameter.
            var query = new UpdateArInvoice(new { Balance = 10m, Status = 4 }, new { RecordNum = 7, Status = 1 }).GetQuery();

            Assert.Equal("update acrinv set [invbal] = @Balance, [status] = @Status from dbo.acrinv where [recnum] = @RecordNum and [status] = @Status", Flat(query.Sql));
            // One dictionary holds both sets, so a filter value replaces the update value of the same name.
            Assert.Equal(1, query.Parameters["Status"]);
            Assert.Equal(10m, query.Parameters["Balance"]);
        }

        [Fact]
        public void A_value_naming_no_property_of_the_table_is_rejected()
        {
            // discountTaken names no property of the invoice model, and the exception message
            // quotes that name.
            var ex = Assert.Throws<ArgumentException>(() => new UpdateArInvoice(new { discountTaken = 1m }, new { RecordNum = 7 }).GetQuery());
            Assert.Contains("'discountTaken'", ex.Message);
        }

        [Fact]
        public void Select_aliases_every_column_to_its_property()
        {
            var id = Guid.NewGuid();
            var query = new GetByIdnumOrDefault<LedgerBalance>(id).GetQuery();

            Assert.Equal("select [_idnum] [Id], [_idref] [LedgerReference], [recnum] [RecordNumber], [lgract] [LedgerAccount], [postyr] [PostYear], " +
                         "[actprd] [Period], [balnce] [Balance], [budget] [Budget] from dbo.lgrbal where _idnum = @_idnum", Flat(query.Sql));
            // The filter parameter is named after the column _idnum, not after the property Id.
            Assert.Equal(id, query.Parameters["_idnum"]);
            // AccountRange cannot be turned into a select and throws a plain Exception.
            Assert.Throws<Exception>(() => DatabaseGateway.GetSelectQueryFor(typeof(AccountRange)));
            // An SQL string that is only whitespace is rejected.
            Assert.Throws<ArgumentException>(() => new SqlQuery(" "));
        }
    }
}
