/*
 * Names three modes; zero, VelrilinAgent, is the default enum value.
 */
namespace PriviNia.Core.ConnectorService.Common {
    public enum ExecutionMode
    {
        VelrilinAgent = 0,
        RunService = 1,
        ExecuteQuery = 2
    }
}
