/*
 * Reads job cost commitments from Sage 300 and returns each one as a JSON object. Its line items
 * are nested under Line_Items and its custom fields are attached. GetSage300Objects builds filters
 * from the commitment config: commitment type, cutoff date, committed to job cost, and at least
 * one item. The lazy GetCommitments then opens a connection and streams the joined records.
 * GetCachedChanges reuses the same join for a single commitment on a connection the caller
 * supplies, retrying on ODBC errors. Both paths share the overload that takes a connection.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using Polly;
using Polly.Retry;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Threading;
using Velrilin.Attachments.JsonUtilities;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.commitments
{
    public class CommitmentDataReader : Velrilin.Attachments.Sage300.CacheWriters.Sage300DataReaderBase
    {
        private readonly ISageData<CommitmentDto> _sageDataCommitment;
        private readonly ISageData<CommitmentLineItem> _sageDataCommitmentLineItem;
        private readonly ISageConnection _sageConnection;
        private readonly Sage300CacheWriterConfig _config;
        private readonly GnetLogger.ILogger _logger;
        private RetryPolicy _retryPolicy;

        /// <summary>
        /// Single-column key used to order both tables and as the base class's unique property.
        /// </summary>
        public static readonly string[] PRIMARY_KEY_COLUMNS = new string[] { "Commitment" };

        public CommitmentDataReader(Sage300SystemConfig systemConfig, ISageData<CommitmentDto> sageDataCommitment, Sage300CacheWriterConfig config, ISageData<CommitmentLineItem> sageDataCommitmentLineItem, ISageConnection sageConnection, GnetLogger.ILogger logger) : base(systemConfig)
        {
            _sageDataCommitment = sageDataCommitment;
            _sageDataCommitmentLineItem = sageDataCommitmentLineItem;
            _config = config;
            _sageConnection = sageConnection;
            _logger = logger;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            try
            {
                // init parameters
                var fromIssueDate = _config.CommitmentConfig.CutoffDate.ToString("yyyy-MM-dd");
                // A null option counts as purchase orders only; Only_Subcontracts and All turn on
                // subcontracts.
                var includePO = _config.CommitmentConfig.Options == null || _config.CommitmentConfig.Options == CommitmentCacheWriterObjectConfig.CommitmentOptionsEnum.Only_POs || _config.CommitmentConfig.Options == CommitmentCacheWriterObjectConfig.CommitmentOptionsEnum.All;
                var includeSubcontract = _config.CommitmentConfig.Options == CommitmentCacheWriterObjectConfig.CommitmentOptionsEnum.Only_Subcontracts || _config.CommitmentConfig.Options == CommitmentCacheWriterObjectConfig.CommitmentOptionsEnum.All;
                var listCommitmentType = new List<string>();
                if (includePO)
                {
                    listCommitmentType.Add("'Purchase order'");
                }
                if (includeSubcontract)
                {
                    listCommitmentType.Add("'Subcontract'");
                }
                // The values are quoted above, so with All this yields AND [Commitment_Type] in
                // ('Purchase order','Subcontract').
                var whereCommitmentType = $"AND [Commitment_Type] in ({string.Join(",", listCommitmentType)})";

                // init parameters
                var parameters = new SageDataReadParameters
                {
                    TableName = "JCM_MASTER__COMMITMENT",
                    OrderByFields = PRIMARY_KEY_COLUMNS,
                    ColumnFilterExpression = o => o.DefaultName != "Time_Stamp",
                    WhereClause = $@"EXISTS (SELECT 1 FROM  [JCM_MASTER__COMMITMENT_ITEM] WHERE [JCM_MASTER__COMMITMENT].[COMMITMENT] = [JCM_MASTER__COMMITMENT_ITEM].[COMMITMENT])
                                {whereCommitmentType}
                                AND [Date] >= {{d '{fromIssueDate}'}}
                                AND [COMMITTED_TO_JC] = 1"
                };
                // The same type filter, qualified with the commitment table because it sits inside
                // the EXISTS subquery that links item rows to their commitment.
                var whereClauseTypeSubQuery = $" AND [JCM_MASTER__COMMITMENT].[Commitment_Type] in ({string.Join(",", listCommitmentType)})";
                // Item rows are kept only when their parent commitment passes the same type,
                // cutoff and committed-to-job-cost filters. The doubled braces emit a literal ODBC
                // {d 'yyyy-MM-dd'} date escape.
                var parametersLineItems = new SageDataReadParameters
                {
                    TableName = "JCM_MASTER__COMMITMENT_ITEM",
                    OrderByFields = PRIMARY_KEY_COLUMNS,
                    WhereClause = $@"EXISTS (SELECT 1 FROM  [JCM_MASTER__COMMITMENT] WHERE [JCM_MASTER__COMMITMENT].[COMMITMENT] = [JCM_MASTER__COMMITMENT_ITEM].[COMMITMENT]
                                {whereClauseTypeSubQuery}
                                AND [JCM_MASTER__COMMITMENT].[Date] >= {{d '{fromIssueDate}'}}
                                AND [JCM_MASTER__COMMITMENT].[COMMITTED_TO_JC] = 1)"
                };
                // GetCommitments is an iterator, so no query runs until the caller enumerates the
                // result.
                return GetCommitments(parameters, parametersLineItems);
            }
            catch (Exception ex)
            {
                // Throw all exceptions, so the caller can decide the value of continuing or not
                _logger.Error($"Unexpected error on Commitment DataReader: {ex.Message}", ex);
                Thread.Sleep(3000);
                throw ex;
            }
        }

        /// <summary>
        /// Keeps the connection open for the whole enumeration and disposes it when the loop ends
        /// or the consumer stops early.
        /// </summary>
        private IEnumerable<JToken> GetCommitments(SageDataReadParameters parameters, SageDataReadParameters parametersLineItems)
        {
            using (var connection = _sageConnection.GetConnection())
            {
                foreach (var commitment in GetCommitments(parameters, parametersLineItems, connection))
                {
                    yield return commitment;
                };
            }
        }

        private IEnumerable<JObject> GetCommitments(SageDataReadParameters parameters, SageDataReadParameters parametersLineItems, OdbcConnection connection)
        {
            // Both reads use the connection passed in, and the primary rows drive the join below.
            var primaryTable = _sageDataCommitment.ReadJObject(parameters, connection);
            var lineItemTable = _sageDataCommitmentLineItem.ReadJObject(parametersLineItems, connection);

            // Reuses the line-item WHERE clause with the item table name swapped. The EXISTS
            // subquery then links each custom-field row to its parent commitment.
            var customFieldsQuery = $@"{connection.CreateCustomFieldsSelectAllStatement("JCM_MASTER__COMMITMENT_CUSTOM_FIELDS")}" +
                $" WHERE {parametersLineItems.WhereClause.Replace("[JCM_MASTER__COMMITMENT_ITEM]", "[JCM_MASTER__COMMITMENT_CUSTOM_FIELDS]")}" +
                $" ORDER BY Commitment";

            var customFieldsTable = connection.QueryJObject(customFieldsQuery);

            // Clean up custom fields because parent commitment filter is not applied.
            var commitmentsList = primaryTable.Select(o => o["Commitment"].ToString().Trim()).ToList();

            // Matching trims both sides and ignores case, so " c100 " and "C100" pair up.
            customFieldsTable = customFieldsTable.Where(o => commitmentsList.Any(x => x.Equals(o["Commitment"].ToString().Trim(), StringComparison.InvariantCultureIgnoreCase)));

            // Line_Items gathers every item row whose Commitment equals the parent's; the
            // custom-field join removes the Commitment key from the child before attaching it.
            var childrenForJoins = new List<Velrilin.Attachments.JsonUtilities.ChildForJoin>
            {
                new Velrilin.Attachments.JsonUtilities.ChildForJoin{ ParentPropertyNameToCreate = "Line_Items", Child = lineItemTable, Match = CacheWriterExtensions.GetJoinEqualityFunction("Commitment")},
                new Velrilin.Attachments.JsonUtilities.CustomFieldChildForJoin{ Child = customFieldsTable, Match = CacheWriterExtensions.GetJoinEqualityFunction("Commitment"), ChildPropertiesToRemove = new string[]{ "Commitment" } }
            };

            foreach (var commitment in primaryTable.JoinChildren(childrenForJoins.ToArray()))
            {
                // A commitment with no custom-field match lacks the property, and adding it as
                // null gives every emitted commitment the same shape.
                if (commitment["__custom_fields"] == null)
                {
                    commitment.Add("__custom_fields", null);
                }
                yield return commitment;
            }
        }

        /// <summary>
        /// Returns the joined record for one commitment, or null when no commitment row matches.
        /// </summary>
        public JObject GetCachedChanges(string commitmentId, OdbcConnection connection)
        {
            // Doubling single quotes keeps an id such as A'1 inside the SQL literal; a null id
            // stays null and becomes an empty literal.
            var escapedCommitmentId = commitmentId?.Replace("'", "''");

            var parameters = new SageDataReadParameters
            {
                TableName = "JCM_MASTER__COMMITMENT",
                OrderByFields = PRIMARY_KEY_COLUMNS,
                WhereClause = $"[Commitment] = '{escapedCommitmentId}'"
            };

            var parametersLineItems = new SageDataReadParameters
            {
                TableName = "JCM_MASTER__COMMITMENT_ITEM",
                OrderByFields = PRIMARY_KEY_COLUMNS,
                WhereClause = $"[Commitment] = '{escapedCommitmentId}'"
            };

            int attempt = 0;
            // On OdbcException the call is retried up to five more times, with a five-second wait
            // before each retry; other exceptions pass straight through.
            _retryPolicy = Policy
              .Handle<OdbcException>()
              .WaitAndRetry(5, retryAttempt => TimeSpan.FromSeconds(5));

            return _retryPolicy.Execute(() =>
            {
                // The lambda captures attempt, so the second run logs #2.
                if (++attempt > 1)
                    _logger.Debug($"GetCommitments attempt: #{attempt}");

                // FirstOrDefault stops the lazy join after the first record.
                return GetCommitments(parameters, parametersLineItems, connection).FirstOrDefault();
            });
        }

    }
}
