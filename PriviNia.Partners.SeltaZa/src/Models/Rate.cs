/*
 * Four single-letter rate members, numbered 0 to 3 in declared order.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public enum Rate
    {
        H,
        D,
        W,
        M
    }
}
