/*
 * Reads HQ tax codes from bHQTX together with their links from bHQTL in one round trip. It
 * attaches each code's matching links and yields the code as a JSON object. GetSqlString joins the
 * two SELECT statements into one batch. GetViewpointObjects reads the two result sets in the same
 * order and pairs links to codes on both TaxGroup and TaxCode. No company or group filter is
 * applied. AuditCheck reports false, and the audit lookup throws if it is called.
 */
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Polly;
using Velrilin.Attachments.Vista.CacheWriter.Models.HQ;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using TaxCode = Velrilin.Attachments.Vista.CacheWriter.Models.HQ.TaxCode;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.HQ;

public class TaxCodeDataReader : ViewpointDataReaderBase
{
    private int? _keyId;
    protected override string DataObjectCacheEndpoint => "Viewpoint/hq/1/taxcode";

    protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

    protected override bool AuditCheck()
    {
        return false;
    }

    protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
    {
        throw new NotImplementedException();
    }

    public static string GetSqlString(int? keyId = null)
    {
        // The optional KeyID filter applies only to the first SELECT, so the link query always
        // returns every bHQTL row. The semicolons separate the two statements that QueryMultiple
        // reads as separate result sets.
        return $@"{TaxCodeSqlString}
                {(!keyId.HasValue ? string.Empty : "WHERE KeyID = @KeyID")};
                {LinkedTaxCodeSqlString};";
    }

    protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
    {
        using var conn = GetOpenConnection();
        // QueryMultiple runs the whole batch at once. Its grid reader and the connection are
        // disposed when enumeration of this iterator ends.
        using var multi = conn.QueryMultiple(GetSqlString(_keyId), new { KeyID = _keyId });

        // The result sets must be read in the order the SQL produces them, tax codes first and
        // links second. Swapping these reads would map each set to the wrong model. Read buffers
        // by default, so both sets are fully in memory before the loop starts.
        var taxCodes = multi.Read<TaxCode>();
        var linkedTaxCodes = multi.Read<LinkedTaxCode>();

        foreach (var taxCode in taxCodes)
        {
            // Each tax code scans the full link list, so the work grows with codes times links.
            // Example: a code with TaxGroup 1 and TaxCodeName X gets every link with TaxGroup 1
            // and TaxCode X. A code with no matching link gets an empty array.
            taxCode.LinkedTaxCode = linkedTaxCodes.Where(linkedTaxCode =>
                linkedTaxCode.TaxCode == taxCode.TaxCodeName && linkedTaxCode.TaxGroup == taxCode.TaxGroup).ToArray();
            yield return JObject.FromObject(taxCode);
        }
    }

    #region SQL Strings

    private static string TaxCodeSqlString
    {
        get
        {
            // TaxCode is aliased to TaxCodeName, and that name is what the matching in
            // GetViewpointObjects compares against LinkedTaxCode.TaxCode. Phase is RTRIM'd so that
            // trailing spaces are removed before serialization.
            return @"SELECT [TaxGroup] TaxGroup,
                                                            [TaxCode] TaxCodeName,
                                                            [Description] Description,
                                                            [MultiLevel] MultiLevel,
                                                            [OldRate] OldRate,
                                                            [NewRate] NewRate,
                                                            [EffectiveDate] EffectiveDate,
                                                            [GLAcct] GLAcct,
                                                            RTRIM([Phase]) Phase,
                                                            [JCCostType] JCCostType,
                                                            [Notes] Notes,
                                                            [UniqueAttchID] UniqueAttchId,
                                                            [KeyID] KeyId,
                                                            [ValueAdd] ValueAdd,
                                                            [GST] GST,
                                                            [ExpenseTax] ExpenseTax,
                                                            [InclGSTinPST] InclGSTinPST,
                                                            [RetgGLAcct] RetgGLAcct,
                                                            [DbtGLAcct] DbtGLAcct,
                                                            [DbtRetgGLAcct] DbtRetgGLAcct,
                                                            [CrdRetgGSTGLAcct] CrdRetgGSTGLAcct
                                                    FROM [bHQTX] WITH (NOLOCK) ";
        }
    }

    private static string LinkedTaxCodeSqlString
    {
        get
        {
            // Links keep TaxCode under its own name, so LinkedTaxCode.TaxCode holds the code that
            // the link belongs to, and TaxLink holds the linked code.
            return @"SELECT [TaxGroup] TaxGroup,
                                                                  [TaxCode] TaxCode,
                                                                  [TaxLink] TaxLink,
                                                                  [UniqueAttchID] UniqueAttchId,
                                                                  [KeyID] KeyId
                                                        FROM [bHQTL] WITH (NOLOCK) ";
        }
    }
    #endregion

    public TaxCodeDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext,
        ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig,
        organizationContext, logger, httpClientFactory, autofac)
    {
    }
}
