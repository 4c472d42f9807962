/*
 * Builds the cache update sent after an agreement is saved. It reads one agreement row by
 * SMAgreementID through AgreementsDataReader and wraps it as a single upsert under the cache path
 * "sm/2/data/agreements". When the reader returns null, it logs a warning and returns an empty
 * dictionary.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;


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

        public Dictionary<string, List<CacheChange>> GetCacheChanges(int smAgreementID)
        {
            var reader = new AgreementsDataReader(_systemConfig, _logger);
            var viewpointObject = reader.GetViewpointObject(smAgreementID);

            var results = new Dictionary<string, List<CacheChange>>();

            if (viewpointObject == null)
            {
                _logger.Warn($"Could not find agreements record for SMAgreementID: {smAgreementID}");
            }
            else
            {
                // The key takes the form "id/" plus the ID, so agreement 42 is upserted under
                // "id/42".
                results.Add("sm/2/data/agreements", new List<CacheChange> { new CacheChange { Data = viewpointObject, Key = $"id/{smAgreementID}", Operation = "upsert" } });
            }

            return results;
        }
    }
}
