/*
 * Health check contract: Run gets a database connection and can reassign the caller's output
 * through ref.
 */
using System.Data;

namespace Velrilin.Attachments.Vista.internal_api.v2.health_monitor.run
{
    public interface IHealthMonitor
    {
        void Run(IDbConnection connection, ref Models.Output output);
    }
}
