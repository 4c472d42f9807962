/*
 * Reads AP unapproved invoices for a company and turns each APUI header into a JSON object. Each
 * header carries its APUR reviewers and its APUL lines, and each line carries its own reviewers.
 * Headers, lines and reviewers come from separate queries on one open connection and are matched
 * in memory on APCo, UIMth and UISeq, with Line added for line reviewers. When a KeyID is given,
 * every query is narrowed to that one header. Reviewers and LineItems are stored as JSON strings,
 * and line dates are shifted from the server's local time to UTC.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GnetLogger;

namespace Velrilin.Attachments.Vista.ap.v2.unapproved_invoices
{
    /// <summary>
    /// GetViewpointObjects feeds the base class every header of every company. GetCacheChanges in
    /// the action handler uses the KeyID form to read a single invoice.
    /// </summary>
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// How far the SQL Server's local clock is ahead of UTC.
        /// </summary>
        private static System.TimeSpan GetJsonToSqlTimeShift(IDbConnection connection) =>
            System.TimeSpan.FromMinutes(connection.ExecuteScalar<int>("SELECT DATEDIFF(MINUTE, GETUTCDATE(), GETDATE())"));

        /// <summary>
        /// Turns every date of the object from the SQL Server's local time into UTC.
        /// </summary>
        private static void ConvertObjectTimesFromSqlToJson(JObject obj, System.TimeSpan timeShift)
        {
            // Only top-level Date properties change; nested tokens are left alone. With a shift of
            // 120 minutes, a 10:00 value becomes 08:00 marked as UTC.
            foreach (var property in obj.Properties().Where(x => x.Value.Type == JTokenType.Date).ToList())
            {
                property.Value = new JValue(System.DateTime.SpecifyKind(property.Value.Value<System.DateTime>() - timeShift, System.DateTimeKind.Utc));
            }
        }

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// Yields every header of each configured company in turn, with no KeyID filter.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                foreach (var result in GetUnApprovedInvoicesForCompany(company))
                yield return result;
            }
        }

        /// <summary>
        /// Builds the APUR query for one company. Header reviewers have Line -1 and line reviewers
        /// any other Line. The KeyID condition is added only when a keyId is given.
        /// </summary>
        string Get_APUR_SqlString(bool header, long? keyId = null)
        {
            var keyIdClause = keyId == null ? "" : " AND APUI.KeyID = @KeyID ";
            var headerClause = header == true ? " AND APUR.Line = -1 " : " AND APUR.Line <> -1 ";
            return $@"SELECT APUR.*
                    FROM APUR WITH(NOLOCK)
                    INNER JOIN APUI WITH(NOLOCK) ON
                        APUI.APCo = APUR.APCo
                        AND APUI.UIMth = APUR.UIMth
                        AND APUI.UISeq = APUR.UISeq
                    WHERE
                        APUI.APCo = @APCo
                        {keyIdClause}
                        {headerClause}
                    ORDER BY APUR.APCo, APUR.UIMth, APUR.UISeq, APUR.Line, APUR.Reviewer
            ";
        }
        /// <summary>
        /// The body runs only when enumeration starts. The connection stays open until enumeration
        /// ends or the enumerator is disposed. Reviewer rows are loaded first, then headers, then
        /// lines.
        /// </summary>
        public IEnumerable<JObject> GetUnApprovedInvoicesForCompany(int company, long? keyId = null)
        {
            using (var sqlConnection = GetOpenConnection())
            {
                var parameters = new {APCo = company, KeyId = keyId};
                //Unapproved Invoice Reviewers
                var headerReviewers = sqlConnection.Query<dynamic>(Get_APUR_SqlString(true, keyId), parameters).ToList();
                var lineReviewer = sqlConnection.Query<dynamic>(Get_APUR_SqlString(false, keyId), parameters).ToList();
                
                // Returns 0 when two objects share APCo, UIMth and UISeq, and 1 otherwise; it is
                // an equality test, not an ordering.
                int GetJsonEqualityComparer(JObject p, JObject c) =>
                           JToken.DeepEquals(p["APCo"], c["APCo"])
                        && JToken.DeepEquals(p["UIMth"], c["UIMth"])
                        && JToken.DeepEquals(p["UISeq"], c["UISeq"])
                                                            ? 0
                                                              : 1;
                // The same test with Line added, so each line receives only its own reviewers.
                int GetJsonEqualityComparerByLine(JObject p, JObject c) =>
                           JToken.DeepEquals(p["APCo"], c["APCo"])
                        && JToken.DeepEquals(p["UIMth"], c["UIMth"])
                        && JToken.DeepEquals(p["UISeq"], c["UISeq"])
                        && JToken.DeepEquals(p["Line"], c["Line"])
                                                            ? 0
                                                              : 1;
                //Unapproved Invoice Header
                var apUiHeaders = JArray.Parse(
                    JsonConvert.SerializeObject(sqlConnection.Query<dynamic>(keyId == null
                            ? Get_APUI_SqlStringWhereAPCoEqual()
                            : Get_APUI_SqlStringWhereEqualWithKeyId()
                        , new { APCo = company, KeyID = keyId }))
                );
                // Each dynamic reviewer row is serialized and parsed back to a JObject so it can
                // be compared token by token with the header.
                foreach (JObject apUiHeader in apUiHeaders)
                {
                    apUiHeader["Reviewers"] = JsonConvert.SerializeObject(
                        headerReviewers.Where(x => GetJsonEqualityComparer(apUiHeader,
                            JObject.Parse(JsonConvert.SerializeObject(x))) == 0).ToList()
                    );
                }

                //Unapproved Invoice Lines
                var apUlHeaders = JArray.Parse(JsonConvert.SerializeObject(
                    sqlConnection.Query<dynamic>(keyId == null
                            ? Get_APUL_SqlStringWhereAPCoEqual()
                            : Get_APUL_SqlStringWhereEqualWithKeyId()
                        , new { APCo = company, KeyId = keyId})));
                
                // The shift is read once per call and applied to every line. Header objects keep
                // their dates as read.
                var timeShift = GetJsonToSqlTimeShift(sqlConnection);
                foreach (JObject apUiHeader in apUiHeaders)
                {
                    var lines = apUlHeaders.Where(l => GetJsonEqualityComparer(apUiHeader, (JObject) l) == 0).ToList();
                    
                    lines.ForEach(l => ConvertObjectTimesFromSqlToJson((JObject) l, timeShift));
                    lines.ForEach(l => l["Reviewers"] = JsonConvert.SerializeObject(
                        lineReviewer.Where(x => GetJsonEqualityComparerByLine((JObject)l,
                            JObject.Parse(JsonConvert.SerializeObject(x))) == 0).ToList()
                    ));
                    
                    // LineItems holds the matched lines as a serialized JSON array string. A
                    // header with no lines gets the text of an empty array, not null.
                    apUiHeader["LineItems"] = lines.Any()
                        ? JsonConvert.SerializeObject(new JArray() { lines })
                        : new JArray().ToString();
                }

                // Headers are yielded in the APUI query's order of APCo, UIMth and UISeq.
                foreach (var apUiHeader in apUiHeaders)
                    yield return (JObject) apUiHeader;
            }
        }

        public static string Get_APUI_SqlStringWhereAPCoEqual()
        {
            var sqlText = @"SELECT *
                    FROM APUI WITH (NOLOCK)
                    WHERE APCo = @APCo
                    ORDER BY APCo, UIMth, UISeq";

            return sqlText;
        }

        /// <summary>
        /// Used when a KeyID is given. APCo must also match, so a KeyID from another company
        /// returns no row.
        /// </summary>
        public static string Get_APUI_SqlStringWhereEqualWithKeyId()
        {
            var sqlText = @"SELECT *
                    FROM APUI WITH (NOLOCK)
                    WHERE APCo = @APCo AND KeyID = @KeyID
                    ORDER BY APCo, UIMth, UISeq";

            return sqlText;
        }

        public static string Get_APUL_SqlStringWhereAPCoEqual()
        {
            var sqlText = @"SELECT *
                    FROM APUL WITH (NOLOCK)
                    WHERE APCo = @APCo
                    ORDER BY APCo, UIMth, UISeq, Line";

            return sqlText;
        }

        public static string
            Get_APUL_SqlStringWhereEqualWithKeyId()
        {
            // Lines carry no KeyID, so the header's KeyID is applied through a join on APCo, UIMth
            // and UISeq.
            var sqlText = @"SELECT APUL.*
                    FROM APUL WITH (NOLOCK)
                    INNER JOIN APUI WITH (NOLOCK) ON
                    APUI.APCo = APUL.APCo AND APUI.UIMth = APUL.UIMth AND APUI.UISeq = APUL.UISeq
                    WHERE APUI.APCo = @APCo AND APUI.KeyID = @KeyID
                    ORDER BY APUL.APCo, APUL.UIMth, APUL.UISeq, APUL.Line";

            return sqlText;
        }





    }
} 
