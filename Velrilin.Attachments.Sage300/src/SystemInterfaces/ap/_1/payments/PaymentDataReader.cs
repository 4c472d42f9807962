/*
 * Reads AP invoice payments directly from the APM_MASTER__INVOICE_PAYMENT table over a connection
 * from Sage300DataReaderBase, using Dapper to map rows onto Payment. When the reader is built with
 * a Payment that has a Vendor, the query gets a WHERE clause on vendor, invoice and payment ID;
 * otherwise it runs with no WHERE clause. Each row is re-serialized so its keys are Payment's
 * JsonProperty names, which are the names UniqueProperties lists.
 */
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.payments
{
    public class PaymentDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// This is null when the single-argument constructor is used. Only its Vendor, Invoice and
        /// PaymentID are read, and only as query parameters.
        /// </summary>
        private readonly Payment _payment;

        public PaymentDataReader(Sage300SystemConfig systemConfig) : base(systemConfig)
        {
        }

        public PaymentDataReader(Sage300SystemConfig systemConfig, Payment payment) : base(systemConfig)
        {
            _payment = payment;
        }

        protected override IEnumerable<string> UniqueProperties => new[]
            {"Vendor", "Invoice", "Payment_ID"};

        /// <summary>
        /// This is an iterator, so nothing runs until enumeration starts. The using block disposes
        /// the connection when enumeration ends or when the enumerator is disposed early. Dapper's
        /// Query buffers all rows by default before the loop starts.
        /// </summary>
        protected override IEnumerable<JToken> GetSage300Objects()
        {
            using (var conn = GetOpenConnection())
            {
                // A null _payment gives null for all three parameter values, and GetSqlString then
                // adds no placeholders.
                var vendors = conn.Query<Payment>(GetSqlString(_payment),
                    new {_payment?.Vendor, _payment?.Invoice, _payment?.PaymentID});
                foreach (var vendor in vendors)
                {
                    // Serializing and parsing back turns the Payment into JSON keyed by its
                    // JsonProperty names, so PaymentID becomes "Payment_ID". Null fields marked
                    // Ignore are dropped along the way.
                    var documentJo = JToken.Parse(JsonConvert.SerializeObject(vendor));

                    yield return documentJo;
                }
            }
        }


        /// <summary>
        /// Only Vendor decides the filter. For example, Vendor "V100" appends "WHERE Vendor=? AND
        /// Invoice=? AND Payment_ID=?" after a line break. A Vendor of null, "" or "  " appends
        /// only the line break and spaces, so the query has no WHERE clause.
        /// </summary>
        private static string GetSqlString(Payment payment)
        {
            return $"{SqlString} \r\n                " + (string.IsNullOrWhiteSpace(payment?.Vendor)
                ? string.Empty
                : "WHERE Vendor=? AND Invoice=? AND Payment_ID=?");
        }

        /// <summary>
        /// Each column is aliased to a Payment C# property name, for example [Payment_ID]
        /// [PaymentID], because Dapper maps columns by property name, not by JsonProperty name.
        /// </summary>
        private static string SqlString => @"SELECT [Vendor] [Vendor],
	                                        [Invoice] [Invoice],
	                                        [Payment_ID] [PaymentID],
	                                        [Description] [Description],
	                                        [Payment_Type] [PaymentType],
	                                        [Bank_Account] [BankAccount],
	                                        [Check] [Check],
	                                        [Amount_Paid] [AmountPaid],
	                                        [Tax_Paid] [TaxPaid],
	                                        [Discount_Taken] [DiscountTaken],
	                                        [Discount_Lost] [DiscountLost],
	                                        [Retainage_Held] [RetainageHeld],
	                                        [Retainage_Paid] [RetainagePaid],
	                                        [Misc_Deduction_Applied] [MiscDeductionApplied],
	                                        [Misc_Deduction2_Deducted] [MiscDeduction2Deducted],
	                                        [Paid_From_Open_Inv] [PaidFromOpenInv],
	                                        [Journal] [Journal],
	                                        [Payment_Memo] [PaymentMemo],
	                                        [Operator_Stamp] [OperatorStamp],
	                                        [Date_Stamp] [DateStamp],
	                                        [Time_Stamp] [TimeStamp]
	                                        FROM [APM_MASTER__INVOICE_PAYMENT]";
    }
}
