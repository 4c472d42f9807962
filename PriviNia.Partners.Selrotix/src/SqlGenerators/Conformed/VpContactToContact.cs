using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core;
using PriviNia.Partners.Selrotix.Models;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    /// <summary>
    /// Handles turning viewpoint contacts to conformed contacts
    /// </summary>
    public class VpContactToContact : ViewpointTableRelationshipDefinitionBase<Selrotix.Models.Contact, Core.ConformedDbModels.Contact>
    {
        /// <summary>
        /// Constructor to defined the relationship and provides the parameters required for creating relationships.
        /// </summary>
        /// <param name="serviceId"></param>
        /// <param name="organizationId"></param>
        /// <param name="syncOptions"></param>
        /// <param name="conformedContext">Optional.  Designed to be used in terms of unit testing.</param>
        public VpContactToContact(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {

        }

        /// <summary>
        /// Executional overload
        /// </summary>
        /// <param name="executionContext"></param>
        /// <param name="tableProvider"></param>
        /// <param name="conformedContext"></param>
        /// <param name="sdbContext"></param>
        public VpContactToContact(Core.SqlGenerator.ISqlGeneratorExecutionContext executionContext, SqlGenerator.ITableProvider tableProvider, Core.AccountDbContext conformedContext, ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        /// <summary>
        /// Defines the joining of tables including the explicit fields that need to be mapped to each other.
        /// </summary>
        public override void DefineObjectRelationship()
        {
            //Basic Object Properties
            SourceField(s => s.ContactSeq).IsEqualTo(s => s.Number);
            // Name, title, phone, email, notes, company and address fields all count for change
            // detection. A change in any one of them updates the conformed contact.
            SourceField(s => s.FirstName).IsEqualTo(s => s.FirstName).IsUsedInChangeCompare();
            // The middle initial is written into MiddleName as it stands, so the target holds
            // whatever the source holds, often a single letter.
            SourceField(s => s.MiddleInitial).IsEqualTo(s => s.MiddleName).IsUsedInChangeCompare();
            SourceField(s => s.LastName).IsEqualTo(s => s.LastName).IsUsedInChangeCompare();
            SourceField(s => s.Title).IsEqualTo(s => s.JobTitle).IsUsedInChangeCompare();

            // The source Phone is mapped to HomePhone, so the conformed contact has no separate
            // work phone from this mapping.
            SourceField(s => s.Phone).IsEqualTo(s => s.HomePhone).IsUsedInChangeCompare();
            SourceField(s => s.Cell).IsEqualTo(s => s.CellPhone).IsUsedInChangeCompare();
            SourceField(s => s.Fax).IsEqualTo(s => s.Fax).IsUsedInChangeCompare();

            SourceField(s => s.Email).IsEqualTo(s => s.Email).IsUsedInChangeCompare();
            SourceField(s => s.Notes).IsEqualTo(s => s.Notes).IsUsedInChangeCompare();
            // The contact's Organization text becomes CompanyName and is compared as plain text.
            SourceField(s => s.Organization).IsEqualTo(s => s.CompanyName).IsUsedInChangeCompare();

            // The address fields map into the nested Address object on the conformed contact.
            SourceField(s => s.Address).IsEqualTo(v => v.Address.Address1).IsUsedInChangeCompare();
            SourceField(s => s.AddressAdditional).IsEqualTo(v => v.Address.Address2).IsUsedInChangeCompare();
            SourceField(s => s.City).IsEqualTo(v => v.Address.City).IsUsedInChangeCompare();
            SourceField(s => s.State).IsEqualTo(v => v.Address.State).IsUsedInChangeCompare();
            SourceField(s => s.Zip).IsEqualTo(v => v.Address.Zip).IsUsedInChangeCompare();
            SourceField(s => s.Country).IsEqualTo(v => v.Address.Country).IsUsedInChangeCompare();

            // Confirmed is always written as false and is not used in change detection, so synced
            // contacts never arrive confirmed.
            DestinationField(s => s.Confirmed, false).TransformsDirectlyTo(false);
        }
    }
}
