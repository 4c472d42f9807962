/*
 * Fits job phases into the shared refresh-cache flow. The base handler receives a
 * JobPhasesDataReader to read rows from Spectrum and the cache endpoint spectrum/jc/1/job_phases.
 * The overrides turn rows into JobPhasesKey values, name each key in the diff cache, and decide
 * when two keys are the same record. Job, phase and cost type are trimmed before they are
 * compared, but company code is compared exactly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Shared.refresh_cache;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.job_phases._Model;
using Velrilin.Core;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.job_phases.refresh_cache
{

    public class RefreshCacheJobPhasesHandler : RefreshCacheHandlerBase<RefreshCacheJobPhasesInput>
    {
        public RefreshCacheJobPhasesHandler(ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, IOrganizationContext organizationContext, IAppNetworkExplorerClient appNetworkExplorerClient)
            : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig, dataObjectChangeDetectorProvider, httpClientFactory, organizationContext)
        {
            // Uses the reader constructor without a service job context, so the reader's job phase
            // settings stay unset.
            _refreshCacheDataReader = new JobPhasesDataReader(spectrumSystemConfig, logger, httpClientFactory, appNetworkExplorerClient, organizationContext);
            _objectCacheEndpoint = "spectrum/jc/1/job_phases";
        }


        protected override IEqualityComparer<IRefreshCacheKey> GetComparer()
        {
            return new RefreshCacheJobPhasesCompare();
        }

        /// <summary>
        /// Example: company '01', job 'J100', phase '00012' and cost type 'L' give
        /// natural/01/J100/00012/L. Values are used untrimmed, so any padding in a key appears in
        /// the path. A key of any other type gives null.
        /// </summary>
        protected override string GetDiffCacheKey(IRefreshCacheKey key)
        {
            var jobPhasesKey = key as JobPhasesKey;

            if (jobPhasesKey == null)
                return null;

            return
                $"natural/{jobPhasesKey.Company_Code}/{jobPhasesKey.Job_Number}/{jobPhasesKey.Phase_Code}/{jobPhasesKey.Cost_Type}";
        }

        /// <summary>
        /// The projection is lazy, so keys are built only when the caller enumerates them.
        /// </summary>
        protected override IEnumerable<IRefreshCacheKey> GetKeyFields(IEnumerable<JObject> data)
        {
            return data.Select(k =>
                new JobPhasesKey
                {
                    Company_Code = k["Company_Code"].Value<string>(),
                    Job_Number = k["Job_Number"].Value<string>(),
                    Phase_Code = k["Phase_Code"].Value<string>(),
                    Cost_Type = k["Cost_Type"].Value<string>()
                });

        }
    }

    internal class RefreshCacheJobPhasesCompare : IEqualityComparer<IRefreshCacheKey>
    {
        /// <summary>
        /// Job, phase and cost type match after trimming, so 'J100  ' and 'J100' are the same job.
        /// Returns false unless both keys are JobPhasesKey.
        /// </summary>
        public bool Equals(IRefreshCacheKey x, IRefreshCacheKey y)
        {

            var xJobKey = x as JobPhasesKey;
            if (xJobKey != null)
            {
                var yJobKey = y as JobPhasesKey;
                if (yJobKey != null)
                {
                    return xJobKey.Company_Code == yJobKey.Company_Code
                           && xJobKey.Job_Number.Trim() == yJobKey.Job_Number.Trim()
                           && xJobKey.Phase_Code.Trim() == yJobKey.Phase_Code.Trim()
                           && xJobKey.Cost_Type.Trim() == yJobKey.Cost_Type.Trim();
                }
            }

            return false;
        }

        /// <summary>
        /// Keys of any other type throw ArgumentException instead of being hashed.
        /// </summary>
        public int GetHashCode(IRefreshCacheKey codeh)
        {
            var jobKey = codeh as JobPhasesKey;

            if (jobKey != null)
            {
                unchecked
                {
                    // The hash trims job, phase and cost type, as Equals does, so keys that
                    // differ only by padding compare equal and hash alike.
                    return ((((((jobKey.Company_Code != null ? jobKey.Company_Code.GetHashCode() : 0) * 397) ^ (jobKey.Job_Number != null ? jobKey.Job_Number.Trim().GetHashCode() : 0)) * 397) ^ (jobKey.Phase_Code != null ?
                        jobKey.Phase_Code.Trim().GetHashCode() : 0)) * 397) ^ (jobKey.Cost_Type != null ? jobKey.Cost_Type.Trim().GetHashCode() : 0);
                }
            }
            throw new System.ArgumentException("Invalid type", nameof(codeh));
        }
    }
}
