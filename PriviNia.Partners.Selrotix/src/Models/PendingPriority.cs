/*
 * Four priority levels, Low to Critical, numbered 1 to 4.
 */
namespace PriviNia.Partners.Selrotix.Models
{
    public enum PendingPriority
    {
        Low = 1,
        Medium,
        High,
        Critical
    }
}
