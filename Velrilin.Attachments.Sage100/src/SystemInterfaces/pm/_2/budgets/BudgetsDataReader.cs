/*
 * Reads project budgets for the cache writer with two queries on one open connection: budget
 * headers from the budget table and budget lines from bdglin. Both queries rename source columns
 * to readable field names and run through QueryForJObjectWithCustomFields.
 * PreviousAPICompatibility.JoinParentAndChildren then attaches lines to headers under a
 * budget_lines property, matching on job_id, and the result is yielded one header at a time.
 * Because GetSage100Objects is an iterator, nothing runs until the caller starts enumerating, and
 * the connection is disposed when enumeration ends or the enumerator is disposed.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Dapper;
using Velrilin.Attachments.Sage100.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.IO.Compression;
using System.Net.Http;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.JsonUtilities;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pm._2.budgets
{
    public class BudgetsDataReader : DataReaderBase
    {
        private readonly Sage100SystemConfig _systemConfig;
        /// <summary>
        /// Headers are ordered by recnum, which is exposed as job_id. NOLOCK lets the read go ahead
        /// without waiting on writers' locks, so it can see data that is not yet committed.
        /// </summary>
        private const string QUERY = @"SELECT 
                [_idnum] [idnum],
                [recnum] [job_id],
                [lckedt] [lock_edit],
                [edtdte] [edited],
                [usrnme] [user],
                [ntetxt] [notes],
                [insdte] [insdte],
                [insusr] [insusr],
                [upddte] [upddte],
                [updusr] [updusr]
            FROM 
                [budget] WITH (NOLOCK)
            ORDER BY
                [recnum]";

        /// <summary>
        /// Lines are sorted by job and then by line number. Each row carries its header's _idref as
        /// PARENT_idnum, but the join below pairs rows on job_id instead.
        /// </summary>
        private const string QUERY_LINES = @"SELECT 
                [_idnum] [idnum],
                [_idref] [PARENT_idnum],
                [recnum] [job_id],
                [phsnum] [phase],
                [linnum] [line_num],
                [cstcde] [cost_code],
                [hrsbdg] [hours],
                [matbdg] [material],
                [labbdg] [labor],
                [eqpbdg] [equipment],
                [subbdg] [subcontract],
                [othbdg] [other],
                [usrcs6] [user_def_type_6],
                [usrcs7] [user_def_type_7],
                [usrcs8] [user_def_type_8],
                [usrcs9] [user_def_type_9],
                [ttlbdg] [total],
                [untdsc] [unit],
                [estunt] [quantity],
                [untcst] [unit_cost],
                [usrdf1] [user_defined],
                [ntetxt] [notes],
                [hrsorg] [orig_hours],
                [matorg] [orig_material],
                [laborg] [orig_labor],
                [eqporg] [orig_equipment],
                [suborg] [orig_subcontract],
                [othorg] [orig_other],
                [cs6org] [orig_user_def_type_6],
                [cs7org] [orig_user_def_type_7],
                [cs8org] [orig_user_def_type_8],
                [cs9org] [orig_user_def_type_9],
                [ttlorg] [orig_total],
                [euntor] [orig_quantity],
                [ucstor] [org_unit_cost],
                [insdte] [insdte],
                [insusr] [insusr],
                [upddte] [upddte],
                [updusr] [updusr]
            FROM 
                [bdglin] WITH (NOLOCK)
            ORDER BY
                [recnum], [linnum]";

        /// <summary>
        /// Only the system config is kept, because each enumeration gets its open connection from
        /// it.
        /// </summary>
        public BudgetsDataReader(Sage100SystemConfig systemConfig, ILogger logger)
        {
            _systemConfig = systemConfig;
        }

        protected override IEnumerable<JObject> GetSage100Objects()
        {
            // The connection opens on the first MoveNext, not when the method is called. It stays
            // open while the caller walks the yielded headers.
            using (var connection = _systemConfig.GetOpenConnection())
            {
                IEnumerable<JObject> mains = connection.QueryForJObjectWithCustomFields(QUERY);
                IEnumerable<JObject> possibleChildren = connection.QueryForJObjectWithCustomFields(QUERY_LINES);

                // Match compares job_id tokens with JToken.DeepEquals. For example, a header with
                // job_id 12 pairs with every line whose job_id is also 12, and the join places
                // those lines in that header's budget_lines.
                var joined = PreviousAPICompatibility.JoinParentAndChildren(
                    mains
                    , new ChildForJoin { ParentPropertyNameToCreate = "budget_lines", Child = possibleChildren, Match = (p, c) => JToken.DeepEquals(p["job_id"], c["job_id"]) });

                foreach (var j in joined)
                {
                    yield return j;
                }
            }
        }
    }

}
