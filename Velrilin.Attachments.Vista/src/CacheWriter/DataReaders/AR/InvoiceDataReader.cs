/*
 * Reads AR data for the cache: receivable types from bARRT, and invoices from bARTH with their
 * lines from bARTL nested inside each invoice. InvoiceDataReader runs two queries on one open
 * connection, one for headers and one for lines joined to their header. Both queries use the same
 * filter and both sort by header key. It then walks the two result streams together like a merge.
 * Each header gets the lines whose InvoiceHeaderKeyId equals its KeyId before it is yielded as a
 * JToken. InvoiceDataReaderConfig supplies an optional lower bound on invoice month, and
 * ReceivableTypesDataReader is a single-query reader filtered by company.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data.SqlTypes;
using System.Data.SqlClient;
using Dapper;

using Newtonsoft.Json.Linq;

using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using PriviNia.Core.ServiceConfigSchema.Attributes;

using Velrilin.Attachments.Vista.CacheWriter.Models;
using Velrilin.Attachments.Vista.CacheWriter.Models.AR;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.AR
{
  /// <summary>
  /// Holds the lower bound for invoice months; the filter is inclusive, so the value given is
  /// included.
  /// </summary>
  public class InvoiceDataReaderConfig : CacheWriterObjectConfig
  {
    [Title(@"Enter the oldest invoice Mth value to populate in the System Interface Cache. Use the full date format. Example: 1/1/2018")]
    public string InvoiceMthFilter { get; set; }
  }
  /// <summary>
  /// Streams AR receivable type rows from bARRT as JSON, filtered by AR company rather than by
  /// customer group, or fetched by one KeyID.
  /// </summary>
  public class ReceivableTypesDataReader : ViewpointDataReaderBase
  {
      private readonly int? _keyId;

      public ReceivableTypesDataReader(ConfigModels.ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger,
          System.Net.Http.IHttpClientFactory httpClientFactory, Autofac.ILifetimeScope autofac)
          : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
      {
      }

      protected override string DataObjectCacheEndpoint
      {
          get
          {
              return "Viewpoint/ar/1/receivable_types";
          }
      }

      protected override IEnumerable<string> UniqueProperties
      {
          get
          {
              return new[] { "KeyID" };
          }
      }

      /// <summary>
      /// Returns false; the audit method below throws NotSupportedException, so the two must change
      /// together.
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
              // Dapper expands Companies into the ARCo IN list.
              var answer = conn.QueryUnbuffered<ReceivableType>(GetSqlString(keyid: _keyId), new { Companies = companyConfigSquashed.Companies, KeyID = _keyId });
              foreach (var item in answer)
              {
                  yield return JToken.FromObject(item);
              }
          }
      }

      public static string GetSqlString(int? keyid = null)
      {
          if (keyid == null)
          {
              return SqlString + @" WHERE ARCo IN @Companies
                                    ORDER BY KeyID";
          }
          else
          {
              return SqlString + @" Where KeyID = @KeyID
                                    ORDER BY KeyID";
          }
      }

      /// <summary>
      /// The GL columns are renamed to mixed case, such as GlArAcct, and ARCo becomes ArCo.
      /// </summary>
      private static string SqlString
      {
          get
          {

              return
@"SELECT [ARCo] [ArCo],
                                                     [RecType] [RecType],
                                                     [Description] [Description],
                                                     [Abbrev] [Abbrev],
                                                     [GLCo] [GlCo],
                                                     [GLARAcct] [GlArAcct],
                                                     [GLRevAcct] [GlRevAcct],
                                                     [GLRetainAcct] [GlRetainAcct],
                                                     [GLDiscountAcct] [GlDiscountAcct],
                                                     [GLWriteOffAcct] [GlWriteOffAcct],
                                                     [GLFinChgAcct] [GlFinChgAcct],
                                                     [GLFCWriteOffAcct] [GlFcWriteOffAcct],
                                                     [GLARFCRecvAcct] [GlArFcRecvAcct],
                                                     [UniqueAttchID] [UniqueAttchId],
                                                     [KeyID] [KeyId]
                                                FROM [bARRT] WITH (NOLOCK) ";
          }
      }
  }

  /// <summary>
  /// Builds nested invoice documents. The header and line queries must keep the same WHERE and
  /// ORDER BY; otherwise the merge in GetViewpointObjects drops lines or attaches them to the wrong
  /// header.
  /// </summary>
  public class InvoiceDataReader : ViewpointDataReaderBase
  {
    private readonly InvoiceDataReaderConfig _arInvoiceConfig;
    private readonly int? _keyId;

    public InvoiceDataReader(ConfigModels.ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger,
        System.Net.Http.IHttpClientFactory httpClientFactory, InvoiceDataReaderConfig arInvoiceConfig, Autofac.ILifetimeScope autofac)
        : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
    {
      // The config is kept as given; InvoiceMthFilter is read from it on each call to
      // GetViewpointObjects.
      _arInvoiceConfig = arInvoiceConfig;
    }

    protected override string DataObjectCacheEndpoint
    {
        get
        {
            return "Viewpoint/ar/1/invoices";
        }
    }

    protected override IEnumerable<string> UniqueProperties
    {
        get
        {
            return new [] { "KeyID" };
        }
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

      // The method is an iterator, so the connection and both enumerators stay open until the
      // caller finishes or disposes the enumeration.
      using (var conn = this.GetOpenConnection())
      {
        // An empty or whitespace filter becomes null, so @Mth IS NULL holds and no month limit
        // applies. A value such as '1/1/2018' keeps headers with Mth on or after that date.
        string InvoiceWhereClause = string.IsNullOrWhiteSpace(this._arInvoiceConfig.InvoiceMthFilter) ? null : this._arInvoiceConfig.InvoiceMthFilter;
        // Both queries get the same Companies, Mth and KeyID values, so the set of lines matches
        // the set of headers.
        var invoices = conn.QueryUnbuffered<Invoice>(GetHeaderSqlString(conn: conn, trans: null), new { Companies = companyConfigSquashed.Companies, Mth = InvoiceWhereClause, KeyID = _keyId });
        var invoiceLineItems = conn.QueryUnbuffered<InvoiceLine>(GetLineItemSqlString(conn: conn, trans: null), new { Companies = companyConfigSquashed.Companies, Mth = InvoiceWhereClause, KeyID = _keyId });

        // The using blocks dispose the line enumerator first, then the header enumerator, and only
        // then the connection.
        using (var invoicesEnumerator = invoices.GetEnumerator())
        using (var invoiceLineItemsEnumerator = invoiceLineItems.GetEnumerator())
        {

          // Each stream is advanced once so that Current holds its first row before the loops
          // below read it.
          invoicesEnumerator.MoveNext();
          invoiceLineItemsEnumerator.MoveNext();

          // Outer loop, one pass per header. The do form runs its body before calling MoveNext,
          // which is why the first header was positioned above.
          do
          {
            var invoice = invoicesEnumerator.Current;
            // Guards against a Current that holds no row, such as when the header query returns
            // nothing.
            if (invoice != null)
            {
              var lineItems = new List<InvoiceLine>();
              // Inner loop. Starting from the line already current, it collects lines with this
              // header's key and passes over lines with a smaller key.
              do
              {
                var lineItem = invoiceLineItemsEnumerator.Current;
                if (lineItem != null)
                {
                  // Example: headers 10 and 12 with lines keyed 10, 10 and 12. Invoice 10 collects
                  // two lines, then the line keyed 12 triggers the break below.
                  if (lineItem.InvoiceHeaderKeyId == invoice.KeyId)
                  {
                    lineItems.Add(lineItem);
                  }
                  else if (lineItem.InvoiceHeaderKeyId > invoice?.KeyId)
                  {
                    // Breaking without MoveNext keeps this line current, so the next header's loop
                    // starts by testing it. In the example, invoice 12 then picks up its line.
                    break;
                  }
                }
              } while (invoiceLineItemsEnumerator.MoveNext());

              // The lines are put in an array on the header before serialization, so they appear
              // nested in the yielded token. A header with no lines gets an empty array.
              invoice.InvoiceLines = lineItems.ToArray();
              yield return JToken.FromObject(invoice);
            }
          } while (invoicesEnumerator.MoveNext());
        }
      }
    }

    public static string GetHeaderSqlString(SqlConnection conn, SqlTransaction trans)
    {
      return (
@"SELECT 
                    " + GetHeaderColumns(conn: conn, trans: trans) + @"
                    FROM [bARTH] header WITH (NOLOCK) 
                    WHERE 
                        (@KeyID IS NOT NULL AND header.KeyID = @KeyID)
                           OR
                        (
                            (@KeyID IS NULL AND header.ARCo IN @Companies)
                            AND
                            (@Mth IS NULL OR header.Mth >= @Mth)
                        )
                    ORDER BY header.KeyID
                    ");
    }

    /// <summary>
    /// Applies the same WHERE as the header query to the joined header, so every line belongs to a
    /// selected header. Lines are joined on ARCo, Mth and ARTrans and sorted only by header key, so
    /// the SQL does not fix the order of lines within one invoice.
    /// </summary>
    public static string GetLineItemSqlString(SqlConnection conn, SqlTransaction trans)
    {
      return (
@"SELECT 
                    " + GetLineItemColumns(conn: conn, trans: trans) + @"
                    FROM [bARTH] header WITH (NOLOCK) 
                        INNER JOIN [bARTL] lineItem WITH (NOLOCK) ON 
                    header.ARCo = lineItem.ARCo AND header.Mth = lineItem.Mth and header.ARTrans = lineItem.ARTrans
                    WHERE
                        (@KeyID IS NOT NULL AND header.KeyID = @KeyID)
                           OR
                        (
                            (@KeyID IS NULL AND header.ARCo IN @Companies)
                            AND
                            (@Mth IS NULL OR header.Mth >= @Mth)
                        )
                    ORDER BY header.KeyID
                    ");
    }

    /// <summary>
    /// The header KeyID is read as KeyId, the value the merge compares with each line's
    /// InvoiceHeaderKeyId.
    /// </summary>
    public static string GetHeaderColumns(SqlConnection conn, SqlTransaction trans)
    {
      return (
@"
                header.[ARCo] [ARCo],
                header.[Mth] [Mth],
                header.[ARTrans] [ARTrans],
                header.[ARTransType] [ARTransType],
                header.[CustGroup] [CustGroup],
                header.[Customer] [Customer],
                header.[CustRef] [CustRef],
                header.[CustPO] [CustPO],
                header.[RecType] [RecType],
                header.[JCCo] [JCCo],
                header.[Contract] [Contract],
                header.[Invoice] [InvoiceInvoice],
                header.[CheckNo] [CheckNo],
                header.[Source] [Source],
                header.[MSCo] [MSCo],
                header.[TransDate] [TransDate],
                header.[DueDate] [DueDate],
                header.[DiscDate] [DiscDate],
                header.[CheckDate] [CheckDate],
                header.[Description] [Description],
                header.[CMCo] [CMCo],
                header.[CMAcct] [CMAcct],
                header.[CMDeposit] [CMDeposit],
                header.[CreditAmt] [CreditAmt],
                header.[PayTerms] [PayTerms],
                header.[AppliedMth] [AppliedMth],
                header.[AppliedTrans] [AppliedTrans],
                header.[Invoiced] [Invoiced],
                header.[Paid] [Paid],
                header.[Retainage] [Retainage],
                header.[DiscTaken] [DiscTaken],
                header.[AmountDue] [AmountDue],
                header.[PayFullDate] [PayFullDate],
                header.[PurgeFlag] [PurgeFlag],
                header.[EditTrans] [EditTrans],
                header.[BatchId] [BatchId],
                header.[InUseBatchID] [InUseBatchID],
                header.[Notes] [Notes],
                header.[ReasonCode] [ReasonCode],
                header.[ExcludeFC] [ExcludeFC],
                header.[FinanceChg] [FinanceChg],
                header.[UniqueAttchID] [UniqueAttchID],
                header.[KeyID] [KeyId] 
                ");
    }

    /// <summary>
    /// The last column carries the parent header's KeyID as InvoiceHeaderKeyId, which ties each
    /// line to its invoice in the merge. The SM block is read from bARTL only when IsColumnExists
    /// reports SMCo. Otherwise eleven null columns with the same aliases keep the row shape. Both
    /// branches end with a comma so the closing header column follows validly.
    /// </summary>
    public static string GetLineItemColumns(SqlConnection conn, SqlTransaction trans)
    {
      return (
@"
                lineItem.[ARCo] [ARCo],
                lineItem.[Mth] [Mth],
                lineItem.[ARTrans] [ARTrans],
                lineItem.[ARLine] [ARLine],
                lineItem.[RecType] [RecType],
                lineItem.[LineType] [LineType],
                lineItem.[Description] [Description],
                lineItem.[GLCo] [GLCo],
                lineItem.[GLAcct] [GLAcct],
                lineItem.[TaxGroup] [TaxGroup],
                lineItem.[TaxCode] [TaxCode],
                lineItem.[Amount] [Amount],
                lineItem.[TaxBasis] [TaxBasis],
                lineItem.[TaxAmount] [TaxAmount],
                lineItem.[RetgPct] [RetgPct],
                lineItem.[Retainage] [Retainage],
                lineItem.[DiscOffered] [DiscOffered],
                lineItem.[TaxDisc] [TaxDisc],
                lineItem.[DiscTaken] [DiscTaken],
                lineItem.[ApplyMth] [ApplyMth],
                lineItem.[ApplyTrans] [ApplyTrans],
                lineItem.[ApplyLine] [ApplyLine],
                lineItem.[JCCo] [JCCo],
                lineItem.[Contract] [Contract],
                lineItem.[Item] [Item],
                lineItem.[ContractUnits] [ContractUnits],
                lineItem.[Job] [Job],
                lineItem.[PhaseGroup] [PhaseGroup],
                lineItem.[Phase] [Phase],
                lineItem.[CostType] [CostType],
                lineItem.[UM] [UM],
                lineItem.[JobUnits] [JobUnits],
                lineItem.[JobHours] [JobHours],
                lineItem.[ActDate] [ActDate],
                lineItem.[INCo] [INCo],
                lineItem.[Loc] [Loc],
                lineItem.[MatlGroup] [MatlGroup],
                lineItem.[Material] [Material],
                lineItem.[UnitPrice] [UnitPrice],
                lineItem.[ECM] [ECM],
                lineItem.[MatlUnits] [MatlUnits],
                lineItem.[CustJob] [CustJob],
                lineItem.[CustPO] [CustPO],
                lineItem.[EMCo] [EMCo],
                lineItem.[Equipment] [Equipment],
                lineItem.[EMGroup] [EMGroup],
                lineItem.[CostCode] [CostCode],
                lineItem.[EMCType] [EMCType],
                lineItem.[Notes] [Notes],
                lineItem.[CompType] [CompType],
                lineItem.[Component] [Component],
                lineItem.[PurgeFlag] [PurgeFlag],
                lineItem.[FinanceChg] [FinanceChg],
                lineItem.[rptApplyMth] [rptApplyMth],
                lineItem.[rptApplyTrans] [rptApplyTrans],
                lineItem.[KeyID] [KeyId],
                lineItem.[RetgTax] [RetgTax],
                lineItem.[SMWorkCompletedID] [SMWorkCompletedID],
                lineItem.[SMAgreementBillingScheduleID] [SMAgreementBillingScheduleID],
                " + (IsColumnExists(tableName: @"bARTL", columnName: @"SMCo", conn: conn, trans: trans) ? @"
                lineItem.[SMCo] [SMCo],
                lineItem.[SMWorkOrder] [SMWorkOrder],
                lineItem.[SMWorkOrderScope] [SMWorkOrderScope],
                lineItem.[SMCostType] [SMCostType],
                lineItem.[SMGLCo] [SMGLCo],
                lineItem.[SMGLCostAcct] [SMGLCostAcct],
                lineItem.[SMGLCostWIPAcct] [SMGLCostWIPAcct],
                lineItem.[SMGLRevAcct] [SMGLRevAcct],
                lineItem.[SMGLRevWIPAcct] [SMGLRevWIPAcct],
                lineItem.[SMTrackingWIP] [SMTrackingWIP],
                lineItem.[SMScopeCompleted] [SMScopeCompleted], " : @"
                null [SMCo],
                null [SMWorkOrder],
                null [SMWorkOrderScope],
                null [SMCostType],
                null [SMGLCo],
                null [SMGLCostAcct],
                null [SMGLCostWIPAcct],
                null [SMGLRevAcct],
                null [SMGLRevWIPAcct],
                null [SMTrackingWIP],
                null [SMScopeCompleted], ") + @"
                header.[KeyID] [InvoiceHeaderKeyId] 
                ");
    }
  }
}
