/*
 * Reads employee daily time rows from the vPREmployeeDailyTime view over an open SqlConnection
 * using Dapper. EmployeeDailyTimeColumns lists the view's columns, and GetRecord passes that list
 * to KDS.IsEmployeePortalInstalled to choose between the wide select with the Employee Portal
 * columns and the narrow one. GetKey resolves a DailyTimeItem to the stored key fields, either by
 * KeyID or by PRCo, Employee, Date and Seq together, and returns null when no row matches. Callers
 * resolve the key first and then pass it to GetRecord, which uses only its KeyID.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.pr.v2.employee_daily_time._Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.pr.v2.employee_daily_time
{
    public static class Query
    {
        #region Queries With Employee Portal Installed

        /// <summary>
        /// Used only when every column in KDS's list exists on the view; SQL Server rejects a
        /// select that names a missing column, so GetRecord checks the columns before choosing this
        /// text.
        /// </summary>
        private static readonly string QUERY_WITH_EMPLOYEE_PORTAL = @"
            SELECT
                [PRCo]                [PRCo],
                [Employee]            [Employee],
                [Date]                [Date],
                [Seq]                 [Seq],
                [StartTime]           [StartTime],
                [StopTime]            [StopTime],
                [BreakHours]          [BreakHours],
                [Notes]               [Notes],
                [UniqueAttchID]       [UniqueAttchID],
                [KeyID]               [KeyID],

                -- JCJMKeyID to ModifiedByUserKeyID are avaiable only for systems with KDS/Keystyle/Employee Portal installed.
                [JCJMKeyID]           [JCJMKeyID],
                [JCJPKeyID]           [JCJPKeyID],
                [SMWorkOrderScopeID]  [SMWorkOrderScopeID],
                [SMPayType]           [SMPayType],
                [SMTripID]            [SMTripID],
                [StartGPSLong]        [StartGPSLong],
                [StartGPSLat]         [StartGPSLat],
                [StopGPSLong]         [StopGPSLong],
                [StopGPSLat]          [StopGPSLat],
                [AddedToHQBCKeyID]    [AddedToHQBCKeyID],
                [DateCreated]         [DateCreated],
                [DateModified]        [DateModified],
                [CreatedByUserKeyID]  [CreatedByUserKeyID],
                [ModifiedByUserKeyID] [ModifiedByUserKeyID]
            FROM
                [vPREmployeeDailyTime] (NOLOCK)
            WHERE
                [KeyID] = @KeyID";

        #endregion

        #region Queries Without Employee Portal Installed

        /// <summary>
        /// Selects only the base columns, so on records read with it the Employee Portal properties
        /// of EmployeeDailyTime keep their null defaults.
        /// </summary>
        private static readonly string QUERY_NO_EMPLOYEE_PORTAL = @"
            SELECT
                [PRCo]          [PRCo],
                [Employee]      [Employee],
                [Date]          [Date],
                [Seq]           [Seq],
                [StartTime]     [StartTime],
                [StopTime]      [StopTime],
                [BreakHours]    [BreakHours],
                [Notes]         [Notes],
                [UniqueAttchID] [UniqueAttchID],
                [KeyID]         [KeyID]
            FROM
                [vPREmployeeDailyTime] (NOLOCK)
            WHERE
                [KeyID] = @KeyID";

        #endregion

        /// <summary>
        /// Returns one row per column of the view and runs again on every call, because nothing
        /// here caches the result.
        /// </summary>
        private const string QUERY_COLUMNS = @"SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'vPREmployeeDailyTime'";

        /// <summary>
        /// GetKey fills {0} only with conditions built from nameof property names, so every
        /// compared value is sent as a Dapper parameter rather than as SQL text.
        /// </summary>
        private const string QUERY_KEY = @"SELECT KeyID, PRCo, Employee, Date, Seq FROM vPREmployeeDailyTime WHERE {0}";

        /// <summary>
        /// Takes each row's COLUMN_NAME as a string; the result is compared with KDS's column list.
        /// </summary>
        public static IEnumerable<string> EmployeeDailyTimeColumns(SqlConnection conn) =>
            conn.QueryForJObjectWithCustomFields(QUERY_COLUMNS)
                .Select(c => (c["COLUMN_NAME"].ToString()));

        /// <summary>
        /// Returns the key of the record if it exist, otherwise null
        /// </summary>
        /// <remarks>
        /// There is a class <see cref="DailyTimeItem"/> that is used to query since <see cref="JObject"/> does not play well with Dapper
        /// </remarks>
        /// <param name="conn"></param>
        /// <param name="__key"></param>
        /// <returns></returns>
        public static async Task<DailyTimeItem>GetKey(SqlConnection conn, DailyTimeItem __key) =>
            await conn.QueryFirstOrDefaultAsync<DailyTimeItem>(
                // if KeyID is set and not 0, then it is used to query. Otherwise PRCo, Employee, Date and Seq are used to query 
                string.Format(
                    QUERY_KEY,
                    __key.KeyID is { } l && l != 0
                        ? $"{nameof(DailyTimeItem.KeyID)} = @{nameof(DailyTimeItem.KeyID)}"
                        : $"{nameof(DailyTimeItem.PRCo)} = @{nameof(DailyTimeItem.PRCo)} AND {nameof(DailyTimeItem.Employee)} = @{nameof(DailyTimeItem.Employee)} AND {nameof(DailyTimeItem.Date)} = @{nameof(DailyTimeItem.Date)} AND {nameof(DailyTimeItem.Seq)} = @{nameof(DailyTimeItem.Seq)}"),
                __key);


        /// <summary>
        /// QueryFirstAsync throws when no row matches, unlike GetKey's QueryFirstOrDefaultAsync, so
        /// pass a key GetKey has already found. Only KeyID is sent, and each call runs the column
        /// query again before the select.
        /// </summary>
        public static async Task<EmployeeDailyTime> GetRecord(SqlConnection conn, DailyTimeItem __key) =>
            await conn.QueryFirstAsync<EmployeeDailyTime>(
                KDS.IsEmployeePortalInstalled(EmployeeDailyTimeColumns(conn))
                    ? QUERY_WITH_EMPLOYEE_PORTAL
                    : QUERY_NO_EMPLOYEE_PORTAL,
                new { __key.KeyID });
    }
}
