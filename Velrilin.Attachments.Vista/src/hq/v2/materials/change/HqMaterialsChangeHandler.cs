/*
 * Updates an existing material through the HQMT form. The __key object in the input is resolved to
 * a KeyID, and the stored record is fetched before any connection is opened; a missing record
 * returns Not Found. Inside a transaction, the record's material group must belong to the input
 * company. The form is then loaded by KeyID, overwritten with the input and custom fields, given a
 * default phase group, and saved. Only a successful save is committed. After that the record is
 * re-read and sent as a cache upsert, while the output itself carries no data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.Shared;
using Velrilin.Attachments.Vista.hq.v2.materials._Models;
using GnetLogger;
using Velrilin.Attachments.Vista.FormToolingV2;

namespace Velrilin.Attachments.Vista.hq.v2.materials.change
{
    public class HqMaterialsChangeHandler : ActionHandlerBase
    {
        /// <summary>
        /// Resolves keys to KeyIDs, fetches stored records, and supplies the company's form-load
        /// defaults.
        /// </summary>
        private readonly DataReader _dataReader;

        public HqMaterialsChangeHandler(ConfigModels.ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
            _dataReader = new DataReader(systemConfig, Logger);
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            var inputObject = JObject.Parse(actionInstance.InputJson);
            int company = inputObject.Value<int>("HQCo");

            // The __key token must be present; its group and material identify which record to
            // change.
            MaterialsChangeKey key = inputObject["__key"].ToObject<MaterialsChangeKey>();

            var materialKeyId = _dataReader.GetViewpointObjectKeyId(key);
            // This lookup uses the reader alone, before GetOpenConnection is called, so existence
            // is checked before any connection or transaction is taken.
            var existingMaterial = _dataReader.GetViewpointObject(materialKeyId.ToString());
            // HQCo is dropped so the input copy does not touch it; the company is applied with
            // SetProperty after the form is loaded.
            inputObject.Remove("HQCo");

            //HANDLE NOT FOUND
            if (existingMaterial == null)
            {
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                {
                    Code = "Not Found",
                    Errors = new List<ActionError>()
                    {
                        new ActionError()
                        {
                            Text = "No records for provided key found in Vista DB"
                        }
                    }
                });
            }

            try
            {
                using (var cnn = GetOpenConnection())
                using (var txn = cnn.BeginTransaction())
                {
                    //VALIDATION
                    var group = existingMaterial.Value<int>("MatlGroup");
                    // The group comes from the stored record, not the input. A key that points at
                    // another company's group is rejected with Bad Request, naming both HQCo and
                    // __key.MatlGroup as the source.
                    var groupIsForCompany =HQCO.GroupBelongsToCompany(txn, company, group, "MatlGroup");
                    if(!groupIsForCompany)
                    {
                        return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                        {
                            Code = "Bad Request",
                            Errors = new List<ActionError>()
                            {
                                new ActionError()
                                {
                                    Text = "Group value is invalid for the Company value",
                                    Source = new List<string>(){ "HQCo", "__key.MatlGroup" }
                                }
                            }
                        });
                    }

                    var form = FormFactory.LoadForm<Form>("HQMT", txn);

                    // The form starts from the stored record's values, and the input copy below
                    // overwrites the fields it supplies.
                    form.Load(existingMaterial["KeyID"].Value<long>(), txn);
                    form.SetProperty(-1, company, txn);

                    form.SetFormPropertiesAndActivateFromJToken(inputObject, txn);
                    form.SetFormPropertiesAndActivateFromJToken(inputObject, txn);

                    if (inputObject.SelectToken("__custom_fields") != null)
                    {
                        form.SetFormPropertiesAndActivateFromJToken(inputObject.SelectToken("__custom_fields"), txn);
                    }

                    // The load procedure runs after the input is applied; only its PhaseGroup is
                    // used, as a default.
                    var loadProc = _dataReader.FormLoadProc(company, txn);

                    SetDefaultValues(form, loadProc, txn);

                    (var success, var outputList, var validationResults) = form.Save(txn);
                    // Each validation result becomes one error whose text is its ErrorMessage.
                    if (!success)
                    {
                        return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                        {
                            Code = "Unexpected Error",
                            Errors = validationResults.Select(err => new ActionError() { Text = err.ErrorMessage }).ToList()
                        });
                    }

                    // Commit happens only after a successful save; every earlier return disposes
                    // the transaction without committing it.
                    txn.Commit();

                    var outputDetail = outputList.First();
                    // The stored record is re-read after commit so the cache receives the updated
                    // values; the cache key uses the KeyID resolved from __key.
                    var vistaObject = _dataReader.GetViewpointObject( existingMaterial["KeyID"].Value<string>());
                    var cacheChanges = new Dictionary<string, List<CacheChange>>{
                    {"hq/2/data/materials", new List<CacheChange>(){
                        new CacheChange(){
                            Data = vistaObject,
                            Key = $"keyid/{materialKeyId}",
                            Operation = "upsert"
                        }
                    }}};
                    return QueuedActionHandlerOutcome.Successful(new ChangeRemoveActionSuccessOutput(), cacheChanges);
                }
            }
            catch (BusinessException e)
            {
                Logger.Error(e.Message);
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>()
                    {
                        new ActionError()
                        {
                            Text = e.Message
                        }
                    }
                });
            }
            catch (Exception e)
            {
                Logger.Error("Could not change material: " + e.Message);
                return QueuedActionHandlerOutcome.Failed(new
                {
                    Code = "Unexpected Error",
                    Errors = new object[]
                    {
                        new
                        {
                            Text = e.Message,
                            Source = new List<string>(),
                            Meta = new Dictionary<string, object>()
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Only the phase group is defaulted on change; other fields keep what was loaded or
        /// supplied.
        /// </summary>
        private void SetDefaultValues(Form form, MaterialsFormLoadProc loadProc, System.Data.IDbTransaction transaction){
            form.ApplyDefaultValueIfNotSet("PhaseGroup", loadProc.PhaseGroup, transaction);
        }
    }
}
