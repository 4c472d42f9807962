/*
 * Declares an empty purchase order model with no members.
 */
namespace PriviNia.Partners.Viewpoint.Models
{
    public class PurchaseOrder
    {
    }
}
