/*
 * Reads race code rows from bPRRC and yields each as a JSON object for the race code cache
 * endpoint. GetSqlString always filters by company and adds a KeyID condition only when a key is
 * given. GetViewpointObjects binds the company list under the name PRCo and serializes each mapped
 * RaceCode.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.PR;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.PR
{
    public class RaceCodeDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// Chooses whether GetSqlString adds the KeyID condition; null reads all race codes of the
        /// listed companies.
        /// </summary>
        private int? _keyId;

        public RaceCodeDataReader(ViewpointSystemConfig systemConfig, 
            IOrganizationContext organizationContext, 
            ILogger logger,
            System.Net.Http.IHttpClientFactory httpClientFactory, Autofac.ILifetimeScope autofac) 
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

        protected override string DataObjectCacheEndpoint => "Viewpoint/pr/1/racecode";
        protected override IEnumerable<string> UniqueProperties => new []{"KeyID"};
        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new System.NotImplementedException();
        }

        public static string GetSqlString(int? keyId = null) 
        {
            return $@"{SqlString} 
                WHERE racecode.PRCo IN @PRCo
                {(keyId == null ? string.Empty : "AND racecode.KeyID = @KeyID")}
                ORDER BY racecode.KeyID;";
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using var conn = GetOpenConnection();
                // The company list must be bound as PRCo because the SQL refers to @PRCo rather
                // than @Companies; the connection stays open until enumeration ends.
                var raceCodes = conn.QueryUnbuffered<RaceCode>(GetSqlString(_keyId), new {PRCo = companyConfigSquashed.Companies, KeyID = _keyId});

                foreach (var raceCode in raceCodes)
                {
                    yield return JObject.FromObject(raceCode);
                }
        }

        /// <summary>
        /// Select list aliased to RaceCode property names, such as EEOCat to EeoCat; the \r\n
        /// sequences only format the SQL text.
        /// </summary>
        private static string SqlString => "SELECT racecode.PRCo PrCo,\r\n                                                     racecode.Description Description,\r\n                                                     racecode.EEOCat EeoCat,\r\n                                                     racecode.UniqueAttchID UniqueAttchId,\r\n                                                     racecode.Race Race,\r\n                                                     racecode.KeyID KeyId\r\n                                            FROM bPRRC racecode WITH (NOLOCK) ";
    }
}
