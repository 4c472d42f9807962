using System;

namespace PriviNia.Partners.SeltaZa.Models
{
    /// <summary>
    /// An equipment revenue transaction sent to the AddEquip_Revenue web service; Rate goes in the hours position of that call.
    /// </summary>
    public class EquipmentRevenueTransaction : SeltaZaBase
    {
        public DateTime TransactionDate { get; set; }

        public string BatchCode { get; set; }

        public string Description { get; set; }

        public string EquipmentCode { get; set; }

        public string JobCode { get; set; }

        public string JobPhaseCode { get; set; }

        public Rate Rate { get; set; }

        public decimal Amount { get; set; }

        public string GlDebitAccount { get; set; }

        public string GlCreditAccount { get; set; }
    }
}
