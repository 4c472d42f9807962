/*
 * Holds one row of the bAPTH table with transaction-level fields: vendor, invoice identity and
 * dates, totals, hold and pay controls, prepaid details, 1099 fields, a payee override address,
 * batch and in-use markers, tax form amounts, and attachment and key references. GetSqlQuery reads
 * these rows for a set of companies, in month and transaction order. Its aliases rename mixed-case
 * column names such as APTrans, CMCo and PrePaidYN to the property spellings ApTrans, CmCo and
 * PrePaidYn, so a name-based mapper fills every property. Company and KeyId are aliased as well
 * but are not declared here, so they come from the base class.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Partners.Selrotix.Models
{
    public class ApTransactionHeader : ViewpointBaseWithCompany
    {
        public DateTime Mth { get; set; }
        /// <summary>
        /// ApTrans is paired with Mth. The query sorts by Mth first, so ApTrans only orders rows
        /// within the same month.
        /// </summary>
        public int ApTrans { get; set; }
        public int VendorGroup { get; set; }
        public int Vendor { get; set; }
        /// <summary>
        /// The MaxLength values set validation limits for the strings. For example, InvId accepts
        /// at most 10 characters and ApRef at most 15.
        /// </summary>
        [MaxLength(10)]
        public string InvId { get; set; }
        [MaxLength(15)]
        public string ApRef { get; set; }
        [MaxLength(30)]
        public string Description { get; set; }
        public DateTime InvDate { get; set; }
        public DateTime? DiscDate { get; set; }
        public DateTime DueDate { get; set; }
        public decimal InvTotal { get; set; }
        [MaxLength(10)]
        public string HoldCode { get; set; }
        [MaxLength(10)]
        public string PayControl { get; set; }
        [MaxLength(1)]
        public string PayMethod { get; set; }
        /// <summary>
        /// CmCo is read into a non-nullable int, while CmAcct is int? and can receive a database
        /// NULL.
        /// </summary>
        public int CmCo { get; set; }
        public int? CmAcct { get; set; }
        public string PrePaidYn { get; set; }
        public DateTime? PrePaidMth { get; set; }
        public DateTime? PrePaidDate { get; set; }
        [MaxLength(10)]
        public string PrePaidChk { get; set; }
        public int PrePaidSeq { get; set; }
        [MaxLength(1)]
        public string PrePaidProcYn { get; set; }
        [MaxLength(1)]
        public string V1099Yn { get; set; }
        [MaxLength(10)]
        public string V1099Type { get; set; }
        public int? V1099Box { get; set; }
        [MaxLength(1)]
        public string PayOverrideYn { get; set; }
        /// <summary>
        /// The payee override address fields have separate limits: PayName and PayAddress 60,
        /// PayCity 30, PayState 4, PayZip 12, and PayCountry below 2.
        /// </summary>
        [MaxLength(60)]
        public string PayName { get; set; }
        [MaxLength(60)]
        public string PayAddress { get; set; }
        [MaxLength(30)]
        public string PayCity { get; set; }
        [MaxLength(4)]
        public string PayState { get; set; }
        [MaxLength(12)]
        public string PayZip { get; set; }
        [MaxLength(1)]
        public string OpenYn { get; set; }
        public DateTime? InUseMth { get; set; }
        public int? InUseBatchId { get; set; }
        public int BatchId { get; set; }
        [MaxLength(1)]
        public string Purge { get; set; }
        [MaxLength(1)]
        public string InPayControl { get; set; }
        [MaxLength(60)]
        public string PayAddInfo { get; set; }
        [MaxLength(128)]
        public string DocName { get; set; }
        public int? AddendaTypeId { get; set; }
        public int? PrCo { get; set; }
        public int? Employee { get; set; }
        public int? DLcode { get; set; }
        [MaxLength(10)]
        public string TaxFormCode { get; set; }
        public DateTime? TaxPeriodEndDate { get; set; }
        [MaxLength(10)]
        public string AmountType { get; set; }
        public decimal? Amount { get; set; }
        [MaxLength(10)]
        public string AmtType2 { get; set; }
        public decimal? Amount2 { get; set; }
        [MaxLength(10)]
        public string AmtType3 { get; set; }
        public decimal? Amount3 { get; set; }
        [MaxLength(1)]
        public string SeparatePayYn { get; set; }
        [MaxLength(1)]
        public string ChkRev { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Typed as Guid? here. ComplianceGroup instead casts its UniqueAttchID column to nvarchar
        /// and holds it as a string.
        /// </summary>
        public Guid? UniqueAttchId { get; set; }
        public int? AddressSeq { get; set; }
        /// <summary>
        /// SlKeyId is selected last in the query while PayCountry is declared last. Column order
        /// does not matter because mapping goes by alias name.
        /// </summary>
        public long? SlKeyId { get; set; }
        [MaxLength(2)]
        public string PayCountry { get; set; }

        public static string GetSqlQuery()
        {
            // Each column is aliased explicitly, so a database column whose spelling differs from
            // its property, such as DLcode or SLKeyID, still lands in the right member.
            return @"SELECT [APCo] [Company],
                          [Mth] [Mth],
                          [APTrans] [ApTrans],
                          [VendorGroup] [VendorGroup],
                          [Vendor] [Vendor],
                          [InvId] [InvId],
                          [APRef] [ApRef],
                          [Description] [Description],
                          [InvDate] [InvDate],
                          [DiscDate] [DiscDate],
                          [DueDate] [DueDate],
                          [InvTotal] [InvTotal],
                          [HoldCode] [HoldCode],
                          [PayControl] [PayControl],
                          [PayMethod] [PayMethod],
                          [CMCo] [CmCo],
                          [CMAcct] [CmAcct],
                          [PrePaidYN] [PrePaidYn],
                          [PrePaidMth] [PrePaidMth],
                          [PrePaidDate] [PrePaidDate],
                          [PrePaidChk] [PrePaidChk],
                          [PrePaidSeq] [PrePaidSeq],
                          [PrePaidProcYN] [PrePaidProcYn],
                          [V1099YN] [V1099Yn],
                          [V1099Type] [V1099Type],
                          [V1099Box] [V1099Box],
                          [PayOverrideYN] [PayOverrideYn],
                          [PayName] [PayName],
                          [PayAddress] [PayAddress],
                          [PayCity] [PayCity],
                          [PayState] [PayState],
                          [PayZip] [PayZip],
                          [OpenYN] [OpenYn],
                          [InUseMth] [InUseMth],
                          [InUseBatchId] [InUseBatchId],
                          [BatchId] [BatchId],
                          [Purge] [Purge],
                          [InPayControl] [InPayControl],
                          [PayAddInfo] [PayAddInfo],
                          [DocName] [DocName],
                          [AddendaTypeId] [AddendaTypeId],
                          [PRCo] [PrCo],
                          [Employee] [Employee],
                          [DLcode] [DLcode],
                          [TaxFormCode] [TaxFormCode],
                          [TaxPeriodEndDate] [TaxPeriodEndDate],
                          [AmountType] [AmountType],
                          [Amount] [Amount],
                          [AmtType2] [AmtType2],
                          [Amount2] [Amount2],
                          [AmtType3] [AmtType3],
                          [Amount3] [Amount3],
                          [SeparatePayYN] [SeparatePayYn],
                          [ChkRev] [ChkRev],
                          [Notes] [Notes],
                          [UniqueAttchID] [UniqueAttchId],
                          [AddressSeq] [AddressSeq],
                          [KeyID] [KeyId],
                          [PayCountry] [PayCountry],
                          [SLKeyID] [SlKeyId]
                  FROM [bAPTH] WHERE [APCo] IN @Companies
                  ORDER BY [Mth], [APTrans];";
        }
    }
}
