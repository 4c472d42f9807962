/*
 * Builds the mapping from firm contact rows to project employee rows in the conformed store. Each
 * contact is joined to its project firm, then through that firm's job to the conformed project,
 * and through its contact code to the conformed employee. The two conformed ids become the
 * destination's project and employee keys. Because every join is an inner join, a contact missing
 * any of these matches yields no row, and a final join and filter keep only contacts of the firm
 * named in company setup.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class PmProjectFirmContactsToProjectEmployees : ViewpointTableRelationshipDefinitionBase<PmFirmContact, ProjectEmployee>
    {
        public PmProjectFirmContactsToProjectEmployees(int serviceId, int organizationId, PriviNia.Core.ConfigModels.Synchronizer.SyncOptions syncOptions, PriviNia.Core.AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public PmProjectFirmContactsToProjectEmployees(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, PriviNia.Core.AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Matching on both organization and firm id stops firms from other organizations that
            // share the same id from pairing with this contact.
            var projectFirmTable = InnerJoin<PmProjectFirm>().On<PmFirmContact>(SourceTable, (consultantContact, pmFirm) => consultantContact.OrganizationId == pmFirm.OrganizationId && consultantContact.SdbFirmId == pmFirm.FirmSdbId);
            ITable<Project> vmProject = ConformedTableFor<Project>(InnerJoin<Job>().On<PmProjectFirm>(projectFirmTable, (cC, pf) => cC.OrganizationId == pf.OrganizationId && cC.ServiceDbId == pf.SdbJobId));

           
            // The employee is found by the contact code equalling the payroll employee number, not
            // by an id, so a contact whose code matches no employee number drops out of the
            // result.
            ITable<Core.ConformedDbModels.Employee> vmEmployee = ConformedTableFor<Core.ConformedDbModels.Employee>(InnerJoin<Models.Employee>().On<PmFirmContact>(SourceTable, (cC, pf) => cC.PREmployeeNumber == pf.ContactCode && cC.OrganizationId == pf.OrganizationId));

            // The project and employee ids are both flagged for change comparison, so a contact
            // that moves to another project or employee counts as a changed row.
            SourceField<Project>(vmProject, p => p.Id).IsEqualTo(pc => pc.Project_Id).IsUsedInChangeCompare();
            SourceField<Core.ConformedDbModels.Employee>(vmEmployee, c => c.Id).IsEqualTo(pc => pc.Employee_Id).IsUsedInChangeCompare();
            
            // note: need to get Our Firm employees so that we can remove any source rows that we do not want. In sync, not creating non-existant employees will prevent errors
            ITable<PmCompanySetup> companySetup = InnerJoin<PmCompanySetup>().On<PmFirmContact>(SourceTable, 
                    (setup, contact) => setup.OurFirm == contact.FirmNumber &&
                                        setup.OrganizationId == contact.OrganizationId);
                
            Where(SourceTable, companySetup, (contact, setup) => setup.OurFirm == contact.FirmNumber);
        }
    }
}
