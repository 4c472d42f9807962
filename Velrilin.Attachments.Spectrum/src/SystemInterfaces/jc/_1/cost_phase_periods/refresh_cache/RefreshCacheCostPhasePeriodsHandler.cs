/*
 * Refreshes the cost phase periods cache object by pairing a CostPhasePeriodsDataReader with the
 * base refresh handler. It builds six-field keys from the rows read, compares keys with a comparer
 * over those six fields, and turns each key into a path-like diff key. The endpoint string set
 * here must match the path that the data reader uses to look up cached keys.
 */
using System.Collections.Generic;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Linq;
using System.Net.Http;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.cost_phase_periods._Model;
using Velrilin.Attachments.Spectrum.Extensions;
using Velrilin.Attachments.Spectrum.Shared.refresh_cache;
using Velrilin.Core;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.cost_phase_periods.refresh_cache
{
    public class RefreshCacheCostPhasePeriodsHandler : RefreshCacheHandlerBase<RefreshCacheCostPhasePeriodsInput>
    {
        public RefreshCacheCostPhasePeriodsHandler(ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, IOrganizationContext organizationContext, IAppNetworkExplorerClient appNetworkExplorerClient) : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig, dataObjectChangeDetectorProvider, httpClientFactory, organizationContext)
        {
            // The reader gets the same factory, explorer client and organization context, which it
            // needs for GetCacheRecordsAsync.
            _refreshCacheDataReader = new CostPhasePeriodsDataReader(spectrumSystemConfig, logger, httpClientFactory, appNetworkExplorerClient, organizationContext);
            // This must stay identical to the path passed to GetProjectDataObjectId in
            // CostPhasePeriodsDataReader.
            _objectCacheEndpoint = "spectrum/jc/1/cost_phase_periods";
        }

        protected override IEqualityComparer<IRefreshCacheKey> GetComparer()
        {
            return new RefreshCacheCostPhasePeriodsCompare();
        }

        /// <summary>
        /// Returns null for any key that is not a CostPhasePeriodsKey. For example, company 01, job
        /// J1, phase 100, type L and dates S and E give "natural/01/J1/100/L/S/E". A null field
        /// leaves an empty segment.
        /// </summary>
        protected override string GetDiffCacheKey(IRefreshCacheKey key)
        {


            var outputKey = key as CostPhasePeriodsKey;
            if (outputKey == null)
            {
                return null;
            }

            return $"natural/{outputKey.COMPANY_CODE}/{outputKey.JOB_NUMBER}/{outputKey.PHASE_CODE}/{outputKey.COST_TYPE}/{outputKey.START_DATE}/{outputKey.END_DATE}";
        }

        /// <summary>
        /// Projects each row onto a key. The JObject indexer matches column names exactly,
        /// including case, so each column must be spelled like its property. The projection is lazy
        /// and runs only when the keys are enumerated.
        /// </summary>
        protected override IEnumerable<IRefreshCacheKey> GetKeyFields(IEnumerable<JObject> data)
        {
            return data.Select(k => new CostPhasePeriodsKey
            {
                COMPANY_CODE = k[nameof(CostPhasePeriodsKey.COMPANY_CODE)].Value<string>(),
                JOB_NUMBER = k[nameof(CostPhasePeriodsKey.JOB_NUMBER)].Value<string>(),
                PHASE_CODE = k[nameof(CostPhasePeriodsKey.PHASE_CODE)].Value<string>(),
                COST_TYPE = k[nameof(CostPhasePeriodsKey.COST_TYPE)].Value<string>(),
                START_DATE = k[nameof(CostPhasePeriodsKey.START_DATE)].Value<string>(),
                END_DATE = k[nameof(CostPhasePeriodsKey.END_DATE)].Value<string>(),
            });
        }
    }


    /// <summary>
    /// Two keys are equal only when both are CostPhasePeriodsKey and all six fields match by
    /// ordinal string comparison. Keys of any other type are never equal, not even to themselves.
    /// </summary>
    internal class RefreshCacheCostPhasePeriodsCompare : IEqualityComparer<IRefreshCacheKey>
    {
        public bool Equals(IRefreshCacheKey x, IRefreshCacheKey y)
        {
            var xOut = x as CostPhasePeriodsKey;
            if (xOut != null)
            {
                var yOut = y as CostPhasePeriodsKey;
                if (yOut != null)
                {
                    return
                        xOut.COMPANY_CODE == yOut.COMPANY_CODE &&
                        xOut.JOB_NUMBER == yOut.JOB_NUMBER &&
                        xOut.PHASE_CODE == yOut.PHASE_CODE &&
                        xOut.COST_TYPE == yOut.COST_TYPE &&
                        xOut.START_DATE == yOut.START_DATE &&
                        xOut.END_DATE == yOut.END_DATE;
                }
            }


            return false;
        }

        /// <summary>
        /// Every key gets the same hash, so hashed lookups with this comparer are decided entirely
        /// by Equals.
        /// </summary>
        public int GetHashCode(IRefreshCacheKey codeh)
        {
            return 0;
        }
    }
}
