/*
 * Holds one vendor record as flat string properties covering identity and address, tax and license
 * numbers, payment terms, default account and cost references, 1099 and activity totals, and
 * defaults for purchase orders, subcontracts and RFPs. Every value, including balances and flags,
 * is untyped text with no checking. Like Employee and Job, it is marked with IApiAddRq, IApiModRq,
 * IApiQryRq and IObjectId.
 */
namespace PriviNia.Partners.Sage100Contractor.Api.Models
{
    public class Vendor : ApiModelBase, IApiAddRq, IApiModRq, IApiQryRq, IObjectId
    {

        public string ObjectID { get; set; }

        public string Name { get; set; }

        public string ShortName { get; set; }

        public string OwnerName { get; set; }

        public string Addr1 { get; set; }

        public string Addr2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string PostalCode { get; set; }

        public string FederalIDNumber { get; set; }

        public string StateIDNumber { get; set; }

        public string ResaleNumber { get; set; }

        public string AccountNumber { get; set; }

        public string LicenseNumber { get; set; }

        public string UserDefined1 { get; set; }

        public string UserDefined2 { get; set; }

        public string DiscountRate { get; set; }

        public string DiscountTerms { get; set; }

        public string DueTerms { get; set; }

        /// <summary>
        /// References are plain strings, not ObjectIDRef wrappers, so a null here stays null rather
        /// than becoming an empty string.
        /// </summary>
        public string AccountRef { get; set; }

        public string CostCodeRef { get; set; }

        public string CostTypeRef { get; set; }

        public string InvoiceStatus { get; set; }

        public string PurchaseOrderWarningStatus { get; set; }

        /// <summary>
        /// Balances and activity totals are text; nothing here adds them up or checks that they are
        /// numbers.
        /// </summary>
        public string IRS1099Balance { get; set; }

        public string YTDActivity { get; set; }

        public string LastYearActivity { get; set; }

        public string VendorTypeRef { get; set; }

        /// <summary>
        /// Independent of VendorTypeRef, and nothing keeps the pair in step. Unlike Job's
        /// ClientRef_ServiceId, it has no [XmlIgnore].
        /// </summary>
        public string VendorTypeRef_ServiceId { get; set; }

        public string IRS1099Type { get; set; }

        public string MinorityStatus { get; set; }

        public string SalesTaxDistrictRef { get; set; }

        public string InternalVendor { get; set; }

        public string CompensationRate { get; set; }

        public string UseTaxRate { get; set; }

        public string DefaultToHotList { get; set; }

        public string PurchaseOrderTypeRef { get; set; }

        public string PurchaseOrderDescription { get; set; }

        public string SubcontractTypeRef { get; set; }

        public string SubcontractDescription { get; set; }

        public string Memo { get; set; }

        public string ImageFile { get; set; }

        public string AllowDuplicateInvoiceNumbers { get; set; }

        public string RFPTypeRef { get; set; }

        public string RFPDescription { get; set; }

        public string PrintSeparateChecks { get; set; }

    }
}
