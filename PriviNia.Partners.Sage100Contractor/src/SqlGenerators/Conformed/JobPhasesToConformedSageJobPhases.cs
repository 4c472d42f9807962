/*
 * Maps source job phases onto conformed Sage100JobPhase rows, keyed by phase Number and JobId
 * together. Billing amount, retainage and name are compared for change. The owning job is joined,
 * as for job cost codes, to supply the conformed Project_Id.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator;
using System.Linq.Expressions;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    public class JobPhasesToConformedSageJobPhases : Sage100ContractorConformedRelationship<JobPhase, PriviNia.Core.ConformedDbModels.Sage100JobPhase>
    {
        public JobPhasesToConformedSageJobPhases(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            // Number alone does not identify a phase; JobId below completes the key. For example,
            // phase 1 of job 100 and phase 1 of job 200 stay separate rows.
            this.SourceField(a => a.Number)
                .IsEqualTo(b => b.Number)
                .IsPartOfBusinessKey()
                ;


            this.SourceField(a => a.JobId)
                .IsEqualTo(b => b.JobId)
                .IsPartOfBusinessKey()
                ;

            this.SourceField(a => a.BllAmount)
                .IsEqualTo(b => b.BllAmount)
                .IsUsedInChangeCompare()
                ;

            this.SourceField(a => a.Retainage)
                .IsEqualTo(b => b.Retainage)
                .IsUsedInChangeCompare()
                ;

            this.SourceField(a => a.Name)
                .IsEqualTo(b => b.Name)
                .IsUsedInChangeCompare()
                ;


            // The job is matched by its text ObjectRef against the phase's JobId and limited to
            // this organization, the same join as in JobCostCodesToConformedCostCodes.
            var j = LeftJoin<Job>().On(SourceTable, (job, src) => job.ObjectRef == src.JobId.ToString() && job.OrganizationId == this.OrganizationId);
            var x = ConformedTableFor<Project>(j);
            // Unlike the job cost code mapping, Project_Id here is neither part of the key nor
            // compared for change. The raw JobId already fills that place in the key.
            SourceField(x, p => p.Id).IsEqualTo(b => b.Project_Id);
        }
    }
}
