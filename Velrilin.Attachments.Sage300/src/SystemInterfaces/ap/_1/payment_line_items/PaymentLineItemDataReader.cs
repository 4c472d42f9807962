/*
 * Reads payment distribution rows from APM_MASTER__DIST_PAYMENT over ODBC with Dapper and yields
 * each one as a JToken. Dapper fills a PaymentLineItem from the SQL aliases, then the object is
 * serialized through its JsonProperty names and reparsed, so every token carries the source column
 * names that UniqueProperties lists. A PaymentLineItem given to the constructor acts as a filter:
 * a non-blank Vendor narrows the query to one four-field key, otherwise the whole table is read.
 */
using System.Collections.Generic;
using System.Data.Odbc;
using Velrilin.Attachments.Sage300.ConfigModels;
using Dapper;
using Velrilin.Attachments.Sage300.CacheWriters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.payment_line_items
{
    public class PaymentLineItemDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// Null when the single-argument constructor is used, which makes GetSqlString leave out
        /// the WHERE clause.
        /// </summary>
        readonly PaymentLineItem _paymentLineItem;

        public PaymentLineItemDataReader(Sage300SystemConfig systemConfig) : base(systemConfig)
        {
        }
        
        public PaymentLineItemDataReader(Sage300SystemConfig systemConfig, PaymentLineItem paymentLineItem) : base(systemConfig)
        {
            _paymentLineItem = paymentLineItem;
        }

        /// <summary>
        /// These match the JSON keys of the yielded tokens, not the C# property names.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "Vendor", "Invoice", "Payment_ID", "Dist_Seq" };

        /// <summary>
        /// As an iterator this runs only once enumeration starts; the connection is disposed when
        /// enumeration finishes or the enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JToken> GetSage300Objects()
        {
            using(var conn = GetOpenConnection())
            {
                    // ODBC placeholders are positional '?' marks, not named ones; with a null
                    // filter every value here is null, but the query then has no placeholders to
                    // bind.
                    var results = conn.Query<PaymentLineItem>
                    (
                        sql: GetSqlString(_paymentLineItem),
                        param: new { _paymentLineItem?.Vendor, _paymentLineItem?.Invoice, _paymentLineItem?.PaymentID, _paymentLineItem?.DistSeq}
                    );
                    foreach (var r in results)
                    {
                        // The round trip renames keys to the JsonProperty names and writes null
                        // fields as explicit nulls.
                        var o = JToken.Parse(JsonConvert.SerializeObject(r));
                        yield return o;
                    }
            }
        }

        /// <summary>
        /// Example: Vendor "V1" appends the four-field WHERE clause; a null item or a blank Vendor
        /// gives the bare SELECT even when Invoice or Payment_ID are set.
        /// </summary>
        private static string GetSqlString(PaymentLineItem paymentLineItem)
        {
            return
                    $@"{SqlString} 
                {(string.IsNullOrWhiteSpace(paymentLineItem?.Vendor) ? string.Empty : "WHERE Vendor=? AND Invoice=? AND Payment_ID=? AND Dist_Seq=?")}";
        }

        /// <summary>
        /// Each column is aliased to the PaymentLineItem property name so Dapper can map it; a
        /// column without a matching property is not mapped.
        /// </summary>
        static string SqlString => 
                                       
                                       @"SELECT [Vendor] [Vendor],
	                                        [Invoice] [Invoice],
	                                        [Payment_ID] [PaymentID],
	                                        [Dist_Seq] [DistSeq],
	                                        [Description] [Description],
	                                        [Payment_Type] [PaymentType],
	                                        [Bank_Account] [BankAccount],
	                                        [Check] [Check],
	                                        [Amount_Paid] [AmountPaid],
	                                        [Tax_Paid] [TaxPaid],
	                                        [Tax_Liability_Accounted] [TaxLiabilityAccounted],
	                                        [Discount_Taken] [DiscountTaken],
	                                        [Discount_Lost] [DiscountLost],
	                                        [Retainage_Held] [RetainageHeld],
	                                        [Retainage_Paid] [RetainagePaid],
	                                        [Misc_Deduction_Applied] [MiscDeductionApplied],
	                                        [Misc_Deduction2_Deducted] [MiscDeduction2Deducted],
	                                        [Cash_Account] [CashAccount],
	                                        [Discount_Account] [DiscountAccount],
	                                        [Misc_Deduction2_Account] [MiscDeduction2Account],
	                                        [Intercompany_Receivable] [IntercompanyReceivable],
	                                        [Intercompany_Payable] [IntercompanyPayable],
	                                        [Credit_Card_Payable] [CreditCardPayable],
	                                        [Upgrade_Flags] [UpgradeFlags],
	                                        [Cond_Lien_Waiver_Id] [CondLienWaiverId],
	                                        [Uncond_Lien_Waiver_Id] [UncondLienWaiverId],
	                                        [Paid_Secondary_Vendor_Id] [PaidSecondaryVendorId],
	                                        [Operator_Stamp] [OperatorStamp],
	                                        [Date_Stamp] [DateStamp],
	                                        [Time_Stamp] [TimeStamp]
	                                        FROM [APM_MASTER__DIST_PAYMENT]";

    }
}
