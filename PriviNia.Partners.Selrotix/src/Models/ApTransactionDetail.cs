/*
 * Holds one row of the bAPTD table: month, transaction, line and sequence numbers, pay type,
 * amounts and discounts, status, payment dates, cash management references and tax amounts.
 * GetSqlQuery returns the text that reads these rows. Its column aliases equal the property names,
 * so a name-based mapper such as Dapper fills each property. APCo and KeyID are aliased to Company
 * and KeyId, which this class does not declare, so they must be members of
 * ViewpointBaseWithCompany or its bases.
 */
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    public class ApTransactionDetail : ViewpointBaseWithCompany
    {
        public System.DateTime Mth { get; set; }
        public int APTrans { get; set; }
        public int APLine { get; set; }
        public int APSeq { get; set; }
        public int PayType { get; set; }
        public decimal Amount { get; set; }
        public decimal DiscOffer { get; set; }
        public decimal DiscTaken { get; set; }
        public System.DateTime DueDate { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// These Nullable types let database NULLs arrive as null. Mth, Amount, DueDate and Status
        /// above are value types and cannot hold null.
        /// </summary>
        public Nullable<System.DateTime> PaidMth { get; set; }
        public Nullable<System.DateTime> PaidDate { get; set; }
        public Nullable<int> CMCo { get; set; }
        public Nullable<int> CMAcct { get; set; }
        public string PayMethod { get; set; }
        public string CMRef { get; set; }
        public Nullable<int> CMRefSeq { get; set; }
        public Nullable<int> EFTSeq { get; set; }
        public Nullable<int> VendorGroup { get; set; }
        public Nullable<int> Supplier { get; set; }
        public Nullable<int> PayCategory { get; set; }
        public Nullable<decimal> GSTtaxAmt { get; set; }
        public Nullable<decimal> TotTaxAmount { get; set; }
        public Nullable<decimal> OldGSTtaxAmt { get; set; }
        public string ExpenseGST { get; set; }
        /// <summary>
        /// MaxLength(1) limits AuditYN to one character for validation.
        /// </summary>
        [MaxLength(1)]
        public string AuditYN { get; set; }
        public Nullable<decimal> PSTtaxAmt { get; set; }
        public Nullable<decimal> OldPSTtaxAmt { get; set; }

        public static string GetSqlQuery()
        {
            // Every matching row is read. @Companies is a list that Dapper expands into the IN
            // clause. With Dapper an empty list matches no rows.
            return @"SELECT [APCo] [Company]
                                     ,[Mth] [Mth]
                                     ,[APTrans] [APTrans]
                                     ,[APLine] [APLine]
                                     ,[APSeq] [APSeq]
                                     ,[PayType] [PayType]
                                     ,[Amount] [Amount]
                                     ,[DiscOffer] [DiscOffer]
                                     ,[DiscTaken] [DiscTaken]
                                     ,[DueDate] [DueDate]
                                     ,[Status] [Status]
                                     ,[PaidMth] [PaidMth]
                                     ,[PaidDate] [PaidDate]
                                     ,[CMCo] [CMCo]
                                     ,[CMAcct] [CMAcct]
                                     ,[PayMethod] [PayMethod]
                                     ,[CMRef] [CMRef]
                                     ,[CMRefSeq] [CMRefSeq]
                                     ,[EFTSeq] [EFTSeq]
                                     ,[VendorGroup] [VendorGroup]
                                     ,[Supplier] [Supplier]
                                     ,[PayCategory] [PayCategory]
                                     ,[KeyID] [KeyId]
                                     ,[GSTtaxAmt] [GSTtaxAmt]
                                     ,[TotTaxAmount] [TotTaxAmount]
                                     ,[OldGSTtaxAmt] [OldGSTtaxAmt]
                                     ,[ExpenseGST] [ExpenseGST]
                                     ,[AuditYN] [AuditYN]
                                     ,[PSTtaxAmt] [PSTtaxAmt]
                                     ,[OldPSTtaxAmt] [OldPSTtaxAmt]
                    FROM [bAPTD] WHERE [APCo] IN @Companies";
        }
    }
}
