/*
 * Tests that build the service synchronizer's SQL generators with a CompanyGroupConfiguration, an
 * execution context and an EntityTableProvider over both database contexts. They then read each
 * generator's column transforms to see which SQL value an inserted column receives. Values are
 * compared as SQL literals, so company 4 appears as "'4'". Each generator runs inside a
 * SelrotixServiceDatabase scope, with both contexts disposed at the end.
 */
using System.Linq;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix;
using PriviNia.Partners.Selrotix.ConfigModels.ServiceSync;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.SqlGenerators.Service;
using PriviNia.Partners.Selrotix.SqlGenerators.Service.AttachmentSyncs;
using SqlGenerator;
using Xunit;

namespace PriviNia.Tests.SelrotixPart
{
    /// <summary>The service synchronizer's generators as a host builds them from an execution context.</summary>
    public class SelrotixServiceGeneratorTests
    {
        /// <summary>
        /// Each field has a distinct number, so every assertion shows which one fed a column:
        /// company 4, phase group 5, vendor group 6.
        /// </summary>
        private static readonly CompanyGroupConfiguration Group = new CompanyGroupConfiguration { OrganizationId = 7, CompanyId = 4, PhaseGroup = 5, VendorGroup = 6 };

        /// <summary>
        /// A fresh context is built for each generator, so a generator can get the options subtype
        /// it expects, such as ProjectToJobSyncOptions or DrawingLogSyncOptions.
        /// </summary>
        private static ISqlGeneratorExecutionContext Context(SyncOptions options) => new SqlGeneratorExecutionContext(3, 7, options);

        /// <summary>The insert-only values of a generator, column name to SQL value.</summary>
        private static ILookup<string, string> InsertValues<TSource, TTarget>(ConformedToSdbRelationship<TSource, TTarget> generator)
            where TSource : Core.ConformedDbModels.ConformedBase where TTarget : class, Core.ServiceDatabase.IServiceDatabaseObject
        {
            // The relationship is set to inserts only before the mappers are read, so the lookup
            // holds the insert-side transforms.
            generator.DefineRelationshipForInsertsOnly();
            // A lookup keeps every value of a column mapped more than once. Indexing a missing
            // column gives an empty sequence, so a wrong column name fails the Equal check rather
            // than throwing.
            return generator.GetAllMappers().Select(m => m.Transform).ToLookup(t => t.ColumnName, t => t.SqlValue);
        }

        [Fact]
        public void Inserts_from_an_execution_context_take_the_configured_company_and_groups()
        {
            using (new SelrotixServiceDatabase())
            using (var conformed = new AccountDbContext())
            using (var sdb = new ViewpointContext())
            {
                var provider = new EntityTableProvider(conformed, sdb);
                // Plain SyncOptions are shared by the generators that need no specific options
                // subtype.
                var context = Context(new SyncOptions { Sync = true });

                Assert.Equal(new[] { "'4'" }, InsertValues(new ProjectToJob(Group, Context(new ProjectToJobSyncOptions { Sync = true }), provider, conformed, sdb))["Company"]);
                var change = InsertValues(new ConformedEstimateChangeToEstimateChange(Group, context, provider, conformed, sdb));
                Assert.Equal(new[] { "'4'" }, change["Company"]);
                Assert.Equal(new[] { "'5'" }, change["PhaseGroup"]);
                Assert.Equal(new[] { "'4'" }, InsertValues(new SheetAttachmentToHqAttachmentSdb(Group, context, provider, conformed, sdb))["Company"]);
                Assert.Equal(new[] { "'4'" }, InsertValues(new ConformedContractItemToContractItem(Group, context, provider, conformed, sdb))["Company"]);
                Assert.Equal(new[] { "'4'" }, InsertValues(new ConformedContractChangeOrderToContractChangeOrder(Group, context, provider, conformed, sdb))["Company"]);
                Assert.Equal(new[] { "'4'" }, InsertValues(new ConformedContractChangeOrderItemToChangeOrderItem(Group, context, provider, conformed, sdb))["Company"]);
                Assert.Equal(new[] { "'4'" }, InsertValues(new ConformedIssueToViewpointProjectIssue(Group, context, provider, conformed, sdb))["Company"]);
                Assert.Equal(new[] { "'4'" }, InsertValues(new IssueAttachmentToHqAttachmentSdb(Group, context, provider, conformed, sdb))["Company"]);
                var rfi = InsertValues(new RfiToRfi(Group, context, provider, conformed, sdb));
                Assert.Equal(new[] { "'4'" }, rfi["Company"]);
                // For RFIs the "Group" column takes vendor group 6.
                Assert.Equal(new[] { "'6'" }, rfi["Group"]);
                var revision = InsertValues(new ConformedSheetsToViewpointDrawingLogRevisions(Group, Context(new DrawingLogSyncOptions { Sync = true }), provider, conformed, sdb));
                Assert.Equal(new[] { "'4'" }, revision["Company"]);
                // This generator takes phase group 5 and company 4 as direct arguments instead of
                // a group configuration, and its "Group" column gets the 5.
                Assert.Equal(new[] { "'5'" }, InsertValues(new CostCodeToSdbJobPhase(5, 4, context, provider, conformed, sdb))["Group"]);
            }
        }

        [Fact]
        public void Material_category_sync_from_an_execution_context_copies_only_material_categories_into_the_material_group()
        {
            using (new SelrotixServiceDatabase())
            using (var conformed = new AccountDbContext())
            using (var sdb = new ViewpointContext())
            {
                // Only CompanyId and MaterialGroup are set, so any other group field the generator
                // used would take its default value.
                var group = new CompanyGroupConfiguration { CompanyId = 4, MaterialGroup = 8 };
                var categories = new CategoryToMaterialCategorySdb(group, Context(new SyncOptions { Sync = true }), new EntityTableProvider(conformed, sdb), conformed, sdb);

                // The category's "Group" column receives the material group 8.
                Assert.Equal(new[] { "'8'" }, categories.GetAllMappers().Select(m => m.Transform).Where(t => t.ColumnName == "Group").Select(t => t.SqlValue));
                // A filter with the literal 'Material' restricts the copy to material categories.
                Assert.Contains(categories.GetAllWhereClauses(), c => c.Contains("'Material'"));
            }
        }
    }
}
