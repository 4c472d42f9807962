/*
 * Maps job-specific cost codes onto conformed CostCode rows. They are keyed by the code together
 * with the conformed project of their job, so the same code number can exist once per project.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator;
using System.Linq.Expressions;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
    public class JobCostCodesToConformedCostCodes : Sage100ContractorConformedRelationship<JobCostCodes, PriviNia.Core.ConformedDbModels.CostCode>
    {
        public JobCostCodesToConformedCostCodes(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            // Code, together with the project, is the business key but is left out of change
            // comparison; a change to it yields a new key instead.
            this.SourceField(a => a.Code)
                .IsEqualTo(b => b.Number)
                .IsPartOfBusinessKey();


            this.SourceField(a => a.Desc)
                .IsEqualTo(b => b.description)
                .IsUsedInChangeCompare();


            // The numeric JobId is turned into text to match Job.ObjectRef, and only jobs of this
            // relationship's organization are joined.
            var j = LeftJoin<Job>().On(SourceTable, (job, src) => job.ObjectRef == src.JobId.ToString() && job.OrganizationId == this.OrganizationId);
            // The matched job is resolved to its conformed Project, whose Id becomes Project_Id
            // and the second half of the business key.
            var x = ConformedTableFor<Project>(j);
            SourceField(x, p => p.Id).IsEqualTo(b => b.Project_Id).IsPartOfBusinessKey();
        }
    }
}
