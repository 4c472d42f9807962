/*
 * Four job states, Pending through HardClosed, numbered 0 to 3.
 */
namespace PriviNia.Partners.Selrotix.Models
{
    public enum ViewpointJobStatus
    {
        Pending,
        Active,
        SoftClosed,
        HardClosed
    }
}
