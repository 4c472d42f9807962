/*
 * Shares its first names with LineType, but the value 6 is SMWorkOrder here and PO there, so
 * convert between the two enums by name, not by int value.
 */
namespace Velrilin.Attachments.Vista.ap.v2
{
    using Velrilin.Attachments.Vista.FormToolingV2;

    public enum POLineType
    {
        Undefined,
        Job,
        Inventory,
        Expense,
        Equipment,
        EMWorkOrder,
        SMWorkOrder,
        SL
    }
}
