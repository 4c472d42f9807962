namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a CustomerPayment in your source ERP.
    /// </summary>
    public class CustomerPayment : ConformedBase
    {
        /// <summary>
        /// Kind of payment; the first three share the numbers of CustomerPaymentType.
        /// </summary>
        public enum ConformedPaymentType
        {
            Check = 1,
            CreditCard = 2,
            Electronic = 3,
            Wire = 5
        }

        public ConformedPaymentType? PaymentType { get; set; }
        public string Number { get; set; }
        public string Description { get; set; }
        public string Note { get; set; }
        public System.DateTime? PaymentDate { get; set; }
        public decimal? Amount { get; set; }
        public int? Customer_Id { get; set; }
        public int? ChartOfAccount_Id { get; set; }
    }
}
