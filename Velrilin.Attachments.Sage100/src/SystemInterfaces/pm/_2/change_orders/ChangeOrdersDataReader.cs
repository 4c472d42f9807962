/*
 * Reads change orders from the prmchg table together with two kinds of detail lines from pmcgln
 * and sbcgln, renaming columns through SQL aliases and nesting each parent's matching detail rows
 * under it. Both public methods open a connection from the system config, run the same three
 * SELECTs with a different tail, and pass the three result sets to JoinParentAndChildren.
 * GetSage100Objects feeds the whole table to the base reader, while GetSage100Object loads one
 * record by recnum; the action handlers and validation use it to reread a single record.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.JsonUtilities;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pm._2.change_orders
{
    public class ChangeOrdersDataReader : DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;

        /// <summary>
        /// The query stops at the FROM clause so callers can append ORDER BY or WHERE. NOLOCK reads
        /// without taking shared locks. recnum is aliased RECORD_id, the same alias the detail
        /// queries use, and that alias is the key the join matches on.
        /// </summary>
        private const string QUERY_CHANGE_ORDER_SELECT = @"SELECT 
                [_idnum] [idnum],
                [recnum] [RECORD_id],
                [chgnum] [change_num],
                [chgdte] [order_date],
                [jobnum] [job],
                [phsnum] [phase],
                [dscrpt] [description],
                [reason] [reason],
                [usrdf1] [user_def1],
                [usrdf2] [user_def2],
                [pchord] [client_po_num],
                [subdte] [submitted],
                [aprdte] [approved_date],
                [invdte] [invoiced],
                [delreq] [delay_requested],
                [dysdly] [delay_approved],
                [chgtyp] [type],
                [status] [status],
                [submto] [submitted_to],
                [submby] [submitted_by],
                [reqamt] [requested],
                [appamt] [approved_amount],
                [cstamt] [budget],
                [ovhamt] [overhead],
                [pftamt] [approved_profit],
                [reqpft] [requested_profit],
                [entdte] [entered],
                [usrnme] [user],
                [chgscp] [scope],
                [hotlst] [hot_list],
                [lckedt] [lock_edit],
                [actper] [approved_period],
                [mrgamt] [gross_margin],
                [reqmrg] [req_gross_margin],
                [estamt] [estimate],
                [estovh] [estimated_o_h],
                [upgrde] [upgrade],
                [ntetxt] [notes],
                [postyr] [posting_year],
                [insdte] [insdte],
                [insusr] [insusr],
                [upddte] [upddte],
                [updusr] [updusr]
            FROM 
                [prmchg] WITH (NOLOCK)";

        /// <summary>
        /// Prime change detail lines. _idref is exposed as PARENT_idnum, but the join matches on
        /// RECORD_id rather than on this column.
        /// </summary>
        private const string QUERY_PRIME_CHANGE_DETAILS_SELECT = @"SELECT 
                [_idnum] [idnum],
                [_idref] [PARENT_idnum],
                [recnum] [RECORD_id],
                [linnum] [line_num],
                [dscrpt] [description],
                [estamt] [estimated],
                [ovhmrk] [o_h_rate],
                [pftmrk] [profit_rate],
                [reqprc] [requested],
                [aprprc] [approved],
                [cstcde] [cost_code],
                [csttyp] [cost_type],
                [usrdf1] [user_defined],
                [ntetxt] [notes],
                [insdte] [insdte],
                [insusr] [insusr],
                [upddte] [upddte],
                [updusr] [updusr]
            FROM 
                [pmcgln] WITH (NOLOCK)";

        /// <summary>
        /// Budget and subcontract change lines, which are matched to parents the same way as the
        /// prime details and nested under budget_sub_change_details.
        /// </summary>
        private const string QUERY_BUDGET_SUB_CHANGE_DETAILS_SELECT = @"SELECT 
                [_idnum] [idnum],
                [_idref] [PARENT_idnum],
                [recnum] [RECORD_id],
                [linnum] [line_num],
                [dscrpt] [description],
                [chghrs] [budget_hours],
                [chgunt] [budget_units],
                [bdgprc] [budget_amount],
                [vndnum] [vendor],
                [vndctc] [subcontract],
                [ctclin] [subcontract_line],
                [chgnum] [change_num],
                [chgsts] [status],
                [chgdte] [date],
                [cstcde] [cost_code],
                [csttyp] [cost_type],
                [usrdf1] [user_defined],
                [ntetxt] [change_order_notes],
                [linref] [subcontract_line_reference__num],
                [insdte] [insdte],
                [insusr] [insusr],
                [upddte] [upddte],
                [updusr] [updusr]
            FROM 
                [sbcgln] WITH (NOLOCK)";

        public ChangeOrdersDataReader(Sage100SystemConfig systemConfig, ILogger logger)
        {
            _systemConfig = systemConfig;
        }

        /// <summary>
        /// Because this method is an iterator, the connection opens and the queries run only when
        /// enumeration starts. The using block disposes the connection when enumeration ends or the
        /// enumerator is disposed. Parents are ordered by recnum, and detail rows by recnum and
        /// then line number.
        /// </summary>
        protected override IEnumerable<JObject> GetSage100Objects()
        {
            using (var connection = _systemConfig.GetOpenConnection())
            {
                var changeOrders = connection.QueryForJObjectWithCustomFields(
                    $@"{QUERY_CHANGE_ORDER_SELECT} ORDER BY [recnum]");

                var primeChangeDetails = connection.QueryForJObjectWithCustomFields(
                    $@"{QUERY_PRIME_CHANGE_DETAILS_SELECT} ORDER BY [recnum], [linnum]");

                var budgetSubChangeDetails = connection.QueryForJObjectWithCustomFields(
                    $@"{QUERY_BUDGET_SUB_CHANGE_DETAILS_SELECT} ORDER BY [recnum], [linnum]");

                var objects = JoinParentAndChildren(changeOrders, primeChangeDetails, budgetSubChangeDetails);

                foreach (var jObject in objects)
                {
                    yield return jObject;
                }
            }
        }

        public JObject GetSage100Object(long recNum)
        {
            using (var connection = _systemConfig.GetOpenConnection())
            {
                var changeOrders = connection.QueryForJObjectWithCustomFields(
                    $@"{QUERY_CHANGE_ORDER_SELECT}WHERE [recnum] = @recnum ORDER BY [recnum]", new Dictionary<string, object> { { "recnum", recNum } });

                var primeChangeDetails = connection.QueryForJObjectWithCustomFields(
                    $@"{QUERY_PRIME_CHANGE_DETAILS_SELECT}WHERE [recnum] = @recnum ORDER BY [recnum]", new Dictionary<string, object> { { "recnum", recNum } });

                var budgetSubChangeDetails = connection.QueryForJObjectWithCustomFields(
                    $@"{QUERY_BUDGET_SUB_CHANGE_DETAILS_SELECT}WHERE [recnum] = @recnum ORDER BY [recnum]", new Dictionary<string, object> { { "recnum", recNum } });

                var objects = JoinParentAndChildren(changeOrders, primeChangeDetails, budgetSubChangeDetails);

                return objects.FirstOrDefault();
            }
        }

        /// <summary>
        /// Each child row is attached to any parent whose RECORD_id token equals its own;
        /// DeepEquals compares token values rather than references. For example, a prmchg row with
        /// recnum 42 and two pmcgln rows with recnum 42 gives a parent whose prime_change_details
        /// holds those two rows, and sbcgln rows with other recnums are not placed under it.
        /// </summary>
        private static IEnumerable<JObject> JoinParentAndChildren(
            IEnumerable<JObject> changeOrderData,
            IEnumerable<JObject> primeChangeDetailsData,
            IEnumerable<JObject> budgetSubChangeDetailsData)
        {
            return changeOrderData.JoinChildren(new ChildForJoin[]
            {
                new ChildForJoin
                {
                    ParentPropertyNameToCreate = "prime_change_details",
                    Child = primeChangeDetailsData,
                    Match = (p, c) => JToken.DeepEquals(p["RECORD_id"], c["RECORD_id"])
                },
                new ChildForJoin
                {
                    ParentPropertyNameToCreate = "budget_sub_change_details",
                    Child = budgetSubChangeDetailsData,
                    Match = (p, c) => JToken.DeepEquals(p["RECORD_id"], c["RECORD_id"])
                }
            });
        }
    }
}
