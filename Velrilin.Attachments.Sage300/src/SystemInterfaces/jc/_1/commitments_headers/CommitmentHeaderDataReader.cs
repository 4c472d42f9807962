/*
 * Reads commitment headers from JCM_MASTER__COMMITMENT dated on or after the configured cutoff,
 * leaving out the Time_Stamp column. It attaches each header's custom fields and makes sure every
 * record has a __custom_fields property. One connection is opened per enumeration and held while
 * records are yielded. Because the readers are iterators, no query runs until the caller
 * enumerates, and the connection is released when enumeration ends or the enumerator is disposed.
 */
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;
using Velrilin.Attachments.Sage300.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using PriviNia.Tools.RXml;
using Velrilin.Attachments.Sage300.CacheWriters;
using Autofac.Features.Indexed;
using static Velrilin.Attachments.Sage300.CacheWriterExtensions;
using Newtonsoft.Json.Serialization;
using System.Threading;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.commitments_headers
{
    public class CommitmentHeaderDataReader : Sage300DataReaderBase
    {
        private readonly ILogger _logger;
        private readonly ISageData<CommitmentDto> _sageDataCommitment;
        private readonly ISageConnection _sageConnection;
        private readonly Sage300CacheWriterConfig _config;

        /// <summary>
        /// Commitment alone identifies a header, and it also serves as the custom field join key.
        /// </summary>
        public static readonly string[] PRIMARY_KEY_COLUMNS = new[] { "Commitment" };

        public CommitmentHeaderDataReader(
            Sage300SystemConfig systemConfig,
            ISageData<CommitmentDto> sageDataCommitment,
            Sage300CacheWriterConfig config,
            ISageConnection sageConnection,
            ILogger logger)
            : base(systemConfig)
        {
            _logger = logger;
            _sageDataCommitment = sageDataCommitment;
            _config = config;
            _sageConnection = sageConnection;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            try
            {
                // The cutoff is formatted as yyyy-MM-dd so it fits the ODBC date escape below; the
                // doubled braces in the interpolated string produce literal braces, giving [Date]
                // >= {d '...'}.
                var formattedCutoffDate = _config.CommitmentHeaderConfig.CutoffDate.ToString("yyyy-MM-dd");
                var parameters = new SageDataReadParameters
                {
                    TableName = "JCM_MASTER__COMMITMENT",
                    OrderByFields = PRIMARY_KEY_COLUMNS,
                    ColumnFilterExpression = o => o.DefaultName != "Time_Stamp",
                    WhereClause = $"[Date] >= {{d '{formattedCutoffDate}'}}"
                };

                // GetCommitments is an iterator, so the queries run later when the caller
                // enumerates, outside this try; only errors raised while building the parameters
                // reach this catch.
                return GetCommitments(parameters);
            }
            catch(Exception ex)
            {
                _logger.Error("Unexpected error on Commitment DataReader: " + ex.Message, ex);
                // Waits three seconds after logging and before rethrowing.
                Thread.Sleep(3000);
                throw ex;
            }
        }

        private IEnumerable<JToken> GetCommitments(SageDataReadParameters parameters)
        {
            using (var connection = _sageConnection.GetConnection())
            {
                var commitments = GetCommitments(parameters, connection);
                foreach (var commitment in commitments)
                {
                    yield return commitment;
                }
            }
        }

        /// <summary>
        /// Takes the caller's open connection so the header read and the custom field query share
        /// it.
        /// </summary>
        private IEnumerable<JObject> GetCommitments(SageDataReadParameters parameters, OdbcConnection connection)
        {
            var commitments = _sageDataCommitment.ReadJObject(parameters, connection, false);

            // All custom field rows are read, ordered by Commitment, and are narrowed to the
            // selected headers afterwards.
            var customFieldsQuery = connection.CreateCustomFieldsSelectAllStatement("JCM_MASTER__COMMITMENT_CUSTOM_FIELDS") + " ORDER BY Commitment";
            var customFields = connection.QueryJObject(customFieldsQuery);

            // Header keys are trimmed so padded values compare equal to the custom field keys.
            var commitmentsList = commitments.Select(o => o["Commitment"].ToString().Trim()).ToList();
            // Keeps only custom field rows whose trimmed Commitment matches a header key with case
            // ignored, so " c100 " matches C100; each row is checked against the whole list.
            customFields = customFields.Where(o => commitmentsList.Any(x => x.Equals(o["Commitment"].ToString().Trim(), StringComparison.InvariantCultureIgnoreCase)));

            // Custom fields are joined by Commitment, and the Commitment property is removed from
            // each child because the header already carries it.
            commitments = commitments.JoinChildren(new CustomFieldChildForJoin
            {
                Child = customFields,
                ChildPropertiesToRemove = new[] { "Commitment" },
                Match = CacheWriterExtensions.GetJoinEqualityFunction(new[] { "Commitment" })
            });
            
            foreach (var data in commitments)
            {
                // The indexer returns null only when the property is absent, so Add never collides
                // with an existing __custom_fields, and every yielded record ends up with the
                // property even when it is null.
                if (data["__custom_fields"] == null)
                {
                    data.Add("__custom_fields", null);
                }
                yield return data;
            }
        }
    }
}
