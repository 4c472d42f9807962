/*
 * Numeric codes for invoice types and job statuses, nested in an internal class so only this
 * assembly can use them.
 */
namespace PriviNia.Partners.Sage100Contractor
{
    internal class Enums
    {
        public enum InvoiceType
        {
            Contract = 1,
            Memo = 2
        }

        public enum JobStatus
        {
            Bid = 1,
            Refused = 2,
            Contract = 3,
            Current = 4,
            Complete = 5,
            Closed = 6
        }
    }
}
