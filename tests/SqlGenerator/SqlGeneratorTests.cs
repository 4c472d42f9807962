/*
 * Checks the SqlGenerator library by building relationship definitions in code and comparing the
 * T-SQL it emits against exact expected text. Def lets each test supply its field mappings as a
 * delegate, with an optional second delegate for mappings used only by inserts. Other tests cover
 * CASE rendering, join order, temp-table scripts, ParseWhere filters, single-expression
 * translation, rule exceptions and table lookup across two EF contexts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using SqlGenerator;
using SqlGenerator.Exceptions;
using SqlGenerator.Expressions;
using SqlGenerator.FieldRelationships;
using SqlGenerator.FieldRelationships.Joins;
using SqlGenerator.TempTables;
using Xunit;

namespace PriviNia.Tests.SqlGen
{
    /// <summary>A relationship whose fields are given by the test.</summary>
    public class Def : TableRelationshipDefinition<SageVendor, Vendor>
    {
        /// <summary>
        /// _define supplies the body of DefineObjectRelationship; _insertsOnly may be null and
        /// supplies DefineRelationshipForInsertsOnly.
        /// </summary>
        private readonly Action<Def> _define;
        private readonly Action<Def> _insertsOnly;

        /// <summary>
        /// Each Def gets its own SageTestDb, whose compiled model supplies the table, schema and
        /// column names in the expected SQL.
        /// </summary>
        public Def(Action<Def> define, Action<Def> insertsOnly = null) : base(new EntityTableProvider(new SageTestDb()))
        {
            _define = define;
            _insertsOnly = insertsOnly;
        }

        public override void DefineObjectRelationship() => _define(this);
        public override void DefineRelationshipForInsertsOnly() => _insertsOnly?.Invoke(this);
    }

    /// <summary>
    /// A temp table filled from distinct SageVendor rows with a positive balance; the temp-table
    /// test shows the CREATE TABLE and fill scripts it produces.
    /// </summary>
    public class VendorBalanceTemp : TempTable<SageVendor, VendorBalance>
    {
        public VendorBalanceTemp(RelationshipContainer parent) : base(parent)
        {
            // Makes the fill script use SELECT DISTINCT.
            AreDistinctRecords = true;
            SourceField(s => s.Code).TrimsTo(b => b.Code);
            SourceField(s => s.Balance).IsEqualTo(b => b.Balance);
            SourceWhere(s => s.Balance > 0m);
        }
    }

    public class SqlGeneratorTests
    {
        private static readonly string NL = Environment.NewLine;

        private const string TypeJoin = "INNER JOIN [SageDb].[dbo].[VendorTypes] [VendorType_1] ON ([VendorType_1].[Id] = [source].[TypeId])";
        /// <summary>
        /// Code is trimmed and compared under a case-sensitive collation. TypeId is compared with
        /// null-equal semantics, so the ISNULL(source, destination) IS NULL branch lets two null
        /// TypeIds match.
        /// </summary>
        private const string BusinessKeys = "ON LTRIM(RTRIM([source].[VNDCODE])) = [destination].[Code] COLLATE SQL_Latin1_General_CP1_CS_AS"
            + " AND ([source].[TypeId] = [destination].[TypeId] OR (ISNULL([source].[TypeId], [destination].[TypeId]) IS NULL))";

        /// <summary>
        /// Combines one join, two business keys, a truncation, a change-compared value from the
        /// joined table, a constant and a source filter; it is shared by the insert and update
        /// tests.
        /// </summary>
        private static Def VendorSync() => new Def(d =>
        {
            // The join alias is the entity name plus a counter, VendorType_1 here, as TypeJoin
            // expects.
            var type = d.InnerJoin<VendorType>().On(d.SourceTable, (t, s) => t.Id == s.TypeId);
            d.SourceField(s => s.Code).TrimsTo(v => v.Code).IsPartOfBusinessKey(caseSensitivitySetting: CaseSensitivitySetting.IsCaseSensitive);
            d.SourceField(s => s.TypeId).IsEqualTo(v => v.TypeId).IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);
            d.SourceField(s => s.Name).TruncatesTo(v => v.ShortName, 10);
            d.SourceField(type, t => t.Name).IsEqualTo(v => v.TypeName).IsUsedInChangeCompare();
            // The apostrophe is doubled when the constant is written as a SQL literal.
            d.DestinationField(v => v.Status).TransformsDirectlyTo("O'Neil");
            d.SourceWhere(s => s.Active == true);
        });

        [Fact]
        public void Insert_copies_only_source_rows_missing_from_the_destination()
        {
            // Rows already in the destination are excluded by the business-key LEFT JOIN plus
            // [destination].[Id] IS NULL. The source filter is ANDed after it, with Active == true
            // rendered as = 1.
            var sql = VendorSync().GenerateInsertSql();

            Assert.Equal(string.Join(NL,
                "INSERT [SageDb].[conformed].[Vendors] ([Code], [TypeId], [ShortName], [TypeName], [Status])",
                "SELECT LTRIM(RTRIM([source].[VNDCODE]))",
                ",[source].[TypeId]",
                ",LEFT([source].[Name], 10)",
                ",[VendorType_1].[Name]",
                ",'O''Neil'",
                "FROM [SageDb].[sage].[APVEN] [source]",
                TypeJoin,
                "LEFT JOIN [SageDb].[conformed].[Vendors] [destination] " + BusinessKeys,
                "WHERE [destination].[Id] IS NULL AND",
                "([source].[Active] = 1)"), sql);
        }

        [Fact]
        public void Update_touches_only_matched_rows_whose_compared_fields_differ()
        {
            var sql = VendorSync().GenerateUpdateSql();

            // The change test is true only when the values differ. With 'X' and NULL, NULLIF('X',
            // NULL) is 'X', so the row updates; with NULL on both sides both NULLIFs give NULL,
            // and the row is skipped.
            Assert.Equal(string.Join(NL,
                "UPDATE [destination]",
                "SET [Code] = LTRIM(RTRIM([source].[VNDCODE])),",
                "[TypeId] = [source].[TypeId],",
                "[ShortName] = LEFT([source].[Name], 10),",
                "[TypeName] = [VendorType_1].[Name],",
                "[Status] = 'O''Neil'",
                "FROM [SageDb].[sage].[APVEN] [source]",
                TypeJoin,
                "INNER JOIN [SageDb].[conformed].[Vendors] [destination] " + BusinessKeys,
                "WHERE (ISNULL(NULLIF([VendorType_1].[Name], [destination].[TypeName]), NULLIF([destination].[TypeName], [VendorType_1].[Name])) IS NOT NULL)"
                + " AND ([source].[Active] = 1)"), sql);
        }

        [Fact]
        public void Case_statement_renders_its_branches_in_order_with_else()
        {
            var sql = new Def(d =>
            {
                d.SourceField(s => s.Code).IsEqualTo(v => v.Code).IsPartOfBusinessKey();
                // Branches render in the order given. Then with a string writes a quoted literal,
                // while Then with a table and selector writes that column. The whole decimal 100m
                // renders as CAST(100 as decimal), unlike the 2.5m case in Expressions.
                d.DestinationField(v => v.Status).Case()
                 .When(d.SourceTable, s => s.Balance > 100m).Then("High")
                 .When(d.SourceTable, s => s.Name == null).Then(d.SourceTable, s => s.Code)
                 .Else("Low");
            }).GenerateInsertSql();

            Assert.StartsWith("INSERT [SageDb].[conformed].[Vendors] ([Code], [Status])" + NL + "SELECT [source].[VNDCODE]" + NL
                + ",CASE WHEN ([source].[Balance] > CAST(100 as decimal)) THEN 'High'" + NL
                + "WHEN ([source].[Name] IS NULL) THEN [source].[VNDCODE]" + NL
                + "ELSE 'Low' END" + NL + "FROM ", sql);
        }

        [Fact]
        public void Joins_on_the_destination_follow_its_join_and_others_precede_it()
        {
            var sql = new Def(d =>
            {
                // This join is defined first and so takes VendorType_1, yet it is written after
                // the destination join it refers to. The source join defined next takes
                // VendorType_2 and comes before the destination. TrimBothKeys wraps both keys in
                // LTRIM(RTRIM()), the null setting adds the both-NULL branch, and OnStatic appends
                // its text as given, quotes included.
                d.Join<VendorType>(JoinType.Left)
                 .OnKeys(d.DestinationTable, v => v.TypeId, t => t.Id, JoinSetting.TrimBothKeys, EqualitySetting.NullValuesAreConsideredEqual)
                 .OnStatic(t => t.Name, "'Supplier'");
                d.InnerJoin<VendorType>().On(d.SourceTable, (t, s) => t.Id == s.TypeId);
                d.SourceField(s => s.Code).IsEqualTo(v => v.Code).IsPartOfBusinessKey();
            }).GenerateInsertSql();

            Assert.Contains(string.Join(NL,
                "FROM [SageDb].[sage].[APVEN] [source]",
                "INNER JOIN [SageDb].[dbo].[VendorTypes] [VendorType_2] ON ([VendorType_2].[Id] = [source].[TypeId])",
                "LEFT JOIN [SageDb].[conformed].[Vendors] [destination] ON [source].[VNDCODE] = [destination].[Code]",
                "LEFT JOIN [SageDb].[dbo].[VendorTypes] [VendorType_1] ON (LTRIM(RTRIM([VendorType_1].[Id])) = LTRIM(RTRIM([destination].[TypeId]))"
                + " OR ([VendorType_1].[Id] IS NULL AND [destination].[TypeId] IS NULL)) AND [VendorType_1].[Name] = 'Supplier'",
                "WHERE "), sql);
        }

        [Fact]
        public void Temp_table_join_brings_its_create_and_fill_scripts()
        {
            var def = new Def(d =>
            {
                d.LeftJoinTempTable<VendorBalanceTemp, VendorBalance>().On(d.SourceTable, (b, s) => b.Code == s.Code);
                d.SourceField(s => s.Code).IsEqualTo(v => v.Code).IsPartOfBusinessKey();
            });

            // The setup scripts come back as the CREATE TABLE followed by the fill INSERT.
            var scripts = def.GetSetupScripts().ToList();
            // The temp table name and the fill script's source alias are generated, so they are
            // read back from the definition and the script rather than written out. The alias
            // pattern accepts only hex digits and dashes.
            var temp = def.TableJoins.Single().Table.TableName;
            var alias = Regex.Match(scripts[1], @"FROM \[SageDb\]\.\[sage\]\.\[APVEN\] \[([-0-9a-f]+)\]").Groups[1].Value;

            // In the temp table, a string column becomes nvarchar(max) and a decimal becomes
            // decimal(18,4).
            Assert.Equal(new[]
            {
                $"CREATE TABLE [#{temp}] ( {NL}Code nvarchar(max),{NL}Balance decimal(18,4){NL})",
                string.Join(NL, $"INSERT [#{temp}]", $"SELECT DISTINCT LTRIM(RTRIM([{alias}].[VNDCODE]))", $",[{alias}].[Balance]",
                    $"FROM [SageDb].[sage].[APVEN] [{alias}]", $"WHERE ([{alias}].[Balance] > CAST(0 as decimal))")
            }, scripts);
            // The temp table is joined as [#name], with the bare name as its alias.
            Assert.Contains($"LEFT JOIN [#{temp}] [{temp}] ON ([{temp}].[Code] = [source].[VNDCODE])", def.GenerateInsertSql());
        }

        [Fact]
        public void ParseWhere_reads_a_text_filter_over_every_table_of_the_relationship()
        {
            var sql = new Def(d =>
            {
                d.SourceField(s => s.Code).IsEqualTo(v => v.Code).IsPartOfBusinessKey();
                // Each table is named by its entity's full type name with dots replaced by
                // underscores. Source names resolve to [source] and destination names to
                // [destination], the apostrophe in "V'1" is doubled, and != null becomes IS NOT
                // NULL.
                d.ParseWhere("PriviNia_Tests_SqlGen_SageVendor.Code == \"V'1\" && PriviNia_Tests_SqlGen_Vendor.Status != null");
            }).GenerateInsertSql();

            Assert.EndsWith("WHERE [destination].[Id] IS NULL AND" + NL + "(([source].[VNDCODE] = 'V''1') AND ([destination].[Status] IS NOT NULL))", sql);
        }

        /// <summary>
        /// NoName is a field, not a constant, so the lambda holds a member access; the translator
        /// still yields IS NULL for it.
        /// </summary>
        private static readonly string NoName = null;

        /// <summary>
        /// Substring(2, 3) renders as SUBSTRING(col, (2 + 1), 3) because T-SQL SUBSTRING counts
        /// from 1. A string plus an int casts the int to NVARCHAR(max), and ?? becomes ISNULL.
        /// </summary>
        public static IEnumerable<object[]> Expressions() => new[]
        {
            new object[] { (Expression<Func<SageVendor, object>>)(s => string.IsNullOrEmpty(s.Name)), "([s].[Name] = '' OR [s].[Name] IS NULL)" },
            new object[] { (Expression<Func<SageVendor, object>>)(s => new List<string> { "A", "B" }.Contains(s.Code)), "[s].[VNDCODE] IN ('A','B')" },
            new object[] { (Expression<Func<SageVendor, object>>)(s => s.Active ? s.Name.Trim() : s.Code.Substring(2, 3)), "CASE WHEN [s].[Active] THEN LTRIM(RTRIM([s].[Name])) ELSE SUBSTRING([s].[VNDCODE], (2 + 1), 3) END" },
            new object[] { (Expression<Func<SageVendor, object>>)(s => s.Code + s.VendorNum), "([s].[VNDCODE] + CAST([s].[VendorNum] AS NVARCHAR(max)))" },
            new object[] { (Expression<Func<SageVendor, object>>)(s => s.TypeId ?? 0), "ISNULL([s].[TypeId], 0)" },
            new object[] { (Expression<Func<SageVendor, object>>)(s => s.Balance > 2.5m), "([s].[Balance] > CAST(2.5 as decimal(38, 1)))" },
            new object[] { (Expression<Func<SageVendor, object>>)(s => s.Name == NoName), "([s].[Name] IS NULL)" },
        };

        [Theory, MemberData(nameof(Expressions))]
        public void Expressions_translate_to_TSql(Expression<Func<SageVendor, object>> expression, string expected)
        {
            // The alias "s" given here is the prefix on every expected column.
            var table = new EntityTableProvider(new SageTestDb()).GetTableInfo<SageVendor>("s");
            Assert.Equal(expected, ExpressionToSql.DecomposeExpression(table, expression));
        }

        [Fact]
        public void Untranslatable_method_is_refused()
        {
            var table = new EntityTableProvider(new SageTestDb()).GetTableInfo<SageVendor>("s");
            // Methods with no registered translation, PadLeft here, are refused with
            // ArgumentException.
            var ex = Assert.Throws<ArgumentException>(() => ExpressionToSql.DecomposeExpression(table, s => s.Name.PadLeft(3)));
            Assert.Contains("no translation has been registered", ex.Message);
        }

        [Fact]
        public void Relationship_rules_are_enforced_when_sql_is_generated()
        {
            Action<Def> key = d => d.SourceField(s => s.Code).IsEqualTo(v => v.Code).IsPartOfBusinessKey();

            // A definition with no business key cannot produce an insert, and one with a key but
            // no change-compare field cannot produce an update.
            Assert.Throws<NoBusinessKeysDefinedException>(() => new Def(d => d.SourceField(s => s.Code).IsEqualTo(v => v.Code)).GenerateInsertSql());
            Assert.Throws<NoChangeCompareMappingsDefinedException>(() => new Def(key).GenerateUpdateSql());
            // A change-compare field that only inserts map leaves the update nothing to compare.
            Assert.Throws<NoChangeCompareFieldsException>(() =>
                new Def(key, d => d.SourceField(s => s.Name).IsEqualTo(v => v.ShortName).IsUsedInChangeCompare()).GenerateUpdateSql());
            // Mapping the same source field to Code twice raises AlreadyMappedException.
            Assert.Throws<AlreadyMappedException>(() =>
                new Def(d => d.SourceField(s => s.Code).IsEqualTo(v => v.Code).TrimsTo(v => v.Code)).GenerateInsertSql());
            // Distinct records combined with an update raise InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() =>
                new Def(d => { key(d); d.AreDistinctRecords = true; d.SourceField(s => s.Name).IsEqualTo(v => v.ShortName).IsUsedInChangeCompare(); }).GenerateUpdateSql());
            // A CASE with no Else is refused with a message about the missing else value.
            var ex = Assert.Throws<InvalidOperationException>(() =>
                new Def(d => { key(d); d.DestinationField(v => v.Status).Case().When(d.SourceTable, s => s.Active).Then("A"); }).GenerateInsertSql());
            Assert.Contains("No else value", ex.Message);
        }

        [Fact]
        public void Table_provider_needs_exactly_one_context_with_a_set_of_the_type()
        {
            var provider = new EntityTableProvider(new SageTestDb(), new OtherTestDb());

            // VendorBalance is in neither context and Vendor is in both; the exception types are
            // checked by name.
            Assert.Equal("NoContextForTypeException", Assert.ThrowsAny<Exception>(() => provider.GetTableInfo<VendorBalance>()).GetType().Name);
            Assert.Equal("MultipleContextsForTypeException", Assert.ThrowsAny<Exception>(() => provider.GetTableInfo<Vendor>()).GetType().Name);
            // Aliases are numbered per type. A second lookup of SageVendor, through the Type
            // overload, returns T1 again, and the failed lookups above use up no number, so
            // VendorType gets T2.
            Assert.Equal("T1", provider.GetTableInfo<SageVendor>().TableAlias);
            Assert.Equal("T1", provider.GetTableInfo(typeof(SageVendor)).TableAlias);
            Assert.Equal("T2", provider.GetTableInfo<VendorType>().TableAlias);
        }
    }
}
