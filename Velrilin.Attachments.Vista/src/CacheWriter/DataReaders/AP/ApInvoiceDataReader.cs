/*
 * Reads invoice headers from bAPTH and their lines from APTL, returning each header as a JSON
 * token with its lines nested in InvoiceLines. GetSqlString appends a company or single-KeyID
 * filter to the header SELECT and to a line SELECT that starts from the same header table, then
 * sends both as one batch. GetViewpointObjects reads the header set first and the line set second.
 * It groups lines on the header KeyID that each line row carries as InvoiceHeaderKeyId, and
 * attaches the matching group before serializing. The remaining overrides give the base class its
 * endpoint, unique property and audit answers.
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
    /// Follows the same header-plus-lines pattern as ApInvoiceBatchEntryReader, but links lines to
    /// headers by APCo, Mth and APTrans rather than by BatchId and BatchSeq.
    /// </summary>
    public class ApInvoiceDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// With a value, narrows both statements to the header whose KeyID matches; null selects
        /// every header for the configured companies.
        /// </summary>
        private readonly int? _keyId;
        
        protected override string DataObjectCacheEndpoint => "Viewpoint/ap/1/invoice";
        /// <summary>
        /// KeyID here is the bAPTH header key. Line rows also carry their own KeyID, but that one
        /// appears only inside the nested InvoiceLines.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new List<string> { "KeyID" };

        /// <summary>
        /// Returns false on every call; FindChangedRecordParametersViaAudit below throws
        /// NotImplementedException rather than returning parameters.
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
        /// An iterator: the query runs when enumeration starts. The connection and grid reader are
        /// disposed only after the last invoice is yielded or the caller disposes the enumerator. A
        /// half-consumed sequence that is never disposed therefore keeps the connection open.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Both anonymous-object members are sent. The null branch of the SQL uses only
            // @Companies, which Dapper expands into a parameter list, and the other branch uses
            // only @KeyID.
            using (var conn = GetOpenConnection())
            using (var multi = conn.QueryMultiple(GetSqlString(_keyId), new { companyConfigSquashed.Companies, KeyID = _keyId }))
            {
                // Result sets come back in batch order, so the Invoice read has to precede the
                // InvoiceLine read. Swapping them would map line columns onto Invoice objects.
                var parents = multi.Read<Invoice>();
                // Lines are bucketed by InvoiceHeaderKeyId, the header.KeyID alias from
                // InvoiceItemSql, not by the line's own KeyId. The grouping is deferred and is
                // recomputed on each enumeration inside the loop.
                var invoiceLineItems = multi.Read<InvoiceLine>().GroupBy(x => x.InvoiceHeaderKeyId);

                foreach (var invoice in parents) {
                    // There is at most one group per key, so SingleOrDefault yields that group or
                    // null. Example: a header with KeyId 42 and four matching line rows gets a
                    // four-element array. A header with no APTL rows has nothing from the inner
                    // join, so its InvoiceLines stays null.
                    invoice.InvoiceLines = invoiceLineItems.Where(x => x.Key == invoice.KeyId).SingleOrDefault()?.ToArray();
                    // JToken.FromObject builds the object token for the Invoice, including its
                    // nested line array, with Json.NET's default serializer.
                    yield return JToken.FromObject(invoice);
                }
            }
        }

        public static string GetSqlString(int? keyId)
            => keyId == null 
                    ? $@"{InvoiceHeaderSql}
                    WHERE header.APCo IN @Companies;

                    {InvoiceItemSql}
                    INNER JOIN APTL lineItem WITH (NOLOCK) ON 
                    header.APCo = lineItem.APCo AND header.Mth = lineItem.Mth and header.APTrans = lineItem.APTrans
                    WHERE header.APCo IN @Companies"
                    : $@"{InvoiceHeaderSql}
                    WHERE header.KeyID = @KeyID;
                    
                    {InvoiceItemSql}
                    INNER JOIN APTL lineItem WITH (NOLOCK) ON 
                    header.APCo = lineItem.APCo AND header.Mth = lineItem.Mth and header.APTrans = lineItem.APTrans
                    WHERE header.KeyID = @KeyID";

        /// <summary>
        /// Column list for bAPTH, aliased to names Dapper maps onto Invoice; KeyID becomes KeyId,
        /// which GetViewpointObjects compares with each line group's key. The text stops after FROM
        /// with a trailing space, so GetSqlString can append its WHERE directly. The NOLOCK hint
        /// reads without shared locks, so uncommitted changes may be seen.
        /// </summary>
        public static string InvoiceHeaderSql =>
            @"SELECT header.APCo ApCo,
                                    header.Mth Mth,
                                    header.APTrans ApTrans,
                                    header.VendorGroup VendorGroup,
                                    header.Vendor Vendor,
                                    header.InvId InvId,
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
                                    header.OpenYN OpenYn,
                                    header.InUseMth InUseMth,
                                    header.InUseBatchId InUseBatchId,
                                    header.BatchId BatchId,
                                    header.Purge Purge,
                                    header.InPayControl InPayControl,
                                    header.PayAddInfo PayAddInfo,
                                    header.DocName DocName,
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
                                    header.Notes Notes,
                                    header.UniqueAttchID UniqueAttchId,
                                    header.AddressSeq AddressSeq,
                                    header.KeyID KeyId,
                                    header.PayCountry PayCountry,
                                    header.SLKeyID SlKeyId
                                    FROM bAPTH header WITH (NOLOCK) ";

        /// <summary>
        /// Line column list mapped onto InvoiceLine. It starts from the bAPTH header alias and is
        /// not a complete statement until GetSqlString appends the APTL join and the filter.
        /// Receiver# gets the alias Receiver, since a property name cannot carry #, and RTRIM
        /// removes trailing spaces from Phase and SMPhase. The final column, header.KeyID as
        /// InvoiceHeaderKeyId, is the only link back to the parent invoice used for grouping.
        /// </summary>
        public static string InvoiceItemSql =>
@"SELECT lineItem.APCo ApCo,
                                    lineItem.Mth Mth,
                                    lineItem.APTrans ApTrans,
                                    lineItem.APLine ApLine,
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
                                    lineItem.Notes Notes,
                                    lineItem.POPayTypeYN PoPayTypeYn,
                                    lineItem.UniqueAttchID UniqueAttchId,
                                    lineItem.PayCategory PayCategory,
                                    lineItem.KeyID KeyId,
                                    lineItem.Receiver# Receiver,
                                    lineItem.SLKeyID SlKeyId,
                                    lineItem.SMCo SmCo,
                                    lineItem.SMWorkOrder SmWorkOrder,
                                    lineItem.Scope Scope,
                                    lineItem.SMStandardItem SmStandardItem,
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
                                    header.KeyID InvoiceHeaderKeyId
                                    FROM bAPTH header WITH (NOLOCK) ";

        /// <summary>
        /// Hands every injected service to ViewpointDataReaderBase; nothing else is initialized
        /// here.
        /// </summary>
        public ApInvoiceDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    }
}
