/*
 * Loads countries with their states and reciprocal-state pairs from the HQ tables in one batched
 * query, and yields each country as a JSON object with its child rows attached.
 * GetViewpointObjects runs the three-statement SQL from GetSqlString and reads the result sets in
 * the order they are written. It then groups the child rows by country code and links them to each
 * country before serializing. The _country field chooses between the whole table and one country,
 * and is also bound as the @Country parameter.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.HQ;
using System;
using System.Net.Http;
using Dapper;
using PriviNia.Core.ApiClient;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using Autofac;
using ChangeAndDeletionTooling;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.HQ
{
    public class CountryDataReader : ViewpointDataReaderBase
    {
        private readonly string _country;

        protected override string DataObjectCacheEndpoint => "Viewpoint/hq/1/country";
        protected override IEnumerable<string> UniqueProperties => new[] { "Country" };

        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new NotImplementedException();
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The connection opens only when enumeration starts. It is disposed when the caller
            // finishes or abandons the loop, because the yield sits inside these using blocks.
            using (var conn = GetOpenConnection())
            {
                using (var multi = conn.QueryMultiple(GetSqlString(_country), new { Country = _country }))
                {
                    // These three Read calls must stay in this order to match the SELECT
                    // statements, since grid results are consumed one after another.
                    var countries = multi.Read<Country>();
                    // Child rows carry the parent code in a column aliased Country, while parent
                    // rows expose it as CountryCode. Grouping on Country lets each parent find its
                    // children by that code.
                    var states = multi.Read<State>().GroupBy(x => x.Country);
                    var reciprocalStates = multi.Read<ReciprocalState>().GroupBy(x => x.Country);

                    foreach (var country in countries)
                    {
                        // Each key appears once after GroupBy, so SingleOrDefault finds at most
                        // one group. A country with no rows in bHQST gets null rather than an
                        // empty group.
                        country.States = states.SingleOrDefault(x => x.Key == country.CountryCode);
                        country.ReciprocalStates = reciprocalStates.SingleOrDefault(x => x.Key == country.CountryCode);

                        yield return JObject.FromObject(country);
                    }
                }
            }
        }

        public static string GetSqlString(string country = null) =>
            country == null ? 
            $@"{CountrySqlString};

                        {StateSqlString} 
                        INNER JOIN bHQST state WITH (NOLOCK) ON
                        country.Country = state.Country;

                        {ReciprocalStateSqlString} 
                        INNER JOIN bHQRS reciprocalState WITH (NOLOCK) ON
                        country.Country = reciprocalState.Country;" : 
            $@"{CountrySqlString}
                        where country.Country = @Country;

                        {StateSqlString} 
                        INNER JOIN bHQST state WITH (NOLOCK) ON
                        country.Country = state.Country
                        where country.Country = @Country;

                        {ReciprocalStateSqlString} 
                        INNER JOIN bHQRS reciprocalState WITH (NOLOCK) ON
                        country.Country = reciprocalState.Country
                        where country.Country = @Country;";

        private static string CountrySqlString =>
            @"SELECT country.Country [CountryCode],
                                                  country.CountryName [CountryName],
                                                  country.Notes [Notes]
                                                  FROM HQCountry country WITH (NOLOCK) ";

        /// <summary>
        /// Ends at the FROM clause. GetSqlString appends the join to bHQST, so the state columns
        /// are only valid in that combined text.
        /// </summary>
        private static string StateSqlString =>
            @"SELECT [State] [StateCode],
                                                  state.Name [Name],
                                                  state.W2Name [W2Name],
                                                  state.Notes [Notes],
                                                  state.UniqueAttchID [UniqueAttchId],
                                                  state.KeyID [KeyId],
                                                  country.Country [Country]
                                                  FROM HQCountry country WITH (NOLOCK) ";

        private static string ReciprocalStateSqlString =>
            @"SELECT reciprocalState.JobState [JobState],
                                                          reciprocalState.ResidentState [ResidentState],
                                                          country.Country [Country]
                                                          FROM HQCountry country WITH (NOLOCK) ";

        /// <summary>
        /// Adds nothing beyond the base constructor.
        /// </summary>
        public CountryDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac)
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    }
}
