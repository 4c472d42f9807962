/*
 * Adds an HREH employment-history row through the HREmploymentHistory form, then returns its key
 * and a cache upsert. HandleQueuedActionAsync computes the next Seq and today's date, starts a new
 * form record for the input's HRCo, applies the input and any __custom_fields object, fills Seq
 * and DateChanged, and saves. The saved record's fields become a ResourceEmpHistoryKey, and
 * ResourceEmpHistoryService.GetCacheChanges re-reads the row by KeyID to build the cache change.
 * Any exception inside the handler becomes an UnexpectedError response carrying the exception
 * message.
 */
using System.Data;
using System.Threading.Tasks;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using GnetLogger;
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Velrilin.Attachments.Vista.hr.v2.resource_emp_history._Models;
using Newtonsoft.Json.Linq;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista.hr.v2.resource_emp_history.@add
{
    public class ResourceEmpHistoryAddHandler :
        FormV2BasedActionHandler<ResourceEmpHistoryKey>
    {
        public ResourceEmpHistoryAddHandler(ViewpointSystemConfig systemConfig, ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("HREmploymentHistory", transaction);
        }

        protected override async Task<FormResult<ResourceEmpHistoryKey, ActionErrorResponse>>
            HandleQueuedActionAsync(Form form,
                IDbTransaction transaction,
                JObject inputObject)
        {
            try
            {
                var hrCo = inputObject["HRCo"].Value<int>();
                var customFields = inputObject["__custom_fields"];
                // Seq is computed before form.Add from the input's HRCo and HRRef. If either is
                // missing or not numeric, the conversion throws and the catch block reports the
                // error.
                var seq = GenerateNextSeq(transaction, inputObject);
                // Uses the local machine's current date, formatted as year-month-day text.
                var dateChanged = DateTime.Today.ToString("yyyy-MM-dd");

                form.Add(transaction, hrCo);

                form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
                // Custom fields are applied only when they arrive as an object, and only after the
                // standard fields.
                if (customFields is JObject)
                {
                    form.SetFormPropertiesAndActivateFromJToken(
                        customFields as JObject, transaction);
                }

                // These calls run after the input has been applied, so any Seq or DateChanged
                // supplied by the input is already set when these values are considered.
                form.ApplyDefaultValueIfNotSet("Seq", seq, transaction);
                form.ApplyDefaultValueIfNotSet("DateChanged", dateChanged, transaction);

                var (saved, records, validationErrors) = form.Save(transaction);

                if (!saved)
                {
                    return Failed(validationErrors.ConvertToDefaultActionErrorResponse());
                }

                // SingleOrDefault gives null for an empty set, which is handled below. More than
                // one record throws, and the catch block reports that.
                var record = records.SingleOrDefault();
                if (record == null)
                {
                    Logger.Error(
                        $"Resource Employer History save status was true, but was not found in the saved record set.");
                    return Failed(new ActionErrorResponse
                    {
                        Code = ActionErrorResponseCode.UnexpectedError,
                        Errors = new List<DetailedError>
                        {
                            new DetailedError
                            {
                                Text =
                                    $"Resource Employer History save status was true, but was not found in the saved record set."
                            }
                        }
                    });
                }

                // Parsing through ToString throws on a null or non-numeric field, which also ends
                // in the catch block.
                var key = new ResourceEmpHistoryKey
                {
                    KeyID = long.Parse(record["KeyID"].ToString()),
                    HRCo = int.Parse(record["HRCo"].ToString()),
                    HRRef = int.Parse(record["HRRef"].ToString()),
                    Seq = int.Parse(record["Seq"].ToString()),
                };

                Dictionary<string, List<CacheChange>> cacheChanges =
                    ResourceEmpHistoryService.GetCacheChanges(
                        long.Parse(record["KeyID"].ToString()),
                        "upsert",
                        transaction,
                        SystemConfig,
                        Logger);

                return Success(key, cacheChanges);
            }
            catch (Exception ex)
            {
                return Failed(new ActionErrorResponse
                {
                    Code = ActionErrorResponseCode.UnexpectedError,
                    Errors = new List<DetailedError>
                    {
                        new DetailedError
                        {
                            Text = ex.Message
                        }
                    }
                });
            }
        }

        private static int GenerateNextSeq(
            IDbTransaction transaction,
            JObject inputObject)
        {
            // For an HRCo/HRRef pair whose rows have Seq 1, 2 and 5, this returns 6. With no rows,
            // max is null and isnull yields 1. Because of NOLOCK, uncommitted rows are counted
            // too.
            return transaction.Connection.ExecuteScalar<int>(@"SELECT 
                    NextNum = isnull((max(Seq)+1),1) 
                FROM 
                    HREH WITH (NOLOCK) 
                WHERE  
                    [HRCo] = @HRCo AND 
                    [HRRef] = @HRRef",
                new
                {
                    HRCo = inputObject["HRCo"].Value<int>(),
                    HRRef = inputObject["HRRef"].Value<int>()
                }, transaction);
        }
    }
}
