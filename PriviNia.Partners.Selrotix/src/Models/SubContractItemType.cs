/*
 * Four subcontract item types numbered 1 to 4, starting at Regular.
 */
namespace PriviNia.Partners.Selrotix.Models
{
    public enum SubContractItemType
    {
        Regular = 1,
        ChangeOrder,
        Backcharge,
        AddOn
    }
}
