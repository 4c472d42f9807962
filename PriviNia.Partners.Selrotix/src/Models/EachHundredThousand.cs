/*
 * Three quantity scales, plus an explicit Null member meaning no value.
 */
namespace PriviNia.Partners.Selrotix.Models
{
    public enum EachHundredThousand
    {
        Each,
        Hundred,
        Thousand,
        Null
    }
}
