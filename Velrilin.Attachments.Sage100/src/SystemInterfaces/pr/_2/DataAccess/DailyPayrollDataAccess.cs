/*
 * Provides static queries over the daily payroll table dlypyr and returns each row as a JSON
 * object named by the column aliases. One method reads every row. Another fetches the single row
 * for a work date and line number. A third fetches several rows by paired dates and line numbers
 * in one statement. Callers supply the open connection and keep ownership of it.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pr._2.DataAccess
{
    public static class DailyPayrollDataAccess
    {
        /// <summary>
        /// This query has no WHERE or ORDER BY of its own, so the lookup methods append their
        /// conditions directly after it. QueryAll therefore returns rows in no guaranteed order.
        /// </summary>
        private const string _select = @"
            SELECT  [_idnum] [idnum]
                   ,[paydte] [date]
                   ,[linnum] [line_num]
                   ,[empnum] [employee]
                   ,[dscrpt] [description]
                   ,[wrkord] [service_order_num]
                   ,[jobnum] [job]
                   ,[eqpnum] [equipment_repaired]
                   ,[loctax] [locality]
                   ,[crtfid] [certified]
                   ,[phsnum] [phase]
                   ,[cstcde] [cost_code]
                   ,[paytyp] [pay_type]
                   ,[paygrp] [paygroup]
                   ,[payrte] [pay_rate]
                   ,[payhrs] [hours]
                   ,[pcerte] [piece_rate]
                   ,[pieces] [pieces]
                   ,[cmpcde] [comp_code]
                   ,[dptmnt] [department]
                   ,[opreqp] [operated_equipment]
                   ,[eqpunt] [cost_unit]
                   ,[oprhrs] [operated]
                   ,[stdhrs] [standby]
                   ,[idlhrs] [idle]
                   ,[bllunt] [rental_unit]
                   ,[oprbll] [operated_rental]
                   ,[stdbll] [standby_rental]
                   ,[idlbll] [idle_rental]
                   ,[usrdf1] [user_defined]
                   ,[ntetxt] [notes]
                   ,[absnce] [absence]
                   ,[lineid] [line_id_number]
                   ,[insdte] [insdte]
                   ,[insusr] [insusr]
                   ,[upddte] [upddte]
                   ,[updusr] [updusr]
            FROM
                [dlypyr] WITH (NOLOCK)";

        public static IEnumerable<JObject> QueryAll(IDbConnection connection)
        {
            return connection.QueryForJObjectWithCustomFields(_select);
        }

        public static JObject QueryByWorkDateAndLineId(string workDate, int lineId, IDbConnection connection)
        {
            var whereClause = $" WHERE paydte = @workDate AND linnum = @lineId";

            var parameters = new Dictionary<string, object>
            {
                { "workDate", workDate },
                { "lineId", lineId }
            };

            // Single throws when no row matches or when more than one row matches, so the date and
            // line number pair must identify exactly one entry.
            return connection.QueryForJObjectWithCustomFields(_select + whereClause, parameters).Single();
        }
        
        public static IEnumerable<JObject> QueryByWorkDateAndLineId(IEnumerable<string> workDates, IEnumerable<int> lineIds, IDbConnection connection)
        {
            // Both sequences are materialized once so they can be counted and indexed. Entry i of
            // each list forms one lookup pair.
            List<string> workDatesList = workDates.ToList();
            List<int> lineIdsList = lineIds.ToList();
            if (workDatesList.Count != lineIdsList.Count)
            {
                throw new System.ArgumentException("The number of work dates must match the number of line IDs.");
            }
            
            List<string> whereClauses = new List<string>();
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            for (int i = 0; i < workDatesList.Count; i++)
            {
                string workDateParam = $"@workDate{i}";
                string lineIdParam = $"@lineId{i}";
                
                // Each pair gets its own numbered parameters, and the values stay out of the SQL
                // text. For example, dates d0 and d1 with line ids 3 and 7 yield (paydte =
                // @workDate0 AND linnum = @lineId0) OR (paydte = @workDate1 AND linnum =
                // @lineId1).
                whereClauses.Add($"(paydte = {workDateParam} AND linnum = {lineIdParam})");
                parameters.Add(workDateParam, workDatesList[i]);
                parameters.Add(lineIdParam, lineIdsList[i]);
            }
            
            string whereClause = " WHERE " + string.Join(" OR ", whereClauses);
            // Results are sorted by line number only, so rows that share a line number on
            // different dates have no set relative order.
            string sql = _select + whereClause + $" ORDER BY linnum";
            
            // ToList reads every row before the method returns, so the caller receives a fully
            // built list.
            return connection.QueryForJObjectWithCustomFields(sql, parameters).ToList();
        }
    }
}
