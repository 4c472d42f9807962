/*
 * Maps PmFirmContact rows to conformed Contact rows. Name, phone, email, notes and mailing address
 * are copied field by field. The firm name and a vendor reference come through joins from the
 * contact's firm. Confirmed is forced to false. A final filter drops contacts whose firm number
 * equals the organization's OurFirm in PmCompanySetup.
 */
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships;
using Contact = PriviNia.Core.ConformedDbModels.Contact;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class VpPmFirmContactToContact : ViewpointTableRelationshipDefinitionBase<PmFirmContact, PriviNia.Core.ConformedDbModels.Contact>
    {
        public VpPmFirmContactToContact(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            
        }

        public VpPmFirmContactToContact(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Unlike every other copied field in this mapping, ContactCode feeding Number is not
            // flagged with IsUsedInChangeCompare.
            SourceField(s => s.ContactCode).IsEqualTo(s => s.Number);
            SourceField(s => s.FirstName).IsEqualTo(s => s.FirstName).IsUsedInChangeCompare();
            SourceField(s => s.MiddleInit).IsEqualTo(s => s.MiddleName).IsUsedInChangeCompare();
            SourceField(s => s.LastName).IsEqualTo(s => s.LastName).IsUsedInChangeCompare();
            SourceField(s => s.Title).IsEqualTo(s => s.JobTitle).IsUsedInChangeCompare();
            SourceField(s => s.Phone).IsEqualTo(s => s.HomePhone).IsUsedInChangeCompare();
            SourceField(s => s.MobilePhone).IsEqualTo(s => s.CellPhone).IsUsedInChangeCompare();
            SourceField(s => s.Fax).IsEqualTo(s => s.Fax).IsUsedInChangeCompare();
            SourceField(s => s.EMail).IsEqualTo(s => s.Email).IsUsedInChangeCompare();
            SourceField(s => s.Notes).IsEqualTo(s => s.Notes).IsUsedInChangeCompare();

            // This is a left join, so a contact whose FirmSdbId matches no Firm in its
            // organization is still kept, with CompanyName left null.
            var firmJoin = LeftJoin<Firm>().On(SourceTable, (firm, contact) => firm.OrganizationId == contact.OrganizationId && firm.ServiceDbId == contact.FirmSdbId);
            // The vendor is reached through the firm's SdbVendorId, not through the contact.
            // Vendor_Id can therefore only be filled when the firm join has matched.
            var vendorJoin = LeftJoin<PriviNia.Partners.Selrotix.Models.Vendor>().On(firmJoin, (ven, firm) => ven.OrganizationId == firm.OrganizationId && ven.ServiceDbId == firm.SdbVendorId);
            var conformedVendor = ConformedTableFor<PriviNia.Core.ConformedDbModels.Vendor>(vendorJoin);
            SourceField(conformedVendor, v => v.Id).IsEqualTo(c => c.Vendor_Id).IsUsedInChangeCompare();
            
            SourceField(firmJoin, s => s.FirmName).IsEqualTo(s => s.CompanyName).IsUsedInChangeCompare();

            SourceField(s => s.MailAddress).IsEqualTo(v => v.Address.Address1).IsUsedInChangeCompare();
            SourceField(s => s.MailAddress2).IsEqualTo(v => v.Address.Address2).IsUsedInChangeCompare();
            SourceField(s => s.MailCity).IsEqualTo(v => v.Address.City).IsUsedInChangeCompare();
            SourceField(s => s.MailState).IsEqualTo(v => v.Address.State).IsUsedInChangeCompare();
            SourceField(s => s.MailZip).IsEqualTo(v => v.Address.Zip).IsUsedInChangeCompare();
            SourceField(s => s.MailCountry).IsEqualTo(v => v.Address.Country).IsUsedInChangeCompare();

            // Confirmed has no source column, so it is always written as false.
            DestinationField(s => s.Confirmed).TransformsDirectlyTo(false);

            // This left join to company setup matches OurFirm against the contact's FirmNumber
            // within the organization. Together with the Where below, it drops contacts of the
            // firm listed as OurFirm. For example, a contact with FirmNumber 5 where OurFirm is 5
            // joins and is excluded. A contact with FirmNumber 7 finds no setup row, sees OurFirm
            // as null, and is kept.
            var companySetup = LeftJoin<PmCompanySetup>().On(SourceTable, (setup, contact) => setup.OurFirm == contact.FirmNumber && setup.OrganizationId == contact.OrganizationId);
            Where(SourceTable, companySetup,  (contact,  setup) => setup.OurFirm == null || setup.OurFirm != contact.FirmNumber);
        }
    }
}
