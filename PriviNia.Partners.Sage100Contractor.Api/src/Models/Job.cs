/*
 * Holds one job record as flat string properties covering client and contact references, tax
 * districts, terms and rates, bid, contract and lien dates, cost-type settings and sales data.
 * System.Xml.Serialization is imported only for [XmlIgnore], which marks two service-ID properties
 * so that an XmlSerializer neither writes nor reads them. Like Employee and Vendor, it is marked
 * with IApiAddRq, IApiModRq, IApiQryRq and IObjectId.
 */
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage100Contractor.Api.Models
{
    public class Job : ApiModelBase, IApiAddRq, IApiModRq, IApiQryRq, IObjectId
    {

        public string ObjectID { get; set; }

        public string Name { get; set; }

        public string ShortName { get; set; }

        public string ClientRef { get; set; }

        /// <summary>
        /// Ignored by XmlSerializer, so it never appears in request XML and stays null after
        /// deserializing; ClientRef is the value that is sent.
        /// </summary>
        [XmlIgnore]
        public string ClientRef_ServiceId { get; set; }

        public string Addr1 { get; set; }

        public string Addr2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string PostalCode { get; set; }

        public string ArchitectRef { get; set; }

        public string LenderRef { get; set; }

        public string SupervisorRef { get; set; }

        public string SalespersonRef { get; set; }

        public string EstimatorRef { get; set; }

        public string UserDefined1 { get; set; }

        public string UserDefined2 { get; set; }

        public string LocalPayrollTaxDistrictRef { get; set; }

        public string SalesTaxDistrictRef { get; set; }

        /// <summary>
        /// The only int? among these models, where null means unset. [XmlIgnore] keeps it out of
        /// XML in both directions, so it is filled only in code.
        /// </summary>
        [XmlIgnore]
        public int? SalesTaxDistrictRef_ServiceId { get; set; }

        public string AccountRef { get; set; }

        public string DepartmentRef { get; set; }

        /// <summary>
        /// Neither this nor JobTypeRef_ServiceId further down has [XmlIgnore], so an XmlSerializer
        /// writes these service IDs, unlike ClientRef_ServiceId and SalesTaxDistrictRef_ServiceId.
        /// </summary>
        public string DepartmentRef_ServiceId { get; set; }

        public string DiscountTerms { get; set; }

        public string DueTerms { get; set; }

        /// <summary>
        /// Rates and ContractAmount are text; no numeric format or range is checked.
        /// </summary>
        public string DiscountRate { get; set; }

        public string FinanceRate { get; set; }

        public string RetainRate { get; set; }

        public string ContractAmount { get; set; }

        /// <summary>
        /// Bid, contract and lien dates are independent strings, and no order between them is
        /// enforced.
        /// </summary>
        public string BidOpenDate { get; set; }

        public string PlansReceivedDate { get; set; }

        public string BidCompletedDate { get; set; }

        public string ContractDate { get; set; }

        public string PrelienDate { get; set; }

        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public string LienFiledDate { get; set; }

        public string LienReleasedDate { get; set; }

        public string JobTypeRef { get; set; }

        public string JobTypeRef_ServiceId { get; set; }

        public string JobStatus { get; set; }

        public string WIPPosting { get; set; }

        public string Certified { get; set; }

        public string ContractNumber { get; set; }

        public string PurchaseOrderNumber { get; set; }

        public string ImageFile { get; set; }

        public string MaterialCostType { get; set; }

        public string LaborCostType { get; set; }

        public string EquipmentCostType { get; set; }

        public string SubcontractCostType { get; set; }

        public string OtherCostType { get; set; }

        public string UserDefined6CostType { get; set; }

        public string UserDefined7CostType { get; set; }

        public string UserDefined8CostType { get; set; }

        public string UserDefined9CostType { get; set; }

        public string Memo { get; set; }

        public string ExportData { get; set; }

        public string ColorScheme { get; set; }

        public string LotPremiumAmount { get; set; }

        public string EstSalesPriceAmount { get; set; }

        public string ActualSalesPriceAmount { get; set; }

        public string EstClosingDate { get; set; }

        public string ActualClosingDate { get; set; }

        public string LotNumber { get; set; }

        public string ModelName { get; set; }

        public string SquareFeet { get; set; }
    }
}
