/*
 * Describes a running job: its id, configuration, organization, and the Autofac scope it inherits
 * from IContainerResolver. System configuration is loaded asynchronously by system name, typed
 * either by a runtime Type or by a generic class.
 */
using PriviNia.Core.Commands;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace PriviNia.Core.Plugins
{
    public interface IJobContext : IContainerResolver
    {
        Guid JobId { get; }
        IConfigurable ConfigurationProvider { get; }
        IOrganizationContext OrganizationContext { get; }

        Task<object> GetSystemConfigurationAsync(string systemName, System.Type systemConfigType);
        Task<T> GetSystemConfigurationAsync<T>(string systemName) where T : class;
    }
}
