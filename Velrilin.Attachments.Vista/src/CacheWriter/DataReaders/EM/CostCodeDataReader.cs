/*
 * Reads EM cost code rows from bEMCX for the configured EM groups and yields each one as a JSON
 * object. GetViewpointObjects opens a connection, builds the query with GetSqlString and lets
 * Dapper stream the rows as CostCode models, which are serialized one at a time. AuditCheck
 * reports false, and FindChangedRecordParametersViaAudit throws NotImplementedException if it is
 * called.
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

public class CostCodeDataReader : ViewpointDataReaderBase
{
    private readonly CostCode _costCode;
    protected override string DataObjectCacheEndpoint => "Viewpoint/em/1/cost_codes";

    /// <summary>
    /// The other readers here list only KeyID; this one lists three property names.
    /// </summary>
    protected override IEnumerable<string> UniqueProperties => new[] { "EMGroup", "CostType", "CostCode" };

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
        // Dapper expands the EMGroups list into an IN list, and an empty list matches no rows. The
        // ?. operator passes null CostType and CostCode when _costCode is null. In that case
        // GetSqlString also leaves out the clauses that use them.
        foreach (var costCode in conn.QueryUnbuffered<CostCode>(GetSqlString(_costCode), new { EMGroup = companyConfigSquashed.EMGroups, CostType = _costCode?.CostType, CostCode = _costCode?.EmCostCode }))
        {
            yield return JObject.FromObject(costCode);
        }
    }

    public static string GetSqlString(CostCode costCode = null)
    {
        // A null costCode gives the group filter alone. A non-null one adds equality on both
        // CostType and CostCode. No ORDER BY is added, so row order is whatever the server
        // returns.
        return $@"{SqlString} 
                WHERE EMGroup IN @EMGroup
                {(costCode == null ? string.Empty : "AND CostType = @CostType AND CostCode = @CostCode")}";
    }

    #region SQL Strings

    public static string SqlString
    {
        get
        {
            // The aliases, such as [CostCode] [EmCostCode], set the column names that Dapper
            // matches to CostCode properties. The trailing space lets the WHERE text join on
            // directly.
            return @"SELECT [EMGroup] [EmGroup]
                                                  ,[CostType] [CostType]
                                                  ,[CostCode] [EmCostCode]
                                                  ,[UM] [Um]
                                              FROM [bEMCX] WITH (NOLOCK) ";
        }
    }
    #endregion

    public CostCodeDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext,
        ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig,
        organizationContext, logger, httpClientFactory, autofac)
    {
    }
}
