/*
 * Reads standard note rows from the bHQNT table, which Dapper maps onto StandardNotes, and yields
 * each one serialized as a JObject. It reads either the whole table or the one row with KeyID
 * equal to _keyId. GetSqlString attaches the optional key filter to the column list in SqlString.
 * GetViewpointObjects streams the results, keeping its connection open until enumeration ends.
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
    public class StandardNotesDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint { get; } = "Viewpoint/hq/1/standardnote";

        protected override IEnumerable<string> UniqueProperties { get; } = new[] {"KeyID"};

        protected override bool AuditCheck() => false;

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new System.NotImplementedException();
        }

        public static string GetSqlString(int? keyId = null)
        {
            return $@"{SqlString} 
                {(!keyId.HasValue ? string.Empty : "WHERE KeyID = @KeyID")}";
        }

        /// <summary>
        /// QueryUnbuffered yields each StandardNotes as it is read, and the using block inside this
        /// iterator closes the connection only once enumeration ends or is disposed.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                var standardNotes = conn.QueryUnbuffered<StandardNotes>(GetSqlString(_keyId), new { KeyID = _keyId });
                foreach (var standardNote in standardNotes)
                {
                    yield return JObject.FromObject(standardNote);
                }
            }
        }

        /// <summary>
        /// Aliases name each column as Dapper expects for StandardNotes, and NOLOCK reads without
        /// shared locks.
        /// </summary>
        static private string SqlString =>
            @"SELECT [StdNote] [StdNote],
                                                     [Description] [Description],
                                                     [CreatedBy] [CreatedBy],
                                                     [CreationDate] [CreationDate],
                                                     [Notes] [Notes],
                                                     [UniqueAttchID] [UniqueAttchId],
                                                     [KeyID] [KeyId]
                                                FROM [bHQNT] WITH (NOLOCK) ";

        public StandardNotesDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac) { }
    }
}
