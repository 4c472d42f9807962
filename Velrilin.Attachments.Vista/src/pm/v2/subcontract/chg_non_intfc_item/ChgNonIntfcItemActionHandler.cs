/*
 * Updates a subcontract line in PMSL through the PMSLItems form and returns a refreshed
 * subcontract header for the cache. The handler resolves the row's KeyID, loads the form, checks
 * that the row can still be updated, applies the input fields and then the custom fields, and
 * saves. It then rebuilds the cache entry of the subcontract header the saved line belongs to. All
 * the work is synchronous, and the results are wrapped in completed tasks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.pm.v2.subcontract._Models;

namespace Velrilin.Attachments.Vista.pm.v2.subcontract.chg_non_intfc_item
{
    public class ChgNonIntfcItemActionHandler: FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {
        public ChgNonIntfcItemActionHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) { }

        protected override Task<FormResult<ChangeRemoveActionSuccessOutput, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, Newtonsoft.Json.Linq.JObject inputObject)
        {

            // A KeyID of 0 means none was given, so the row is looked up by PMCo, Project and Seq;
            // 0 from that lookup as well means no such row.
            var key = inputObject["__key"].ToObject<NonIntfcItemKey>();
            long formKeyID = key.KeyID != 0 ? key.KeyID : GetKeyID(key, transaction);
            if (formKeyID == 0)
            {
                return Task.FromResult(Failed(new ActionErrorResponse
                {
                    Code = ActionErrorResponseCode.NotFound,
                    Errors = new List<DetailedError>
                    {
                        new DetailedError
                        {
                            Source = new List<string> { "__key" },
                            Text = "No records for provided key found in Vista DB"
                        }
                    }
                }));
            }
            form.Load(formKeyID, transaction);
            // Runs after the form is loaded and throws a plain Exception, not a failure result,
            // when the row does not qualify.
            ValidateQueuedAction(formKeyID, transaction);
            var originalItem = form.GetProperty("SLItem").Value.ToString();

            // An SLItem equal to the loaded value is removed from the input, so the form sets
            // SLItem only when the request changes it.
            if (originalItem == inputObject["SLItem"]?.Value<string>())
            {
                 inputObject.Remove("SLItem"); 
            }

            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

            // Custom fields go through the same setter as a second pass, after the standard
            // fields.
            if (inputObject["__custom_fields"] is Newtonsoft.Json.Linq.JObject customFieldsJObject)
            {
                form.SetFormPropertiesAndActivateFromJToken(customFieldsJObject, transaction);
            }

            // Form fields 40 and 41 take the form's SLCo and SL as they stand after the input has
            // been applied.
            form.SetProperty(40, form.GetProperty("SLCo").Value, transaction);
            form.SetProperty(41, form.GetProperty("SL").Value, transaction);

            var (success, output, validationResults) = form.Save(transaction);

            if (!success) return Task.FromResult(Failed(validationResults.ConvertToDefaultActionErrorResponse()));

            var outputInfo = output.First();

            var changeRemoveSuccessOutput = new ChangeRemoveActionSuccessOutput();

            // The KeyID is parsed from the first output row; it is the PMSL item key and is used
            // to find the item's header.
            var itemKeyId = long.Parse(outputInfo["KeyID"].ToString());

            return Task.FromResult(Success(changeRemoveSuccessOutput, GetCacheChanges(SystemConfig, Logger, itemKeyId, transaction)));

        }

        /// <summary>
        /// Passes only when the PMSL row has an SL and no InterfaceDate, and is either RecordType
        /// 'O' with no ACO or with a PCO, or RecordType 'C' with an ACO or a PCO. ExecuteScalar
        /// gives 0 when no row matches, which fails the check.
        /// </summary>
        private void ValidateQueuedAction(long keyId, IDbTransaction transaction)
        {
            var records = transaction.Connection.ExecuteScalar<long>(@"
                    SELECT 1
                    FROM PMSL WITH (NOLOCK)
                    WHERE KeyID = @keyId
                        AND PMSL.SL is not null
                        AND PMSL.InterfaceDate IS null AND (
                        (
                            PMSL.RecordType = 'O' AND (
                                PMSL.ACO IS null OR PMSL.PCO IS NOT null
                        )) OR (
                            PMSL.RecordType = 'C' AND (
                                PMSL.ACO IS NOT null OR PMSL.PCO IS NOT null
                )))", new { keyId },transaction);

            if (records != 1) throw new Exception($"The key provided is not updatable! Key:{keyId}");

        }

        private long GetKeyID(NonIntfcItemKey key, IDbTransaction transaction)
        {
             // Returns 0 when no row matches, and the caller treats 0 as not found.
             return transaction.Connection.ExecuteScalar<long?>("SELECT KeyID FROM PMSL WITH (NOLOCK) WHERE PMCo=@PMCo AND Project=@Project AND Seq=@Seq", key, transaction) ?? 0;
        }


        /// <summary>
        /// Finds the SLHDPM header with the item's SLCo and SL; QueryFirst throws when there is
        /// none.
        /// </summary>
        private static SubcontractKey GetHeaderKey(long ChildKeyID, IDbTransaction transaction)
        {

            return transaction.Connection.QueryFirst<SubcontractKey>(@"SELECT 
                        DISTINCT h.SLCo, h.SL, h.KeyID
                    FROM PMSL i with (nolock)
                    join SLHDPM h with (nolock) ON
                        i.SLCo = h.SLCo and
                        i.SL = h.SL
                    WHERE 
                        i.KeyID = @ChildKeyID", new {ChildKeyID},transaction);
        }

        /// <summary>
        /// The header object is read fresh and upserted under keyid/{header KeyID}, not the item's
        /// KeyID. When the reader returns nothing, a warning is logged and an empty change set is
        /// returned, so the save still succeeds without a cache update.
        /// </summary>
        public static Dictionary<string, List<CacheChange>> GetCacheChanges(ViewpointSystemConfig systemConfig, ILogger logger, long itemKeyID, IDbTransaction transaction)
        {
            var dataReader = new SubContractsDataReader(systemConfig, logger);
            var key = GetHeaderKey(itemKeyID,transaction);
            var viewpointObject = dataReader.GetViewpointObject(key.SLCo, key.SL);
            var changes = new Dictionary<string, List<CacheChange>>();
            if (viewpointObject is null)
            {
                logger.Warn($"Could not find compliance record for KeyId:{itemKeyID}");
            }
            else
            {
                changes.Add("pm/2/data/subcontracts", new List<CacheChange>(1) { new CacheChange { Data = viewpointObject, Key = $"keyid/{key.KeyID}"  , Operation = "upsert"} });
            }

            return changes;
        }


        protected override Form CreateForm(IDbTransaction transaction)
        {
            // Loads the PMSLItems form inside the same transaction, passing PMCo to
            // FormFactory.LoadForm.
            return FormFactory.LoadForm<Form>("PMSLItems", transaction, "PMCo");
        }
    }
}
