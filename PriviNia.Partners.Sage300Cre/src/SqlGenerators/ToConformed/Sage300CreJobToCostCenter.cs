/*
 * Declares how Sage 300 CRE job rows become conformed CostCenter rows keyed on the job Id. The
 * same job rows also feed Project through JcmMasterJobTmsToProject, and
 * SdbJcCostCodeToConformedCostCode joins jobs to both conformed tables.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage300Cre.Models.Timberline;
using PriviNia.Partners.Sage300Cre.SqlGenerators.ToConformed;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToConformed
{
    public class Sage300CreJobToCostCenter : Sage300SdbToConformedBase<JcmMasterJobTm, CostCenter>
    {
        public Sage300CreJobToCostCenter(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // The job Id becomes the cost center Number and serves as the business key.
            SourceField(job => job.Id)
                .IsEqualTo(costCenter => costCenter.Number)
                .IsPartOfBusinessKey();

            // Deleted and Active are constants, so each job lands as an active, undeleted cost
            // center regardless of its status.
            DestinationField(costCenter => costCenter.Deleted, false)
                .TransformsDirectlyTo(false);

            DestinationField(costCenter => costCenter.Active, false)
                .TransformsDirectlyTo(true);

            // The description is used in change compare, so editing a job's description updates
            // the existing row.
            SourceField(job => job.Description)
                .IsEqualTo(costCenter => costCenter.Description)
                .IsUsedInChangeCompare();
            SourceField(job => job.Job_Notes)
                .IsEqualTo(costCenter => costCenter.Notes)
                .IsUsedInChangeCompare();
            // Only the actual start date is copied; no end date is mapped from the job.
            SourceField(job => job.Actual_Start_Date)
                .IsEqualTo(costCenter => costCenter.StartDate)
                .IsUsedInChangeCompare();
        }
    }
}
