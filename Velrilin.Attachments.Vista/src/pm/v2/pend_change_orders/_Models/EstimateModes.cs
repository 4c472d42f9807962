/*
 * Estimate modes; unknown comes first, so it is value 0 and the default of an unset field.
 */
namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models
{
    public enum EstimateModes
    {
        unknown,
        existingInterfacedSLItem,
        existingNonInterfacedSLItem,
        createNewNonInterfacedSLItem,
        createNewNonInterfacedSLItemWithNextSLItemNumber
    }
}
