/*
 * Defines how a vendor's six shipping-address columns become a conformed address row, building on
 * ViewpointAddressToConformedBase with Vendor as the source. DefineObjectRelationship trims each
 * column, passes it through IfEmptyStringThenNullElseValue into the matching address field and
 * adds it to the business key. It then limits the source to vendors with at least one shipping
 * column set.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using AccountDbContext = PriviNia.Core.AccountDbContext;
using Vendor = PriviNia.Partners.Selrotix.Models.Vendor;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class VendorShippingAddressToAddress : ViewpointAddressToConformedBase<Vendor>
    {
        /// <summary>
        /// Takes only an organization id and an optional conformed context, and passes both
        /// straight to the base class.
        /// </summary>
        public VendorShippingAddressToAddress(int organizationId, 
            AccountDbContext conformedContext = null) : base(organizationId, conformedContext)
            {
            }

        public override void DefineObjectRelationship()
        {
            // Each column is trimmed before the mapping step, so a value of spaces reaches
            // IfEmptyStringThenNullElseValue as an empty string. All six fields join the business
            // key, so two vendors with identical shipping addresses produce the same key.
            SourceField(s => s.ShippingAddress_Address1.Trim())
                .IfEmptyStringThenNullElseValue(address => address.Address1)
                .IsPartOfBusinessKey();
            SourceField(s => s.ShippingAddress_Address2.Trim())
                .IfEmptyStringThenNullElseValue(address => address.Address2)
                .IsPartOfBusinessKey();
            SourceField(s => s.ShippingAddress_City.Trim())
                .IfEmptyStringThenNullElseValue(address => address.City)
                .IsPartOfBusinessKey();
            SourceField(s => s.ShippingAddress_State.Trim())
                .IfEmptyStringThenNullElseValue(address => address.State)
                .IsPartOfBusinessKey();
            SourceField(s => s.ShippingAddress_ZipCode.Trim())
                .IfEmptyStringThenNullElseValue(address => address.Zip)
                .IsPartOfBusinessKey();
            SourceField(s => s.ShippingAddress_Country.Trim())
                .IfEmptyStringThenNullElseValue(address => address.Country)
                .IsPartOfBusinessKey();

            // Drops vendors whose six shipping columns are all null or empty, so a vendor with
            // only a city set still passes. The test reads the untrimmed columns, so a column of
            // spaces counts as set.
            SourceWhere(source => 
                !(
                    string.IsNullOrEmpty(source.ShippingAddress_Address1)
                    && string.IsNullOrEmpty(source.ShippingAddress_Address2)
                    && string.IsNullOrEmpty(source.ShippingAddress_City)
                    && string.IsNullOrEmpty(source.ShippingAddress_State)
                    && string.IsNullOrEmpty(source.ShippingAddress_ZipCode)
                    && string.IsNullOrEmpty(source.ShippingAddress_Country)
                )
            );
        }
    }
}
