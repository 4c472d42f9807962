/*
 * Declares how Sage 300 CRE job cost codes become conformed CostCode rows, keyed on Cost_Code.
 * Besides the description, each cost code gets three foreign keys read from conformed tables. Its
 * StandardCostCode comes through a join on Cost_Code. Its CostCenter and Project both come through
 * one join on Job.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage300Cre.Models.Timberline;
using PriviNia.Partners.Sage300Cre.SqlGenerators.ToConformed;
using SqlGenerator.FieldRelationships.Joins;
using SqlGenerator.FieldRelationships;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToConformed
{
    public class SdbJcCostCodeToConformedCostCode : Sage300SdbToConformedBase<JcmMasterCostCodeTm, CostCode>
    {
        public SdbJcCostCodeToConformedCostCode(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            SourceField(sdbCostCode => sdbCostCode.Cost_Code)
                .IsEqualTo(confCostCode => confCostCode.Number)
                .IsPartOfBusinessKey();

            SourceField(sdbCostCode => sdbCostCode.Description)
                .IsEqualTo(confCostCode => confCostCode.description)
                .IsUsedInChangeCompare();

            // Inner join, so a cost code with no standard cost code of the same Cost_Code in this
            // organization drops out of the result entirely instead of getting an empty
            // StandardCostCode_Id.
            var standardCostCodeJoin = InnerJoin<JcmMasterStandardCostCodeTm>()
                .On(SourceTable, (standardCostCode, costCode) =>
                    standardCostCode.Cost_Code == costCode.Cost_Code
                    && standardCostCode.OrganizationId == OrganizationId);
            var conformedStandardCostCodeTable = ConformedTableFor<StandardCostCode>(standardCostCodeJoin);

            SourceField(conformedStandardCostCodeTable, confStandardCostCode => confStandardCostCode.Id)
                .IsEqualTo(confCostCode => confCostCode.StandardCostCode_Id)
                .IsUsedInChangeCompare();

            // Also an inner join: cost codes whose Job matches no job in the organization are left
            // out.
            var jobJoin = InnerJoin<JcmMasterJobTm>()
                .On(SourceTable, (job, costCode) =>
                    job.Job == costCode.Job
                    && job.OrganizationId == OrganizationId);

            // The one job join is reused for both the CostCenter and the Project lookup. This
            // matches Sage300CreJobToCostCenter and JcmMasterJobTmsToProject, which both map job
            // rows.
            var conformedCostCenterTable = ConformedTableFor<CostCenter>(jobJoin);

            SourceField(conformedCostCenterTable, confCostCenter => confCostCenter.Id)
                .IsEqualTo(confCostCode => confCostCode.CostCenter_Id)
                .IsUsedInChangeCompare();

            var conformedProjectTable = ConformedTableFor<Project>(jobJoin);

            SourceField(conformedProjectTable, confProject => confProject.Id)
                .IsEqualTo(confCostCode => confCostCode.Project_Id)
                .IsUsedInChangeCompare();

            DestinationField(costCode => costCode.Deleted, false)
                .TransformsDirectlyTo(false);
        }
    }
}
