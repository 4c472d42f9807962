/*
 * Reads GL company parameter rows from bGLCO and yields each as a JSON object. With no key the
 * query selects by the configured company list. With a key it drops the company filter entirely,
 * and neither branch adds an ORDER BY. AuditCheck reports false, and
 * FindChangedRecordParametersViaAudit throws if it is called.
 */
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.GL;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.GL;

/// <summary>
/// Streams GL company parameter rows from bGLCO for the configured companies, like the other GL
/// readers.
/// </summary>
public class CompanyParametersDataReader : ViewpointDataReaderBase
{
    private int? _keyId;
    protected override string DataObjectCacheEndpoint => "Viewpoint/gl/1/companyparameters";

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
        // Dapper expands Companies into an IN list.
        foreach (var company in conn.QueryUnbuffered<CompanyParameters>(GetSqlString(_keyId), new { Companies = companyConfigSquashed.Companies, KeyID = _keyId }))
        {
            yield return JObject.FromObject(company);
        }
    }

    /// <summary>
    /// With no key the rows of the configured companies are returned. With a key only that row is
    /// returned, and it is matched on KeyID alone.
    /// </summary>
    public static string GetSqlString(int? keyId = null)
    {
        // Example: key 3 gives WHERE KeyID = @KeyID and returns row 3 whatever its GLCo is. A null
        // key gives WHERE GLCo IN @Companies.
        return keyId == null
            ? $"{SqlString} WHERE GLCo IN @Companies"
            : $@"{SqlString}
                        WHERE KeyID = @KeyID";
    }

    #region SQL Strings
    /// <summary>
    /// Unlike the computed properties in the other readers, this is an initialized property, so the
    /// string is built once. Most aliases keep the column name; KeyID becomes KeyId.
    /// </summary>
    public static string SqlString { get; } = @"SELECT [GLCo] [GLCo], 
          [Consolid] [Consolid],
          [LastMthSubClsd] [LastMthSubClsd],
          [LastMthGLClsd] [LastMthGLClsd],
          [MaxOpen] [MaxOpen],
          [CashAccrual] [CashAccrual],
          [Unbal] [Unbal],
          [AuditCoParams] [AuditCoParams],
          [AuditAccts] [AuditAccts],
          [AuditAutoJrnl] [AuditAutoJrnl],
          [AuditBals] [AuditBals],
          [AuditBudgets] [AuditBudgets],
          [AuditDetail] [AuditDetail],
          [Notes] [Notes],
          [UniqueAttchID] [UniqueAttchID],
          [XCompJrnlEntryYN] [XCompJrnlEntryYN],
          [KeyID] [KeyId],
          [LastMthAPClsd] [LastMthAPClsd],
          [LastMthARClsd] [LastMthARClsd],
          [AttachBatchReportsYN] [AttachBatchReportsYN],
          [FMConsolid] [FMConsolid]
          FROM [bGLCO] WITH (NOLOCK) ";
    #endregion

    public CompanyParametersDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
    {
    }
}
