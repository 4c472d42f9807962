/*
 * Maps conformed issues to destination project issue records by declaring field relationships.
 * DefineObjectRelationship copies names, notes, dates and impact values, and it turns flags into
 * 0/1 codes through CASE expressions. It also resolves the sheet, job and two contacts through
 * joins to fill the reference, project and contact codes. DefineObjectRelationshipForInsertsOnly
 * adds values that are set only on new rows. The company configuration given to either constructor
 * is read only by the insert rules and may be null.
 */
using System;
using System.Linq;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Core.ConfigModels.Synchronizer;
using SqlGenerator.FieldRelationships.Joins;
using Contact = PriviNia.Core.ConformedDbModels.Contact;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class ConformedIssueToViewpointProjectIssue : ViewpointConformedToSdbRelationship<Issue, Models.PmProjectIssue>
    {
        CompanyGroupConfiguration CompanyConfig { get; }

        public ConformedIssueToViewpointProjectIssue(int serviceId, int organizationId, CompanyGroupConfiguration companyConfig,
           SyncOptions syncOptions, Core.AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            CompanyConfig = companyConfig;
        }


        public ConformedIssueToViewpointProjectIssue(CompanyGroupConfiguration companyConfig, Core.SqlGenerator.ISqlGeneratorExecutionContext executionContext,
            SqlGenerator.ITableProvider tableProvider, Core.AccountDbContext conformedContext, ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            CompanyConfig = companyConfig;
        }

        /// <summary>
        /// With no company configuration, the company is not mapped on insert.
        /// </summary>
        public override void DefineObjectRelationshipForInsertsOnly()
        {
            base.DefineObjectRelationshipForInsertsOnly();
            // ROMImpactYN is written as 0 only on insert and is not part of the change comparison.
            DestinationField(d => d.ROMImpactYN).TransformsDirectlyTo(0);
            if (CompanyConfig != null)
            {
                DestinationField(p => p.Company).TransformsDirectlyTo(CompanyConfig.CompanyId);
            }
        }

        public override void DefineObjectRelationship()
        {            
            DestinationField(d => d.Description).From(SourceTable, s => s.Name).IsUsedInChangeCompare();
            DestinationField(d => d.IssueInfo).From(SourceTable, s => s.Description).IsUsedInChangeCompare();
            // Only Active equal to true yields Status 0; false and null both fall to Else and
            // yield 1.
            DestinationField(d => d.Status).Case().When<Issue>(SourceTable, s => s.Active == true).Then(0).Else(1).IsUsedInChangeCompare();
            // The impact flags follow their values: an issue with ScheduleImpact 3 gets
            // DaysImpactYN 1, one with no schedule impact gets 0, and CostImpactYN works the same
            // way on CostImpact.
            DestinationField(d => d.DaysImpactYN).Case().When<Issue>(SourceTable, s => s.ScheduleImpact != null).Then(1).Else(0).IsUsedInChangeCompare();
            DestinationField(d => d.CostImpactYN).Case().When<Issue>(SourceTable, s => s.CostImpact != null).Then(1).Else(0).IsUsedInChangeCompare();


            // A left join on the sheet keeps any issue without a sheet, since Reference is
            // the only field taken from it.
            var sheetJoin = this.LeftJoin<Sheet>().On<Issue>(this.SourceTable,
              (sheet, issue) => sheet.Id == issue.Sheet_Id);
            DestinationField(d => d.Reference).From(sheetJoin, s => s.Name).IsUsedInChangeCompare();
            DestinationField(d => d.Notes).From(SourceTable, s => s.Notes).IsUsedInChangeCompare();
            DestinationField(d => d.Issue).From(SourceTable, s => s.Number).IsUsedInChangeCompare();
            DestinationField(d => d.CostImpact).From(SourceTable, s => s.CostImpact).IsUsedInChangeCompare();
            DestinationField(d => d.DaysImpact).From(SourceTable, s => s.ScheduleImpact).IsUsedInChangeCompare();
            // Unlike the fields around it, this one is not marked for change comparison, and a
            // missing ReportedDate falls back to the current time.
            DestinationField(d => d.DateInitiated).From(SourceTable, s => s.ReportedDate ?? DateTime.Now);
            DestinationField(d => d.DateResolved).From(SourceTable, s => s.ResolutionDate).IsUsedInChangeCompare();

            //Lookup Job and use it
            var JobJoin = this.InnerJoin<Project>().On<Issue>(this.SourceTable, (job, rfi) => job.Id == rfi.Project_Id);
            // Both joins are inner, so an issue whose project has no matching destination job
            // yields no row; the job's ServiceDbId and JobCode are matched to Job_ServiceDbId and
            // ProjectNumber.
            var vpJobJoin = SdbTableFor<Job>(JobJoin, JoinType.Inner);
            SourceField(vpJobJoin, p => p.ServiceDbId).IsEqualTo(b => b.Job_ServiceDbId).IsUsedInChangeCompare();
            SourceField(vpJobJoin, p => p.JobCode).IsEqualTo(b => b.ProjectNumber).IsUsedInChangeCompare();

            //Lookup Assigned To Contact and use it
            var assignedToContactJoin = this.LeftJoin<Contact>().On<Issue>(this.SourceTable, (contact, issue) => contact.Id == issue.AssignedToContact_Id);
            // The conformed contact join is a left join, so an issue with no assigned contact is
            // not dropped here; the assigned contact's ContactCode becomes the initiating employee
            // code.
            var vpAssignedToContactJoin = SdbTableFor<PmFirmContact>(assignedToContactJoin);
            DestinationField(d => d.InitiatingEmployeeCode).From(vpAssignedToContactJoin, contact => contact.ContactCode).IsUsedInChangeCompare();

            //Lookup Created By Contact and use it
            var createdByConactJoin = this.LeftJoin<Contact>().On<Issue>(this.SourceTable, (contact, issue) => contact.Id == issue.CreatedByContact_Id);
            // A second, separate contact join is needed because the creator can differ from the
            // assignee, and this one supplies both the related firm contact code and the firm
            // number.
            var vpcreatedByConactJoin = SdbTableFor<PmFirmContact>(createdByConactJoin);
            DestinationField(d => d.RelatedFirmContactCode).From(vpcreatedByConactJoin, contact => contact.ContactCode).IsUsedInChangeCompare();
            DestinationField(d => d.RelatedFirmCode).From(vpcreatedByConactJoin, contact => contact.FirmNumber).IsUsedInChangeCompare();
        }
    }
}
