/*
 * Reads header rows from bAPHB and their line rows from bAPLB, and returns each header as a JSON
 * object with its lines nested inside. GetSqlString joins the two static SELECT texts and appends
 * either a company filter or a single-KeyID filter to both, then sends them as one batch.
 * GetViewpointObjects reads the two result sets in that order and groups the lines by the parent
 * KeyID that each line row carries as TransactionEntryKeyId. It attaches each group to its header
 * before serializing it. AuditCheck answers false, and the audit lookup throws if it is ever
 * called.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.AP;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.AP
{
    /// <summary>
    /// Only the data-shaping overrides live here; the connection comes from GetOpenConnection in
    /// the base reader.
    /// </summary>
    public class ApInvoiceBatchEntryReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;
        
        protected override string DataObjectCacheEndpoint => "Viewpoint/ap/1/transactionentry";
        /// <summary>
        /// KeyID names each entry's identity. In the SQL it is header.KeyID, the same value that
        /// links every line row back to its entry.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new List<string> { "KeyID" };

        /// <summary>
        /// Answers false on every call; FindChangedRecordParametersViaAudit below throws
        /// NotImplementedException if it is reached.
        /// </summary>
        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Lazily yields one JSON object per header row. Nothing is queried until the caller starts
        /// enumerating. Because the yield sits inside both using blocks, the connection and grid
        /// reader stay open until enumeration finishes or the enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Dapper expands the Companies enumerable into one parameter per element for the IN
            // @Companies clause. Both Companies and KeyID are sent, but the SQL text from
            // GetSqlString references only one of them.
            using (var conn = GetOpenConnection())
            using (var multi = conn.QueryMultiple(GetSqlString(_keyId), new { companyConfigSquashed.Companies, KeyID = _keyId }))
            {
                // The two Read calls must stay in this order because the grid hands back result
                // sets in batch order: headers first, then lines. Dapper's Read buffers by
                // default, so all headers are materialized before the line set is touched.
                var parents = multi.Read<TransactionEntry>();
                // GroupBy is deferred, so the grouping is rebuilt from the buffered line list each
                // time the loop below enumerates it. Each key appears in at most one group.
                var transactionEntryLineItems = multi.Read<TransactionEntryInvoiceLine>().GroupBy(x => x.TransactionEntryKeyId);

                foreach (var transactionEntry in parents) {
                    // SingleOrDefault cannot throw here because group keys are unique, and a
                    // header with no lines gets null rather than an empty array. Example: with
                    // headers KeyId 10 and 11 and three lines carrying TransactionEntryKeyId 10,
                    // entry 10 gets a three-element array and entry 11 keeps null.
                    transactionEntry.InvoiceLines = transactionEntryLineItems.Where(x => x.Key == transactionEntry.KeyId).SingleOrDefault()?.ToArray();
                    // Serialized with Json.NET's default serializer, so the nested InvoiceLines
                    // array travels inside the same object.
                    yield return JObject.FromObject(transactionEntry);
                }
            }
        }

        public static string GetSqlString(int? keyId = null)
            => keyId == null 
                    ? $@"{ApInvoiceHeaderSql}
                    WHERE header.Co IN @Companies;

                    {ApInvoiceLineSql}
                    INNER JOIN bAPLB lineItem WITH (NOLOCK) ON 
                    header.Co = lineItem.Co and header.Mth = lineItem.Mth and header.BatchId = lineItem.BatchId and header.BatchSeq = lineItem.BatchSeq
                    WHERE header.Co IN @Companies"
                    : $@"{ApInvoiceHeaderSql}
                    WHERE header.KeyID = @KeyID;

                    {ApInvoiceLineSql}
                    INNER JOIN bAPLB lineItem WITH (NOLOCK) ON 
                    header.Co = lineItem.Co and header.Mth = lineItem.Mth and header.BatchId = lineItem.BatchId and header.BatchSeq = lineItem.BatchSeq
                    WHERE header.KeyID = @KeyID";

        /// <summary>
        /// Column list for bAPHB, each column aliased to a name Dapper maps onto TransactionEntry;
        /// for example, APTrans becomes ApTrans and KeyID becomes KeyId. The text stops after FROM
        /// with a trailing space and no WHERE, so it forms a statement only once GetSqlString
        /// appends a filter. NOLOCK reads without shared locks, so rows of uncommitted transactions
        /// can be returned.
        /// </summary>
        public static string ApInvoiceHeaderSql =>
            @"SELECT header.Co Co,
                                    header.Mth Mth,
                                    header.BatchId BatchId,
                                    header.BatchSeq BatchSeq,
                                    header.BatchTransType BatchTransType,
                                    header.APTrans ApTrans,
                                    header.VendorGroup VendorGroup,
                                    header.Vendor Vendor,
                                    header.APRef ApRef,
                                    header.Description Description,
                                    header.InvDate InvDate,
                                    header.DiscDate DiscDate,
                                    header.DueDate DueDate,
                                    header.InvTotal InvTotal,
                                    header.HoldCode HoldCode,
                                    header.PayControl PayControl,
                                    header.PayMethod PayMethod,
                                    header.CMCo CmCo,
                                    header.CMAcct CmAcct,
                                    header.PrePaidYN PrePaidYn,
                                    header.PrePaidMth PrePaidMth,
                                    header.PrePaidDate PrePaidDate,
                                    header.PrePaidChk PrePaidChk,
                                    header.PrePaidSeq PrePaidSeq,
                                    header.PrePaidProcYN PrePaidProcYn,
                                    header.V1099YN V1099Yn,
                                    header.V1099Type V1099Type,
                                    header.V1099Box V1099Box,
                                    header.PayOverrideYN PayOverrideYn,
                                    header.PayName PayName,
                                    header.PayAddress PayAddress,
                                    header.PayCity PayCity,
                                    header.PayState PayState,
                                    header.PayZip PayZip,
                                    header.InvId InvId,
                                    header.UIMth UiMth,
                                    header.UISeq UiSeq,
                                    header.PayAddInfo PayAddInfo,
                                    header.DocName DocName,
                                    header.MSCo MsCo,
                                    header.MSInv MsInv,
                                    header.AddendaTypeId AddendaTypeId,
                                    header.PRCo PrCo,
                                    header.Employee Employee,
                                    header.DLcode DLcode,
                                    header.TaxFormCode TaxFormCode,
                                    header.TaxPeriodEndDate TaxPeriodEndDate,
                                    header.AmountType AmountType,
                                    header.Amount Amount,
                                    header.AmtType2 AmtType2,
                                    header.Amount2 Amount2,
                                    header.AmtType3 AmtType3,
                                    header.Amount3 Amount3,
                                    header.SeparatePayYN SeparatePayYn,
                                    header.ChkRev ChkRev,
                                    header.PaidYN PaidYn,
                                    header.Notes Notes,
                                    header.UniqueAttchID UniqueAttchId,
                                    header.AddressSeq AddressSeq,
                                    header.KeyID KeyId,
                                    header.SLKeyID SlKeyId,
                                    header.PayCountry PayCountry
                                    FROM bAPHB header WITH (NOLOCK) ";

        /// <summary>
        /// Line column list read into TransactionEntryInvoiceLine. It selects from the header table
        /// without a join, so it is incomplete until GetSqlString appends the bAPLB lineItem join
        /// and the filter. RTRIM strips trailing spaces from Phase and SMPhase. Receiver# is
        /// aliased to Receiver because # cannot appear in a C# property name. The last column,
        /// header.KeyID as TransactionEntryKeyId, is the parent link GetViewpointObjects groups on;
        /// without it no entry would receive lines.
        /// </summary>
        public static string ApInvoiceLineSql => 
@"SELECT lineItem.Co Co,
                                    lineItem.Mth Mth,
                                    lineItem.BatchId BatchId,
                                    lineItem.BatchSeq BatchSeq,
                                    lineItem.APLine ApLine,
                                    lineItem.BatchTransType BatchTransType,
                                    lineItem.LineType LineType,
                                    lineItem.PO Po,
                                    lineItem.POItem PoItem,
                                    lineItem.ItemType ItemType,
                                    lineItem.SL Sl,
                                    lineItem.SLItem SlItem,
                                    lineItem.JCCo JcCo,
                                    lineItem.Job Job,
                                    lineItem.PhaseGroup PhaseGroup,
                                    RTRIM(lineItem.Phase) Phase,
                                    lineItem.JCCType JccType,
                                    lineItem.EMCo EmCo,
                                    lineItem.WO Wo,
                                    lineItem.WOItem WoItem,
                                    lineItem.Equip Equip,
                                    lineItem.EMGroup EmGroup,
                                    lineItem.CostCode CostCode,
                                    lineItem.EMCType EmcType,
                                    lineItem.CompType CompType,
                                    lineItem.Component Component,
                                    lineItem.INCo InCo,
                                    lineItem.Loc Loc,
                                    lineItem.MatlGroup MatlGroup,
                                    lineItem.Material Material,
                                    lineItem.GLCo GlCo,
                                    lineItem.GLAcct GlAcct,
                                    lineItem.Description Description,
                                    lineItem.UM Um,
                                    lineItem.Units Units,
                                    lineItem.UnitCost UnitCost,
                                    lineItem.ECM Ecm,
                                    lineItem.VendorGroup VendorGroup,
                                    lineItem.Supplier Supplier,
                                    lineItem.PayType PayType,
                                    lineItem.GrossAmt GrossAmt,
                                    lineItem.MiscAmt MiscAmt,
                                    lineItem.MiscYN MiscYn,
                                    lineItem.TaxGroup TaxGroup,
                                    lineItem.TaxCode TaxCode,
                                    lineItem.TaxType TaxType,
                                    lineItem.TaxBasis TaxBasis,
                                    lineItem.TaxAmt TaxAmt,
                                    lineItem.Retainage Retainage,
                                    lineItem.Discount Discount,
                                    lineItem.BurUnitCost BurUnitCost,
                                    lineItem.BECM Becm,
                                    lineItem.SMChange SmChange,
                                    lineItem.PaidYN PaidYn,
                                    lineItem.Notes Notes,
                                    lineItem.POPayTypeYN PoPayTypeYn,
                                    lineItem.PayCategory PayCategory,
                                    lineItem.SLDetailKeyID SlDetailKeyId,
                                    lineItem.Receiver# Receiver,
                                    lineItem.SLKeyID SlKeyId,
                                    lineItem.SMCo SmCo,
                                    lineItem.SMWorkOrder SmWorkOrder,
                                    lineItem.Scope Scope,
                                    lineItem.SMStandardItem SmStandardItem,
                                    lineItem.APTLKeyID AptlKeyId,
                                    lineItem.POItemLine PoItemLine,
                                    lineItem.SMCostType SmCostType,
                                    lineItem.SMJCCostType SmjcCostType,
                                    lineItem.SMPhaseGroup SmPhaseGroup,
                                    lineItem.SubjToOnCostYN SubjToOnCostYn,
                                    lineItem.ocApplyMth OcApplyMth,
                                    lineItem.ocApplyTrans OcApplyTrans,
                                    lineItem.ocApplyLine OcApplyLine,
                                    lineItem.ATOCategory AtoCategory,
                                    lineItem.ocSchemeID OcSchemeId,
                                    lineItem.ocMembershipNbr OcMembershipNbr,
                                    RTRIM(lineItem.SMPhase) SmPhase,
                                    lineItem.SMTaxLiability SmTaxLiability,
                                    header.KeyID TransactionEntryKeyId
                                    FROM bAPHB header WITH (NOLOCK) ";

        /// <summary>
        /// Passes every dependency straight to the base reader and keeps no injected state of its
        /// own.
        /// </summary>
        public ApInvoiceBatchEntryReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    }
}
