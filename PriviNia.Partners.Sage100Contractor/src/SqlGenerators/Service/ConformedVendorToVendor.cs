/*
 * Maps conformed Vendor rows onto Sage 100 Contractor Vendor records. Both overrides call their
 * base first, so Download is set to true and any base insert rules run before these mappings.
 * ShortName is set only on insert. The name, billing address, account, discount, terms and notes
 * mappings apply on every sync and are used in change comparison.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
    /// <summary>
    /// The source and destination types are both named Vendor, so each one is qualified: the
    /// conformed model by its full name and the Sage model through Models.
    /// </summary>
    public class ConformedVendorToVendor :
        Sage100ContractorServiceRelationship<PriviNia.Core.ConformedDbModels.Vendor, Models.Vendor>
    {
        public ConformedVendorToVendor(int serviceId, int organizationId, SyncOptions syncOptions)
            : base(serviceId, organizationId, syncOptions)
        {
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            base.DefineObjectRelationshipForInsertsOnly();
            // ShortName falls back to Name when DisplayName is null; with DisplayName null and
            // Name "North Yard", ShortName becomes "North Yard".
            SourceField(a => a.DisplayName ?? a.Name)
                .IsEqualTo(b => b.ShortName)
                .IsUsedInChangeCompare();
        }


        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();
            SourceField(a => a.Name)
                .IsEqualTo(b => b.Name)
                .IsUsedInChangeCompare();
            SourceField(a => a.BillingAddress1)
                .IsEqualTo(b => b.Addr1)
                .IsUsedInChangeCompare();
            SourceField(a => a.BillingAddress2)
                .IsEqualTo(b => b.Addr2)
                .IsUsedInChangeCompare();
            SourceField(a => a.BillingCity)
                .IsEqualTo(b => b.City)
                .IsUsedInChangeCompare();
            // BillingState is upper-cased, so "oh" maps to "OH".
            SourceField(a => a.BillingState.ToUpper())
                .IsEqualTo(b => b.State)
                .IsUsedInChangeCompare();
            SourceField(a => a.BillingZip)
                .IsEqualTo(b => b.PostalCode)
                .IsUsedInChangeCompare();
            SourceField(a => a.AccountNumber)
                .IsEqualTo(b => b.AccountNumber)
                .IsUsedInChangeCompare();
            SourceField(a => a.DiscountRate)
                .IsEqualTo(b => b.DiscountRate)
                .IsUsedInChangeCompare();
            SourceField(a => a.DiscountTerms)
                .IsEqualTo(b => b.DiscountTerms)
                .IsUsedInChangeCompare();
            // PaymentTerms fills the Sage DueTerms column, and Notes below fills Memo.
            SourceField(a => a.PaymentTerms)
                .IsEqualTo(b => b.DueTerms)
                .IsUsedInChangeCompare();
            SourceField(a => a.Notes)
                .IsEqualTo(b => b.Memo)
                .IsUsedInChangeCompare();
        }
    }
}
