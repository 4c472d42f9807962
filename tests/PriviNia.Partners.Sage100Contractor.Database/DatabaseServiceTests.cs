/*
 * Runs the database gateway, the query objects and DatabaseService against in-memory SQLite. xUnit
 * creates a new instance for each test, so every test gets a fresh connection and database, and
 * Dispose closes it. CreateTable builds each table from the model's Table and Column attribute
 * arguments, read through reflection, so a test only has to insert rows. The tests check row
 * filtering, single-row lookups, the accounts and sources services, and how the next record number
 * is picked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Dapper;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers.DbInteractionInterfaces;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseModels;
using PriviNia.Partners.Sage100Contractor.Database.Queries;
using PriviNia.Partners.Sage100Contractor.Database.TransactionScripts;
using Xunit;

namespace PriviNia.Tests.Sage100ContractorDatabase
{
    // SQLite in memory, with a second database attached as "dbo" so the dbo.table names of the
    // generated selects resolve. Tables are made from the model's Column attributes.
    public class DatabaseServiceTests : IDisposable
    {
        /// <summary>
        /// Stays open for the whole test, because an in-memory SQLite database exists only while
        /// its connection is open.
        /// </summary>
        private readonly IDbConnection _conn;

        public DatabaseServiceTests()
        {
            _conn = DbProviderFactories.GetFactory("System.Data.SQLite").CreateConnection();
            _conn.ConnectionString = "Data Source=:memory:";
            _conn.Open();
            _conn.Execute("ATTACH DATABASE ':memory:' AS dbo");
        }

        public void Dispose() => _conn.Dispose();

        /// <summary>
        /// Returns the first constructor argument of the first attribute whose type name matches.
        /// It gives null when the member has no such attribute or the argument is not a string.
        /// </summary>
        private static string Named(MemberInfo member, string attribute) =>
            member.CustomAttributes.FirstOrDefault(a => a.AttributeType.Name == attribute)?.ConstructorArguments[0].Value as string;

        private void CreateTable<T>()
        {
            // Properties without a Column attribute are skipped. The columns are created without
            // types, which SQLite accepts.
            var columns = typeof(T).GetProperties().Select(p => Named(p, "ColumnAttribute")).Where(c => c != null);
            _conn.Execute($"CREATE TABLE dbo.{Named(typeof(T), "TableAttribute")} ({string.Join(", ", columns)})");
        }

        [Fact]
        public void Query_objects_return_every_row_for_sequences_and_the_first_row_otherwise()
        {
            CreateTable<LedgerBalance>();
            // Rows are inserted out of record-number order. Period 13 and account 1200 must both
            // be excluded, leaving record numbers 1 and 3 in that order.
            _conn.Execute("INSERT INTO dbo.lgrbal ([recnum], [lgract], [postyr], [actprd], [balnce]) VALUES " +
                          "(3, 1100, 2024, 5, 30), (1, 1100, 2024, 4, 10), (2, 1100, 2024, 13, 20), (4, 1200, 2024, 5, 40)");
            var gateway = new DatabaseGateway(_conn);

            var inRange = gateway.Execute(new GetLedgerBalancesInPeriodRange(1100, 2024, 1, 12)).ToList();
            Assert.Equal(new int?[] { 1, 3 }, inRange.Select(b => b.RecordNumber));
            Assert.Equal(30m, inRange[1].Balance);

            Assert.Equal(1200, gateway.Execute(new GetByRecNumberOrDefault<LedgerBalance>(4)).LedgerAccount);
            // A record number with no row gives null instead of throwing.
            Assert.Null(gateway.Execute(new GetByRecNumberOrDefault<LedgerBalance>(9)));

            // A raw SqlQuery with a named parameter deletes both 1100 rows, leaving only the 1200
            // row.
            gateway.Execute(new SqlQuery("DELETE FROM dbo.lgrbal WHERE [lgract] = @account", new Dictionary<string, object> { ["account"] = 1100 }));
            Assert.Single(gateway.GetAll<LedgerBalance>());
            // Executing a null command throws ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => _conn.Execute((ICommand)null));
        }

        [Fact]
        public void Accounts_service_gives_dedicated_accounts_and_the_type_of_an_account_number()
        {
            CreateTable<LedgerSetupValues>();
            // One setup row: receivables 1100, payables 2000, overall ledger 1000–9999, cash
            // 1000–1099 and income 4000–4999.
            _conn.Execute("INSERT INTO dbo.lgrset ([ded_ar], [ded_ap], [lowlgr], [hghlgr], [lowcsh], [hghcsh], [lowinc], [hghinc]) " +
                          "VALUES (1100, 2000, 1000, 9999, 1000, 1099, 4000, 4999)");
            var accounts = new DatabaseService(new DatabaseGateway(_conn)).Accounts;

            Assert.Equal(1100, accounts.DedicatedAccounts.AccountsReceivable.AccountNumber);
            // Seven dedicated accounts are listed, with ids 1 through 7.
            Assert.Equal(new int?[] { 1, 2, 3, 4, 5, 6, 7 }, accounts.GetDedicatedAccounts().Select(a => a.Id));
            // The overall ledger range has no type, so the first typed range holding the number wins.
            Assert.Equal(1, accounts.GetVelrilinAccountTypeId(1050));
            // 4000 falls in the income range, which gives type 4.
            Assert.Equal(4, accounts.GetVelrilinAccountTypeId(4000));
            // 3000 lies only in the untyped overall range, so it gets no type.
            Assert.Null(accounts.GetVelrilinAccountTypeId(3000));
        }

        [Fact]
        public void Services_read_the_database_only_when_first_used()
        {
            CreateTable<LedgerSetupValues>();
            CreateTable<SourceModuleInfo>();
            // Two setup rows, and only record numbers 5 and 11 in the source table.
            _conn.Execute("INSERT INTO dbo.lgrset ([ded_ar]) VALUES (1100), (1200)");
            _conn.Execute("INSERT INTO dbo.[source] ([recnum], [srcnme]) VALUES (5, 'A/R Invoice'), (11, 'A/P Invoice')");
            // Building the service reads nothing. The bad data only fails when a service is first
            // read.
            var service = new DatabaseService(new DatabaseGateway(_conn));

            // The A/P invoice source is found by its row. GlCheck has no row, so reading it
            // throws.
            Assert.Equal("A/P Invoice", service.Sources.ApInvoice.SourceName);
            Assert.Throws<InvalidOperationException>(() => service.Sources.GlCheck);
            // Two setup rows: the accounts service cannot be built.
            Assert.Throws<InvalidOperationException>(() => service.Accounts);
        }

        [Fact]
        public void Insert_with_next_id_gives_the_first_row_of_an_empty_table_record_number_1()
        {
            CreateTable<Division>();
            // Captures the recnum parameter that the callback sees before the insert runs.
            object recnum = null;

            // SQLite has no TOP, so the insert itself fails after the number is chosen.
            Assert.ThrowsAny<DbException>(() => new DatabaseGateway(_conn).InsertWithNextId<Division>(new { Desc = "Concrete" }, p => recnum = p["recnum"]));
            // With no rows in the table, the chosen record number is 1.
            Assert.Equal(1, recnum);
        }
    }
}
