using PriviNia.Core.Plugins;
using System;
using System.Threading.Tasks;

namespace PriviNia.Core.Plugins.ServiceRunner
{
    /// <summary>
    /// Runs a connection test using the given connection test handler.
    /// </summary>
    public interface IConnectionTestRunner
    {
        /// <summary>
        /// Takes separate ids for the connection and the test, as ConnectionTestResult keeps both.
        /// </summary>
        Task TestAsync(
            IConnectionTestHandler connectionTestHandler,
            Guid connectionId,
            Guid testId,
            AccountDbContext context);
    }
}
