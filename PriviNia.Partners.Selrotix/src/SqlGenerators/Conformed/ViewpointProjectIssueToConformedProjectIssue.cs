/*
 * Maps a source project issue (PmProjectIssue) onto a conformed Issue. Issue text, status, impacts
 * and dates come straight from source columns, while Active and TimeImpactInHours are derived. An
 * inner join to Job resolves the conformed Project id, which is change-compared. Two left joins to
 * PmFirmContact resolve the conformed contact ids for AssignedToContact_Id and
 * CreatedByContact_Id.
 */
using System.Linq.Expressions;
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.SqlGenerator;
using SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using DbContext = System.Data.Entity.DbContext;
using AccountDbContext = PriviNia.Core.AccountDbContext;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class ViewpointProjectIssueToConformedProjectIssue : ViewpointTableRelationshipDefinitionBase<PmProjectIssue, Issue>
    {
        public ViewpointProjectIssueToConformedProjectIssue(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) 
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public ViewpointProjectIssueToConformedProjectIssue(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, PriviNia.Core.AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // destination --> source
            DestinationField(d => d.Name, false).From(SourceTable, s => s.Description);
            DestinationField(d => d.Description, false).From(SourceTable, s => s.Description);
            DestinationField(d => d.Status, false).From(SourceTable, s => s.Status);
            // Status 1 gives Active false; any other value, for example 0 or 2, gives true.
            DestinationField(d => d.Active, false).Case()
                .When(SourceTable, s => s.Status == 1).Then(false)
                .Else(true);
            DestinationField(d => d.Notes, false).From(SourceTable, s => s.Notes);
            DestinationField(d => d.CostImpact, false).From(SourceTable, s => s.CostImpact);
            // The source counts days and the destination counts hours, so a DaysImpact of 3
            // becomes 72.
            DestinationField(d => d.TimeImpactInHours, false).From(SourceTable, s => s.DaysImpact * 24);
            DestinationField(d => d.ReportedDate, false).From(SourceTable, s => s.DateInitiated);
            DestinationField(d => d.ResolutionDate, false).From(SourceTable, s => s.DateResolved);

            // Matches the job by organization and by the issue's Job_ServiceDbId; as an inner
            // join, it drops issues with no matching job. The parameter named rfi is the issue
            // row.
            var jobJoin = InnerJoin<Job>()
                .On(SourceTable, (job, rfi) => job.OrganizationId == rfi.OrganizationId && job.ServiceDbId == rfi.Job_ServiceDbId);

            var project = ConformedTableFor<PriviNia.Core.ConformedDbModels.Project>(jobJoin);
                
            // The conformed Project id found through the job is the only field in this mapping
            // marked for change comparison; the DestinationField mappings above are not.
            SourceField(project, p => p.Id).IsEqualTo(b => b.Project_Id).IsUsedInChangeCompare();

            // This is a left join, so an issue whose InitiatorSdbId matches no firm contact is
            // kept. The initiator's conformed contact id feeds AssignedToContact_Id.
            var initiator = LeftJoin<PmFirmContact>()
                .On(SourceTable, (contact, issue) 
                    // the ServiceDbId is used in this relationship by design 
                    // -- should not need to check ServiceId for multi-instance safety
                    => issue.InitiatorSdbId == contact.ServiceDbId);
            
            var initiatorConformed = ConformedTableFor<PriviNia.Core.ConformedDbModels.Contact>(initiator);

            DestinationField(d => d.AssignedToContact_Id, false).From(initiatorConformed, contact => contact.Id);
                
            // A second join to the same contact table, matched on RelatedContactSdbId, whose
            // conformed id feeds CreatedByContact_Id. Separate join variables keep the two contact
            // lookups apart.
            var relatedTo = LeftJoin<PmFirmContact>()
                .On(SourceTable, (contact, issue)
                    // the ServiceDbId is used in this relationship by design 
                    // -- should not need to check ServiceId for multi-instance safety
                    => issue.RelatedContactSdbId == contact.ServiceDbId);
            
            var relatedConformed = ConformedTableFor<PriviNia.Core.ConformedDbModels.Contact>(relatedTo);

            DestinationField(d => d.CreatedByContact_Id, false).From(relatedConformed, contact => contact.Id);
        }
    }
}
