/*
 * Reads user-defined table definitions for the cache writer. Header rows from UDTH and column rows
 * from UDTC are queried on one open connection. Each header object then gets its matching column
 * rows nested under a __columns property, and the joined objects are yielded one by one.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.ud.v2.ud_tables
{
    public class DataReader : DataReaderBase
    {
        private const string QUERY_UDTH = @"SELECT * 
                FROM 
                    UDTH with (NOLOCK)
                ORDER BY
                    TableName";

        /// <summary>
        /// Only column rows whose TableName has a UDTH header are read, ordered by TableName then
        /// ColumnName, so column rows with no header never reach the join.
        /// </summary>
        private const string QUERY_UDTC = @"SELECT * 
                FROM 
                    UDTC with (NOLOCK)
                WHERE 
                    EXISTS(
                            SELECT 1 
                            FROM UDTH with (NOLOCK)
                            WHERE 
                                UDTH.TableName = UDTC.TableName 
                        )
                ORDER BY
                    TableName, ColumnName";

        public DataReader(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger) : base(systemConfig, logger) {}

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var connection = GetOpenConnection())
            {
                // get master records
                var udthRecords = connection.QueryForJObjectWithCustomFields(sql: QUERY_UDTH);

                // get sub records
                var udtcRecords = connection.QueryForJObjectWithCustomFields(sql: QUERY_UDTC);

                // associate child sub records to parent master records.
                var joinParentToChild = new[] { "TableName" };
                // Children match parents by equal TableName, and the child's own TableName is
                // removed because it repeats the parent's. For example, header udJobs with columns
                // Col1 and Col2 becomes one object whose __columns holds both columns.
                var udthAndUdtcJoined = JoinParentAndChildren(udthRecords, new ChildForJoin
                {
                    ParentPropertyNameToCreate = "__columns",
                    Child = udtcRecords,
                    Match = CacheWriterExtensions.GetJoinEqualityFunction(joinParentToChild),
                    ChildPropertiesToRemove = new List<string> {"TableName"}
                });

                // Yielding inside the using block keeps the connection open until the caller
                // finishes or disposes the enumeration.
                foreach (var viewpointObject in udthAndUdtcJoined)
                {
                    yield return viewpointObject;
                }
            }
        }
    }
}
