/*
 * Reads subcontracts for the cache writer from two tables: headers from subcon and line items from
 * sbcnln. Each query renames columns to readable fields and runs through
 * QueryForJObjectWithCustomFields on the same open connection.
 * PreviousAPICompatibility.JoinParentAndChildren then places each header's items in a
 * subcontract_lines property, pairing rows whose RECORD_id values are deeply equal, and the joined
 * headers are yielded one by one. The flow matches the budgets reader; only the key field and the
 * child property name differ.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using Dapper;
using Newtonsoft.Json;
using System.IO.Compression;
using System.Net.Http;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.JsonUtilities;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pm._2.subcontracts
{
    public class SubcontractsDataReader : DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;
        /// <summary>
        /// recnum is aliased RECORD_id here and in the item query, and that is the field the join
        /// compares. Header totals such as original_subcontract and changes use the same names as
        /// the per-line amounts.
        /// </summary>
        const string QUERY = @"SELECT 
                [_idnum] [idnum],
                [recnum] [RECORD_id],
                [ctcnum] [subcontract_num],
                [divnum] [cost_division],
                [vndnum] [vendor],
                [jobnum] [job],
                [phsnum] [phase],
                [dscrpt] [description],
                [taxdst] [tax_district],
                [usrdf1] [user_def1],
                [usrdf2] [user_def2],
                [status] [status],
                [contyp] [type],
                [rtnrte] [retention],
                [pmtbnd] [bid_bond],
                [prfbnd] [perf_bond],
                [appdte] [approved],
                [condte] [subcontract_date],
                [orgstr] [scheduled_start],
                [orgfin] [scheduled_finish],
                [strdte] [actual_start],
                [subcmp] [subst_complete],
                [findte] [actual_finish],
                [hotlst] [hot_list],
                [paysts] [hold_pay],
                [lckedt] [lock_edit],
                [entdte] [entered],
                [usrnme] [user],
                [cntttl] [original_subcontract],
                [chgttl] [changes],
                [ctcttl] [new_subcontract],
                [taxttl] [sales_tax_total],
                [invttl] [invoiced],
                [balttl] [remaining_total],
                [ntetxt] [notes],
                [gstamt] [gst],
                [pstamt] [pst],
                [hstamt] [hst],
                [insdte] [insdte],
                [insusr] [insusr],
                [upddte] [upddte],
                [updusr] [updusr]
            FROM 
                [subcon] WITH (NOLOCK) 
            Order By 
                [recnum]";
        /// <summary>
        /// Items are sorted by recnum and then by linnum. _idref appears as PARENT_idnum, but
        /// pairing uses RECORD_id. Because line amounts reuse header names, the same field name
        /// means a header total or a line amount depending on where it is nested.
        /// </summary>
        const string QUERY_ITEMS = @"SELECT 
                [_idnum] [idnum],
                [_idref] [PARENT_idnum],
                [recnum] [RECORD_id],
                [linnum] [line_num],
                [dscrpt] [description],
                [cstcde] [cost_code],
                [csttyp] [cost_type],
                [amount] [original_subcontract],
                [change] [changes],
                [cntrct] [new_subcontract],
                [gstsbj] [subject_to_gst],
                [pstsbj] [subject_to_pst],
                [hstsbj] [subject_to_hst],
                [billed] [invoiced],
                [remain] [remaining],
                [usrdf1] [user_defined],
                [ntetxt] [notes],
                [linref] [subcontract_line_reference__num],
                [insdte] [insdte],
                [insusr] [insusr],
                [upddte] [upddte],
                [updusr] [updusr]
            FROM 
                [sbcnln] WITH (NOLOCK)
            Order By 
                [recnum], [linnum]
            ";

        /// <summary>
        /// Only the system config is kept, because each enumeration gets its open connection from
        /// it.
        /// </summary>
        public SubcontractsDataReader(Sage100SystemConfig systemConfig, ILogger logger)
        {
            _systemConfig = systemConfig;
        }

        protected override IEnumerable<JObject> GetSage100Objects()
        {
            // Both queries run on this one connection. It stays open until enumeration of the
            // joined results ends, or until the caller abandons it by disposing the enumerator.
            using (var connection = _systemConfig.GetOpenConnection())
            {
                IEnumerable<JObject> mains = connection.QueryForJObjectWithCustomFields(QUERY);
                IEnumerable<JObject> possibleChildren = connection.QueryForJObjectWithCustomFields(QUERY_ITEMS);

                // For example, a header with RECORD_id 40 gets, under subcontract_lines, the items
                // whose RECORD_id is also 40. An item whose RECORD_id matches no header satisfies
                // this predicate for no header.
                var joined = PreviousAPICompatibility.JoinParentAndChildren(
                    mains
                    , new ChildForJoin { ParentPropertyNameToCreate = "subcontract_lines", Child = possibleChildren, Match = (p, c) => JToken.DeepEquals(p["RECORD_id"], c["RECORD_id"]) });

                foreach(var j in joined)
                {
                    yield return j;
                }
            }
        }
    }
}
