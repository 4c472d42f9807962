
/*
 * Reads purchase orders from pchord and their line rows from pcorln, nests each order's lines
 * under a new line_items property, and yields the combined JObjects one at a time. Both queries
 * run over one connection, which opens when enumeration begins. The connection is disposed after
 * the last order is yielded, or when the caller stops early and disposes the enumerator. Keys in
 * the output are the SQL column aliases.
 */
using System.Collections.Generic;
using GnetLogger;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.JsonUtilities;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.purchase_orders
{
    public class PurchaseOrdersDataReader : DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;

        private const string PurchaseOrderSelectSql =
@"SELECT
  [_idnum] [idnum],
  [recnum] [purchase_order_id],
  [ordnum] [purchase_order_num],
  [orddte] [purchase_order_date],
  [vndnum] [vendor_id],
  [attion] [attention],
  [odrdby] [employee_id],
  [jobnum] [job_id],
  [phsnum] [phase_id],
  [eqpmnt] [equipment_id],
  [dscrpt] [description],
  [docnum] [document_num],
  [docsrc] [source],
  [taxdst] [tax_district],
  [appdte] [approved],
  [schdte] [scheduled],
  [deldte] [delivery],
  [delvia] [via],
  [ordtrm] [terms],
  [ordtyp] [purchase_order_type_id],
  [status] [status],
  [addrs1] [address_1],
  [addrs2] [address_2],
  [ctynme] [city],
  [state_] [state],
  [zipcde] [zip],
  [usrdf1] [user_def1],
  [usrdf2] [user_def2],
  [rcvdte] [received],
  [currnt] [current],
  [cancel] [canceled],
  [subttl] [subtotal],
  [slstax] [sales_tax],
  [pchttl] [total],
  [pchbal] [balance],
  [entdte] [entered],
  [usrnme] [user],
  [hotlst] [hot_list],
  [lckedt] [lock_edit],
  [ntetxt] [notes],
  [tsknum] [task],
  [issdat] [issued_date],
  [issbch] [issued_batch_num],
  [gstamt] [gst],
  [pstamt] [pst],
  [hstamt] [hst],
  [expcst] [expected_cost],
  [insdte] [insdte],
  [insusr] [insusr],
  [upddte] [upddte],
  [updusr] [updusr]
FROM [pchord] WITH (NOLOCK)
     ORDER BY [_idnum]";

        /// <summary>
        /// Lines are sorted by _idref, which is the parent order's _idnum, and then by their own
        /// _idnum, so each order's lines come back adjacent and in _idnum order.
        /// </summary>
        private const string PurchaseOrderLineItemSelectSql =
@"SELECT
  [_idnum] [idnum],
  [_idref] [purchase_order_idnum],
  [recnum] [purchase_order_id],
  [linnum] [line_num],
  [prtnum] [part_id],
  [prtdsc] [description],
  [alpnum] [alpha_part_num],
  [untdsc] [unit],
  [linqty] [quantity],
  [linprc] [price],
  [extttl] [total],
  [rcvdte] [to_date],
  [currnt] [current],
  [cancel] [canceled],
  [gstsbj] [subject_to_gst],
  [pstsbj] [subject_to_pst],
  [hstsbj] [subject_to_hst],
  [cstcde] [cost_code_id],
  [csttyp] [cost_type],
  [invloc] [inventory_location],
  [lgract] [account],
  [subact] [subaccount],
  [usrdf1] [user_defined],
  [ntetxt] [notes],
  [insdte] [insdte],
  [insusr] [insusr],
  [upddte] [upddte],
  [updusr] [updusr]
FROM [pcorln] WITH (NOLOCK)
     ORDER BY [_idref], [_idnum]";


        public PurchaseOrdersDataReader(Sage100SystemConfig systemConfig, ILogger logger)
        {
            _systemConfig = systemConfig;
        }

        protected override IEnumerable<JObject> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                
                var purchaseOrders = conn.QueryForJObjectWithCustomFields(PurchaseOrderSelectSql);

                // A line belongs to an order when the line's purchase_order_idnum (its _idref)
                // equals the order's idnum (its _idnum); recnum values play no part. For example,
                // an order with idnum 40 receives every pcorln row whose _idref is 40 under
                // line_items.
                var allPurchaseOrders = purchaseOrders.JoinChildren(
                    new ChildForJoin()
                    {
                        ParentPropertyNameToCreate = "line_items",
                        Child = conn.QueryForJObjectWithCustomFields(PurchaseOrderLineItemSelectSql),
                        Match = (p, c) =>
                        {
                            // DeepEquals compares the two tokens by value, so separately read
                            // tokens that hold the same number still match.
                            return JToken.DeepEquals(p["idnum"], c["purchase_order_idnum"]);
                        }
                    }
                );
                // Yielding inside the using block keeps the connection open until the caller has
                // finished enumerating.
                foreach (var item in allPurchaseOrders)
                {
                    yield return item;
                }
            }
        }
    }
}
