/*
 * Maps one row of the actrec table to an object through Table and Column attributes. Unlike the
 * other two table models, it mixes types: IdNum is a Guid, the two balances are decimal and the
 * date columns are DateTime?, while amounts, rates, terms and references stay strings. Recnum,
 * Name and ShortName also carry the MakeUniqueOnUpsert attribute, which adds no behaviour to this
 * class itself. The class holds data only, with no methods or validation.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("[actrec]")]
    public class Job
    {
        /// <summary>
        /// IdNum is a non-nullable Guid, so an unset instance holds Guid.Empty rather than null.
        /// </summary>
        [Column("[_idnum]")]
        public Guid IdNum { get; set; }

        /// <summary>
        /// Only Recnum, Name and ShortName carry MakeUniqueOnUpsert; adding or removing it on a
        /// property changes which columns any reader of that attribute picks up.
        /// </summary>
        [Column("[recnum]"), MakeUniqueOnUpsert]
        public string Recnum { get; set; }

        [Column("[jobnme]"), MakeUniqueOnUpsert]
        public string Name { get; set; }

        [Column("[shtnme]"), MakeUniqueOnUpsert]
        public string ShortName { get; set; }

        /// <summary>
        /// The Ref properties in this class (client, architect, lender, supervisor, salesperson,
        /// estimator, tax districts, account, department) are strings; nothing here checks that
        /// they match rows elsewhere.
        /// </summary>
        [Column("[clnnum]")]
        public string ClientRef { get; set; }
        
        [Column("[addrs1]")]
        public string Addr1 { get; set; }

        [Column("[addrs2]")]
        public string Addr2 { get; set; }

        [Column("[ctynme]")]
        public string City { get; set; }

        [Column("[state_]")]
        public string State { get; set; }

        [Column("[zipcde]")]
        public string PostalCode { get; set; }

        [Column("[achtct]")]
        public string ArchitectRef { get; set; }

        [Column("[lender]")]
        public string LenderRef { get; set; }

        [Column("[sprvsr]")]
        public string SupervisorRef { get; set; }

        [Column("[slsemp]")]
        public string SalespersonRef { get; set; }

        [Column("[estemp]")]
        public string EstimatorRef { get; set; }

        [Column("[usrdf1]")]
        public string UserDefined1 { get; set; }

        [Column("[usrdf2]")]
        public string UserDefined2 { get; set; }

        [Column("[lcltax]")]
        public string LocalPayrollTaxDistrictRef { get; set; }

        [Column("[slstax]")]
        public string SalesTaxDistrictRef { get; set; }

        [Column("[lgract]")]
        public string AccountRef { get; set; }

        [Column("[dptmnt]")]
        public string DepartmentRef { get; set; }

        [Column("[dscdte]")]
        public string DiscountTerms { get; set; }

        [Column("[duedte]")]
        public string DueTerms { get; set; }

        [Column("[dsccnt]")]
        public string DiscountRate { get; set; }

        [Column("[finchg]")]
        public string FinanceRate { get; set; }

        [Column("[retain]")]
        public string RetainRate { get; set; }
        
        [Column("[cntrct]")]
        public string ContractAmount { get; set; }

        /// <summary>
        /// begbal and endbal are written without square brackets, unlike every other column in
        /// these models, and map to non-nullable decimal, so these two properties cannot hold null
        /// and default to 0.
        /// </summary>
        [Column("begbal")]
        public decimal BeginningBalance { get; set; }

        [Column("endbal")]
        public decimal EndingBalance { get; set; }

        /// <summary>
        /// Dates here are DateTime?, so an empty date is null rather than a default value; Employee
        /// and Equipment keep their dates as strings, so code copying dates between models has to
        /// convert them.
        /// </summary>
        [Column("[biddte]")]
        public DateTime? BidOpenDate { get; set; }

        [Column("[plnrcv]")]
        public DateTime? PlansReceivedDate { get; set; }

        [Column("[actbid]")]
        public DateTime? BidCompletedDate { get; set; }

        [Column("[ctcdte]")]
        public DateTime? ContractDate { get; set; }

        [Column("[prelen]")]
        public DateTime? PrelienDate { get; set; }

        [Column("[sttdte]")]
        public DateTime? StartDate { get; set; }

        [Column("[cmpdte]")]
        public DateTime? EndDate { get; set; }

        [Column("[lenfld]")]
        public DateTime? LienFiledDate { get; set; }

        [Column("[lenrls]")]
        public DateTime? LienReleasedDate { get; set; }

        [Column("[jobtyp]")]
        public string JobTypeRef { get; set; }

        [Column("[status]")]
        public string JobStatus { get; set; }

        [Column("[pstwip]")]
        public string WIPPosting { get; set; }

        [Column("[crtfid]")]
        public string Certified { get; set; }

        [Column("[connum]")]
        public string ContractNumber { get; set; }

        [Column("[pchord]")]
        public string PurchaseOrderNumber { get; set; }

        [Column("[imgfle]")]
        public string ImageFile { get; set; }

        /// <summary>
        /// Five named cost types (material, labor, equipment, subcontract, other) map to csttym,
        /// csttyl, csttye, csttys and csttyo; the user-defined ones that follow are numbered 6 to 9
        /// in both property and column names.
        /// </summary>
        [Column("[csttym]")]
        public string MaterialCostType { get; set; }

        [Column("[csttyl]")]
        public string LaborCostType { get; set; }

        [Column("[csttye]")]
        public string EquipmentCostType { get; set; }

        [Column("[csttys]")]
        public string SubcontractCostType { get; set; }

        [Column("[csttyo]")]
        public string OtherCostType { get; set; }

        [Column("[usrcs6]")]
        public string UserDefined6CostType { get; set; }

        [Column("[usrcs7]")]
        public string UserDefined7CostType { get; set; }

        [Column("[usrcs8]")]
        public string UserDefined8CostType { get; set; }

        [Column("[usrcs9]")]
        public string UserDefined9CostType { get; set; }

        [Column("[ntetxt]")]
        public string Memo { get; set; }

        [Column("[export]")]
        public string ExportData { get; set; }

        [Column("[lotclr]")]
        public string ColorScheme { get; set; }

        /// <summary>
        /// The lot and sales fields mix types: the premium and price amounts and SquareFeet are
        /// strings, while the two closing dates are DateTime?.
        /// </summary>
        [Column("[lotprm]")]
        public string LotPremiumAmount { get; set; }

        [Column("[plnprc]")]
        public string EstSalesPriceAmount { get; set; }

        [Column("[actprc]")]
        public string ActualSalesPriceAmount { get; set; }

        [Column("[estdte]")]
        public DateTime? EstClosingDate { get; set; }

        [Column("[actdte]")]
        public DateTime? ActualClosingDate { get; set; }

        [Column("[lotnum]")]
        public string LotNumber { get; set; }

        [Column("[modnme]")]
        public string ModelName { get; set; }

        [Column("[sqarft]")]
        public string SquareFeet { get; set; }
    }
}
