/*
 * Reads EM cost type rows from bEMCT for the configured EM groups, optionally narrowed to one
 * KeyID, and yields each as a JSON object. GetSqlString builds the filter and ordering, and
 * GetViewpointObjects runs it through Dapper and serializes each CostType model. The audit path is
 * not used: AuditCheck reports false and the audit lookup throws.
 */
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.EM;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.EM;

public class CostTypeDataReader : ViewpointDataReaderBase
{
    private readonly int? _keyId;
    protected override string DataObjectCacheEndpoint => "Viewpoint/em/1/cost_type";

    protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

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
        using var conn = GetOpenConnection();
        // This method is an iterator, so the connection opens only when enumeration starts. It
        // stays open while the caller walks the rows and is disposed when enumeration ends or the
        // enumerator is disposed.
        foreach (var costType in conn.QueryUnbuffered<CostType>(GetSqlString(_keyId), new { EMGroup = companyConfigSquashed.EMGroups, KeyID = _keyId }))
        {
            yield return JObject.FromObject(costType);
        }
    }

    public static string GetSqlString(int? keyId = null)
    {
        // Example: a keyId of 42 adds AND KeyID = @KeyID, so only that row is returned, and only
        // if its EMGroup is in the list. A null keyId keeps just the group filter. Either way the
        // rows come back in KeyID order.
        return $@"{SqlString} 
                WHERE EMGroup IN @EMGroup
                {(!keyId.HasValue ? string.Empty : "AND KeyID = @KeyID")}
                order by KeyID;";
    }

    #region SQL Strings

    private static string SqlString
    {
        get
        {
            // The aliases rename CostType to EmCostType and KeyID to KeyId so that the columns
            // line up with the CostType model's properties.
            return @"SELECT [EMGroup] EmGroup
                                                      ,[CostType] EmCostType
                                                      ,[Description] Description
                                                      ,[Abbreviation] Abbreviation
                                                      ,[Notes] Notes
                                                      ,[UniqueAttchID] UniqueAttchId
                                                      ,[KeyID] KeyId
                                                  FROM [bEMCT] WITH (NOLOCK) ";
        }
    }
    #endregion

    public CostTypeDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext,
        ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig,
        organizationContext, logger, httpClientFactory, autofac)
    {
    }
}
