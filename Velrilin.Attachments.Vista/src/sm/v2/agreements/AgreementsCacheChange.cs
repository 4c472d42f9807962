/*
 * Builds the cache update for one agreement: the record is read by its SMAgreementID and, if
 * found, wrapped as a single upsert under the agreements data path keyed by that ID. A missing
 * record produces a warning and an empty dictionary rather than an exception, so callers must
 * tolerate an empty result.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.sm.v2.agreements
{
    public class AgreementsCacheChange
    {
        private readonly ViewpointSystemConfig _systemConfig;
        private readonly ILogger _logger;

        public AgreementsCacheChange(ViewpointSystemConfig systemConfig, ILogger logger)
        {
            _systemConfig = systemConfig;
            _logger = logger;
        }

        /// <summary>
        /// A fresh reader is created on every call; nothing is kept between calls.
        /// </summary>
        public Dictionary<string, List<CacheChange>> GetCacheChanges(int smAgreementID)
        {
            var agreementsDataReader = new AgreementsDataReader(_systemConfig, _logger);
            var viewpointObject = agreementsDataReader.GetViewpointObject(smAgreementID);

            var cacheChangesDictionary = new Dictionary<string, List<CacheChange>>();

            if (viewpointObject == null)
            {
                _logger.Warn($"Could not find agreements record for SMAgreementID: {smAgreementID}");
            }
            else
            {
                // For SMAgreementID 42 the entry goes under sm/2/data/agreements with key id/42.
                cacheChangesDictionary.Add("sm/2/data/agreements", new List<CacheChange>
                {
                    new CacheChange
                    {
                        Data = viewpointObject,
                        Key = $"id/{smAgreementID}",
                        Operation = "upsert",
                    }
                });
            }

            return cacheChangesDictionary;
        }
    }
}
