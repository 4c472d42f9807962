/*
 * Streams AR customer rows from ARCM as JSON, filtered either by the configured customer groups or
 * by a single KeyID. The SQL text here depends on the live database. GetSql asks IsColumnExists
 * whether ARCM has MSDefaultInvoiceReport, then selects either that column or a null under the
 * same alias. GetViewpointObjects therefore builds the SQL on the connection it has already opened
 * and runs it on that same connection. It yields each Customer as a JObject.
 */
using System;
using System.Collections.Generic;

using System.Data.SqlTypes;
using System.Data.SqlClient;
using Dapper;

using Newtonsoft.Json.Linq;

using GnetLogger;
using PriviNia.Core;

using Velrilin.Attachments.Vista.CacheWriter.Models;
using Velrilin.Attachments.Vista.CacheWriter.Models.AR;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.AR
{
  public class CustomerDataReader : ViewpointDataReaderBase
  {
    private readonly int? _keyId;

    protected override string DataObjectCacheEndpoint
    {
        get
        {
            return "Viewpoint/ar/1/customer";
        }
    }

    protected override IEnumerable<string> UniqueProperties
    {
        get
        {
            return new string[] { "KeyID" };
        }
    }

    public CustomerDataReader(ConfigModels.ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, System.Net.Http.IHttpClientFactory httpClientFactory, Autofac.ILifetimeScope autofac)
      : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
    {
    }


    /// <summary>
    /// Returns false; the paired audit method throws NotSupportedException.
    /// </summary>
    protected override bool AuditCheck()
    {
      return false;
    }

    protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
    {
      throw new NotSupportedException();
    }

    protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
    {

      using (var conn = this.GetOpenConnection())
      {
        // trans is null here, so the column probe runs outside any transaction, on the same open
        // connection as the query.
        var answer = conn.QueryUnbuffered<Customer>(GetSqlString(conn: conn, trans: null, keyId: _keyId), new { CustomerGroups = companyConfigSquashed.CustomerGroups, KeyID = _keyId });
        foreach (var item in answer)
        {
          // Each mapped Customer becomes a JObject as it is read, while the connection is still
          // open.
          yield return JObject.FromObject(item);
        }
      }
    }

    /// <summary>
    /// Needs a usable connection because GetSql probes the schema. A null key filters by customer
    /// group, while a key such as 42 ignores groups and returns that row. The \r\n and the spaces
    /// only lay out the text; ORDER BY KeyID applies in both forms.
    /// </summary>
    public static string GetSqlString(SqlConnection conn, SqlTransaction trans, long? keyId = null)
    {
      if (keyId == null)
      {
        return GetSql(conn: conn, trans: trans) + " WHERE CustGroup IN @CustomerGroups\r\n" +
                                    @"                                    ORDER BY KeyID";
      }
      else
      {
        return GetSql(conn: conn, trans: trans) + " Where KeyID = @KeyID\r\n" +
                                    @"                                    ORDER BY KeyID";
      }
    }

    /// <summary>
    /// The select always has the same columns. The optional column is either read or replaced by
    /// null, so mapping to Customer sees MSDefaultInvoiceReport on any database. The Customer
    /// column is returned under the alias Cust.
    /// </summary>
    public static string GetSql(SqlConnection conn, SqlTransaction trans)
    {
      return
@"
SELECT 
    [CustGroup] [CustGroup],
    [Customer] [Cust],
    [Name] [Name],
    [SortName] [SortName],
    [TempYN] [TempYN],
    [Phone] [Phone],
    [Fax] [Fax],
    [EMail] [EMail],
    [URL] [URL],
    [Contact] [Contact],
    [ContactExt] [ContactExt],
    [Address] [Address],
    [City] [City],
    [State] [State],
    [Zip] [Zip],
    [Address2] [Address2],
    [BillAddress] [BillAddress],
    [BillCity] [BillCity],
    [BillState] [BillState],
    [BillZip] [BillZip],
    [BillAddress2] [BillAddress2],
    [Status] [Status],
    [RecType] [RecType],
    [PayTerms] [PayTerms],
    [TaxGroup] [TaxGroup],
    [TaxCode] [TaxCode],
    [CreditLimit] [CreditLimit],
    [SelPurge] [SelPurge],
    [StmntPrint] [StmntPrint],
    [StmtType] [StmtType],
    [FCType] [FCType],
    [FCPct] [FCPct],
    [MarkupDiscPct] [MarkupDiscPct],
    [DateOpened] [DateOpened],
    [MiscDistCode] [MiscDistCode],
    [Notes] [Notes],
    [PriceTemplate] [PriceTemplate],
    [DiscTemplate] [DiscTemplate],
    [HaulTaxOpt] [HaulTaxOpt],
    [InvLvl] [InvLvl],
    [BillFreq] [BillFreq],
    [MiscOnInv] [MiscOnInv],
    [MiscOnPay] [MiscOnPay],
    [PrintLvl] [PrintLvl],
    [SubtotalLvl] [SubtotalLvl],
    [SepHaul] [SepHaul],
    [ExclContFromFC] [ExclContFromFC],
    [UniqueAttchID] [UniqueAttchID],
    [KeyID] [KeyID],
    [Country] [Country],
    [BillCountry] [BillCountry],
    [ABN] [ABN],
    [ACN] [ACN],
    " + (IsColumnExists(tableName: @"ARCM", columnName: @"MSDefaultInvoiceReport", conn: conn, trans: trans) ? @"
    [MSDefaultInvoiceReport] [MSDefaultInvoiceReport] " : @"
    null [MSDefaultInvoiceReport] ") + @"
    FROM [ARCM] WITH (NOLOCK) ";
    }
  }
}
