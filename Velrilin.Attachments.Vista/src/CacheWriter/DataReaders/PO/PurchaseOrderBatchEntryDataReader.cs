/*
 * Builds one JSON object per PO batch entry header from the bPOHB table, each carrying its
 * matching bPOIB line items in PurchaseOrderEntryLineItems. For every company in the squashed
 * config it opens a connection and runs the two-statement batch from GetSqlString through
 * QueryMultiple. It reads the header set and then the line set, and attaches lines to headers by
 * their shared Co, Mth, BatchId and BatchSeq. PoEntryHeaderSql and PoEntryLineSql hold only column
 * lists and a FROM clause; GetSqlString adds the join and a filter on either a company or a single
 * KeyID.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.PO;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.PO
{
    public class PurchaseOrderBatchEntryDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/po/1/po_batch_entries";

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
            // Each company gets its own connection and query round trip, and an empty company list
            // yields nothing. A company's connection and reader are disposed only after all of its
            // entries have been yielded or the caller abandons the enumeration.
            foreach (var org in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                using (var multi = conn.QueryMultiple(GetSqlString(_keyId),
                    new { Company = org, KeyID = _keyId }))
                {
                    // Result sets must be read in the order the statements run: headers first,
                    // then lines. Both are buffered so the line set can be scanned again for every
                    // header.
                    var purchaseOrderEntries = multi.Read<PurchaseOrderEntry>(buffered: true);
                    var poEntryLines = multi.Read<PurchaseOrderEntryLineItem>(buffered: true);

                    foreach (var purchaseOrderEntry in purchaseOrderEntries)
                    {
                        // Lines are matched on the four-part key Co, Mth, BatchId, BatchSeq,
                        // scanning all lines once per header, and a header with no lines gets an
                        // empty array. Example: a header with Co 1, BatchId 5 and BatchSeq 2 picks
                        // up only lines with the same Co, Mth, BatchId and BatchSeq, not every
                        // line that merely shares BatchId 5.
                        purchaseOrderEntry.PurchaseOrderEntryLineItems = poEntryLines.Where(x => x.Co == purchaseOrderEntry.Co &&
                                        x.Mth == purchaseOrderEntry.Mth && x.BatchId == purchaseOrderEntry.BatchId &&
                                        x.BatchSeq == purchaseOrderEntry.BatchSeq)
                                        .ToArray();

                        yield return JObject.FromObject(purchaseOrderEntry);
                    }
                }
            }
        }

        /// <summary>
        /// Returns two statements separated by a semicolon, which QueryMultiple reads as two result
        /// sets. The line statement starts FROM bPOHB header and inner-joins bPOIB, so it can
        /// filter lines by the header's Co or KeyID and report header.KeyID as PurchaseOrderKeyId;
        /// lines without a matching header are never returned. With keyId 42, the first set is the
        /// header whose KeyID is 42 and the second is every line sharing that header's Co, Mth,
        /// BatchId and BatchSeq.
        /// </summary>
        public static string GetSqlString(int? keyId = null)
        {
            if (keyId == null)
            {
                return $@"{PoEntryHeaderSql}
                    WHERE header.Co = @Company;

                    {PoEntryLineSql}
                    INNER JOIN bPOIB lineItem WITH (NOLOCK) ON 
                    header.Co = lineItem.Co and header.Mth = lineItem.Mth and header.BatchId = lineItem.BatchId and header.BatchSeq = lineItem.BatchSeq
                    WHERE header.Co = @Company";
            }

            return $@"{PoEntryHeaderSql}
                    WHERE header.KeyID = @KeyID;

                    {PoEntryLineSql}
                    INNER JOIN bPOIB lineItem WITH (NOLOCK) ON 
                    header.Co = lineItem.Co and header.Mth = lineItem.Mth and header.BatchId = lineItem.BatchId and header.BatchSeq = lineItem.BatchSeq
                    WHERE header.KeyID = @KeyID";
        }

        /// <summary>
        /// Column list and FROM clause only; the aliases match the mapped property names, and the
        /// trailing space lets a WHERE clause follow directly.
        /// </summary>
        private static string PoEntryHeaderSql
        {
            get
            {
                return @"SELECT header.Co Co,
                                                            header.Mth Mth,
                                                            header.BatchId BatchId,
                                                            header.BatchSeq BatchSeq,
                                                            header.BatchTransType BatchTransType,
                                                            header.PO Po,
                                                            header.VendorGroup VendorGroup,
                                                            header.Vendor Vendor,
                                                            header.Description Description,
                                                            header.OrderDate OrderDate,
                                                            header.OrderedBy OrderedBy,
                                                            header.ExpDate ExpDate,
                                                            header.Status Status,
                                                            header.JCCo JcCo,
                                                            header.Job Job,
                                                            header.INCo InCo,
                                                            header.Loc Loc,
                                                            header.ShipLoc ShipLoc,
                                                            header.Address Address,
                                                            header.City City,
                                                            header.State State,
                                                            header.Zip Zip,
                                                            header.ShipIns ShipIns,
                                                            header.HoldCode HoldCode,
                                                            header.PayTerms PayTerms,
                                                            header.CompGroup CompGroup,
                                                            header.Notes Notes,
                                                            header.UniqueAttchID UniqueAttchId,
                                                            header.Attention Attention,
                                                            header.PayAddressSeq PayAddressSeq,
                                                            header.POAddressSeq PoAddressSeq,
                                                            header.Address2 Address2,
                                                            header.KeyID KeyId,
                                                            header.Country Country
                                                  FROM bPOHB header WITH (NOLOCK) ";
            }
        }

        /// <summary>
        /// References the lineItem alias but declares only header in its FROM clause, so it is
        /// valid SQL only once GetSqlString appends the bPOIB join aliased lineItem. RTRIM strips
        /// trailing spaces from the phase codes, and header.KeyID is carried on each line as
        /// PurchaseOrderKeyId.
        /// </summary>
        private static string PoEntryLineSql
        {
            get
            {
                return @"SELECT lineItem.Co Co,
                                                            lineItem.Mth Mth,
                                                            lineItem.BatchId BatchId,
                                                            lineItem.BatchSeq BatchSeq,
                                                            lineItem.POItem PoItem,
                                                            lineItem.BatchTransType BatchTransType,
                                                            lineItem.ItemType ItemType,
                                                            lineItem.MatlGroup MatlGroup,
                                                            lineItem.Material Material,
                                                            lineItem.VendMatId VendMatId,
                                                            lineItem.Description Description,
                                                            lineItem.UM Um,
                                                            lineItem.RecvYN RecvYn,
                                                            lineItem.PostToCo PostToCo,
                                                            lineItem.Loc Loc,
                                                            lineItem.Job Job,
                                                            lineItem.PhaseGroup PhaseGroup,
                                                            RTRIM(lineItem.Phase) Phase,
                                                            lineItem.JCCType JccType,
                                                            lineItem.Equip Equip,
                                                            lineItem.CompType CompType,
                                                            lineItem.Component Component,
                                                            lineItem.EMGroup EmGroup,
                                                            lineItem.CostCode CostCode,
                                                            lineItem.EMCType EmcType,
                                                            lineItem.WO Wo,
                                                            lineItem.WOItem WoItem,
                                                            lineItem.GLCo GlCo,
                                                            lineItem.GLAcct GlAcct,
                                                            lineItem.ReqDate ReqDate,
                                                            lineItem.TaxGroup TaxGroup,
                                                            lineItem.TaxCode TaxCode,
                                                            lineItem.TaxType TaxType,
                                                            lineItem.OrigUnits OrigUnits,
                                                            lineItem.OrigUnitCost OrigUnitCost,
                                                            lineItem.OrigECM OrigEcm,
                                                            lineItem.OrigCost OrigCost,
                                                            lineItem.OrigTax OrigTax,
                                                            lineItem.Notes Notes,
                                                            lineItem.RequisitionNum RequisitionNum,
                                                            lineItem.PayCategory PayCategory,
                                                            lineItem.PayType PayType,
                                                            lineItem.INCo InCo,
                                                            lineItem.EMCo EmCo,
                                                            lineItem.JCCo JcCo,
                                                            lineItem.JCCmtdTax JcCmtdTax,
                                                            lineItem.JCRemCmtdTax JcRemCmtdTax,
                                                            lineItem.Supplier Supplier,
                                                            lineItem.SupplierGroup SupplierGroup,
                                                            lineItem.TaxRate TaxRate,
                                                            lineItem.GSTRate GstRate,
                                                            lineItem.SMCo SmCo,
                                                            lineItem.SMWorkOrder SmWorkOrder,
                                                            lineItem.SMScope SmScope,
                                                            lineItem.SMPhaseGroup SmPhaseGroup,
                                                            RTRIM(lineItem.SMPhase) SmPhase,
                                                            lineItem.SMJCCostType SmjcCostType,
                                                            lineItem.SMCostType SmCostType,
                                                            header.KeyID PurchaseOrderKeyId
                                                    FROM bPOHB header WITH (NOLOCK) ";
            }
        }

        /// <summary>
        /// Adds no state of its own; all dependencies go to the base reader.
        /// </summary>
        public PurchaseOrderBatchEntryDataReader(ViewpointSystemConfig systemConfig,
            IOrganizationContext organizationContext,
            ILogger logger,
            IHttpClientFactory httpClientFactory,
            ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    }
}
