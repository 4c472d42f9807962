/*
 * Defines how firm-contact source rows become project-contact rows, by pairing the conformed
 * project id and conformed contact id with the destination's Project_Id and Contact_Id. Each firm
 * contact is chained through its project-firm rows to a job and then to that job's conformed
 * project. A left join to the company setup row, together with the final filter, removes contacts
 * that belong to the setup's own firm.
 */
namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    using PriviNia.Core;
    using PriviNia.Core.ConfigModels.Synchronizer;
    using PriviNia.Core.ConformedDbModels;
    using PriviNia.Core.SqlGenerator;
    using PriviNia.Partners.Selrotix.Models;
    using SqlGenerator;
    using SqlGenerator.FieldRelationships.Joins;
    using Contact = PriviNia.Core.ConformedDbModels.Contact;

    public class PmProjectFirmsToProjectContact : ViewpointTableRelationshipDefinitionBase<PmFirmContact, ProjectContact>
    {
        public PmProjectFirmsToProjectContact(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) 
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public PmProjectFirmsToProjectContact(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) 
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Inner join on firm id, contact code and organization, so a contact with no
            // project-firm row drops out, and a contact listed on several projects yields one row
            // per project.
            var projectFirmTable = this
                .InnerJoin<PmProjectFirm>()
                .On<PmFirmContact>(this.SourceTable, (pmProjectFirm, firmContact) =>
                    pmProjectFirm.SdbFirmId == firmContact.FirmSdbId &&
                    pmProjectFirm.ContactId == firmContact.ContactCode &&
                    pmProjectFirm.OrganizationId == firmContact.OrganizationId);

            var projectTable = this
                .InnerJoin<Job>()
                .On<PmProjectFirm>(projectFirmTable, (job, projectFirm) => job.OrganizationId == projectFirm.OrganizationId && job.ServiceDbId == projectFirm.SdbJobId);

            // Inner, so a project firm whose job has no conformed project is dropped rather than
            // written with an empty Project_Id.
            var conProject = this.ConformedTableFor<Project>(projectTable, JoinType.Inner);
            var conContact = this.ConformedTableFor<Contact>(this.SourceTable);

            this.SourceField(conProject, p => p.Id).IsEqualTo(pc => pc.Project_Id);
            // Only Contact_Id is marked for change compare; Project_Id is not.
            this.SourceField(conContact, c => c.Id).IsEqualTo(pc => pc.Contact_Id).IsUsedInChangeCompare();

            // Left join, so contacts with no matching setup row stay in the result; the null test
            // in the filter below depends on this.
            var setupTable = this
                .LeftJoin<PmCompanySetup>()
                .On<PmFirmContact>(this.SourceTable, (setup, contact) =>
                    setup.OurFirm == contact.FirmNumber &&
                    setup.OrganizationId == contact.OrganizationId);

            // With OurFirm 5, a contact of firm 5 is excluded and one of firm 7 is kept; with no
            // setup row OurFirm is null and the contact is kept.
            this.Where(
                this.SourceTable, setupTable,
                (PmFirmContact contact, PmCompanySetup setup) =>
                setup.OurFirm == null || setup.OurFirm != contact.FirmNumber);
        }
    }
}
