/*
 * Purchase order states: OPEN takes 0 implicitly, so values run 0 to 2 without gaps.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public enum PurchaseOrderStatus
    {
        OPEN,
        PROPOS = 1,
        CLOSED = 2
    }
}
