/*
 * Two pricing methods, unit price or lump sum, valued 0 and 1.
 */
namespace PriviNia.Partners.Selrotix.Models
{
    public enum PricingMethod
    {
        UnitPrice,
        LumpSum
    }
}
