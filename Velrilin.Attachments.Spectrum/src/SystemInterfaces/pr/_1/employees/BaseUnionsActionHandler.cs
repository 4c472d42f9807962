/*
 * Provides a shared base for union action handlers that holds a payroll action-handler client and
 * a union data reader, and builds the cache change set for one union. After acting on a union, a
 * subclass calls GetCacheChanges. It reads that union's current data through the reader and wraps
 * it as one upsert entry under the unions data key.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees
{
    using ConfigModels;
    using Dapper;
    using GnetLogger;
    using PriviNia.Core.ApiClient;
    using PriviNia.Core.ApiSystemModels;
    using Newtonsoft.Json.Linq;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Dynamic;

    public abstract class BaseUnionsActionHandler : SpectrumActionHandlerBase
    {
        protected readonly IPrActionHandlerClient _actionHandlerClient;
        protected readonly Unions.IUnionDataReader _unionDataReader;

        protected BaseUnionsActionHandler(
            ILogger logger,
            SpectrumSystemConfig spectrumSystemConfig,
            IPrActionHandlerClient actionHandlerClient,
            Unions.IUnionDataReader unionDataReader,
            Spectrum.Api.IApiClientResolver apiClientResolver,
            ServiceConfigurationBase serviceConfig) : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            _actionHandlerClient = actionHandlerClient;
            _unionDataReader = unionDataReader;
        }

        /// <summary>
        /// Returns a dictionary with exactly one key, "pr/1/data/unions". Its value is a
        /// one-element JSON array holding an object with action "upsert" and data set to the
        /// reader's result for this company and union.
        /// </summary>
        protected Dictionary<string, object> GetCacheChanges(string companyCode, string unionCode)
        {
            // The union is read at call time, so the change set carries its stored state at that
            // moment.
            var unJson = _unionDataReader.GetSingleUnion(companyCode, unionCode);

            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("pr/1/data/unions", JArray.FromObject(
                new[]
                {
                    new
                    {
                        action = "upsert",
                        data = unJson
                    }
                }));

            return dict;
        }
    }
}
