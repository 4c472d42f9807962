/*
 * Reads GL account part instance rows from bGLPI for the configured GL companies and yields each
 * as a JSON object, in KeyID order. GetSqlString adds the company filter and, when a key is given,
 * a KeyID match. GetViewpointObjects streams the rows through Dapper as AccountInstances models
 * and serializes them one by one. AuditCheck reports false, and the audit lookup throws if it is
 * called.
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

public class AccountInstancesDataReader : ViewpointDataReaderBase
{
    private readonly int? _keyId;
    protected override string DataObjectCacheEndpoint => "Viewpoint/gl/1/accountinstances";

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
        // Companies becomes an IN list, and KeyID is passed even when it is null. A null KeyID
        // does no harm because the SQL refers to @KeyID only when a key was given.
        foreach (var instance in conn.QueryUnbuffered<AccountInstances>(GetSqlString(_keyId),
                     new { Companies = companyConfigSquashed.Companies, KeyID = _keyId }))
        {
            yield return JObject.FromObject(instance);
        }
    }

    public static string GetSqlString(int? keyId = null)
    {
        // With a key, the KeyID match is added to the company filter rather than replacing it. For
        // example, key 7 with Companies {1, 2} returns row 7 only if its GLCo is 1 or 2.
        return $@"{SqlString} 
                WHERE instance.GLCo IN @Companies
                {(!keyId.HasValue ? string.Empty : "AND KeyID = @KeyID")}
                order by instance.KeyID;";
    }

    #region SQL Strings

    private static string SqlString
    {
        get
        {
            // The alias instance must match the name used in the WHERE and ORDER BY clauses that
            // GetSqlString appends.
            return @"SELECT 
                                    instance.GLCo GlCo,
                                    instance.Description Description,
                                    instance.PartNo PartNo,
                                    instance.Instance Instance,
                                    instance.UniqueAttchID UniqueAttchId,
                                    instance.KeyID KeyId,
                                    instance.MajorCategory MajorCategory,
                                    instance.MinorCategory MinorCategory
                                    FROM bGLPI instance WITH (NOLOCK) ";
        }
    }
    #endregion

    public AccountInstancesDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext,
        ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig,
        organizationContext, logger, httpClientFactory, autofac)
    {
    }
}
