using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Newtonsoft.Json.Linq;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Velrilin.Attachments.Vista.jc.v2.job_phases;

namespace Velrilin.Attachments.Vista.jc.v2.original_estimates.add
{
    /// <summary>
    /// Adds an original estimate through the JCJPEST form. It rejects duplicates, requires BillFlag
    /// when the job phase is new, and returns cache upserts for the estimate and, if it was
    /// created, the job phase.
    /// </summary>
    public class AddOriginalEstimateHandler : FormBasedActionHandler<OriginalEstimateAddActionSuccess>
    {
        public AddOriginalEstimateHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        protected override async Task<FormResult<OriginalEstimateAddActionSuccess, ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject originalEstimate)
        {
            // JCCo is optional here; when it is absent, form.Add receives null.
            int? requestedJcco = originalEstimate["JCCo"]?.ToObject<int>();

            form.Add(transaction, requestedJcco);

            //These are the fields that are only editable when the form is added, so we have to manually set them active
            form.ActivateFormProperties(new string[] { "PhaseGroup", "BillFlag" });

            //We pull the custom fields off to handle them seperately, to ensure they get handled in the event
            //that there are no changes in standard fields
            var customFieldsObject = originalEstimate.SelectToken("__custom_fields");

            form.SetFormPropertiesAndActivateFromJToken(originalEstimate, transaction);
            form.SetFormPropertiesAndActivateFromJToken(customFieldsObject, transaction);

            var job = form.PropValue<string>("Job");

            //We need to forcefully re-validate the job prop due to the fact that it is case sensitive, and will not intelligently
            //re-validate if a user provides differently cased version of the same job on the same company than what is in identity
            form.SetProperty("Job", job, transaction);

            //Activate all formproperties on this call
            form.SetAllFormPropertiesToActive();

            //After everything is hooked up, get the api based keys
            var phase = form.PropValue<string>("Phase");
            // These values are read after the forced Job re-validation, so the duplicate check
            // uses the form's values rather than the raw request.
            var jcco = form.PropValue<int>("JCCo");
            var phaseGroup = form.PropValue<int>("PhaseGroup");
            var costType = form.PropValue<int>("CostType");

            //If an original estimate already exist for these values, give back a bad request
            var oeExists = OriginalEstimateExists(transaction, jcco, job, phaseGroup, phase, costType);
            if (oeExists)
            {
                return BadRequest().WithError(new string[] { "JCCo", "Job", "Phase", "PhaseGroup", "CostType" }, Messages.OriginalEstimateAlreadyExists);
            }





            var changes = new Dictionary<string, List<CacheChange>>();

            // This is checked before saving because the save may create the job phase; the result
            // also decides whether a job phase cache change is emitted later.
            var jobPhaseExists = JobPhaseExists(transaction, jcco, job, phaseGroup, phase);
            if (!jobPhaseExists)
            {
                //If the job phase does not exist, we need to verify the user provided BillFlag
                if (!form.GetProperty("BillFlag").IsSet)
                {
                    return BadRequest().WithError(new string[] { "BillFlag", "Phase" }, "Job Phase does not yet exist on the Job therefore BillFlag cannot be defaulted and must be provided.");
                }


                //Force the job phase to validate so we get the billflag
                form.ValidateProperty("Phase");
            }

            //We need to validate the costtype to ensure we get a billtype
            form.ValidateProperty("CostType");
            // Validating CostType is expected to fill in BillFlag. If it is still empty at this
            // point, an exception is thrown instead of a bad request being returned.
            if (string.IsNullOrEmpty(form.GetProperty("BillFlag").GetValue<string>()))
            {
                throw new Exception($"Could not get the default value for BillFlag from the current input. [JCCo]:{jcco}, [Job]:{job}, [phaseGroup]:{phaseGroup}, [Phase]:{phase}, [costType]:{costType}");
            }



            //Then save the form
            var (saveSucceeded, savedRecords, errors) = form.Save(transaction);
            if (!saveSucceeded)
            {
                return Failed(errors.ConvertToActionErrorResponse());
            }

            // The job phase only needs a cache upsert when this save created it; Single throws if
            // the reader returns no row or several.
            if (!jobPhaseExists)
            {
                var jobPhaseReader = new job_phases.DataReader(SystemConfig, Logger, new CacheWriterObjectConfig());
                var jobPhaseResult = jobPhaseReader.GetJobPhaseForCompany(jcco, null, new JobPhaseKey()
                {
                    JCCo = jcco,
                    Job = job,
                    Phase = phase,
                    PhaseGroup = phaseGroup,
                }).Single();

                changes.Add("jc/2/data/job_phases", new List<CacheChange>()
                                                    {
                                                        new CacheChange()
                                                        {
                                                            Data = jobPhaseResult,
                                                            Key = $"keyid/{jobPhaseResult["KeyID"]}",
                                                            Operation = "upsert"
                                                        }
                                                    });
            }



            var entry = savedRecords.First();
            var saved = JObject.FromObject(entry).ToObject<OriginalEstimateAddActionSuccess>();
            // If this returns null, the Job and Phase reads below throw after the changes have
            // already been built.
            var cacheChange = GetCacheChanges(saved.KeyID);

            changes.Add("jc/2/data/original_estimates", new List<CacheChange>()
                                                                        {
                                                                            new CacheChange()
                                                                            {
                                                                                Data = cacheChange,
                                                                                Key = $"keyid/{saved.KeyID}",
                                                                                Operation = "upsert"
                                                                            }
                                                                        });

            saved.Job = cacheChange["Job"].ToString();
            saved.Phase = cacheChange["Phase"].ToString();

            return Success(saved, changes);
        }

        /// <summary>
        /// Returns null, after logging a warning, when the data reader has no row for the KeyID.
        /// </summary>
        private JObject GetCacheChanges(long keyId)
        {
            var dataReader = new DataReader(SystemConfig, Logger);
            var updatedRecord = dataReader.GetOriginalEstimateByKeyId(keyId).FirstOrDefault();
            if (updatedRecord == null)
            {
                Logger.Warn($"Could not find Original Estimate record for KeyId: {keyId}");
            }
            return updatedRecord;
        }

        private bool OriginalEstimateExists(IDbTransaction trans, int jcco, string job, int phaseGroup, string phase, int costType)
        {
            // Returns 1 or 0 so that Dapper maps the result straight to a bool.
            string sql = @"SELECT CASE WHEN EXISTS (SELECT NULL FROM JCCH WHERE 
Job = @job AND Phase = @phase AND PhaseGroup = @phaseGroup AND JCCo = @jcco AND CostType = @costType
) THEN 1 ELSE 0 END";
            var exists = trans.Connection.ExecuteScalar<bool>(sql, new { job, jcco, phaseGroup, phase, costType }, transaction: trans);

            return exists;
        }

        /// <summary>
        /// Checks JCJP without a cost type, since a job phase is shared by all of its cost types.
        /// </summary>
        private bool JobPhaseExists(IDbTransaction trans, int jcco, string job, int phaseGroup, string phase)
        {
            string sql = @"SELECT CASE WHEN EXISTS (SELECT NULL FROM JCJP WHERE 
Job = @job AND Phase = @phase AND PhaseGroup = @phaseGroup AND JCCo = @jcco
) THEN 1 ELSE 0 END";
            var exists = trans.Connection.ExecuteScalar<bool>(sql, new { job, jcco, phaseGroup, phase }, transaction: trans);

            return exists;
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("JCJPEST", transaction);
        }
    }
}
