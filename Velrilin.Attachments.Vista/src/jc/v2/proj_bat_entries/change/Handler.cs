/*
 * Applies a queued change to one job-cost projection batch entry inside a single SQL transaction.
 * HandleQueuedActionAsync parses the input JSON and normalizes Job and Phase through the form's
 * property formatting. It then finds the entry's KeyID from its natural key, and loads, overlays
 * and saves the JCProjection form. After the save, UpdateEntries rereads the entry, joined with
 * its cost-header and calculation rows, and passes the values to bspJCProjUpdateData for
 * recalculation. The batch is marked in use before the save and is cleared only on the success
 * path, just before commit. CreateEntries fills a batch for a job through bspJCProjTableFill.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using PriviNia.Core;
using GnetLogger.Models;
using System.Collections.Generic;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using System.Data.SqlClient;
using System.Data;
using Velrilin.Attachments.Vista.ActionProcessor;
using Dapper;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.jc.v2.proj_bat_entries.change
{
    public class Handler : Vista.ActionProcessor.BatchEntryOperations.v1.BatchEntryActionHandlerBase
    {
        #region Constructor
        /// <summary>
        /// Binds the base handler to table JCPB, the proj_bat_entries route and the JCProjection
        /// form.
        /// </summary>
        public Handler(
            Velrilin.Attachments.Vista.ConfigModels.ViewpointSystemConfig systemConfig,
            GnetLogger.ILogger logger,
            IOrganizationContext organizationContext
        ) : base(systemConfig, logger, organizationContext, "JCPB", "jc/2/data/proj_bat_entries", "JCProjection", null) { }
        #endregion

        #region UpdateEntries
        public (bool succeeded, string message) UpdateEntries(long keyId, IDbTransaction transaction)
        {
            var p = new DynamicParameters();

            var JCProjUpdateDataObject = GetJCProjUpdateDataParams(keyId, transaction);

            p.Add("@jcco", JCProjUpdateDataObject.Value<int>("Co"));
            p.Add("@job", JCProjUpdateDataObject.Value<string>("Job"));
            p.Add("@phasegroup", JCProjUpdateDataObject.Value<int>("PhaseGroup"));
            p.Add("@phase", JCProjUpdateDataObject.Value<string>("Phase"));
            p.Add("@costtype", JCProjUpdateDataObject.Value<int>("CostType"));
            p.Add("@mth", JCProjUpdateDataObject.Value<string>("Mth"));
            p.Add("@batchid", JCProjUpdateDataObject.Value<int>("BatchId"));
            p.Add("@plugged", JCProjUpdateDataObject.Value<string>("Plugged"));
            p.Add("@buyout", JCProjUpdateDataObject.Value<string>("BuyOutYN"));
            p.Add("@projnotes", JCProjUpdateDataObject.Value<string>("ProjNotes"));
            p.Add("@pctcalcunits", JCProjUpdateDataObject.Value<decimal>("PercentCompleteUnits"));
            p.Add("@pctcalchours", JCProjUpdateDataObject.Value<decimal>("PercentCompleteHours"));
            p.Add("@pctcalccosts", JCProjUpdateDataObject.Value<decimal>("PercentCompleteCost"));
            // Looked up per SQL login in JCUO; HandleQueuedActionAsync seeds those options before
            // this runs.
            p.Add("@projmethod", GetProjMethod(JCProjUpdateDataObject.Value<int>("Co"), transaction));
            p.Add("@prevprojflag", "N");
            // Output parameter of up to 255 characters, read back once the procedure has executed.
            p.Add("@msg", null, DbType.String, ParameterDirection.Output, 255);
            // Runs with a 60-second timeout in the caller's transaction, so the recalculation
            // commits or rolls back together with the form save.
            transaction.Connection.Execute("[bspJCProjUpdateData]", p, transaction, 60, CommandType.StoredProcedure);
            var message = p.Get<string>("@msg");
            return (string.IsNullOrEmpty(message), message);
        }
        #endregion

        #region CreateEntries
		/// <summary>
		/// Seeds the user options, takes the phase group from the company groups and fills the
		/// batch for the input Job by calling bspJCProjTableFill with a minimum percent of 0.
		/// </summary>
		public async Task<(bool succeeded, string message)> CreateEntries(JObject inputJObject, Batch batch, IDbTransaction transaction)
		{
            await ProjectionUserOptions.Seed(transaction, batch.Co, "JCProjection");

            var phaseGroup = GetCompanyGroups(batch.Co, transaction).phaseGroup;

            var p = new DynamicParameters();

            p.Add("@username", GetUsername());
            p.Add("@co", batch.Co);
            p.Add("@mth", batch.Mth);
            p.Add("@batchid", batch.BatchId);
            p.Add("@job", inputJObject.Value<string>("Job"));
            p.Add("@phasegroup", phaseGroup);
            // Date drops the time part of the batch creation timestamp.
            p.Add("@actualdate", batch.DateCreated.Date);
            p.Add("@projminpct", 0);
            p.Add("@form", "JCProjection");
            p.Add("@msg", null, DbType.String, ParameterDirection.Output, 255);

            transaction.Connection.Execute("[bspJCProjTableFill]", p, transaction, 60, CommandType.StoredProcedure);
			var message = p.Get<string>("@msg");
			return (string.IsNullOrEmpty(message), message);
		}
        #endregion

        #region Handler Util
        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance,
            CancellationToken cancellationToken
        )
        {
            try
            {
                var batchEntryObject = JObject.Parse(actionInstance.InputJson);
                // Custom fields are applied separately later, and only when they form a JSON
                // object.
                var customFields = batchEntryObject["__custom_fields"];

                // Co, BatchId and CostType are nullable; calling .Value on a missing one throws,
                // and the outer catch turns that into a failed outcome.
                var co = batchEntryObject?.Value<int?>("Co");
                var batchId = batchEntryObject?.Value<int?>("BatchId");
                var job = batchEntryObject?.Value<string>("Job");
                // Mth is turned into a "yyyy-MM-dd HH:mm:ss" string, and that string is used both
                // in the key lookup and in the batch config.
                var mth = batchEntryObject?.Value<DateTime>("Mth").ToString("yyyy-MM-dd HH:mm:ss");

                var phase = batchEntryObject?.Value<string>("Phase");
                var costType = batchEntryObject?.Value<int?>("CostType");

                using (SqlConnection conn = GetOpenConnection())
				using (SqlTransaction transaction = conn.BeginTransaction())
				{
                    var form = Velrilin.Attachments.Vista.FormTooling.FormFactory.LoadForm<Velrilin.Attachments.Vista.FormTooling.Form>("JCProjection", transaction, null, new Dictionary<int, string>
                    {
                        { 1, "Mth" },
                        { 2, "BatchId" },
                        { 5, "PhaseGroup" },
                        { 6, "ActualDate" }
                    });

                    // Single throws unless the form's own view has exactly one Phase column.
                    var phaseProp = form.Properties.Single(x => x.ColumnName == "Phase" && x.ViewName == form.ViewName);
                    var jobProp = form.Properties.Single(x => x.ColumnName == "Job" && x.ViewName == form.ViewName);

                    // Job and Phase are reformatted before the key lookup so that they compare
                    // against the stored values in the same format.
                    phase = phaseProp.FormatProperty(phase, transaction).ToString();
                    job = jobProp.FormatProperty(job, transaction).ToString();

                    await ProjectionUserOptions.Seed(transaction, co.Value, "JCProjection");

                    // PhaseGroup comes from the company configuration, not from the input.
                    var companyConfig = GetCompanyGroupConfiguration(co);

                    var key = new ProjBatchEntryKey()
                    {
                        Co = co.Value,
                        Mth = mth,
                        BatchId = batchId.Value,
                        Job = job,
                        PhaseGroup = companyConfig.PhaseGroup,
                        Phase = phase,
                        CostType = costType.Value
                    };

                    var keyId = await GetBatchEntryKeyId(key, transaction);

                    if (!keyId.HasValue)
                    {
                        // No entry matches the key, so nothing is changed.
                        return ActionFailed(transaction, $"No records for provided key found in Vista DB", "__key", "Not Found");
                    }

					// These must be set before the status check and SetBatchInUse, which act on
					// this batch.
					_BatchEntryConfig.Co = co.Value;
					_BatchEntryConfig.BatchId = batchId.Value;
					_BatchEntryConfig.Mth = mth;

					var statusCheck = CheckCurrentBatchStatus(transaction);

					if (!statusCheck.Success)
					{
						return ActionFailed(transaction, statusCheck.Errors, "Unexpected Error");
					}

					// The existing record is loaded first, so fields missing from the input keep
					// their stored values.
					form.Load(keyId.Value, transaction);

                    // If JCCT says the cost type does not track hours, or has no row for it,
                    // ProjFinalHrs is dropped so it is not applied.
                    if (!DoCostTypeTrackHours(costType.Value, companyConfig.PhaseGroup, transaction))
                    {
                        batchEntryObject.Remove("ProjFinalHrs");
                    }

					form.SetFormPropertiesAndActivateFromJToken(batchEntryObject, transaction);
					if (customFields is JObject) form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);

					// Set after the input overlay, so the input cannot override the batch, the
					// formatted Job or the Plugged flag.
					form.SetFormPropertyAndActivate(1, mth, transaction); //BatchMonth
					form.SetFormPropertyAndActivate(2, batchId, transaction); //BatchId
					form.SetFormPropertyAndActivate(7, job, transaction); //Job
                    form.SetFormPropertyAndActivate(26, "Y", transaction); //Plugged

                    // The in-use mark is cleared at the end only after the save and the
                    // recalculation have both succeeded.
                    SetBatchInUse(transaction);

					// Item1 is the success flag, Item2 the saved records and Item3 the errors.
					var saveResult = form.Save(transaction);
					if (!saveResult.Item1)
					{
						transaction.Rollback();
						return QueuedActionHandlerOutcome.Failed(saveResult.Item3.ConvertToActionErrorResponse());
					}

					// SingleOrDefault throws if the save returned more than one record.
					var savedObj = saveResult.Item2.SingleOrDefault();

					if (savedObj == null)
					{
						var message = $"Batch Entry save status was true, but was not found in the saved record set.";
						Logger.Error(message, null, null);
						return ActionFailed(transaction, message, "", "Unexpected Error");
					}

                    // Recalculation runs after the save, inside the same transaction, so the
                    // procedure sees the values just saved.
                    var JCProjUpdateDataResults = UpdateEntries(keyId.Value, transaction);

                    bool recalced = JCProjUpdateDataResults.succeeded;
                    string recalcMessage = JCProjUpdateDataResults.message;

                    if (!recalced)
                    {
                        return ActionFailed(transaction, recalcMessage, "", "Unexpected Error");
                    }

					ClearBatchInUse(transaction);

					transaction.Commit();
					transaction.Dispose();
					var successOutput = ConvertToOutput(savedObj);
					// Cache changes are read on the connection after the commit, outside the
					// transaction.
					var cacheChanges = GetCacheChanges(successOutput.KeyID, conn);
					return QueuedActionHandlerOutcome.Successful(successOutput, cacheChanges);
				}

            }
            catch (Exception ex)
            {
                // Any exception ends here; ActionFailed is called without a transaction.
                Logger.Error(ex.Message, ex, null);
                return ActionFailed(ex.Message, "", "Unexpected Error");
            }
        }

        #region GetJCProjUpdateDataParams
        /// <summary>
        /// Returns the first joined row for the KeyID, or null when the inner joins match nothing.
        /// </summary>
        private JObject GetJCProjUpdateDataParams(long keyId, IDbTransaction transaction)
        {
            const string sql = @"SELECT a.Co, a.Job, a.PhaseGroup, a.Phase, a.CostType, a.Mth, a.BatchId, a.Plugged, b.BuyOutYN, b.ProjNotes, c.PercentCompleteCost, c.PercentCompleteUnits, c.PercentCompleteHours
                                FROM JCPB a WITH (NOLOCK)
                                INNER JOIN JCCH b WITH (NOLOCK) ON a.Co = b.JCCo
                                    AND a.Job = b.Job
                                    AND a.Phase = b.Phase
                                    AND a.PhaseGroup = b.PhaseGroup
                                    AND a.CostType = b.CostType
                                INNER JOIN JCPBCalculations c WITH (NOLOCK) ON c.Co = a.Co
                                    AND c.Mth = a.Mth
                                    AND c.BatchId = a.BatchId
                                    AND c.BatchSeq = a.BatchSeq
                                WHERE a.KeyID = @KeyID";

            var p = new Dictionary<string, object>();
            p.Add("@KeyID", keyId);

            return transaction.Connection.QueryForJObjectWithCustomFields(sql, p, transaction: transaction).ToList().FirstOrDefault();
        }
        #endregion

        #region GetProjMethod
        /// <summary>
        /// SUSER_NAME() scopes the lookup to the SQL login of the connection.
        /// </summary>
        private int GetProjMethod(int jcco, IDbTransaction transaction)
        {
			var p = new DynamicParameters();
            const string sql = "SELECT ProjMethod from JCUO WITH (NOLOCK) WHERE JCCo = @jcco AND UserName = SUSER_NAME() AND Form = @form";
            p.Add("@form", "JCProjection");
			p.Add("@jcco", jcco);
            return transaction.Connection.ExecuteScalar<int>(sql, p, transaction);
        }
        #endregion

        #region DoCostTypeTrackHours
        private bool DoCostTypeTrackHours(int costType, int phaseGroup, IDbTransaction transaction)
        {
            var p = new DynamicParameters();
            const string sql = "SELECT TOP 1 TrackHours from JCCT WITH (NOLOCK) WHERE PhaseGroup = @PhaseGroup AND CostType = @CostType;";
            p.Add("@CostType", costType);
            p.Add("@PhaseGroup", phaseGroup);
            var trackHours = transaction.Connection.ExecuteScalar<string>(sql, p, transaction);
            // The comparison ignores case, and a missing JCCT row counts as not tracking hours.
            return (trackHours != null) && trackHours.Equals("Y", StringComparison.InvariantCultureIgnoreCase);
        }
        #endregion

        #region GetBatchEntryKeyId
        /// <summary>
        /// Dapper binds each property of the key to the SQL parameter of the same name; the lookup
        /// returns null when no row matches.
        /// </summary>
        protected async Task<long?> GetBatchEntryKeyId(ProjBatchEntryKey key, IDbTransaction transaction)
		{
            return await transaction.Connection.ExecuteScalarAsync<long?>(@"SELECT KeyID FROM JCPB WHERE Co = @Co AND Mth = @Mth AND BatchId = @BatchId AND Job = @Job AND PhaseGroup = @PhaseGroup AND Phase = @Phase AND CostType = @CostType", key, transaction);
		}
		#endregion

		#region ProjBatchEntryKey
		/// <summary>
		/// The property names must stay equal to the parameter names in GetBatchEntryKeyId's query,
		/// because Dapper binds them by name.
		/// </summary>
		protected class ProjBatchEntryKey
		{
			public int Co { get; set; }
			public string Mth { get; set; }
			public int BatchId { get; set; }
			public string Job { get; set; }
			public int PhaseGroup { get; set; }
            public string Phase { get; set; }
            public int CostType { get; set; }
		}
		#endregion
        #endregion
	}
}
