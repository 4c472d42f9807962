/*
 * Line kinds with implicit values from Undefined = 0 through SM = 8, so default(LineType) is
 * Undefined.
 */
namespace Velrilin.Attachments.Vista.ap.v2
{
    using Velrilin.Attachments.Vista.FormToolingV2;

    public enum LineType
    {
        Undefined,
        Job,
        Inventory,
        Expense,
        Equipment,
        WorkOrder,
        PO,
        SL,
        SM
    }
}
