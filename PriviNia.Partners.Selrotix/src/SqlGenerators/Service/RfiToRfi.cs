/*
 * Maps conformed RequestForInformation rows onto PmRequestForInfo rows in the SDB schema by
 * declaring, field by field, where each destination value comes from. DefineObjectRelationship
 * holds the mappings used for every row, and DefineObjectRelationshipForInsertsOnly adds defaults
 * and company settings that are written only when a row is created. The project link is resolved
 * by joining the RFI to its conformed Project and then to the SDB Job for that project.
 */
using System;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class RfiToRfi : ViewpointConformedToSdbRelationship<RequestForInformation, PmRequestForInfo>
    {
        /// <summary>
        /// Optional settings given to either constructor; when null, the insert mapping leaves
        /// Company and Group unmapped.
        /// </summary>
        private CompanyGroupConfiguration CompanyConfig { get; }

        public RfiToRfi (int serviceId, int organizationId,
            CompanyGroupConfiguration companyConfig,
            SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            CompanyConfig = companyConfig;
        }

        public RfiToRfi(CompanyGroupConfiguration companyConfig, ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            CompanyConfig = companyConfig;
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // The base insert mappings are declared first, and the company, defaults and RFI date
            // are added after them.
            base.DefineObjectRelationshipForInsertsOnly();

            if (CompanyConfig != null)
            {
                // Company and VendorGroup are written as fixed values, so every row inserted
                // through one instance gets the same company and group.
                DestinationField(p => p.Company).TransformsDirectlyTo(CompanyConfig.CompanyId);
                DestinationField(p => p.Group).TransformsDirectlyTo(CompanyConfig.VendorGroup);
            }
            DestinationField(d => d.ImpactPriceYN).TransformsDirectlyTo(false);
            DestinationField(d => d.PrefMethod).TransformsDirectlyTo("M");
            // The RFI date falls back to the current time only when SentDate is null. Because this
            // is insert-only, a later change to SentDate reaches DateSent but never RFIDate.
            DestinationField(d => d.RFIDate).From(SourceTable, s => s.SentDate ?? DateTime.Now);
        }

        public override void DefineObjectRelationship()
        {
            DestinationField(d => d.Subject).From(SourceTable, s => s.Description).IsUsedInChangeCompare();
            DestinationField(d => d.InfoRequested).From(SourceTable, s => s.Question).IsUsedInChangeCompare();
            DestinationField(d => d.Response).From(SourceTable, s => s.Answer).IsUsedInChangeCompare();
            DestinationField(d => d.DateSent).From(SourceTable, s => s.SentDate);
            DestinationField(d => d.DateDue).From(SourceTable, s => s.DueDate).IsUsedInChangeCompare();
            DestinationField(d => d.Notes).From(SourceTable, s => s.Notes).IsUsedInChangeCompare();
            DestinationField(d => d.RFINumber).From(SourceTable, s => s.Number);
            // A null cost or day count becomes zero, and the matching YN flag below is then false.
            // For example, ImpactCost null gives ImpactCosts 0.00 and ImpactCostsYN false, while
            // 150.00 gives 150.00 and true.
            DestinationField(d => d.ImpactCosts).From(SourceTable, s => s.ImpactCost ?? 0.00M).IsUsedInChangeCompare();
            DestinationField(d => d.ImpactDays).From(SourceTable, s => s.ImpactDays ?? 0).IsUsedInChangeCompare();
            DestinationField(d => d.ImpactCostsYN).From(SourceTable, s => (s.ImpactCost > 0.00M ? true : false)).IsUsedInChangeCompare();
            DestinationField(d => d.ImpactDaysYN).From(SourceTable, s => (s.ImpactDays > 0 ? true : false)).IsUsedInChangeCompare();
            DestinationField(d => d.Status).From(SourceTable, s => s.Status).IsUsedInChangeCompare();

            // The inner join drops any RFI without a matching Project. The SDB Job for that
            // project supplies both the job's service id and its JobCode, which is written as the
            // project number.
            var project = InnerJoin<Project>().On(SourceTable, (job, rfi) => job.Id == rfi.Project_Id);
            var jobWithRfi = SdbTableFor<Job>(project);
            SourceField(jobWithRfi, p => p.ServiceDbId).IsEqualTo(b => b.Job_ServiceDbId);
            SourceField(jobWithRfi, p => p.JobCode).IsEqualTo(b => b.ProjectNumber).IsUsedInChangeCompare();
        }
    }
}
