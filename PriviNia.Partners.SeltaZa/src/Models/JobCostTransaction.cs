/*
 * Records one job cost posting against job and phase codes, with its GL debit and credit accounts.
 */
using System;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class JobCostTransaction : SeltaZaBase
    {
        /// <summary>
        /// TransactionDate and Amount are non-nullable, so an unset row reads as DateTime.MinValue
        /// and 0.
        /// </summary>
        public DateTime TransactionDate { get; set; }

        public string BatchCode { get; set; }
        public string Description { get; set; }
        public string ReferenceNumber { get; set; }
        public string JobCode { get; set; }
        public string JobPhaseCode { get; set; }
        public decimal Amount { get; set; }
        public string GlDebitAccount { get; set; }
        public string GlCreditAccount { get; set; }
    }
}
