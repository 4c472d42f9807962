/*
 * Two-member enumeration; by default numbering _data is 0 and _return is 1.
 */
namespace Velrilin.Attachments.Vista.internal_api.v2.health_monitor.run
{
    public enum SecurityType
    {
        _data,
        _return
    }
}
