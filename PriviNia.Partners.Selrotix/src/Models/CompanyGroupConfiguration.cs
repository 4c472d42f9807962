/*
 * Stores, for each organisation and company pair, the company name, the group numbers used for
 * customers, vendors, phases, materials, contacts, taxes and shops, and an address. It does not
 * derive from the Viewpoint record bases.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    public class CompanyGroupConfiguration
    {
        #region properties
        public int Id { get; set; }
        /// <summary>
        /// The two Index attributes share one name with orders 1 and 2, so together they form a
        /// single composite unique index. A given OrganizationId and CompanyId pair can occur only
        /// once, while the same CompanyId under two organisations is allowed.
        /// </summary>
        [Index("IX_CompanyGroupConfiguration_OrganizationId_CompanyId", 1, IsUnique = true)]
        public int OrganizationId { get; set; }
        [Index("IX_CompanyGroupConfiguration_OrganizationId_CompanyId", 2, IsUnique = true)]
        public int CompanyId { get; set; }
        public string CompanyName { get; set; }
        public int CustomerGroup { get; set; }
        public int VendorGroup { get; set; }
        public int PhaseGroup { get; set; }
        public int MaterialGroup { get; set; }
        public int ContactGroup { get; set; }
        public int TaxGroup { get; set; }
        public int ShopGroup { get; set; }
        public int EquipmentMaterialShopGroup { get; set; }
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string Zip { get; set; }
        public string State { get; set; }
        #endregion
    }
}
