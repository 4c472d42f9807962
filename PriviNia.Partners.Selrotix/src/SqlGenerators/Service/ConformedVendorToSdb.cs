/*
 * Declares how conformed vendor records map onto the Selrotix vendor model, building field
 * mappings through the inherited DestinationField and From calls. DefineObjectRelationship lists
 * columns copied from the source vendor, and each is marked with IsUsedInChangeCompare.
 * DefineObjectRelationshipForInsertsOnly first keeps the base insert mappings and then adds
 * constant values. The CompanyConfiguration set at construction supplies the group and company for
 * those inserts. The download code column reads from a source property named in the sync options,
 * or from Number when none is configured.
 */
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.ConfigModels.ServiceSync;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class ConformedVendorToSdb: ViewpointConformedToSdbRelationship<Core.ConformedDbModels.Vendor, Models.Vendor>
    {
        /// <summary>
        /// Both constructors store the company configuration, and
        /// DefineObjectRelationshipForInsertsOnly dereferences it, so a null configuration fails
        /// only when insert mappings are defined. Here the optional conformedContext defaults to
        /// null and is passed to the base unchanged.
        /// </summary>
        public ConformedVendorToSdb(int serviceId, int organizationId, CompanyGroupConfiguration companyConfiguration, VendorServiceSyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            CompanyConfiguration = companyConfiguration;
        }
        public ConformedVendorToSdb(CompanyGroupConfiguration companyConfiguration, ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            CompanyConfiguration = companyConfiguration;
        }
        /// <summary>
        /// Read-only after construction; supplies VendorGroup and CompanyId to the insert-only
        /// mappings.
        /// </summary>
        public CompanyGroupConfiguration CompanyConfiguration { get; }

        public override void DefineObjectRelationship()
        {
            DestinationField(vendor => vendor.Name)
                .From(SourceTable, vendor => vendor.Name).IsUsedInChangeCompare();

            DestinationField(vendor => vendor.ContactName)
                .From(SourceTable, vendor => vendor.ContactName).IsUsedInChangeCompare();

            // Source and destination names differ here: the source Email fills ContactEmail.
            DestinationField(vendor => vendor.ContactEmail)
                .From(SourceTable, vendor => vendor.Email).IsUsedInChangeCompare();

            DestinationField(vendor => vendor.PaymentTerms)
                .From(SourceTable, vendor => vendor.PaymentTerms).IsUsedInChangeCompare();

            DestinationField(c => c.VendorNotes)
                .From(SourceTable, v => v.Notes).IsUsedInChangeCompare();

            DestinationField(c => c.BillingAddress_Address1)
                .From(SourceTable, a => a.BillingAddress1).IsUsedInChangeCompare();

            DestinationField(c => c.BillingAddress_Address2)
                .From(SourceTable, a => a.BillingAddress2).IsUsedInChangeCompare();

            DestinationField(c => c.BillingAddress_City)
                .From(SourceTable, a => a.BillingCity).IsUsedInChangeCompare();

            DestinationField(c => c.BillingAddress_State)
                .From(SourceTable, a => a.BillingState).IsUsedInChangeCompare();

            DestinationField(c => c.BillingAddress_ZipCode)
                .From(SourceTable, a => a.BillingZip).IsUsedInChangeCompare();

            DestinationField(c => c.BillingAddress_Country)
                .From(SourceTable, a => a.BillingCountry).IsUsedInChangeCompare();

            // Phone and Fax are vendor-level source fields, but they are written to the billing
            // address columns.
            DestinationField(c => c.BillingAddress_Phone)
                .From(SourceTable, v => v.Phone).IsUsedInChangeCompare();

            DestinationField(c => c.BillingAddress_Fax)
                .From(SourceTable, v => v.Fax).IsUsedInChangeCompare();

            DestinationField(c => c.ShippingAddress_Address1)
                .From(SourceTable, a => a.ShippingAddress1).IsUsedInChangeCompare();

            DestinationField(c => c.ShippingAddress_Address2)
                .From(SourceTable, a => a.ShippingAddress2).IsUsedInChangeCompare();

            DestinationField(c => c.ShippingAddress_City)
                .From(SourceTable, a => a.ShippingCity).IsUsedInChangeCompare();

            DestinationField(c => c.ShippingAddress_State)
                .From(SourceTable, a => a.ShippingState).IsUsedInChangeCompare();

            DestinationField(c => c.ShippingAddress_ZipCode)
                .From(SourceTable, a => a.ShippingZip).IsUsedInChangeCompare();

            DestinationField(c => c.ShippingAddress_Country)
                .From(SourceTable, a => a.ShippingCountry).IsUsedInChangeCompare();

            DestinationField(d => d.IsActive)
                .From(SourceTable, vendor => vendor.Active).IsUsedInChangeCompare();

            // SyncOptions is cast through object to VendorServiceSyncOptions, and the ?. yields
            // null when SyncOptions is null. A non-null options object of another type makes the
            // cast throw InvalidCastException.
            var codeField = ((VendorServiceSyncOptions)(object)SyncOptions)?.CodeField;
            // A null, empty or whitespace-only CodeField falls back to the source Number.
            if (string.IsNullOrWhiteSpace(codeField))
            {
                DestinationField(c => c.CodeToDownload)
                    .From(SourceTable, a => a.Number).IsUsedInChangeCompare();
            }
            else
            {
                // The source column is picked by the property name held in configuration, so it is
                // resolved at run time rather than by a lambda.
                var source = SourceProperty(codeField);
                DestinationField(c => c.CodeToDownload)
                    .From(SourceTable, source).IsUsedInChangeCompare();
            }
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // The base mappings are declared first, and the group, company and constants below are
            // added to them.
            base.DefineObjectRelationshipForInsertsOnly();
            
            DestinationField(c => c.Group)
                .TransformsDirectlyTo(CompanyConfiguration.VendorGroup);

            DestinationField(c => c.GLCompany)
                .TransformsDirectlyTo(CompanyConfiguration.CompanyId);

            DestinationField(c => c.Type)
                .TransformsDirectlyTo("R");

            DestinationField(c => c.IsTemporary)
                .TransformsDirectlyTo(false);

            DestinationField(c => c.DontPurge)
                .TransformsDirectlyTo(true);

            // On insert, Code is set to the constant 0, while CodeToDownload carries the synced
            // source code.
            DestinationField(c => c.Code)
                .TransformsDirectlyTo(0);

        }
    }
}
