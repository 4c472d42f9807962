/*
 * Says whether a data object key is read from output or input JSON.
 */
namespace Velrilin.Core.InterfaceSystem
{
    public enum DataObjectKeyLocationType
    {
        OutputJson = 1,
        InputJson = 2,
    }
}
