/*
 * Maps source vendor rows onto conformed vendors, keyed on the trimmed vendor Code written to
 * Number. Before the field mappings, each vendor is left-joined to the conformed Address row built
 * from its own address columns, and that address Id becomes BillingAddress_Id. The name, phone,
 * terms, contact and email fields only feed change comparison.
 */
using System;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.SeltaZa.Models;
using SqlGenerator;
using Vendor = PriviNia.Partners.SeltaZa.Models.Vendor;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class VendorToVendor : SeltaZaRelationshipBase
    <Vendor, PriviNia.Core.ConformedDbModels.Vendor>
    {
        public VendorToVendor(
            int serviceId,
            int organizationId,
            SyncOptions syncOptions,
            PriviNia.Core.AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Finds the address row built from the same vendor fields: each part matches when
            // trimmed equal or both empty. City is compared with Address3, since the address
            // mapping writes Address3 there, and the address Address3 stays empty.
            var addressTable = this.LeftJoin<Core.ConformedDbModels.Address>().On<Vendor>(
                SourceTable, (a, s) =>
                    ((a.Address1.Trim() == s.Address1.Trim()) ||
                     (string.IsNullOrEmpty(a.Address1) && string.IsNullOrEmpty(s.Address1))) &&
                    ((a.Address2.Trim() == s.Address2.Trim()) ||
                     (string.IsNullOrEmpty(a.Address2) && string.IsNullOrEmpty(s.Address2))) &&
                    ((a.City.Trim() == s.Address3.Trim()) ||
                     (string.IsNullOrEmpty(a.City) && string.IsNullOrEmpty(s.Address3))) &&
                    ((a.State.Trim() == s.State.Trim()) ||
                     (string.IsNullOrEmpty(a.State) && string.IsNullOrEmpty(s.State))) &&
                    ((a.Zip.Trim() == s.ZipCode.Trim()) ||
                     (string.IsNullOrEmpty(a.Zip) && string.IsNullOrEmpty(s.ZipCode))) &&
                    string.IsNullOrEmpty(a.Address3) &&
                    a.Organization_Id == s.OrganizationId);

            // The join result is cast to the typed address table so its Id can be selected. A
            // vendor with no matching address gets a null BillingAddress_Id. Because the join also
            // requires the same Organization_Id, addresses from another organization are not
            // picked.
            this.SourceField((ITable<Core.ConformedDbModels.Address>)addressTable, address => address.Id)
                .IsEqualTo(d => d.BillingAddress_Id)
                .IsUsedInChangeCompare();

            this.SourceField(s => s.VendorName)
                .IsEqualTo(v => v.Name)
                .IsUsedInChangeCompare();

            this.SourceField(s => s.Phone)
                .IsEqualTo(v => v.Phone)
                .IsUsedInChangeCompare();


            // Code is the only business-key field declared in this class. A changed name or phone
            // therefore compares as a change to the vendor keyed by the same Number.
            this.SourceField(s => s.Code.Trim())
                .IsEqualTo(t => t.Number)
                .IsPartOfBusinessKey(SqlGenerator.EqualitySetting.Normal); ;

            this.SourceField(s => s.TermsDays)
                .IsEqualTo(v => v.PaymentTerms)
                .IsUsedInChangeCompare();

            this.SourceField(s => s.ContactName)
                .IsEqualTo(t => t.ContactName)
                .IsUsedInChangeCompare();

            this.SourceField(s => s.VendorEmail)
                .IsEqualTo(v => v.Email)
                .IsUsedInChangeCompare();
        }
    }
}
