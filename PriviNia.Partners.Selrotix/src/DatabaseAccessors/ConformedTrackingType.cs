/*
 * Kinds of conformed records that are tracked, numbered 0 to 4 from ApInvoice.
 */
namespace PriviNia.Partners.Selrotix.DatabaseAccessors
{
    public enum ConformedTrackingType
    {
        ApInvoice = 0,
        ArInvoice,
        EquipmentUsage,
        MaterialUsage,
        TimeEntry
    }
}
