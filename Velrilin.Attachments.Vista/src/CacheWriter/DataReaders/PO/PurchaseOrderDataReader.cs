/*
 * Builds one JSON object per purchase order from bPOHD, with its bPOIT items nested in
 * PurchaseOrderItems, for each company in the squashed config. Per company it opens one
 * connection, runs the header query and the item query, and merges the two result streams in a
 * single forward pass rather than looking items up per order. The merge depends on both queries
 * sorting by POCo then PO, so that each order's items arrive as one contiguous run in the same
 * order as the headers. Both queries share one WHERE shape, selecting by company when _keyId is
 * null and by a single header KeyID otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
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
    public class PurchaseOrderDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/po/1/purchase_orders";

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
            // Each company is processed with its own connection, which the iterator keeps open
            // until every order for that company has been yielded or the caller stops enumerating.
            // An empty company list yields nothing.
            foreach (var org in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    var purchaseOrders = conn.QueryUnbuffered<PurchaseOrder>(PurchaseOrderHeaderSql, new { Company = org, KeyID = _keyId });
                    // Both queries get the same parameter values, so headers and items cover
                    // exactly the same set of orders.
                    var purchaseOrderItems = conn.QueryUnbuffered<PurchaseOrderItem>(PurchaseOrderItemSql, new { Company = org, KeyID = _keyId });

                    using (var purchaseOrderEnumerator = purchaseOrders.GetEnumerator())
                    {
                        using (var purchaseOrderItemEnumerator = purchaseOrderItems.GetEnumerator())
                        {
                            // Both enumerators are primed before the loop, so on each outer pass
                            // Current already holds the next unconsumed order and the next
                            // unconsumed item.
                            purchaseOrderEnumerator.MoveNext();
                            purchaseOrderItemEnumerator.MoveNext();
                            do
                            {
                                var purchaseOrder = purchaseOrderEnumerator.Current;
                                // Skips a null Current, as when the priming MoveNext found no
                                // header rows, so a company with no orders yields nothing.
                                if (purchaseOrder != null)
                                {
                                    var orderItems = new List<PurchaseOrderItem>();
                                    // Collects items while they belong to the current order; the
                                    // do-while checks Current before advancing, so an item left
                                    // over from the previous order's break is considered first.
                                    do
                                    {
                                        var orderItem = purchaseOrderItemEnumerator.Current;
                                        if (orderItem != null)
                                        {
                                            // On the first item of a different order the loop
                                            // breaks without calling MoveNext, leaving that item
                                            // as Current for the next outer pass. Example: orders
                                            // A and B with items A1, A2, B1: A takes A1 and A2 and
                                            // breaks on B1; the outer loop moves to B, which takes
                                            // B1, then MoveNext returns false and the inner loop
                                            // ends.
                                            if (orderItem.PoCo != purchaseOrder.PoCo ||
                                                orderItem.Po != purchaseOrder.Po)
                                            {
                                                break;
                                            }

                                            // A match is added, and the while condition then
                                            // advances to the next item.
                                            orderItems.Add(orderItem);
                                        }
                                    } while (purchaseOrderItemEnumerator.MoveNext());


                                    // An order with no items gets an empty array, because the
                                    // first item it sees already belongs to a later order or no
                                    // items remain.
                                    purchaseOrder.PurchaseOrderItems = orderItems.ToArray();

                                    // The order is serialised with its items already attached, so
                                    // each yielded token is a complete order.
                                    var purchaseOrderJson = JToken.FromObject(purchaseOrder);

                                    yield return purchaseOrderJson;
                                }
                            } while (purchaseOrderEnumerator.MoveNext());
                        }
                    }
                }
            }
        }

        private static string PurchaseOrderHeaderSql
        {
            get
            {
                return @"SELECT header.POCo PoCo,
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
                                                                  header.MthClosed MthClosed,
                                                                  header.InUseMth InUseMth,
                                                                  header.InUseBatchId InUseBatchId,
                                                                  header.Approved Approved,
                                                                  header.ApprovedBy ApprovedBy,
                                                                  header.Purge Purge,
                                                                  header.Notes Notes,
                                                                  header.AddedMth AddedMth,
                                                                  header.AddedBatchID AddedBatchId,
                                                                  header.UniqueAttchID UniqueAttchId,
                                                                  header.Attention Attention,
                                                                  header.PayAddressSeq PayAddressSeq,
                                                                  header.POAddressSeq PoAddressSeq,
                                                                  header.Address2 Address2,
                                                                  header.KeyID KeyId,
                                                                  header.POCloseBatchID PoCloseBatchId,
                                                                  header.Country Country,
                                                                  header.DocType DocType
                                                            FROM bPOHD header WITH (NOLOCK) 
                                                            WHERE (@KeyID is null AND header.POCo = @Company) OR (header.KeyID = @KeyID ) 
                                                            ORDER BY header.POCo, header.PO;";
            }
        }

        /// <summary>
        /// Joins items to their headers so it can apply the same company or header-KeyID filter as
        /// the header query; items without a header row are not returned. Sorting by POCo, PO and
        /// then POItem keeps each order's items contiguous and in item order, matching the header
        /// sort, and changing either ORDER BY breaks the merge. RTRIM strips trailing spaces from
        /// the phase codes.
        /// </summary>
        private static string PurchaseOrderItemSql
        {
            get
            {
                return @"SELECT item.POCo PoCo,
                                                                item.PO Po,
                                                                item.POItem PoItem,
                                                                item.ItemType ItemType,
                                                                item.MatlGroup MatlGroup,
                                                                item.Material Material,
                                                                item.VendMatId VendMatId,
                                                                item.Description Description,
                                                                item.UM Um,
                                                                item.RecvYN RecvYn,
                                                                item.PostToCo PostToCo,
                                                                item.Loc Loc,
                                                                item.Job Job,
                                                                item.PhaseGroup PhaseGroup,
                                                                RTRIM(item.Phase) Phase,
                                                                item.JCCType JccType,
                                                                item.Equip Equip,
                                                                item.CompType CompType,
                                                                item.Component Component,
                                                                item.EMGroup EmGroup,
                                                                item.CostCode CostCode,
                                                                item.EMCType EmcType,
                                                                item.WO Wo,
                                                                item.WOItem WoItem,
                                                                item.GLCo GlCo,
                                                                item.GLAcct GlAcct,
                                                                item.ReqDate ReqDate,
                                                                item.TaxGroup TaxGroup,
                                                                item.TaxCode TaxCode,
                                                                item.TaxType TaxType,
                                                                item.OrigUnits OrigUnits,
                                                                item.OrigUnitCost OrigUnitCost,
                                                                item.OrigECM OrigEcm,
                                                                item.OrigCost OrigCost,
                                                                item.OrigTax OrigTax,
                                                                item.CurUnits CurUnits,
                                                                item.CurUnitCost CurUnitCost,
                                                                item.CurECM CurEcm,
                                                                item.CurCost CurCost,
                                                                item.CurTax CurTax,
                                                                item.RecvdUnits RecvdUnits,
                                                                item.RecvdCost RecvdCost,
                                                                item.BOUnits BoUnits,
                                                                item.BOCost BoCost,
                                                                item.TotalUnits TotalUnits,
                                                                item.TotalCost TotalCost,
                                                                item.TotalTax TotalTax,
                                                                item.InvUnits InvUnits,
                                                                item.InvCost InvCost,
                                                                item.InvTax InvTax,
                                                                item.RemUnits RemUnits,
                                                                item.RemCost RemCost,
                                                                item.RemTax RemTax,
                                                                item.InUseMth InUseMth,
                                                                item.InUseBatchId InUseBatchId,
                                                                item.PostedDate PostedDate,
                                                                item.Notes Notes,
                                                                item.RequisitionNum RequisitionNum,
                                                                item.AddedMth AddedMth,
                                                                item.AddedBatchID AddedBatchId,
                                                                item.UniqueAttchID UniqueAttchId,
                                                                item.PayCategory PayCategory,
                                                                item.PayType PayType,
                                                                item.KeyID KeyId,
                                                                item.INCo InCo,
                                                                item.EMCo EmCo,
                                                                item.JCCo JcCo,
                                                                item.JCCmtdTax JcCmtdTax,
                                                                item.JCRemCmtdTax JcRemCmtdTax,
                                                                item.Supplier Supplier,
                                                                item.SupplierGroup SupplierGroup,
                                                                item.TaxRate TaxRate,
                                                                item.GSTRate GstRate,
                                                                item.SMCo SmCo,
                                                                item.SMWorkOrder SmWorkOrder,
                                                                item.InvMiscAmt InvMiscAmt,
                                                                item.SMScope SmScope,
                                                                item.SMPhaseGroup SmPhaseGroup,
                                                                RTRIM(item.SMPhase) SmPhase,
                                                                item.SMJCCostType SmjcCostType,
                                                                item.SMCostType SmCostType
                                                        FROM bPOHD header WITH (NOLOCK)
                                                        INNER JOIN bPOIT item WITH (NOLOCK) 
                                                            on header.POCo = item.POCo AND
                                                               header.PO = item.PO 
                                                        WHERE 
                                                        (
                                                            @KeyID is null AND
                                                            header.POCo = @Company
                                                        )
                                                        OR (header.KeyID = @KeyID)
                                                        ORDER BY header.POCo, header.PO, item.POItem";
            }
        }

        /// <summary>
        /// Adds no state of its own; all dependencies go to the base reader.
        /// </summary>
        public PurchaseOrderDataReader(ViewpointSystemConfig systemConfig,
            IOrganizationContext organizationContext,
            ILogger logger,
            IHttpClientFactory httpClientFactory,
            ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    }
}
