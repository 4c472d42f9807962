/*
 * Reads client types from the Sage 100 Contractor database and returns each one as an upsert
 * command carrying _idnum, recnum as a string, and typnme. It follows the same order as the other
 * readers: resolve the pointer, run the query, log, filter, then map.
 */
using PriviNia.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Partners.Sage100Contractor.CacheWriter.CacheModel;
using Newtonsoft.Json;
using PriviNia.Core.ApiClient;
using PriviNia.Core.SystemInterface;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter.CacheDataReader
{
    /// <summary>
    /// This class has no access modifier, so it is internal to its assembly, unlike the public
    /// readers.
    /// </summary>
    class ClientTypeCacheDataReader : Sage100CacheDataReader
    {
        public ClientTypeCacheDataReader(Sage100ContractorCacheWriterConfig uploadConfig, IOrganizationContext organizationContext, ILogger logger) : base(uploadConfig, organizationContext, logger)
        {
        }
        public override string DataObjectCacheEndpoint => "velrilin/Sage100Contractor/1/clientType";

        public async override Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken)
        {
            var dataObjectPointer = await ProvideDataObjectPointerAsync(cancellationToken);

            var connectionString = UploadConfig?.Sage100ContractorDbConnectionString;
           

            // ToArray runs the query once, so the logged length and the filtered set come from the
            // same rows.
            var results = DoQuery<ClientType>(connectionString, Sql.ClientTypeSql, new ClientType() ).ToArray();

            Logger.Info(string.Format(Core.SystemInterface.LogMessages.FetchedDataObjectsFromDb, results.Length, dataObjectPointer.DataObjectCode), null, null);

            return (await ApplyFilterAsync(results, dataObjectPointer)).Select(x =>
                new
                {
                    action = "upsert",
                    data = new { _idnum = x._idnum,recnum = x.recnum.ToString()  ,typnme = x.typnme
                    }
                }
            ).ToList();
        }
    }
}
