/*
 * Provides the shared plumbing for Sage 100 data readers. Subclasses supply the raw objects, the
 * endpoint naming their data object and the properties that identify a record, and the base turns
 * these into a filtered sequence for the cache writer. GetData builds a data object pointer from
 * the endpoint, fetches the subclass's objects, runs them through a CacheFilter stored under a
 * per-organization path and yields whatever the filter returns. The pointer-provider members
 * expose the same endpoint and unique properties to other callers.
 */
using ChangeAndDeletionTooling;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Partners;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Velrilin.Attachments.Sage100.ConfigModels;

namespace Velrilin.Attachments.Sage100.CacheWriters
{
    public abstract class Sage100DataReaderBase : IDataReader, ISystemInterfaceDataObjectPointerProvider
    {
        public Sage100CacheWriterConfig CacheConfig { get; }
        public Sage100SystemConfig SystemConfig { get; }
        public IOrganizationContext OrganizationContext { get; }
        public ILogger Logger { get; }

        public abstract string DataObjectCacheEndpoint { get; }

        protected string Idnum;
        /// <summary>
        /// Objects read from Sage 100; called once each time the GetData sequence is enumerated.
        /// </summary>
        protected abstract IEnumerable<JToken> GetSage100Objects();
        protected abstract IEnumerable<string> UniqueProperties { get; }
        protected Sage100DataReaderBase(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger)
        {
            SystemConfig = systemConfig ?? throw new ArgumentNullException(nameof(systemConfig));
            CacheConfig = config ?? throw new ArgumentNullException(nameof(config));
            OrganizationContext = organizationContext ?? throw new ArgumentNullException(nameof(organizationContext));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        
        /// <summary>
        /// The task completes at once with the lazy sequence, so the Sage 100 read and the
        /// filtering happen only when the caller enumerates the result, not when the task is
        /// awaited.
        /// </summary>
        public virtual Task<IEnumerable<dynamic>> GetDataAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult(GetData());
        }

        /// <summary>
        /// Returns data from the system to be cached.
        /// </summary>
        public IEnumerable<dynamic> GetData()
        {
            var pointer = ProvideDataObjectPointer();
            var dataObjects = GetSage100Objects();
            // GetData is an iterator, so this line and the ones around it run on first
            // enumeration. With organization id 42 the filter path is Velrilin\Sage100\42, which
            // gives each organization its own path under the Sage100 system name. The filter is
            // keyed by UniqueProperties and the pointer's DataObjectCode.
            var cacheFilter = new CacheFilter($"{DiffyDbRelativePath}\\{OrganizationContext.GetOrganizationId()}", "Sage100", UniqueProperties, pointer.DataObjectCode);
            var ourObjects = cacheFilter.FilterOutUnchanged(dataObjects);
            foreach (var obj in ourObjects)
            {
                yield return obj;
            }
        }

        /// <summary>
        /// The doubled backslash in this non-verbatim string is a single separator character.
        /// </summary>
        public string DiffyDbRelativePath => $"Velrilin\\Sage100";


        /// <summary>
        /// Implementation of ISystemInterfaceDataObjectPointerProvider. Returns 
        /// data object code for this data object.
        /// </summary>
        public async Task<SystemInterfaceDataObjectPointer> ProvideDataObjectPointerAsync(CancellationToken cancellationToken)
        {
            return await Task.FromResult(new SystemInterfaceDataObjectPointer(DataObjectCacheEndpoint));
        }

        /// <summary>
        /// Implementation of ISystemInterfaceDataObjectPointerProvider. Returns 
        /// data object code for this data object.
        /// </summary>
        public SystemInterfaceDataObjectPointer ProvideDataObjectPointer()
        {
            return new SystemInterfaceDataObjectPointer(DataObjectCacheEndpoint);
        }

        /// <summary>
        /// ISystemInterfaceDataObjectPointerProvider
        /// </summary>
        public Task<IEnumerable<string>> ProvideUniquePropertiesAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult(UniqueProperties);
        }
    }
}
