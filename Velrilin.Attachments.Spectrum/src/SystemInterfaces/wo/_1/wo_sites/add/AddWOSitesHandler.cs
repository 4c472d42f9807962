/*
 * Handles a queued request to add a work-order site. InternalHandleQueuedActionAsync parses the
 * input JSON, resolves Site_ID through GetNewSiteID, strips formatting from the phone fields, gets
 * an access token, and asks the action client to create the site. On success it reads the new row
 * back through WoSitesDataReader and returns it as an upsert cache change. Token, client and
 * read-back failures return a failed outcome, while malformed Site_ID input throws.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.Extensions;
using Velrilin.Core.InterfaceSystem;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1.wo_sites.add
{
    public class AddWOSitesHandler : SpectrumActionHandlerBase
    {
        protected readonly IWoActionHandlerClient _actionHandlerClient;
        protected readonly WoSitesDataReader _dataReader;

        public AddWOSitesHandler(
            ILogger logger, 
            SpectrumSystemConfig spectrumSystemConfig, 
            IWoActionHandlerClient actionHandlerClient, 
            IApiClientResolver apiClientResolver,
            ServiceConfigurationBase serviceConfig) : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            _actionHandlerClient = actionHandlerClient;
            // The reader shares this handler's system config, so its lookups go to the database of
            // the company named in the input.
            _dataReader = new WoSitesDataReader(spectrumSystemConfig, logger);
        }

        protected void SanitizeFields(JObject input)
        {
            // Each listed character is passed to the Replace extension with an empty replacement.
            // An absent field is left untouched, and a present one, even a number, is written back
            // as a string.
            var REPLACE_LIST = new[]
            {
                "-",
                "(",
                ")",
                " "
            };

            void Sanitize(JObject jObject, string token)
            {
                if (!jObject.TryGetValue(token, out var value))
                {
                    return;
                }

                var newValue = value.ToString().Replace(REPLACE_LIST, string.Empty);
                jObject[token] = newValue;
            }

            Sanitize(input, "Site_Phone1");
            Sanitize(input, "Site_Phone2");
        }

        /// <summary>
        /// Site_ID may be a plain value used as given, or an object whose "default" is "next"
        /// (highest numeric ID plus one) or "next_within_range" (lowest free ID from range_low to
        /// range_high). A missing Site_ID, any other token type or an unknown default throws.
        /// </summary>
        private string GetNewSiteID(JObject WOSitesObj, string companyCode)
        {
            var siteID = string.Empty;

            var siteIdJToken = WOSitesObj.SelectToken("Site_ID");

            switch (siteIdJToken)
            {
                case JObject jObject:
                    var siteIdObject = jObject.ToObject<SiteId>();
                    if (siteIdObject.@default == "next")
                    {
                        siteID = _dataReader.GetNextSiteId(companyCode).ToString();
                    }

                    else if (siteIdObject.@default == "next_within_range")
                    {
                        if (siteIdObject.range_high.HasValue && siteIdObject.range_low.HasValue)
                        {
                            var existingSiteIds = _dataReader.GetSiteIdInRange(companyCode, siteIdObject.range_low.Value, siteIdObject.range_high.Value);

                            // The count is range_high - range_low + 1, so low 100 and high 105
                            // give 100 through 105; with 100 and 101 taken, Except leaves 102
                            // first. A negative count makes Enumerable.Range throw.
                            var rangeAsArray = Enumerable.Range(siteIdObject.range_low.Value, siteIdObject.range_high.Value - siteIdObject.range_low.Value + 1);

                            var nextSiteIdWithinRange = rangeAsArray.Except(existingSiteIds);

                            // When every ID in the range is taken, FirstOrDefault yields 0, which
                            // is turned into an empty Site_ID.
                            siteID = nextSiteIdWithinRange.FirstOrDefault().ToString();
                            siteID = siteID == "0" ? string.Empty : siteID;
                        }
                        else
                        {
                            throw new System.Exception("Invalid Site_ID/Range_High or Range_Low property.");
                        }
                    }
                    else
                    {
                        throw new System.Exception("Invalid Site_ID property.");
                    }
                    break;
                case JValue jValue:
                    siteID = jValue.Value<string>();
                    break;
                default:
                    throw new System.Exception("Invalid Site_ID property.");
            }

            return siteID;
        }

        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            var siteAddressJObject = JObject.Parse(actionInstance.InputJson);

            var companyCode = siteAddressJObject["Company_Code"]?.ToString();

            var siteID = GetNewSiteID(siteAddressJObject, companyCode);

            // Removing and re-adding the property replaces the object form of Site_ID with the
            // resolved string before the payload is sent.
            siteAddressJObject.Remove("Site_ID");
            siteAddressJObject.Add("Site_ID", siteID);

            SanitizeFields(siteAddressJObject);

            var tokenResponse = await GetAuthenticationToken(companyCode, cancellationToken);

            if (tokenResponse.GetErrorResult() != null)
            {
                return QueuedActionHandlerOutcome.Failed(tokenResponse.GetErrorResult());
            }

            var actionInvocationResult = _actionHandlerClient.AddWOSiteAddress(siteAddressJObject, tokenResponse.AccessToken);

            //upsert
            if (actionInvocationResult.Succeeded)
            {
                // The row is read back so that the outcome and the cache change carry the stored
                // record rather than the request. A client success with no matching row is
                // reported as CACHE_CHANGE_ERROR.
                var siteAddress = _dataReader.GetSiteAddress(companyCode, siteID);

                if (siteAddress == null)
                {
                    SpectrumDataExchangeResult errorResult = new SpectrumDataExchangeResult
                    {
                        Succeeded = false,
                        Error = new ActionErrorResponseV1 { Code = "CACHE_CHANGE_ERROR", Errors = { new ActionError { Text = "Error when retrieving the record from database", Source = new List<string> { "AddWOSitesHandler" }, Details = new Dictionary<string, object> { { "Description", $"Spectrum Error: Company_Code: {companyCode} | Site_ID: {siteID}" } } } } }
                    };

                    return QueuedActionHandlerOutcome.Failed(errorResult.Error);
                }

                //Cache upsert
                var cacheChange = GetCacheChanges(actionInstance, siteAddress, "upsert");

                // Company_Code and Ship_To_ID are taken from the stored row, not from the input.
                return QueuedActionHandlerOutcome.Successful(new { Company_Code = siteAddress["Company_Code"], Ship_To_ID = siteAddress["Ship_To_ID"] }, cacheChange);
            }

            return QueuedActionHandlerOutcome.Failed(actionInvocationResult.Error);
        }

        /// <summary>
        /// Shape of the object form of Site_ID; the lowercase names match the JSON keys. range_low
        /// and range_high stay null when absent, which the range branch rejects.
        /// </summary>
        public class SiteId
        {
            public string @default { get; set; }
            public int? range_low { get; set; }
            public int? range_high { get; set; }
        }
    }
}
