/*
 * Three maximum retainage options, with the explicit values 101, 202 and 303.
 */
namespace PriviNia.Partners.Selrotix.Models
{
    public enum SubcontractMaxRetainageOption
    {
        None = 101,
        MaximumAmount = 202,
        PercentOfSubcontract = 303
    }
}
