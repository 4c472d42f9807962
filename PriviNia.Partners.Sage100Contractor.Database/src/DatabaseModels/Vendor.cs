/*
 * Maps a vendor row of the actpay table to an object through Table and Column attributes. It
 * groups contact details, tax identifiers, payment terms, default cost and ledger references,
 * purchase order and subcontract defaults, over-PO tolerances, and ACH and EFT payment details.
 * Unlike the other models, its column names have no square brackets and every property has a
 * setter. Name and ShortName are the only properties marked MakeUniqueOnUpsert. Settings held as
 * non-nullable ints read 0 when unset, while the nullable references to other records read null.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("actpay")]
    public class Vendor { 
        /// <summary>
        /// IdNum is a non-nullable Guid, unlike the Guid? Id of the order and subcontract models.
        /// Recnum is a long where those models use int?.
        /// </summary>
        [Column("_idnum")]
        public Guid IdNum { get; set; }

        [Column("recnum")]
        public long Recnum { get; set; }

        [Column("vndnme")]
        [MakeUniqueOnUpsert]
        public string Name { get; set; }

        [Column("shtnme")]
        [MakeUniqueOnUpsert]
        public string ShortName { get; set; }

        [Column("ownnme")]
        public string OwnerName { get; set; }

        [Column("addrs1")]
        public string Addr1 { get; set; }

        [Column("addrs2")]
        public string Addr2 { get; set; }

        [Column("ctynme")]
        public string City { get; set; }

        [Column("state_")]
        public string State { get; set; }

        [Column("zipcde")]
        public string PostalCode { get; set; }

        [Column("fedidn")]
        public string FederalIDNumber { get; set; }

        [Column("steidn")]
        public string StateIDNumber { get; set; }

        [Column("resnum")]
        public string ResaleNumber { get; set; }

        [Column("actnum")]
        public string AccountNumber { get; set; }

        [Column("licnum")]
        public string LicenseNumber { get; set; }

        [Column("usrdf1")]
        public string UserDefined1 { get; set; }

        [Column("usrdf2")]
        public string UserDefined2 { get; set; }

        [Column("phnnum")]
        public string PhoneNum { get; set; }

        [Column("pagnum")]
        public string PagerNum { get; set; }

        [Column("faxnum")]
        public string FaxNum { get; set; }

        [Column("cllphn")]
        public string CellNum { get; set; }

        [Column("homphn")]
        public string HomeNum { get; set; }

        [Column("e_mail")]
        public string Email { get; set; }

        /// <summary>
        /// DiscountRate is a non-nullable decimal, while the discount and due terms are free
        /// strings with no format enforced here.
        /// </summary>
        [Column("dscrte")]
        public decimal DiscountRate { get; set; }

        [Column("dscdte")]
        public string DiscountTerms { get; set; }

        [Column("duedte")]
        public string DueTerms { get; set; }
       
        /// <summary>
        /// AccountRef is a long?, while PurchaseOrderLineItem.LedgerAccount is double?. A long
        /// converts to double implicitly, but going back the other way needs a cast.
        /// </summary>
        [Column("lgrdft")]
        public Int64? AccountRef { get; set; }
       
        /// <summary>
        /// CostCodeRef has the same decimal? type as PurchaseOrderLineItem.CostCode, so it can be
        /// assigned there directly. SubcontractLineItem.CostCode is int?, so assigning there needs
        /// an explicit cast.
        /// </summary>
        [Column("cdedft")]
        public decimal? CostCodeRef { get; set; }

        [Column("typdft")]
        public int? CostTypeRef { get; set; }

        /// <summary>
        /// These status and type settings are ints, while the matching flags on PurchaseOrder and
        /// Subcontract are shorts, so copying them across needs an explicit narrowing cast.
        /// </summary>
        [Column("stsdft")]
        public int InvoiceStatus { get; set; }

        [Column("wrndft")]
        public int PurchaseOrderWarningStatus { get; set; }

        [Column("begbal")]
        public decimal IRS1099Balance { get; set; }

        [Column("vndtyp")]
        public int? VendorTypeRef { get; set; }

        [Column("prt199")]
        public int IRS1099Type { get; set; }

        [Column("minsts")]
        public int MinorityStatus { get; set; }

        [Column("taxdst")]
        public int? SalesTaxDistrictRef { get; set; }

        [Column("intrnl")]
        public int InternalVendor { get; set; }

        [Column("cmprte")]
        public decimal CompensationRate { get; set; }
       
        [Column("utxrte")]
        public decimal UseTaxRate { get; set; }

        [Column("hotlst")]
        public int DefaultToHotList { get; set; }

        [Column("ordtyp")]
        public int? PurchaseOrderTypeRef { get; set; }

        [Column("orddsc")]
        public string PurchaseOrderDescription { get; set; }

        [Column("contyp")]
        public int? SubcontractTypeRef { get; set; }

        [Column("condsc")]
        public string SubcontractDescription { get; set; }

        [Column("ntetxt")]
        public string Memo { get; set; }

        [Column("imgfle")]
        public string ImageFile { get; set; }

        [Column("dupchk")]
        public int AllowDuplicateInvoiceNumbers { get; set; }

        [Column("rfptyp")]
        public int? RFPTypeRef { get; set; }

        [Column("rfpdsc")]
        public string RFPDescription { get; set; }

        [Column("sepchk")]
        public int PrintSeparateChecks { get; set; }

        [Column("contct")]
        public string Contact { get; set; }

        /// <summary>
        /// The over-PO warning type and tolerance type are ints. The tolerance amount, tolerance
        /// and not-to-exceed values below are decimals that read 0 when not assigned.
        /// </summary>
        [Column("pomesg")]
        public int OverPOMessageWarningType { get; set; }

        [Column("toltyp")]
        public int OverPOMessageToleranceType { get; set; }

        [Column("tolamt")]
        public decimal OverPOMessageToleranceAmount { get; set; }

        [Column("tolprc")]
        public decimal OverPOMessageTolerance { get; set; }

        [Column("tolexc")]
        public decimal OverPOAmountNotToExceed { get; set; }

        /// <summary>
        /// ACH and EFT each have their own int enable setting plus separate routing, account and
        /// e-mail fields, so one vendor can hold two independent sets of bank details.
        /// </summary>
        [Column("dirdep")]
        public int EnableACHpayment { get; set; }

        [Column("prente")]
        public int ACHAccountStatus { get; set; }

        [Column("acttyp")]
        public int AccountType { get; set; }

        [Column("rtnmbr")]
        public string RoutingNum { get; set; }

        [Column("bnkact")]
        public string BankAccountNumber { get; set; }

        [Column("acheml")]
        public string ACHEmailReceiptTo { get; set; }

        [Column("eftpay")]
        public int EnableEFTpayment { get; set; }

        [Column("eftiid")]
        public string InstitutionIDNum { get; set; }

        [Column("eftrtn")]
        public string EFTRoutingNum { get; set; }

        /// <summary>
        /// BankAccountNum maps a different column from BankAccountNumber, which sits with the ACH
        /// fields. The two properties are distinct and are not kept in step.
        /// </summary>
        [Column("eftact")]
        public string BankAccountNum { get; set; }

        [Column("eftcde")]
        public string TransactionType { get; set; }

        [Column("efteml")]
        public string EFTEmailReceiptTo { get; set; }

        /// <summary>
        /// TaxCodeOverride is nullable and separate from SalesTaxDistrictRef, so a vendor can carry
        /// a district without an override, which then reads null.
        /// </summary>
        [Column("taxcde")]
        public int? TaxCodeOverride { get; set; }
    }
}
