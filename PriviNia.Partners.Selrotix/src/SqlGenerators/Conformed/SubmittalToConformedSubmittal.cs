/*
 * Pairs source submittal fields with the conformed submittal. The code becomes Number, and type,
 * status, description, required date and revision go to their counterparts and take part in change
 * compare. The conformed project is found through the submittal's job.
 */
namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    using PriviNia.Core;
    using PriviNia.Core.ConfigModels.Synchronizer;
    using PriviNia.Core.ConformedDbModels;
    using PriviNia.Core.SqlGenerator;
    using PriviNia.Partners.Selrotix.Models;
    using SqlGenerator;
    using ConformedDbModels = PriviNia.Core.ConformedDbModels;

    public class SubmittalToConformedSubmittal : ViewpointTableRelationshipDefinitionBase<Models.Submittal, ConformedDbModels.Submittal>
    {
        public SubmittalToConformedSubmittal(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) 
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public SubmittalToConformedSubmittal(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) 
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Number is paired but not marked for change compare, unlike the five fields after it.
            this.SourceField(vs => vs.SubmittalCode).IsEqualTo(s => s.Number);

            this.SourceField(vs => vs.SubmittalType).IsEqualTo(s => s.Type).IsUsedInChangeCompare();
            this.SourceField(vs => vs.Status).IsEqualTo(s => s.Status).IsUsedInChangeCompare();
            this.SourceField(vs => vs.Description).IsEqualTo(s => s.Description).IsUsedInChangeCompare();
            this.SourceField(vs => vs.DateReqd).IsEqualTo(s => s.DueDate).IsUsedInChangeCompare();
            this.SourceField(vs => vs.Rev).IsEqualTo(s => s.Revision).IsUsedInChangeCompare();
            
            // A left join, so a submittal with no matching job is still synced, with no project
            // id.
            var projectTable = this
                .LeftJoin<Job>()
                .On<Models.Submittal>(this.SourceTable, (job, submittal) => job.OrganizationId == submittal.OrganizationId && job.ServiceDbId == submittal.JobSdbId);

            // No join type is passed here, unlike the inner lookups elsewhere, so the base default
            // applies.
            var conProject = this.ConformedTableFor<Project>(projectTable);

            // Project_Id is not marked for change compare.
            this.SourceField(conProject, p => p.Id).IsEqualTo(s => s.Project_Id);
        }
    }
}
