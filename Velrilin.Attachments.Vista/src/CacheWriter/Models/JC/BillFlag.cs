/*
 * Three billing choices with implicit values 0, 1 and 2, so OnlyDollars is the default.
 */
namespace Velrilin.Attachments.Vista.CacheWriter.Models.JC
{
    public enum BillFlag
    {
        OnlyDollars,
        UnitsAndDollars,
        Neither,
    }
}
