/*
 * Streams AR miscellaneous distribution code rows from bARMC as JSON, limited either to the
 * configured customer groups or to one KeyID. GetViewpointObjects gets the query from GetSqlString
 * and binds the group list and the key. It yields each mapped DistributionCode as a JObject while
 * the connection stays open. Audit lookup is not supported, so rows come only from this query.
 */
using System;
using System.Collections.Generic;

using System.Data.SqlTypes;
using System.Data.SqlClient;
using Dapper;

using Newtonsoft.Json.Linq;

using GnetLogger;
using PriviNia.Core;

using Velrilin.Attachments.Vista.CacheWriter.Models;
using Velrilin.Attachments.Vista.CacheWriter.Models.AR;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.AR
{
    public class DistributionCodeDataReader : ViewpointDataReaderBase
    {
        private int? _keyId;

        public DistributionCodeDataReader(ConfigModels.ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger,
            System.Net.Http.IHttpClientFactory httpClientFactory, Autofac.ILifetimeScope autofac)
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

        protected override string DataObjectCacheEndpoint
        {
            get
            {
                return "Viewpoint/ar/1/distribution_codes";
            }
        }

        protected override IEnumerable<string> UniqueProperties
        {
            get
            {
                return new[] { "KeyID" };
            }
        }

        /// <summary>
        /// Returns false; the audit method below throws, so the two are changed together.
        /// </summary>
        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new NotSupportedException();
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {

            using (var conn = this.GetOpenConnection())
            {
                // The anonymous property is named CustGroup to match the @CustGroup placeholder,
                // but it carries the CustomerGroups collection. Dapper expands that collection
                // into the IN list.
                var answer = conn.QueryUnbuffered<DistributionCode>(GetSqlString(keyid: _keyId), new { CustGroup = companyConfigSquashed.CustomerGroups, KeyID = _keyId });
                foreach (var item in answer)
                {
                    var itemObject = JObject.FromObject(item);
                    yield return itemObject;
                }
            }
        }

        public static string GetSqlString(int? keyid = null)
        {
            if (keyid == null)
            {
                return SqlString + @" WHERE CustGroup IN @CustGroup
                                    ORDER BY KeyID";
            }
            else
            {
                return SqlString + @" Where KeyID = @KeyID
                                    ORDER BY KeyID";
            }
        }

        /// <summary>
        /// KeyID is read under the alias KeyId; the filter and the order are appended by
        /// GetSqlString.
        /// </summary>
        public static string SqlString
        {
            get
            {
                return
@"SELECT [CustGroup] [CustGroup],
                                              [MiscDistCode] [MiscDistCode],
                                              [Description] [Description],
                                              [Rate] [Rate],
                                              [UniqueAttchID] [UniqueAttchID],
                                              [KeyID] [KeyId]
                                              FROM [bARMC] WITH (NOLOCK) ";
            }
        }
    }
}
