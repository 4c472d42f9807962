/*
 * Builds direct cost rows from Selrotix job cost detail rows. For inserts, it resolves the
 * conformed project through the job and the conformed vendor through the vendor, derives the
 * description and cost type from the transaction type, and excludes some AP rows with a source
 * filter and an anti-join on JobCost. For updates, it applies the same source filter and carries
 * only the Deleted flag. DefineObjectRelationship is empty, so every pairing belongs to one of the
 * two overrides.
 */
#region

using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using Vendor = PriviNia.Partners.Selrotix.Models.Vendor;
using JobCost = PriviNia.Partners.Selrotix.Models.JobCost;

#endregion

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class JobCostDetailToDirectCost : ViewpointTableRelationshipDefinitionBase<JobCostDetail, DirectCost>
    {
        public JobCostDetailToDirectCost(int serviceId, int organizationId, SyncOptions syncOptions,
            Core.AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions,
            conformedContext)
        {
        }

        public JobCostDetailToDirectCost(ISqlGeneratorExecutionContext executionContext,
            ITableProvider tableProvider, Core.AccountDbContext conformedContext, ViewpointContext sdbContext) : base(
            executionContext,
            tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationshipsForUpdatesOnly()
        {
            
            // && binds tighter than ||, so a row passes when its type is not AP, or when it is AP
            // and has either no vendor or a source other than "AP Entry". For example, an AP row
            // with a vendor and source "AP Entry" is excluded. The insert path repeats this
            // filter.
            SourceWhere(x=> x.JCTransType !="AP" || x.JCTransType == "AP" && (x.VendorSdbId == null || x.Source !="AP Entry"));
            SourceField(x => x.Deleted).IsEqualTo(b => b.Deleted).IsUsedInChangeCompare();
            base.DefineObjectRelationshipsForUpdatesOnly();
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // The job and its conformed project are both inner joins, so a detail whose job or
            // conformed project is absent produces no direct cost.
            var jobJoin =
                InnerJoin<Models.Job>().On<JobCostDetail>(SourceTable, (job, estimate) =>
                    job.OrganizationId == estimate.OrganizationId && job.ServiceDbId == estimate.JobSdbId);

            var joinproject = ConformedTableFor<Core.ConformedDbModels.Project>(jobJoin, JoinType.Inner);



            SourceField(joinproject, x => x.Id).IsEqualTo(b => b.Project_Id);

            // The vendor source join is a left join, so a detail with no matching vendor is not
            // dropped at this step.
            var probject =
                LeftJoin<Vendor>().On<JobCostDetail>(SourceTable, (ct, estimate) =>
                    ct.OrganizationId == estimate.OrganizationId && ct.ServiceDbId == estimate.VendorSdbId);

            var joinVendor = ConformedTableFor<Core.ConformedDbModels.Vendor>(probject);



            SourceField(joinVendor, x => x.Id).IsEqualTo(b => b.Vendor_Id);

            // Payroll rows (JCTransType "PR") take the employee description and are typed
            // "payroll". Every other row keeps its own description and is typed "expense".
            DestinationField(b => b.Description, false).Case()
                 .When(SourceTable, sc => sc.JCTransType == "PR").Then(SourceTable,sc => sc.EmployeeDescription)
                .Else(SourceTable,sc => sc.Description);

            SourceField(x => x.ActualDate).IsEqualTo(b => b.DirectCostDate);
            SourceField(x => x.Mth).IsEqualTo(b => b.ReceivedDate);
            DestinationField(b => b.DirectCostType, false).Case()
                .When(SourceTable,sc=>sc.JCTransType=="PR").Then("payroll")
                .Else("expense");

            // Left-joins JobCost on organization, company, AP reference, job and vendor, matching
            // only when the detail's Source is "AP Entry". The Where below keeps only rows where
            // no JobCost matched (ServiceDbId null), which turns the join into an exclusion.
            var apEntry =
                LeftJoin<JobCost>()
                    .On<JobCostDetail>(SourceTable, (jobCost, jobCostDetail) =>
                    jobCost.OrganizationId == jobCostDetail.OrganizationId && jobCost.Company == jobCostDetail.Company &&
                    jobCost.APRef == jobCostDetail.APRef && jobCost.JobSdbId==jobCostDetail.JobSdbId && jobCost.VendorSdbId ==jobCostDetail.VendorSdbId &&
                     jobCostDetail.Source=="AP Entry") ;
            SourceWhere (x => x.JCTransType !="AP" || x.JCTransType == "AP" && (x.VendorSdbId == null || x.Source !="AP Entry"));
            Where(apEntry,jobCost=> jobCost.ServiceDbId == null);

            base.DefineObjectRelationshipForInsertsOnly();
        }

        public override void DefineObjectRelationship()
        {
        }
    }
}
