/*
 * Streams every HRCM row whose HRCo is one of the configured companies, one JObject per row,
 * through the cache writer's base data reader.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using static Velrilin.Attachments.Vista.DbConnectionExtensions;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Vista.hr.v2.codes
{
    public class CodesDataReader : Velrilin.Attachments.Vista.CacheWriter.DataReaderBase
    {
        /// <summary>
        /// NOLOCK reads without taking shared locks, so returned rows may include changes not yet
        /// committed.
        /// </summary>
        private const string QUERY_HRCM = @"SELECT * 
                FROM 
	                HRCM with (NOLOCK)
                WHERE 
	                HRCo in (@HRCoList)";

        public CodesDataReader(Velrilin.Attachments.Vista.ConfigModels.ViewpointSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        { }

        protected override IEnumerable<JObject> GetViewpointObjects(Velrilin.Attachments.Vista.CacheWriter.CompanyConfigSquashed companyConfigSquashed)
        {
            // Each company becomes an InClauseValue so that the @HRCoList placeholder can stand
            // for a list. With no companies the list is empty.
            var HRCoList = companyConfigSquashed.Companies.Select(p => new InClauseValue { Value = p }).ToList();

            var queryParameters = new Dictionary<string, object>()
            {
                { "@HRCoList", HRCoList},
            };

            // Because of yield return, the connection stays open while the caller enumerates. It
            // is disposed only when enumeration finishes or the enumerator is disposed.
            using (var connection = GetOpenConnection())
            {
                foreach (var item in connection.QueryForJObjectWithCustomFields(QUERY_HRCM, queryParameters))
                {
                    yield return item;
                }
            }
        }


    }

}
