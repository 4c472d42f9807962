/*
 * Adds an entry to a JC cost adjustment batch by filling a loaded form with defaults and
 * caller-supplied values before the base class saves it. BeforeBatchEntryAction fills fixed
 * defaults and ties ToJCCo to the batch company unless the type is IC. It then looks up a default
 * GL transaction account with a stored procedure and copies the matching detail object for AP, EM,
 * MO, MS or PR types. All form writes and the stored procedure share the caller's transaction.
 */
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using GnetLogger;
using PriviNia.Core;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using PriviNia.Core.Extensions;
using PriviNia.Core.SystemInterface;
using System.Collections.Generic;
using System.Linq;
using System;
using Velrilin.Attachments.JsonUtilities;

namespace Velrilin.Attachments.Vista.jc.v2.cost_adj_bat_entries.add
{
    public class Handler : BatchEntryAddHandlerBase
    {
        /// <summary>
        /// The three strings go to the base class unchanged; the middle one is the same cache path
        /// GetCacheChanges writes to.
        /// </summary>
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext, "JCCB", "jc/2/data/cost_adj_bat_entries", "JCCOSTADJ")
        {
        }

        protected override async Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
        {
            // The per-type detail tokens are read from the raw input up front and may be null when
            // the input lacks that key. Each token is used only in the switch branch for its own
            // transaction type.
            var APTransTypeDetail = inputJObject["APTransTypeDetail"];
            var EMTransTypeDetail = inputJObject["EMTransTypeDetail"];
            var MOTransTypeDetail = inputJObject["MOTransTypeDetail"];
            var MSTransTypeDetail = inputJObject["MSTransTypeDetail"];
            var PRTransTypeDetail = inputJObject["PRTransTypeDetail"];


            form.ActivateFormProperties(new List<string> { "GLCo", "PhaseGroup", "UM", "OffsetGLCo" });
            // ApplyDefaultValueIfNotSet keeps any value the caller supplied, so these lines only
            // fill gaps. With no input, JCTransType ends up as JC, which matches none of the
            // switch cases below.
            form.ApplyDefaultValueIfNotSet("Source", "JC CostAdj", transaction);
            form.ApplyDefaultValueIfNotSet("TransType", "A", transaction);
            form.ApplyDefaultValueIfNotSet("JCTransType", "JC", transaction);
            form.ApplyDefaultValueIfNotSet("Hours", decimal.Zero, transaction);
            form.ApplyDefaultValueIfNotSet("Units", decimal.Zero, transaction);
            form.ApplyDefaultValueIfNotSet("Cost", decimal.Zero, transaction);
            form.ApplyDefaultValueIfNotSet("ActualDate", DateTime.Now.Date, transaction);
            form.ApplyDefaultValueIfNotSet("ReversalStatus", 0, transaction);
            string JCTransType = form.GetProperty("JCTransType").Value.ToString();

            // For IC the caller's ToJCCo is kept; for every other type it is forced to the batch
            // company before it is validated.
            if (JCTransType != "IC")
            {
                form.SetFormPropertyAndActivate("ToJCCo", batchEntryConfig.Co, transaction);
            }
            
            form.GetProperty(6).IsSet = false;
            form.ValidateProperty("ToJCCo");
            // Copies the current value of form property 7 into property 52 within the transaction,
            // after ToJCCo has been validated.
            form.SetProperty(52, form.GetProperty(7).Value, transaction);

            // This runs before the type-specific branches, so the GL lookup sees only the job,
            // phase and cost type already on the form, not values from any detail object.
            SetGlTransAccountDefault(form, transaction);
            switch (JCTransType)
            {
                case "AP":
                    {
                        // A branch applies only when its detail token exists and passes IsAny;
                        // otherwise the form is left unchanged for that type.
                        if (APTransTypeDetail != null && APTransTypeDetail.IsAny())
                        {
                            form.ActivateFormProperties(new List<string> { "VendorGroup" });
                            // The company field is set to the batch company first, then the detail
                            // values are applied, and only then is the company validated.
                            form.SetFormPropertyAndActivate("APCo", batchEntryConfig.Co, transaction);
                            form.SetFormPropertiesAndActivateFromJToken(APTransTypeDetail, transaction);
                            form.ValidateProperty("APCo");
                        }
                    }
                    break;
                case "EM":
                    {
                        if (EMTransTypeDetail != null && EMTransTypeDetail.IsAny())
                        {
                            form.ActivateFormProperties(new List<string> { "EMGroup" });
                            form.SetFormPropertyAndActivate("EMCo", batchEntryConfig.Co, transaction);
                            form.SetFormPropertiesAndActivateFromJToken(EMTransTypeDetail, transaction);
                            form.ValidateProperty("EMCo");
                        }
                    }
                    break;
                case "MO":
                    {
                        if (MOTransTypeDetail != null && MOTransTypeDetail.IsAny())
                        {
                            // MO and MS both target INCo and MatlGroup and differ only in which
                            // detail token they read.
                            form.ActivateFormProperties(new List<string> { "MatlGroup" });
                            form.SetFormPropertyAndActivate("INCo", batchEntryConfig.Co, transaction);
                            form.SetFormPropertiesAndActivateFromJToken(MOTransTypeDetail, transaction);
                            form.ValidateProperty("INCo");
                        }
                    }
                    break;
                case "MS":
                    {
                        if (MSTransTypeDetail != null && MSTransTypeDetail.IsAny())
                        {
                            form.ActivateFormProperties(new List<string> { "MatlGroup" });
                            form.SetFormPropertyAndActivate("INCo", batchEntryConfig.Co, transaction);
                            form.SetFormPropertiesAndActivateFromJToken(MSTransTypeDetail, transaction);
                            form.ValidateProperty("INCo");
                        }
                    }
                    break;
                case "PR":
                    {
                        if (PRTransTypeDetail != null && PRTransTypeDetail.IsAny())
                        {
                            form.SetFormPropertyAndActivate("PRCo", batchEntryConfig.Co, transaction);
                            form.SetFormPropertiesAndActivateFromJToken(PRTransTypeDetail, transaction);
                            form.ValidateProperty("PRCo");
                        }
                    }
                    break;
            }
            
            // Success is always true here; a failed GL account lookup is only logged.
            BaseEventReturn returnValue = new BaseEventReturn
            {
                Success = true
            };

            return returnValue;
        }

