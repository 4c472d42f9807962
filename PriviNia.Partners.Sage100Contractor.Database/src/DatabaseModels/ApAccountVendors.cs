/*
 * Maps one row of the actpay table to a plain object, and each settable property carries a Column
 * attribute that names its source column. The class has no behaviour. Code elsewhere that reads
 * these Table and Column attributes does the reading and writing, so the attribute strings, not
 * the property names, decide which column a value belongs to. Every property is a string or a
 * nullable value type, so a NULL column, or one never loaded, stays null instead of becoming 0 or
 * false.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    /// <summary>
    /// The table name is given bare, while each column name below is wrapped in square brackets.
    /// Any code that reads these attributes receives both strings exactly as written.
    /// </summary>
    [Table("actpay")]
    public class ApAccountVendors
    {
    	/// <summary>
    	/// Id is a nullable Guid, so a newly created object has no identifier until one is assigned
    	/// or loaded.
    	/// </summary>
    	[Column("[_idnum]")] public System.Guid? Id { get; set; }
        [Column("[acheml]")] public string AccountEmailReceiptTo { get; set; }
        [Column("[actnum]")] public string AccountNum { get; set; }
        [Column("[acttyp]")] public int? AccountType { get; set; }
        [Column("[addrs1]")] public string Address1 { get; set; }
        [Column("[addrs2]")] public string Address2 { get; set; }
        [Column("[begbal]")] public decimal? BeginningBalance { get; set; }
        /// <summary>
        /// BankAccountNumber maps bnkact, while BankAccountNum further down maps a separate column,
        /// eftact. The two names differ by one word, so check the column string before using
        /// either.
        /// </summary>
        [Column("[bnkact]")] public string BankAccountNumber { get; set; }
        /// <summary>
        /// The cost code is held as a decimal rather than a string or int, so formatting or
        /// comparing it works on decimal values.
        /// </summary>
        [Column("[cdedft]")] public decimal? CostCode { get; set; }
        [Column("[cllphn]")] public string CellNum { get; set; }
        [Column("[cmprte]")] public decimal? WorkCompRate { get; set; }
        [Column("[condsc]")] public string Description { get; set; }
        [Column("[contct]")] public string Contact { get; set; }
        [Column("[contyp]")] public int? SubcontractType { get; set; }
        [Column("[ctynme]")] public string City { get; set; }
        /// <summary>
        /// Switches such as this one and AllowDuplicateInvoiceNum are int? rather than bool.
        /// Callers compare them against numbers and must also handle null as a third state.
        /// </summary>
        [Column("[dirdep]")] public int? EnableACHpayment { get; set; }
        [Column("[dscdte]")] public string DiscountTerms { get; set; }
        [Column("[dscrte]")] public decimal? DiscountRate { get; set; }
        [Column("[duedte]")] public string DueTerms { get; set; }
        [Column("[dupchk]")] public int? AllowDuplicateInvoiceNum { get; set; }
        [Column("[e_mail]")] public string Email { get; set; }
        [Column("[eftact]")] public string BankAccountNum { get; set; }
        [Column("[eftcde]")] public string TransactionType { get; set; }
        [Column("[efteml]")] public string EmailReceiptTo { get; set; }
        [Column("[eftiid]")] public string InstitutionIDNum { get; set; }
        [Column("[eftpay]")] public int? EnableEFTpaymentRef { get; set; }
        [Column("[eftrtn]")] public string EnableEFTpaymentName { get; set; }
        /// <summary>
        /// elc199 and eml199 use the column name itself as the property name.
        /// </summary>
        [Column("[elc199]")] public int? elc199 { get; set; }
        [Column("[eml199]")] public string eml199 { get; set; }
        /// <summary>
        /// CurrentBalance maps endbal and sits beside BeginningBalance from begbal. Both are
        /// nullable decimals, so arithmetic on them needs a null check or a default.
        /// </summary>
        [Column("[endbal]")] public decimal? CurrentBalance { get; set; }
        [Column("[faxnum]")] public string FaxNum { get; set; }
        [Column("[fedidn]")] public string FederalIDNum { get; set; }
        [Column("[homphn]")] public string HomeNum { get; set; }
        [Column("[hotlst]")] public int? DefaultHotList { get; set; }
        [Column("[imgfle]")] public string ImageFile { get; set; }
        [Column("[intrnl]")] public int? InternalVendor { get; set; }
        [Column("[lgrdft]")] public int? LedgerAccount { get; set; }
        [Column("[licnum]")] public string LicenseNum { get; set; }
        [Column("[minsts]")] public int? MinorityType { get; set; }
        [Column("[ntetxt]")] public string VendorNotes { get; set; }
        [Column("[orddsc]")] public string OrderDescription { get; set; }
        [Column("[ordtyp]")] public int? PurchaseOrderType { get; set; }
        [Column("[ownnme]")] public string OwnerName { get; set; }
        [Column("[pagnum]")] public string PagerNum { get; set; }
        [Column("[phnnum]")] public string PhoneNum { get; set; }
        [Column("[pomesg]")] public int? OverPOMessageWarningType { get; set; }
        [Column("[prente]")] public int? ACHAccountStatus { get; set; }
        [Column("[prt199]")] public int? Type1099 { get; set; }
        /// <summary>
        /// VendorNum maps recnum. The other models in this namespace map the same column name to
        /// ArInvoiceRecNum, JobNum and RecordNum on their own tables.
        /// </summary>
        [Column("[recnum]")] public int? VendorNum { get; set; }
        [Column("[resnum]")] public string ResaleNum { get; set; }
        [Column("[rfpdsc]")] public string ReferenceDescription { get; set; }
        [Column("[rfptyp]")] public int? RFPType { get; set; }
        [Column("[rtnmbr]")] public string RoutingNum { get; set; }
        [Column("[sepchk]")] public int? Separatecheckforeachinvoice { get; set; }
        [Column("[shtnme]")] public string ShortName { get; set; }
        [Column("[state_]")] public string State { get; set; }
        [Column("[steidn]")] public string StateIDNum { get; set; }
        [Column("[stsdft]")] public int? InvoiceStatus { get; set; }
        [Column("[taxcde]")] public int? TaxCodeOverride { get; set; }
        [Column("[taxdst]")] public int? TaxDistrict { get; set; }
        /// <summary>
        /// The three over-PO tolerance values are separate nullable decimals, and
        /// OverPOMessageToleranceType is an int? beside them. This class does nothing to keep them
        /// consistent with one another.
        /// </summary>
        [Column("[tolamt]")] public decimal? OverPOMessageToleranceAmount { get; set; }
        [Column("[tolexc]")] public decimal? OverPOAmountNotToExceed { get; set; }
        [Column("[tolprc]")] public decimal? OverPOMessageTolerancePercent { get; set; }
        [Column("[toltyp]")] public int? OverPOMessageToleranceType { get; set; }
        [Column("[typdft]")] public int? CostType { get; set; }
        [Column("[usrdf1]")] public string UserDef1 { get; set; }
        [Column("[usrdf2]")] public string UserDef2 { get; set; }
        [Column("[utxrte]")] public decimal? UseTaxRate { get; set; }
        [Column("[vndnme]")] public string VendorName { get; set; }
        [Column("[vndtyp]")] public int? VendorType { get; set; }
        [Column("[wrndft]")] public int? POWarning { get; set; }
        [Column("[zipcde]")] public string Zip { get; set; }
    }
}
