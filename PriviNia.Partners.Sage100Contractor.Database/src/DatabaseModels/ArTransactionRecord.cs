/*
 * Maps a row of the actrec table to a plain object through Table and Column attributes, with no
 * behaviour of its own. Its properties mix contact details, money amounts, milestone dates and
 * settings held as numbers. All of them are nullable, so a NULL column stays null. The Column
 * attribute, not the property name, decides which column each value comes from.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("actrec")]
    public class ArTransactionRecord
    {
        [Column("[_idnum]")] public System.Guid? Id { get; set; }
        /// <summary>
        /// Architect, Client, Lender and staff fields such as Estimator and Supervisor are int?, so
        /// each holds a number rather than a name.
        /// </summary>
        [Column("[achtct]")] public int? Architect { get; set; }
        /// <summary>
        /// The date fields, from BidCompleted through ProjectStarted, are each DateTime? and can be
        /// null independently. Nothing here enforces any order among them.
        /// </summary>
        [Column("[actbid]")] public System.DateTime? BidCompleted { get; set; }
        [Column("[actdte]")] public System.DateTime? ActualClosing { get; set; }
        [Column("[actprc]")] public decimal? ActualSalePrice { get; set; }
        [Column("[addrs1]")] public string Address1 { get; set; }
        [Column("[addrs2]")] public string Address2 { get; set; }
        [Column("[begbal]")] public decimal? BeginningBalance { get; set; }
        [Column("[biddte]")] public System.DateTime? BidOpening { get; set; }
        /// <summary>
        /// Exemption and posting switches such as this one, PSTExemp and PosttoWIP are int? rather
        /// than bool.
        /// </summary>
        [Column("[catxex]")] public int? GstAndHstExempt { get; set; }
        [Column("[clnnum]")] public int? Client { get; set; }
        [Column("[cmpdte]")] public System.DateTime? ProjectCompleted { get; set; }
        [Column("[cntrct]")] public decimal? ContractAmount { get; set; }
        [Column("[connum]")] public string ContractNum { get; set; }
        [Column("[contct]")] public string Contact { get; set; }
        [Column("[crtfid]")] public int? CertifiedPayroll { get; set; }
        /// <summary>
        /// The five cost-type columns, csttye through csttys, are strings here, whereas JobCost
        /// holds its CostType as an int?.
        /// </summary>
        [Column("[csttye]")] public string Equipment { get; set; }
        [Column("[csttyl]")] public string Labor { get; set; }
        [Column("[csttym]")] public string Material { get; set; }
        [Column("[csttyo]")] public string Other { get; set; }
        [Column("[csttys]")] public string Subcontract { get; set; }
        [Column("[ctcdte]")] public System.DateTime? ContractSigned { get; set; }
        [Column("[ctynme]")] public string City { get; set; }
        [Column("[dptmnt]")] public int? Department { get; set; }
        /// <summary>
        /// This class maps DiscountRate to the column dsccnt, while ApAccountVendors maps a
        /// property of the same name to dscrte. The property name is shared; the column is not.
        /// </summary>
        [Column("[dsccnt]")] public decimal? DiscountRate { get; set; }
        [Column("[dscdte]")] public string DiscountTerms { get; set; }
        [Column("[duedte]")] public string DueTerms { get; set; }
        [Column("[endbal]")] public decimal? CurrentBalance { get; set; }
        [Column("[estdte]")] public System.DateTime? EstimatedClosing { get; set; }
        [Column("[estemp]")] public int? Estimator { get; set; }
        [Column("[export]")] public string ExportData { get; set; }
        [Column("[faxnum]")] public string FaxNum { get; set; }
        [Column("[finchg]")] public decimal? FinanceRate { get; set; }
        [Column("[imgfle]")] public string ImageFile { get; set; }
        [Column("[jobnme]")] public string JobName { get; set; }
        [Column("[jobtyp]")] public int? JobType { get; set; }
        [Column("[lcltax]")] public int? PayrollLocale { get; set; }
        [Column("[lender]")] public int? Lender { get; set; }
        [Column("[lenfld]")] public System.DateTime? LienFiled { get; set; }
        [Column("[lenrls]")] public System.DateTime? LienReleased { get; set; }
        [Column("[lgract]")] public int? IncomeAccount { get; set; }
        [Column("[lotclr]")] public string ColorScheme { get; set; }
        [Column("[lotnum]")] public string LotNumber { get; set; }
        [Column("[lotprm]")] public decimal? LotPremium { get; set; }
        [Column("[modnme]")] public string ModelName { get; set; }
        [Column("[ntetxt]")] public string Notes { get; set; }
        [Column("[pchord]")] public string ClientPONum { get; set; }
        [Column("[phnnum]")] public string PhoneNum { get; set; }
        [Column("[plnprc]")] public decimal? EstSalePrice { get; set; }
        [Column("[plnrcv]")] public System.DateTime? PlansReceived { get; set; }
        [Column("[prelen]")] public System.DateTime? PreLienFiled { get; set; }
        [Column("[pstexm]")] public int? PSTExemp { get; set; }
        [Column("[pstwip]")] public int? PosttoWIP { get; set; }
        /// <summary>
        /// JobNum maps recnum here. JobCost has a separate Job property mapped to jobnum, which is
        /// also an int?.
        /// </summary>
        [Column("[recnum]")] public int? JobNum { get; set; }
        [Column("[retain]")] public decimal? RetainageRate { get; set; }
        [Column("[shtnme]")] public string ShortName { get; set; }
        [Column("[slsemp]")] public int? Salesperson { get; set; }
        [Column("[slstax]")] public int? SalesTaxDistrict { get; set; }
        [Column("[sprvsr]")] public int? Supervisor { get; set; }
        /// <summary>
        /// SquareFeet is an int?, so it can only hold whole numbers.
        /// </summary>
        [Column("[sqarft]")] public int? SquareFeet { get; set; }
        [Column("[state_]")] public string State { get; set; }
        [Column("[status]")] public int? JobStatus { get; set; }
        [Column("[sttdte]")] public System.DateTime? ProjectStarted { get; set; }
        /// <summary>
        /// The user-defined cost types in this class start at 6: only usrcs6 through usrcs9 are
        /// mapped.
        /// </summary>
        [Column("[usrcs6]")] public string UserDefType6 { get; set; }
        [Column("[usrcs7]")] public string UserDefType7 { get; set; }
        [Column("[usrcs8]")] public string UserDefType8 { get; set; }
        [Column("[usrcs9]")] public string UserDefType9 { get; set; }
        [Column("[usrdf1]")] public string UserDef1 { get; set; }
        [Column("[usrdf2]")] public string UserDef2 { get; set; }
        [Column("[usrlst]")] public string JobAccessList { get; set; }
        [Column("[zipcde]")] public string Zip { get; set; }
    }
}
