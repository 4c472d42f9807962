/*
 * Builds the cache update for one customer. It reads the customer, with its contacts, through
 * CustomerDataReader and wraps the row as a single upsert under "sm/2/data/customers".
 */
using System.Collections.Generic;
using Dapper;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using GnetLogger.Models;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.sm.v2.customers
{
    public class CustomerCacheChange
    {
        private readonly ViewpointSystemConfig _systemConfig;
        private readonly ILogger _logger;

        public CustomerCacheChange(ViewpointSystemConfig systemConfig, ILogger logger)
        {
            _systemConfig = systemConfig;
            _logger = logger;
        }

        /// <summary>
        /// keyId is an SMCustomerID; for company 1 and keyId 42 the result holds one change with
        /// Key "id/42". If no row is found, a warning is logged and the dictionary is returned
        /// empty, so callers still get a valid result with no changes.
        /// </summary>
        public Dictionary<string, List<CacheChange>> GetCacheChanges(int company, int keyId)
        {
            var dataReader = new CustomerDataReader(_systemConfig, _logger, null);
            var customerObject = dataReader.GetCustomerFromID(company, keyId);
        
            var cacheChanges = new Dictionary<string, List<CacheChange>>();

            if(customerObject == null)
            {
                _logger.Warn($"Could not find customer record for Company:{company} and KeyId:{keyId}");
            }
            else
            {
                cacheChanges.Add(
                    "sm/2/data/customers",
                    new List<CacheChange>
                    {
                        new CacheChange
                        {
                            Data = customerObject,
                            Key = $"id/{keyId}",
                            Operation = "upsert"
                        }
                    });
            }

            return cacheChanges;
        }
    }
}
