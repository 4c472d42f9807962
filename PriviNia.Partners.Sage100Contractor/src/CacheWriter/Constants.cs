/*
 * Holds invoice status codes 1 to 5, whose names the AP and AR invoice readers write out.
 */
namespace PriviNia.Partners.Sage100Contractor.CacheWriter
{
    public static class Constants
    {
        public enum InvoiceStatus
        {
            Open = 1,
            Review = 2,
            Dispute = 3,
            Paid = 4,
            Void = 5
        }
    }
}
