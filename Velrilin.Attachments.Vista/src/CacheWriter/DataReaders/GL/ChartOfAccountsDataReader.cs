/*
 * Reads GL chart-of-accounts rows from bGLAC for the configured GL companies and yields each
 * account as a JSON token in KeyID order. GetSqlString assembles the SELECT, the company filter
 * and an optional KeyID match. GetViewpointObjects runs that query through Dapper's unbuffered
 * reader, maps each row to a ChartOfAccounts model and serializes it as the row arrives.
 * AuditCheck reports false, and the audit lookup throws if it is called.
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

public class ChartOfAccountsDataReader : ViewpointDataReaderBase
{
    private readonly int? _keyId;
    protected override string DataObjectCacheEndpoint => "Viewpoint/gl/1/chartofaccounts";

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
        // Companies is expanded by Dapper into an IN list. If it is empty, the query matches no
        // rows and the loop yields nothing.
        foreach (var account in conn.QueryUnbuffered<ChartOfAccounts>(GetSqlString(_keyId), new { Companies = companyConfigSquashed.Companies, KeyID = _keyId }))
        {
            // JToken.FromObject on a model object produces a JObject, the same shape the other
            // readers yield through JObject.FromObject.
            var record = JToken.FromObject(account);
            yield return record;
        }
    }

    public static string GetSqlString(int? keyId = null)
    {
        // Example: with keyId null and Companies {1}, every account of company 1 is returned,
        // ordered by acct.KeyID. With keyId 15, only row 15 is returned, and only if it belongs to
        // company 1.
        return $@"{SqlString} 
                WHERE acct.GLCo IN @Companies
                {(!keyId.HasValue ? string.Empty : "AND KeyID = @KeyID")}
                order by acct.KeyID;";
    }

    #region SQL Strings

    private static string SqlString
    {
        get
        {
            // Every column is aliased so that Dapper can map it by name. GLCo and GLAcct become
            // GlCo and GlAcct, and UniqueAttchID and KeyID become UniqueAttchId and KeyId. The
            // acct alias is reused in the WHERE and ORDER BY clauses.
            return @"SELECT 
                                    acct.GLCo GlCo,
                                    acct.GLAcct GlAcct,
                                    acct.Description Description,
                                    acct.AcctType AcctType,
                                    acct.SubType SubType,
                                    acct.NormBal NormBal,
                                    acct.InterfaceDetail InterfaceDetail,
                                    acct.Active Active,
                                    acct.SummaryAcct SummaryAcct,
                                    acct.CashAccrual CashAccrual,
                                    acct.CashOffAcct CashOffAcct,
                                    acct.Notes Notes,
                                    acct.Part1 Part1,
                                    acct.Part2 Part2,
                                    acct.Part3 Part3,
                                    acct.Part4 Part4,
                                    acct.Part5 Part5,
                                    acct.Part6 Part6,
                                    acct.AllParts AllParts,
                                    acct.CrossRefMemAcct CrossRefMemAcct,
                                    acct.UniqueAttchID UniqueAttchId,
                                    acct.KeyID KeyId,
                                    acct.ReviewerGroup ReviewerGroup
                                    FROM bGLAC acct WITH (NOLOCK) ";
        }
    }
    #endregion

    public ChartOfAccountsDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext,
        ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig,
        organizationContext, logger, httpClientFactory, autofac)
    {
    }
}
