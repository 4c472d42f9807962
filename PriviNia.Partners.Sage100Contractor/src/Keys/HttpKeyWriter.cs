using System;
using System.Threading.Tasks;
using System.Xml.Linq;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using static PriviNia.Partners.Sage100Contractor.Sage100ContractorDownloaderConnector;
using PriviNia.Partners.Sage100Contractor.Models;
using System.Data.Entity.Core.Objects;
using System.Collections.Generic;
using System.Linq;

namespace PriviNia.Partners.Sage100Contractor.Keys
{
    /// <summary>
    /// Key writer that posts the Sdb object to the web API.
    /// </summary>
    public class HttpKeyWriter : IKeyWriter
    {
        /// <summary>
        /// Gets the API communicator.
        /// </summary>
        public IPriviNiaApiCommunicator Communicator { get; }

        /// <summary>
        /// Gets the organization.
        /// </summary>
        public IOrganizationContext Organization { get; }

        /// <summary>
        /// Constructor that takes an API communicator and organization.
        /// </summary>
        /// <param name="communicator">API communicator.</param>
        /// <param name="organization">Organization.</param>
        public HttpKeyWriter(IPriviNiaApiCommunicator communicator, IOrganizationContext organization)
        {
            if (communicator == null)
            {
                throw new ArgumentNullException(nameof(communicator));
            }
            if (organization == null)
            {
                throw new ArgumentNullException(nameof(organization));
            }

            Communicator = communicator;
            Organization = organization;
        }

        /// <summary>
        /// Writes a key using the service database object and original downloader ID.
        /// </summary>
        /// <typeparam name="T">Type of the Sdb object.</typeparam>
        /// <param name="sage100Object">Sdb object.</param>
        /// <param name="id">Original downloader ID.</param>
        public Task WriteKey<T>(T sage100Object, string id, XElement sdbStatus, XElement sdbError) where T : Sage100ContractorBase
        {
            if (sage100Object == null)
            {
                throw new ArgumentNullException(nameof(sage100Object));
            }

            // GetObjectType unwraps an Entity Framework proxy type to its entity type, so the
            // server gets the model class name rather than a generated proxy name. WriteKeys uses
            // typeof(T).Name instead, which differs only when T is itself a base type.
            string typeName = ObjectContext.GetObjectType(sage100Object.GetType()).Name;

            return Communicator.PostAsync(
                url: string.Format("api/Organization/{0}/Partners/{1}/{2}", Organization.GetOrganizationId(), "Sage100Contractor", "SetSdbResponse"),
                data: new Sage100ContractorObjectProcessor.SdbResponse
                {
                    ServiceDbId = sage100Object.ServiceDbId,
                    EntityTypeName = typeName,
                    Id = id,
                    SdbStatus = sdbStatus,
                    SdbError = sdbError
                });
        }

        /// <summary>
        /// Writes keys using a list of <see cref="SdbResponseBatchItem{T}"/>.
        /// </summary>
        /// <typeparam name="T">Dwnloader object type.</typeparam>
        /// <param name="items">List of items.</param>
        public Task WriteKeys<T>(IEnumerable<SdbResponseBatchItem<T>> items) where T : Sage100ContractorBase
        {
            // An empty sequence is rejected as if it were null, so callers must not pass an empty
            // batch here. KeyManager.WriteKeys lets an empty batch through, so it fails here and
            // again in the backup writer.
            if (items == null || !items.Any())
            {
                throw new ArgumentNullException(nameof(items));
            }

            // batch items into the structure needed
            List<Sage100ContractorObjectProcessor.SdbResponse> batch = items.Select(x =>
            {
                return new Sage100ContractorObjectProcessor.SdbResponse
                {
                    ServiceDbId = x.Sage100Object.ServiceDbId,
                    Id = x.NewId,
                    EntityTypeName = typeof(T).Name,
                    SdbStatus = x.StatusMessage,
                    SdbError = x.ErrorMessage
                };
            }).ToList();

            Sage100ContractorObjectProcessor.SdbResponseBatch postData = new Sage100ContractorObjectProcessor.SdbResponseBatch
            {
                SdbResponses = batch
            };

            // The whole batch goes in a single request, so one failure fails every item and the
            // caller must retry or fall back with the full set.
            return Communicator.PostAsync(
                url: string.Format("api/Organization/{0}/Partners/{1}/{2}", Organization.GetOrganizationId(), "Sage100Contractor", "SetSdbResponseBatch"),
                data: postData);
        }
    }
}
