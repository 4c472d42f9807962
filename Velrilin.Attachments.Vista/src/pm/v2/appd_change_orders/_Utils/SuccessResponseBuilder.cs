/*
 * Collects cache changes, grouped by data path, that follow a write to an approved change order
 * and to its linked pending change orders. For an upsert it reads the current ACO row and stores
 * it under its keyid path, and for a delete it records only the key. Each pending change order
 * then adds the changes from the pending-change-order builder into the same map.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Utils
{
    public class SuccessResponseBuilder
    {
        private readonly ILogger _logger;
        private readonly ViewpointSystemConfig _systemConfig;
        private readonly DataReader dataReader;

        public SuccessResponseBuilder(ViewpointSystemConfig systemConfig, ILogger logger)
        {
            this._systemConfig = systemConfig;
            this._logger = logger;
            this.dataReader = new DataReader(systemConfig, logger);

        }

        /// <summary>
        /// The result is an empty map when an upsert finds no ACO row and no PCOs are given. Any
        /// operation other than "delete" reads and stores the row, and the operation string is
        /// copied into the change as is.
        /// </summary>
        public Dictionary<string, List<CacheChange>> GetCacheChanges(AcoKey response, IEnumerable<PcoKey> pcos = null, string operation = "upsert")
        {


            using (var connection = this.dataReader.GetOpenConnection())
            using (var transaction = connection.BeginTransaction())
            {
                Dictionary<string, List<CacheChange>> cachedChanges = (new Dictionary<string, List<CacheChange>>());

                if (operation == "delete")
                {

                    cachedChanges.Add("pm/2/data/appd_change_orders", new List<CacheChange>()
                                {
                                    new CacheChange()
                                    {
                                        // A delete uses the KeyID already set on response, so a
                                        // KeyID of 42 gives the key "keyid/42", and no row is
                                        // read.
                                        Key = $"keyid/{response.KeyID}",
                                        Operation = operation
                                    }
                                });
                }
                else

                {
                    JObject record = new DataReader(this._systemConfig, this._logger).GetViewpointObject(response);

                    if (record == null)
                    {
                        // A missing row only logs a warning: the ACO entry is left out, but PCO
                        // changes are still gathered.
                        _logger.Warn($"Could not find approved change orders entry record: PMCo [{response.PMCo}] Project [{response.Project}] ACO [{response.ACO}]");
                    }
                    else
                    {
                        // Overwrites the caller's response.KeyID with the stored value, so the key
                        // path uses the KeyID from the database.
                        response.KeyID = record["KeyID"].Value<long>();
                        cachedChanges.Add("pm/2/data/appd_change_orders", new List<CacheChange>()
                                    {
                                        new CacheChange()
                                        {
                                            Data = record,
                                            Key = $"keyid/{response.KeyID}",
                                            Operation = operation
                                        }
                                    });
                    }
                }

                if (pcos == null || !pcos.Any())
                {
                    return cachedChanges;
                }

                foreach (var pco in pcos)
                {
                    // Pending orders are always sent as "upsert", even when the ACO change is a
                    // delete, and only the first entry of the returned map is kept.
                    var pendChanges = new pend_change_orders._Utils.SuccessResponseBuilder(this._systemConfig,
                                                             this._logger)
                                                             .GetCacheChanges(pco, @"upsert").FirstOrDefault();
                    // On an empty map FirstOrDefault returns a default pair whose Key is null, so
                    // nothing is merged.
                    if (pendChanges.Key != null)
                    {
                        // When a path is already present, for example from an earlier PCO, the new
                        // changes are appended to it rather than replacing it, because Add would
                        // throw on a duplicate key.
                        if (cachedChanges.ContainsKey(pendChanges.Key))
                        {
                            cachedChanges[pendChanges.Key].AddRange(pendChanges.Value);
                        }

                        else
                        {
                            cachedChanges.Add(pendChanges.Key, pendChanges.Value);
                        }
                    }
                }

                return cachedChanges;
            }
        }
    }
}
