using System;

using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed
{
  /// <summary>
  /// Maps a source vendor to the conformed vendor; ObjectRef is the business key stored in Number.
  /// </summary>
  public class VendorToConformedVendor : Sage100ContractorConformedRelationship<Vendor, PriviNia.Core.ConformedDbModels.Vendor>
  {
    public VendorToConformedVendor(Int32 serviceId, Int32 organizationId, SyncOptions syncOptions, AccountDbContext conformedContext) : base(serviceId, organizationId, syncOptions, conformedContext)
    { }

    public override void DefineObjectRelationship()
    {
      // NOTE: Call base first, because some of what it sets up in this object
      // The Base Relationship configures DB Upload, so make sure to call sync methods AFTER base call
      base.DefineObjectRelationship();

      // NOTE: This is where you can configure your object mappings. See the documentation for the SqlGenerator project for details

      this.SourceField(vendor => vendor.ObjectRef).IsEqualTo(conformedVendor => conformedVendor.Number).IsUsedInChangeCompare().IsPartOfBusinessKey();
      this.SourceField(vendor => vendor.Name).IsEqualTo(conformedVendor => conformedVendor.Name).IsUsedInChangeCompare();
      this.SourceField(vendor => vendor.ShortName).IsEqualTo(conformedVendor => conformedVendor.DisplayName).IsUsedInChangeCompare();

      this.SourceField(vendor => vendor.Addr1).IsEqualTo(conformedVendor => conformedVendor.BillingAddress1).IsUsedInChangeCompare();
      this.SourceField(vendor => vendor.Addr2).IsEqualTo(conformedVendor => conformedVendor.BillingAddress2).IsUsedInChangeCompare();
      this.SourceField(vendor => vendor.City).IsEqualTo(conformedVendor => conformedVendor.BillingCity).IsUsedInChangeCompare();
      // State is upper-cased before comparing, so a change in case alone in the source does not
      // count as a change.
      this.SourceField(vendor => vendor.State.ToUpper()).IsEqualTo(conformedVendor => conformedVendor.BillingState).IsUsedInChangeCompare();
      this.SourceField(vendor => vendor.PostalCode).IsEqualTo(conformedVendor => conformedVendor.BillingZip).IsUsedInChangeCompare();

      // NEW MAPPINGS
      this.SourceField(vendor => vendor.AccountNumber).IsEqualTo(conformedVendor => conformedVendor.AccountNumber).IsUsedInChangeCompare();
      // The discount and due terms are copied as given, with no conversion between the two models.
      this.SourceField(vendor => vendor.DiscountRate).IsEqualTo(conformedVendor => conformedVendor.DiscountRate).IsUsedInChangeCompare();
      this.SourceField(vendor => vendor.DiscountTerms).IsEqualTo(conformedVendor => conformedVendor.DiscountTerms).IsUsedInChangeCompare();
      this.SourceField(vendor => vendor.DueTerms).IsEqualTo(conformedVendor => conformedVendor.DueTerms).IsUsedInChangeCompare();
      // DueTerms feeds both DueTerms and PaymentTerms, so both conformed fields always hold the
      // same value from this mapping.
      this.SourceField(vendor => vendor.DueTerms).IsEqualTo(conformedVendor => conformedVendor.PaymentTerms).IsUsedInChangeCompare();
      this.SourceField(vendor => vendor.Memo).IsEqualTo(conformedVendor => conformedVendor.Notes).IsUsedInChangeCompare();
    } // End of DefineObjectRelationship method
  } // End of Class
} // End of Namespace
