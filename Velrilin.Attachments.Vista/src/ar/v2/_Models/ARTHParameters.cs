/*
 * Holds one ARTH record as a flat set of auto-properties with no validation or behaviour, so any
 * rule about the values lies with the code that fills or reads it.
 */
namespace Velrilin.Attachments.Vista.ar.v2._Models
{
    public class ARTHParameters
    {
        public int ARCo { get; set; }
        public string Mth { get; set; }
        public int ARTrans { get; set; }
        public string ARTransType { get; set; }
        public int CustGroup { get; set; }
        /// <summary>
        /// Nullable ints such as Customer, RecType, JCCo, MSCo, CMCo, CMAcct, AppliedTrans, BatchId
        /// and InUseBatchId can stay null, while ARCo, ARTrans and CustGroup read 0 when never
        /// assigned.
        /// </summary>
        public int? Customer { get; set; }
        public string CustRef { get; set; }
        public string CustomerPO { get; set; }
        public int? RecType { get; set; }
        public int? JCCo { get; set; }
        public string Contract { get; set; }
        public string Invoice { get; set; }
        public string CheckNo { get; set; }
        public string Source { get; set; }
        public int? MSCo { get; set; }
        /// <summary>
        /// Dates and the month fields Mth and AppliedMth are kept as strings, so no parsing or
        /// format check happens here.
        /// </summary>
        public string TransDate { get; set; }
        public string DueDate { get; set; }
        public string DiscDate { get; set; }
        public string CheckDate { get; set; }
        public string Description { get; set; }
        public int? CMCo { get; set; }
        public int? CMAcct { get; set; }
        public string CMDeposit { get; set; }
        /// <summary>
        /// Amounts such as CreditAmt, Invoiced, Paid, Retainage, DiscTaken, AmountDue and
        /// FinanceChg are non-nullable doubles and read 0 when unset.
        /// </summary>
        public double CreditAmt { get; set; }
        public string PayTerms { get; set; }
        public string AppliedMth { get; set; }
        public int? AppliedTrans { get; set; }
        public double Invoiced { get; set; }
        public double Paid { get; set; }
        public double Retainage { get; set; }
        public double DiscTaken { get; set; }
        public double AmountDue { get; set; }
        public string PayFullDate { get; set; }
        public string PurgeFlag { get; set; }
        public string EditTrans { get; set; }
        public int? BatchId { get; set; }
        public int? InUseBatchId { get; set; }
        public string Notes { get; set; }
        public string ReasonCode { get; set; }
        public string ExcludeFC { get; set; }
        public double FinanceChg { get; set; }
        /// <summary>
        /// KeyID is a long, unlike the int-typed fields above.
        /// </summary>
        public long KeyID { get; set; }
    }
}