        private void SetGlTransAccountDefault(Form jcCostAdjustmentForm, IDbTransaction transaction)
        {
            // The casts require a SqlTransaction on a SqlConnection, and the call runs inside the
            // same transaction as the form writes.
            var command = new SqlCommand("bspJCCAGlacctDflt", (SqlConnection)transaction.Connection, (SqlTransaction)transaction);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add("@rcode", SqlDbType.Int);
            command.Parameters["@rcode"].Direction = ParameterDirection.ReturnValue;
            command.Parameters.Add("@jcco", SqlDbType.TinyInt);
            command.Parameters["@jcco"].Value = jcCostAdjustmentForm.GetProperty(20).Value;
            command.Parameters["@jcco"].Direction = ParameterDirection.Input;
            command.Parameters.Add("@job", SqlDbType.VarChar);
            command.Parameters["@job"].Value = jcCostAdjustmentForm.GetProperty(25).Value;
            command.Parameters["@job"].Direction = ParameterDirection.Input;
            command.Parameters.Add("@phasegroup", SqlDbType.SmallInt);
            command.Parameters["@phasegroup"].Value = jcCostAdjustmentForm.GetProperty(6).Value;
            command.Parameters["@phasegroup"].Direction = ParameterDirection.Input;
            command.Parameters.Add("@phase", SqlDbType.VarChar);
            command.Parameters["@phase"].Value = jcCostAdjustmentForm.GetProperty(30).Value;
            command.Parameters["@phase"].Direction = ParameterDirection.Input;
            command.Parameters.Add("@costtype", SqlDbType.TinyInt);
            command.Parameters["@costtype"].Value = jcCostAdjustmentForm.GetProperty(35).Value;
            command.Parameters["@costtype"].Direction = ParameterDirection.Input;
            command.Parameters.Add("@override", SqlDbType.VarChar);
            command.Parameters["@override"].Value = "N";
            command.Parameters["@override"].Direction = ParameterDirection.Input;
            command.Parameters.Add("@glacct", SqlDbType.VarChar);
            // Variable-length output parameters need explicit sizes: @glacct can return up to 20
            // characters and @msg up to 255.
            command.Parameters["@glacct"].Direction = ParameterDirection.Output;
            command.Parameters["@glacct"].IsNullable = true;
            command.Parameters["@glacct"].Size = 20;
            command.Parameters.Add("@msg", SqlDbType.VarChar);
            command.Parameters["@msg"].Direction = ParameterDirection.Output;
            command.Parameters["@msg"].IsNullable = true;
            command.Parameters["@msg"].Size = 255;
            command.ExecuteNonQuery();

            // If the return value is not an int, rCode is null, which does not equal 0, so the
            // code takes the warning path.
            int? rCode = command.Parameters["@rcode"].Value as int?;
            if (rCode == 0)
            {
                jcCostAdjustmentForm.ApplyDefaultValueIfNotSet("GLTransAcct",
                    command.Parameters["@glacct"].Value.ToString(), transaction);
            }
            else
            {
                string message = command.Parameters["@msg"].Value.ToString();
                Logger.Warn(message);
            }
        }

        /// <summary>
        /// Looks up the entry by keyId and keeps only the first match. When an entry is found, the
        /// result holds one upsert under the cost adjustment cache path with key keyid/{keyId}, for
        /// example keyid/42. When none is found, a warning is logged and the dictionary comes back
        /// empty.
        /// </summary>
        protected Dictionary<string, List<CacheChange>> GetCacheChanges(int company, int keyId)
        {
            var dataReader = new DataReader(this.SystemConfig, this.Logger, new CacheWriterObjectConfig());
                
            var batchEntry = dataReader.GetCostAdjustmentBatchEntriesForKeyId(keyId).FirstOrDefault();
            var cacheChanges = new Dictionary<string, List<CacheChange>>();
            if (batchEntry == null)
            {
                Logger.Warn($"Could not find cost adjustment batch entry record for Company:{company} and KeyId:{keyId}");
            }
            else
            {
                cacheChanges.Add("jc/2/data/cost_adj_bat_entries", new List<CacheChange>(1) { new CacheChange
                {
                    Data = batchEntry,
                    Key = $"keyid/{keyId}",
                    Operation = "upsert"
                }}); 
            }
            return cacheChanges;
        }

        protected override Form GetBatchEntryForm(IDbTransaction transaction)
        {
            // Loads the form named in the batch configuration within the transaction, passing Co
            // and mapping positions 0 and 1 to Mth and BatchId.
            return FormFactory.LoadForm<Form>(_BatchEntryConfig.FormName, transaction, "Co", new Dictionary<int, string> { { 0, "Mth" }, { 1, "BatchId" } });
        }
    }
}
