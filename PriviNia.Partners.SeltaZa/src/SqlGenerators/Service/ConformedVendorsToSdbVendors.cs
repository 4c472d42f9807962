/*
 * Declares how conformed vendor rows correspond to SeltaZa vendor rows for the service and
 * organization given to the constructor. The source vendor is left-joined to its billing address,
 * and each vendor or address field is then paired with a destination field. The trimmed vendor
 * number is the only pair marked as part of the business key, and every other pair is marked for
 * change comparison.
 */
using System;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.SeltaZa.Models;
using Vendor = PriviNia.Core.ConformedDbModels.Vendor;

namespace PriviNia.Partners.SeltaZa.SqlGenerators.Service
{
    public class ConformedVendorsToSdbVendors:SeltaZaServiceRelationshipBase<Vendor, Models.Vendor>
    {
        /// <summary>
        /// All four arguments pass unchanged to the base, and the account context is null when
        /// omitted.
        /// </summary>
        public ConformedVendorsToSdbVendors(int serviceId, int organizationId, SyncOptions options, PriviNia.Core.AccountDbContext confContext = null) : base(serviceId, organizationId, options, confContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();

            // Joins on the billing address only; this join has no organization condition, unlike
            // the time entry joins.
            var Address = LeftJoin<Address>().On<Vendor>(SourceTable, (add, src) => add.Id == src.BillingAddress_Id);

            // These five address pairs read from the joined address table rather than from the
            // vendor source table.
            SourceField(Address, c => c.Address1).IsEqualTo(b => b.Address1).IsUsedInChangeCompare();
            SourceField(Address, c => c.Address2).IsEqualTo(b => b.Address2).IsUsedInChangeCompare();
            // City is written to Address3.
            SourceField(Address, c => c.City).IsEqualTo(b => b.Address3).IsUsedInChangeCompare();
            SourceField(Address, c => c.State).IsEqualTo(b => b.State).IsUsedInChangeCompare();
            SourceField(Address, c => c.Zip).IsEqualTo(b => b.ZipCode).IsUsedInChangeCompare();

            SourceField(s => s.Name).IsEqualTo(v => v.VendorName).IsUsedInChangeCompare();
            SourceField(s => s.Phone).IsEqualTo(v => v.Phone).IsUsedInChangeCompare();            
            // The number is trimmed before matching, so " V100 " and "V100" are the same vendor.
            SourceField(s => s.Number.Trim()).IsEqualTo(t => t.Code).IsPartOfBusinessKey();
            // Payment terms map straight to the destination's days field, with no conversion
            // applied here.
            SourceField(s => s.PaymentTerms).IsEqualTo(v => v.TermsDays).IsUsedInChangeCompare();
            SourceField(s => s.ContactName).IsEqualTo(t => t.ContactName).IsUsedInChangeCompare();
            SourceField(s => s.Email).IsEqualTo(v => v.VendorEmail).IsUsedInChangeCompare();
        }
    }
}
