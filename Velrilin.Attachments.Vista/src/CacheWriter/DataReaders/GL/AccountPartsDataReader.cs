/*
 * Reads GL account part definitions from bGLPD for the configured GL companies and yields each as
 * a JSON object in KeyID order. GetViewpointObjects passes the company list and optional key to
 * GetSqlString's query and serializes each AccountParts row as Dapper streams it. AuditCheck
 * reports false, and FindChangedRecordParametersViaAudit throws if it is called.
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

public class AccountPartsDataReader : ViewpointDataReaderBase
{
    private readonly int? _keyId;
    protected override string DataObjectCacheEndpoint => "Viewpoint/gl/1/accountparts";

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
        // Rows are streamed rather than buffered, so the connection stays open until the caller
        // finishes enumerating.
        foreach (var part in conn.QueryUnbuffered<AccountParts>(GetSqlString(_keyId), new { Companies = companyConfigSquashed.Companies, KeyID = _keyId }))
        {
            yield return JObject.FromObject(part);
        }
    }

    public static string GetSqlString(int? keyId = null)
    {
        // With a null keyId, every part row of the listed companies is returned. With a key, the
        // company filter still applies, so a KeyID from another company yields nothing.
        return $@"{SqlString} 
                WHERE part.GLCo IN @Companies
                {(!keyId.HasValue ? string.Empty : "AND KeyID = @KeyID")}
                order by part.KeyID;";
    }

    #region SQL Strings

    private static string SqlString
    {
        get
        {
            // The part alias is referenced by the WHERE and ORDER BY text in GetSqlString, so
            // renaming it here means changing both places.
            return @"SELECT 
                                    part.GLCo GlCo,
                                    part.Description Description,
                                    part.PartNo PartNo,
                                    part.UniqueAttchID UniqueAttchId,
                                    part.KeyID KeyId
                                    FROM bGLPD part WITH (NOLOCK) ";
        }
    }
    #endregion

    public AccountPartsDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext,
        ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig,
        organizationContext, logger, httpClientFactory, autofac)
    {
    }
}
