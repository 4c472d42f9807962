/*
 * Wraps the MSMD data reader to turn a quote price override key into its KeyID and to build the
 * cache update for a record. Callers first resolve the KeyID, then pass it to GetCacheChanges,
 * which reloads the full row.
 */
using System.Collections.Generic;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ms.v2.quote_prc_override._Model;

namespace Velrilin.Attachments.Vista.ms.v2.quote_prc_override
{
    internal class QuotePrcOverridesServices
    {
        private readonly MsQuotePriceOverridesDataReader _dataReader;
        private readonly ILogger _logger;

        public QuotePrcOverridesServices(ViewpointSystemConfig systemConfig, ILogger logger)
        {
            _logger = logger;
            _dataReader = new MsQuotePriceOverridesDataReader(systemConfig, logger);
        }

        internal long GetQuotePrcOverridesKeyId(QuotePrcOverrideKey keyObject)
        {
            var result = _dataReader.GetQuotePriceOverrideByKey(keyObject);

            // Returns 0 both when no row matches and when the row has no KeyID value, so 0 means
            // not found.
            if (result?["KeyID"] == null)
            {
                return 0;
            }

            return (long)result["KeyID"];
        }

        internal Dictionary<string, List<CacheChange>> GetCacheChanges(long keyId)
        {
            var data = _dataReader.GetViewpointObject(keyId);

            var cacheChanges = new Dictionary<string, List<CacheChange>>();

            // A missing record yields an empty dictionary rather than null, so callers get no
            // cache changes.
            if (data == null)
            {
                _logger.Warn($"Could not find work order entry record for KeyID: {keyId}");
            }
            else
            {
                // One upsert goes into the quote_prc_override collection, keyed as keyid/<KeyID>,
                // e.g. keyid/42.
                cacheChanges.Add("ms/2/data/quote_prc_override", new List<CacheChange>{
                        new CacheChange{
                            Data = data,
                            Key = $"keyid/{keyId}",
                            Operation = "upsert"
                        }
                    });
            }

            return cacheChanges;
        }
    }
}
