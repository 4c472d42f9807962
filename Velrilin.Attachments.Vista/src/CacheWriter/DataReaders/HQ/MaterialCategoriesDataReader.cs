/*
 * Reads material categories from the bHQMC table as JSON tokens, either limited to the material
 * groups named in the company configuration or as the one row whose KeyID matches _keyId.
 * GetSqlString picks the filter. GetViewpointObjects binds both the group list and the key as
 * Dapper parameters and streams each mapped MaterialCategories row out as a JToken while the
 * connection stays open.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.HQ;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.HQ
{
    public class MaterialCategoriesDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;
        

        protected override string DataObjectCacheEndpoint { get; } = "Viewpoint/hq/1/materialcategory";

        protected override IEnumerable<string> UniqueProperties { get; } = new[] {"KeyID"};

        protected override bool AuditCheck() => false;

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new System.NotImplementedException();
        }

        public static string GetSqlString(int? keyId = null)
        {
            if (!keyId.HasValue)
            {
                return $@"{SqlString}
                    WHERE MatlGroup IN @MaterialGroups
                    ORDER BY KeyID;";
            }
            return $@"{SqlString}
                    WHERE KeyID = @KeyID";

        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // Both values go in one parameter object, so the same call serves either query
                // shape; companyConfigSquashed is read here only for its MaterialGroups.
                var materialCategories = conn.QueryUnbuffered<MaterialCategories>(GetSqlString(_keyId), new { MaterialGroups = companyConfigSquashed.MaterialGroups, KeyID = _keyId });
                foreach (var materialCategory in materialCategories)
                {
                    var jToken = JToken.FromObject(materialCategory);
                    yield return jToken;
                }
            }
        }

        static private string SqlString =>
            @"SELECT [MatlGroup] [MatlGroup],
                                                     [Category] [Category],
                                                     [Description] [Description],
                                                     [GLAcct] [GlAcct],
                                                     [Notes] [Notes],
                                                     [UniqueAttchID] [UniqueAttchId],
                                                     [KeyID] [KeyId]
                                                FROM [bHQMC] WITH (NOLOCK) ";

        public MaterialCategoriesDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac) { }
    }
}
