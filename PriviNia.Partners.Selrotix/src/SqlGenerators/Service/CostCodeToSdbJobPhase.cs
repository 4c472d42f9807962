/*
 * Declares how conformed cost codes map to JobPhase rows. The group and company codes are captured
 * at construction. CompanyId is written to JCCo in the regular mappings, while GroupId is set only
 * on inserts. Each cost code reaches its job through an inner join to Project, so only cost codes
 * with a matching project take part. The contract and standard phase are looked up through left
 * joins, and cost codes with a null Number are excluded.
 */
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class CostCodeToSdbJobPhase : ViewpointConformedToSdbRelationship<CostCode, JobPhase>
    {
        /// <summary>
        /// Only groupCode and companyCode are handled here; they are kept as GroupId and CompanyId,
        /// and everything else goes to the base.
        /// </summary>
        public CostCodeToSdbJobPhase(int groupCode, int companyCode, int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) 
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            GroupId = groupCode;
            CompanyId = companyCode;
        }

        public CostCodeToSdbJobPhase(int groupCode, int companyCode, ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) 
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            GroupId = groupCode;
            CompanyId = companyCode;
        }

        private int GroupId { get; }

        private int CompanyId { get; }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            base.DefineObjectRelationshipForInsertsOnly();

            DestinationField(t => t.Group, false).TransformsDirectlyTo(GroupId);
            DestinationField(t => t.IsActive, false).TransformsDirectlyTo(true);
            // The active flag and a projected minimum percentage of 0 are set only when a row is
            // inserted.
            DestinationField(t => t.ProjectedMinimumPercentage, false).TransformsDirectlyTo(0);
        }

        public override void DefineObjectRelationship()
        {
            // JCCo sits in the regular mappings, unlike Group, so it is declared alongside every
            // field below.
            DestinationField(t => t.JCCo, false).TransformsDirectlyTo(CompanyId);

            // Number to PhaseCode is not marked for change comparison.
            SourceField(a => a.Number).IsEqualTo(b => b.PhaseCode);
            
            SourceField(s => s.description).IsEqualTo(t => t.Description).IsUsedInChangeCompare();

            // This is an inner join on both organization and project id, so a cost code without
            // its project in the same organization produces no row.
            var projectJoin = InnerJoin<Project>().On<CostCode>(SourceTable,
                (project, phase) => project.Organization_Id == phase.Organization_Id && project.Id == phase.Project_Id);

            // JoinType.Inner is passed explicitly, while the other SdbTableFor calls in these
            // files use the default.
            var job = SdbTableFor<Models.Job>(projectJoin, JoinType.Inner);

            // This join hangs off the job table rather than the source. The contract is found
            // where its ServiceDbId equals the job's MasterContractSdbId within the same
            // organization.
            var masterContractJoin = LeftJoin<MasterContract>().On<Models.Job>(job,
                (masterContract, project) =>
                    masterContract.OrganizationId == project.OrganizationId &&
                    masterContract.ServiceDbId == project.MasterContractSdbId);

            // ContractCode and Contract_ServiceDbId, like JobCode and Job_ServiceDbId, are matched
            // but not marked for change comparison.
            SourceField(masterContractJoin, tc => tc.ContractNumber).IsEqualTo(t => t.ContractCode);
            SourceField(masterContractJoin, tc => tc.ServiceDbId).IsEqualTo(t => t.Contract_ServiceDbId);


            SourceField(job, tc => tc.JobCode).IsEqualTo(t => t.JobCode);
            SourceField(job, tc => tc.ServiceDbId).IsEqualTo(t => t.Job_ServiceDbId);

            var standardCostCodeJoin = LeftJoin<StandardCostCode>().On<CostCode>(SourceTable,
                (standardCostCode, costCode) =>
                    standardCostCode.Organization_Id == costCode.Organization_Id && costCode.StandardCostCode_Id == standardCostCode.Id);

            var phase = SdbTableFor<Models.Phase>(standardCostCodeJoin);

            // Along with Description, the standard phase's ServiceDbId is the only value compared
            // for changes.
            SourceField(phase, tc => tc.ServiceDbId).IsEqualTo(t => t.PhaseSdbId)
                .IsUsedInChangeCompare();
            
            SourceWhere(s=>s.Number!=null);

        }
    }
}
