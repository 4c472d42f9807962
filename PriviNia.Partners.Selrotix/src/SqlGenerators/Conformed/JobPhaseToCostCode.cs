/*
 * Maps job-phase rows onto conformed cost code rows, one field rule at a time. The code number
 * comes from either the raw or the cleaned phase code, depending on the sync options. Each phase
 * is inner-joined to its job to reach the conformed project and cost center. It is also
 * left-joined to a phase row to reach a standard cost code. The cost center and standard cost code
 * ids form the business key, and the deleted flag is compared only in the update pass.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.ConfigModels.ConformedSync;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using SqlGenerator.Expressions;
using SqlGenerator.FieldRelationships;
using SqlGenerator.TempTables;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
	public class JobPhaseToCostCode : ViewpointTableRelationshipDefinitionBase<JobPhase, CostCode>
	{
        /// <summary>
        /// Only the first constructor assigns this. After the second constructor it stays null, and
        /// the mapping then uses the cleaned phase code.
        /// </summary>
        public PhaseSyncOptions options { get; }

        public JobPhaseToCostCode(int serviceId, int organizationId, PhaseSyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
		{
            options = syncOptions;
		}

        public JobPhaseToCostCode(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        /// <summary>
        /// The Deleted flag is declared only here, so it takes part in update comparison and not in
        /// inserts.
        /// </summary>
        public override void DefineObjectRelationshipsForUpdatesOnly()
        {
            SourceField(a => a.Deleted).IsEqualTo(b => b.Deleted).IsUsedInChangeCompare();
        }

        public override void DefineObjectRelationship()
		{

            // A null options object gives false through the null-coalescing operator, which
            // selects CleanPhaseCode.
            if (options?.UseOriginalPhaseNumber ?? false)
            {
                SourceField(a => a.PhaseCode).IsEqualTo(b => b.Number).IsUsedInChangeCompare();
            }
            else
            {
                SourceField(a => a.CleanPhaseCode).IsEqualTo(b => b.Number).IsUsedInChangeCompare();
            }

            SourceField(s => s.Description).IsEqualTo(t => t.description).IsUsedInChangeCompare();

			// Set the joins and filters.
            SourceWhere(s => s.Job_ServiceDbId != null);

			// Inner join on organization and job key: a phase whose job is not found in the same
			// organization yields no cost code row.
			var job = InnerJoin<Models.Job>().On<JobPhase>( SourceTable, (Job, phase) => (Job.OrganizationId == phase.OrganizationId && Job.ServiceDbId == phase.Job_ServiceDbId));
			var costCenter = ConformedTableFor<Core.ConformedDbModels.CostCenter>(job);
			var projectTable = ConformedTableFor<Project>(job);
			SourceField(projectTable, p => p.Id).IsEqualTo(b => b.Project_Id);
			SourceField(costCenter, tc => tc.Id).IsEqualTo(t => t.CostCenter_Id).IsPartOfBusinessKey();

			// Left join, so a phase with no matching phase row is kept and its StandardCostCode_Id
			// is left unresolved.
			var phaseTable = LeftJoin<Models.Phase>().On<JobPhase>( SourceTable, (Phase, jobPhase) => (jobPhase.OrganizationId == Phase.OrganizationId && Phase.ServiceDbId == jobPhase.PhaseSdbId));
			var standardCostCode = ConformedTableFor<Core.ConformedDbModels.StandardCostCode>(phaseTable);
			SourceField(standardCostCode, tc => tc.Id).IsEqualTo(t => t.StandardCostCode_Id).IsPartOfBusinessKey();

			// A row survives if either the conformed cost center or the project was found. It is
			// dropped only when both lookups come back null.
			Where(costCenter, projectTable, (center, project) => center != null || project != null);
			
		}
	}
}
