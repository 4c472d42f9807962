/*
 * These tests check rule validation and the SQL that RecordProcessor and TableSqlGenerator build
 * for the Part entity. They run against fakes that fix the organization as "Acme" and the table as
 * [Sdb].[dbo].[Parts]. Part's attributes drive most of what the SQL contains: which columns join
 * temp rows to the target, which are inserted, and which are dropped. The assertions match
 * fragments of the generated text, so spacing and line breaks are part of what they pin down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.RuleEngine;
using PriviNia.Core.Rules;
using PriviNia.Core.ServiceDatabase;
using Xunit;

namespace PriviNia.Tests.PriviNiaCore
{
    /// <summary>
    /// UniqueIdentifier marks the join keys; CanBeNull on Site makes its join null-safe.
    /// DoNotInsert keeps Note in the temp table but out of the insert, and NotMapped drops Display
    /// entirely.
    /// </summary>
    public class Part : IServiceDatabaseObject
    {
        public int Id { get; set; }
        [UniqueIdentifier] public string Code { get; set; }
        [UniqueIdentifier(CanBeNull = true)] public string Site { get; set; }
        public int Qty { get; set; }
        public decimal? Price { get; set; }
        [DoNotInsert] public string Note { get; set; }
        [NotMapped] public string Display { get; set; }
        public List<string> Tags { get; set; }
        public int OrganizationId { get; set; }
        public int ServiceDbId { get; set; }
        public int? OriginalConformedObjectId { get; set; }
        public DateTime CreatedUtc { get; set; }
        public DateTime ModifiedUtc { get; set; }
    }

    /// <summary>
    /// Has no UniqueIdentifier property, which makes insert SQL generation throw ArgumentException.
    /// </summary>
    public class NoKeyPart
    {
        public int Id { get; set; }
        public int OrganizationId { get; set; }
        public string Code { get; set; }
    }

    public class RulesAndRecordProcessorTests
    {
        [Fact]
        public async Task Custom_validator_reports_each_failing_rule()
        {
            // Against Qty 3, Site "East", Code "A": 3 is not above 5, so the first rule fails with
            // the default message. East is not in the list, so the second fails with its own
            // message. "A" differs from "X", so the third passes. Qty 9, Site "South" passes all
            // three.
            var rules = new[]
            {
                new ValidatorRule { PropertyName = "Qty", Operator = Operator.GreaterThan, Value = "5" },
                new ValidatorRule { PropertyName = "Site", Operator = Operator.FoundIn, Value = new[] { "North", "South" }, Message = "Unknown site" },
                new ValidatorRule { PropertyName = "Code", Operator = Operator.NotEqual, Value = "X" }
            };
            // The rules reach the validator only through the context's "Rules" parameter.
            var validator = new CustomSdbToConformedValidator<Part>(
                new ValidationContext(new Dictionary<string, object> { ["Rules"] = rules }), null);

            var failures = (await validator.ValidateAsync(new Part { Qty = 3, Site = "East", Code = "A" })).ToList();
            var passes = await validator.ValidateAsync(new Part { Qty = 9, Site = "South", Code = "A" });

            Assert.Equal(new[] { "The specified rule failed. (Qty GreaterThan expect 5 )", "Unknown site" }, failures.Select(f => f.Message));
            Assert.Equal(new[] { "Qty" }, failures[0].Properties);
            Assert.Empty(passes);
        }

        /// <summary>
        /// Organization Acme with Id 4. The temp table name [#Acme__Part] is built from the
        /// organization name and the entity type name.
        /// </summary>
        private static RecordProcessor Processor(Type type, params string[] keys) =>
            new RecordProcessor(new OrganizationContext(new Organization { Id = 4, OrganizationName = "Acme" }),
                new PartsTableMetadata(type, keys), RecordProcessor.DefaultOptions);

        [Fact]
        public void Insert_sql_adds_only_temp_rows_missing_from_the_target_by_unique_keys()
        {
            var sql = Processor(typeof(Part), "Id").GetTempTableToTargetInsertSql(typeof(Part), null);

            // Id, Note, Display and Tags are absent from the inserted columns.
            Assert.Contains("INSERT [Sdb].[dbo].[Parts] ([Code], [Site], [Qty], [Price], [OrganizationId], [ServiceDbId], [OriginalConformedObjectId], [CreatedUtc], [ModifiedUtc])", sql);
            Assert.Contains("FROM [#Acme__Part] [temp]", sql);
            // Rows match on the unique identifiers plus OrganizationId. Site is compared
            // null-safe, so two null Sites count as equal.
            Assert.Contains("LEFT JOIN [Sdb].[dbo].[Parts] [target] ON [temp].[Code] = [target].[Code] AND" + Environment.NewLine +
                            "([temp].[Site] = [target].[Site] OR ([temp].[Site] IS NULL AND [target].[Site] IS NULL)) AND" + Environment.NewLine +
                            "[temp].[OrganizationId] = [target].[OrganizationId]", sql);
            // Keeps only temp rows with no matching target row, so rerunning the insert adds no
            // duplicates.
            Assert.Contains("WHERE [target].[Id] IS NULL;", sql);
            Assert.DoesNotContain("[Note]", sql);
        }

        [Fact]
        public void Temp_table_gets_bounded_unique_key_columns_and_their_index()
        {
            var sql = Processor(typeof(Part), "Id").GetTempTableCreateStatement(typeof(Part));

            Assert.StartsWith("CREATE TABLE [#Acme__Part]", sql);
            // Code is a unique key and so gets a bounded length, which lets it sit in the index.
            // Note, not a key, stays nvarchar(max).
            Assert.Contains("[Code] nvarchar(250)", sql);
            Assert.Contains("[Note] nvarchar(max)", sql);
            Assert.Contains("[Price] decimal", sql);
            // The key column Id is not part of the temp table.
            Assert.DoesNotContain("[Id]", sql);
            Assert.Contains("CREATE NONCLUSTERED INDEX[IX_UniqueIds] ON [#Acme__Part]", sql);
            Assert.Matches(@"\[Code\] ASC, \[Site\] ASC, \[OrganizationId\] ASC", sql);
        }

        [Fact]
        public void Insert_sql_needs_a_single_key_and_unique_identifiers()
        {
            // The first call fails for lack of unique identifiers, the second for having two
            // primary keys where one is required.
            Assert.Throws<ArgumentException>(() => Processor(typeof(NoKeyPart), "Id").GetTempTableToTargetInsertSql(typeof(NoKeyPart), null));
            Assert.Throws<ArgumentException>(() => Processor(typeof(Part), "Id", "Code").GetTempTableToTargetInsertSql(typeof(Part), null));
        }

        [Fact]
        public void Service_database_table_is_keyed_on_a_ServiceDbId_identity()
        {
            // Keyed on ServiceDbId, which becomes the identity column.
            var sql = new TableSqlGenerator(new PartsTableMetadata(typeof(Part), "ServiceDbId")).GetTableCreateStatement();

            // The generator emits literal \r\n line breaks, so the expected text uses them rather
            // than Environment.NewLine.
            Assert.StartsWith("CREATE TABLE [Parts]\r\n(\r\n[ServiceDbId] int IDENTITY(1,1) NOT NULL,", sql);
            Assert.Contains("[Qty] int NOT NULL", sql);
            // Non-nullable types such as int come out NOT NULL, while nullable ones such as
            // decimal? come out NULL.
            Assert.Contains("[Price] decimal(18,4) NULL", sql);
            // Unlike the temp table, the plain table leaves Code unbounded.
            Assert.Contains("[Code] nvarchar(max) NULL", sql);
            // The identity key appears once, not again as an ordinary column.
            Assert.DoesNotContain("[ServiceDbId] int NOT NULL", sql);
            Assert.DoesNotContain("Display", sql);
            Assert.EndsWith("CONSTRAINT [PK_dbo.Parts] PRIMARY KEY CLUSTERED \r\n(\r\n\t[ServiceDbId] ASC\r\n)\r\n)", sql);
        }
    }
}
