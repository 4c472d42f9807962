/*
 * Maps a source Vendor row onto a conformed Vendor row. The destination Number is filled from the
 * source Code. Twenty-two source fields are paired with conformed fields and marked for change
 * comparison, covering contact details, notes, terms, tax id, the active flag, the insurance
 * vendor type and flat billing and shipping addresses. Both constructors only forward their
 * arguments to ViewpointTableRelationshipDefinitionBase, and DefineObjectRelationship holds all of
 * the mapping.
 */
using System.Linq.Expressions;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.SqlGenerator;
using SqlGenerator;
using Polly;
using PriviNia.Partners.Selrotix.Models;
using DbContext = System.Data.Entity.DbContext;
using AccountDbContext = PriviNia.Core.AccountDbContext;
using Vendor = PriviNia.Partners.Selrotix.Models.Vendor;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class VendorToVendor : ViewpointTableRelationshipDefinitionBase<Vendor, PriviNia.Core.ConformedDbModels.Vendor>
    {
        /// <summary>
        /// Used when a sync starts from a service id, an organization id and SyncOptions; the
        /// conformed context may be left null.
        /// </summary>
        public VendorToVendor(int serviceId, int organizationId,
            SyncOptions syncOptions, 
            AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            
        }
        
        /// <summary>
        /// Used when an execution context, a table provider and both database contexts are already
        /// at hand.
        /// </summary>
        public VendorToVendor(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, PriviNia.Core.AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        /// <summary>
        /// Number is written from Code through DestinationField rather than SourceField, so it is
        /// not among the change-compared fields below.
        /// </summary>
        public override void DefineObjectRelationship()
        {
            // destination --> source
            DestinationField(t => t.Number, false).From(SourceTable, c => c.Code); 

            // conformed comparison fields
            SourceField(s => s.ContactName).IsEqualTo(t => t.ContactName).IsUsedInChangeCompare();
            SourceField(s => s.Name).IsEqualTo(v => v.Name).IsUsedInChangeCompare();
            SourceField(s => s.BillingAddress_Phone).IsEqualTo(v => v.Phone).IsUsedInChangeCompare();
            SourceField(s => s.BillingAddress_Fax).IsEqualTo(v => v.Fax).IsUsedInChangeCompare();
            SourceField(s => s.ContactEmail).IsEqualTo(v => v.Email).IsUsedInChangeCompare();
            SourceField(s => s.VendorNotes).IsEqualTo(v => v.Notes).IsUsedInChangeCompare();
            SourceField(s => s.PaymentTerms).IsEqualTo(v => v.PaymentTerms).IsUsedInChangeCompare();
            SourceField(s => s.TaxId).IsEqualTo(v => v.TaxId).IsUsedInChangeCompare();
            // The field names differ on each side here and on the next line (IsActive to Active,
            // InsuranceVendorTypeId to InsuranceVendorType), so renaming either side means editing
            // these pairs.
            SourceField(s => s.IsActive).IsEqualTo(v => v.Active).IsUsedInChangeCompare();
            SourceField(a => a.InsuranceVendorTypeId).IsEqualTo(b => b.InsuranceVendorType).IsUsedInChangeCompare();
            // Billing and shipping addresses are stored as flat columns on the conformed vendor.
            // VendorShippingAddressToAddress also maps the shipping columns to conformed address
            // rows, so changing these source columns affects both mappings.
            SourceField(s => s.BillingAddress_Address1).IsEqualTo(v => v.BillingAddress1).IsUsedInChangeCompare();
            SourceField(s => s.BillingAddress_Address2).IsEqualTo(v => v.BillingAddress2).IsUsedInChangeCompare();
            SourceField(s => s.BillingAddress_City).IsEqualTo(v => v.BillingCity).IsUsedInChangeCompare();
            SourceField(s => s.BillingAddress_State).IsEqualTo(v => v.BillingState).IsUsedInChangeCompare();
            SourceField(s => s.BillingAddress_ZipCode).IsEqualTo(v => v.BillingZip).IsUsedInChangeCompare();
            SourceField(s => s.BillingAddress_Country).IsEqualTo(v => v.BillingCountry).IsUsedInChangeCompare();
            SourceField(s => s.ShippingAddress_Address1).IsEqualTo(v => v.ShippingAddress1).IsUsedInChangeCompare();
            SourceField(s => s.ShippingAddress_Address2).IsEqualTo(v => v.ShippingAddress2).IsUsedInChangeCompare();
            SourceField(s => s.ShippingAddress_City).IsEqualTo(v => v.ShippingCity).IsUsedInChangeCompare();
            SourceField(s => s.ShippingAddress_State).IsEqualTo(v => v.ShippingState).IsUsedInChangeCompare();
            SourceField(s => s.ShippingAddress_ZipCode).IsEqualTo(v => v.ShippingZip).IsUsedInChangeCompare();
            SourceField(s => s.ShippingAddress_Country).IsEqualTo(v => v.ShippingCountry).IsUsedInChangeCompare();
        }
    }
}
