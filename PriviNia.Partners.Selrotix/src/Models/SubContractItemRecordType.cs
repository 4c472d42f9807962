/*
 * Marks a subcontract item record as original or change, valued 0 and 1.
 */
namespace PriviNia.Partners.Selrotix.Models
{
    public enum SubContractItemRecordType
    {
        Original,
        Change
    }
}
