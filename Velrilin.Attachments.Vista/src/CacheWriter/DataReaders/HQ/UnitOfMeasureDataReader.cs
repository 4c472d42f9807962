/*
 * Reads HQ units of measure from bHQUM and yields each as a JSON object. With no key it returns
 * every row, with no company filter and no ordering; with a key it returns only the row with that
 * KeyID. GetViewpointObjects streams the rows through Dapper as UnitOfMeasure models. AuditCheck
 * reports false, and FindChangedRecordParametersViaAudit throws if it is called.
 */
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.HQ;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.HQ;

public class UnitOfMeasureDataReader : ViewpointDataReaderBase
{
    private readonly int? _keyId;
    protected override string DataObjectCacheEndpoint => "Viewpoint/hq/1/uom";

    protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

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
        // A null keyId appends only whitespace, leaving the plain SELECT. Key 5 appends WHERE
        // KeyID = @KeyID, so the query matches at most the row with KeyID 5.
        return $"{SqlString} \r\n                {(!keyId.HasValue ? string.Empty : "WHERE KeyID = @KeyID")}";
    }

    protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
    {
        using var conn = GetOpenConnection();
        // Only KeyID is passed, because the query never refers to company or group lists.
        foreach (var unitOfMeasure in conn.QueryUnbuffered<UnitOfMeasure>(GetSqlString(_keyId), new { KeyID = _keyId }))
        {
            yield return JObject.FromObject(unitOfMeasure);
        }
    }

    private static string SqlString
    {
        get
        {
            // UM becomes Um, and UniqueAttchID and KeyID become UniqueAttchId and KeyId, so that
            // Dapper can match the UnitOfMeasure properties by name.
            return @"SELECT [UM] [Um],
                                                     [Description] [Description],
                                                     [Notes] [Notes],
                                                     [UniqueAttchID] [UniqueAttchId],
                                                     [KeyID] [KeyId],
                                                     [ExcludeFromLookup] [ExcludeFromLookup]
                                                FROM [bHQUM] WITH (NOLOCK) ";
        }
    }

    public UnitOfMeasureDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext,
        ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig,
        organizationContext, logger, httpClientFactory, autofac)
    {
    }
}
