/*
 * Streams JC cost type rows from bJCCT as JSON objects, filtered by the phase groups in the
 * company configuration rather than by company number. GetViewpointObjects runs the SQL built by
 * GetSqlString unbuffered over a connection from the base class. It yields one JObject per
 * JcCostType row as the caller enumerates, and the connection stays open until enumeration ends.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.JC;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.JC
{
    public class CostTypeDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// When set, the query reads just this KeyID and ignores the phase-group filter.
        /// </summary>
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/jc/1/costtype";

        /// <summary>
        /// Identifies rows to the base class by KeyID, the same column the SQL orders by.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        protected override bool AuditCheck() => false;

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using var conn = GetOpenConnection();
            // Dapper expands PhaseGroups into the IN list. KeyID is used only by the single-row
            // form.
            var reader = conn.QueryUnbuffered<JcCostType>(GetSqlString(_keyId), new{PhaseGroups = companyConfigSquashed.PhaseGroups, KeyID = _keyId});

            foreach (var row in reader)
            {
                yield return JObject.FromObject(row);
            }
        }


        public static string GetSqlString(int? keyId = null)
        {
                return keyId.HasValue
                ? string.Concat(SqlString,@"
                    WHERE ct.KeyID = @KeyID
                    order by ct.KeyID;")
                : string.Concat(SqlString,@"
                    WHERE ct.PhaseGroup IN @PhaseGroups
                    order by ct.KeyID;"); ;
        }
        
        /// <summary>
        /// JBCostTypeCategory is aliased JobCostTypeCategory, so the JcCostType property must carry
        /// that name to be filled.
        /// </summary>
        private static string SqlString => @"SELECT ct.Abbreviation Abbreviation,
                                                     ct.CostType CostType,
                                                     ct.Description Description,
                                                     ct.JBCostTypeCategory JobCostTypeCategory,
                                                     ct.KeyID KeyId,
                                                     ct.LinkProgress LinkProgress,
                                                     ct.Notes Notes,
                                                     ct.PhaseGroup PhaseGroup,
                                                     ct.TrackHours TrackHours,
                                                     ct.UniqueAttchID UniqueAttchId
                                            FROM bJCCT ct WITH (NOLOCK) ";

        public CostTypeDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    }
}
