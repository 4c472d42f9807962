/*
 * Reads batch control rows from HQBC and yields each as a JSON token in KeyID order. Without a
 * key, it limits rows to the configured companies and to sources that begin with HQ. With a key,
 * it selects by KeyID alone. GetViewpointObjects streams the rows through Dapper as Batch models.
 * AuditCheck reports false, and the audit lookup throws if it is called.
 */
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.HQ;

public class BatchDataReader : ViewpointDataReaderBase
{
    private readonly int? _keyId;
    protected override string DataObjectCacheEndpoint => "Viewpoint/hq/1/batchcontrol";

    protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

    protected override bool AuditCheck()
    {
        return false;
    }

    protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
    {
        throw new System.NotImplementedException();
    }

    protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
    {
        using var conn = GetOpenConnection();
        // Both parameters are always supplied. Each branch of GetSqlString uses only one of them.
        foreach (var batch in conn.QueryUnbuffered<Batch>(GetSqlString(_keyId), new { Companies = companyConfigSquashed.Companies, KeyID = _keyId }))
        {
            yield return JToken.FromObject(batch);
        }
    }

    public static string GetSqlString(int? keyId = null)
    {
        // The LIKE 'HQ%' test keeps rows whose Source starts with HQ, so a source starting with AP
        // is excluded. The keyed branch applies neither that test nor the company filter, so a
        // given KeyID is returned even when its Source has another prefix.
        return keyId == null
            ? $@"{SqlString}
                        WHERE batch.Co IN @Companies AND batch.Source like 'HQ%'
                        order by batch.KeyID"
            : $@"{SqlString}
                        WHERE batch.KeyID = @KeyID
                        order by batch.KeyID";
    }

    #region SQL Strings

    /// <summary>
    /// PRGroup and PREndDate are aliased to PrGroup and PrEndDate, and UniqueAttchID and KeyID to
    /// UniqueAttchId and KeyId, for Dapper's name-based mapping. The batch alias must match the
    /// WHERE and ORDER BY text.
    /// </summary>
    public static string SqlString => @"SELECT
                                    batch.Co Co,
                                    batch.Mth Mth,
                                    batch.BatchId BatchId,
                                    batch.Source Source,
                                    batch.TableName TableName,
                                    batch.InUseBy InUseBy,
                                    batch.DateCreated DateCreated,
                                    batch.CreatedBy CreatedBy,
                                    batch.Status Status,
                                    batch.Rstrict Rstrict,
                                    batch.Adjust Adjust,
                                    batch.PRGroup PrGroup,
                                    batch.PREndDate PrEndDate,
                                    batch.DatePosted DatePosted,
                                    batch.DateClosed DateClosed,
                                    batch.Notes Notes,
                                    batch.UniqueAttchID UniqueAttchId,
                                    batch.KeyID KeyId
                                    FROM HQBC batch WITH (NOLOCK) ";
    #endregion

    public BatchDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext,
        ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig,
        organizationContext, logger, httpClientFactory, autofac)
    {
    }
}
