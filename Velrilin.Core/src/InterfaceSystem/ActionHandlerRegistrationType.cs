/*
 * Lists the ways an action handler can be registered.
 */
namespace Velrilin.Core.InterfaceSystem
{
    public enum ActionHandlerRegistrationType
    {
        ServiceRunner = 1
    }
}
