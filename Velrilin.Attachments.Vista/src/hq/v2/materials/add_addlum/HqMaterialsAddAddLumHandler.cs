/*
 * Adds a material unit-of-measure record through the HQMU form within a single transaction.
 * Required fields are activated up front, and the input JSON is copied onto a new record for the
 * company. Cost and Price are unmarked when the caller omitted them, and
 * MaterialServices.UMConvFactorCalc runs before Save. A failed save returns the validation
 * results. A successful save commits, echoes the saved row's group, material, unit and KeyID, and
 * builds a cache upsert for the material record found by group and material. Exceptions become
 * failed outcomes in the same two shapes as the plain add handler.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.hq.v2.materials._Models;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.hq.v2.materials.add_addlum
{
    public class HqMaterialsAddAddLumHandler : ActionHandlerBase
    {
        /// <summary>
        /// Used after commit to resolve a material's KeyID from group and material, and to fetch
        /// that record for the cache.
        /// </summary>
        public readonly DataReader _materialReader;

        public HqMaterialsAddAddLumHandler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            PriviNia.Core.IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
            _materialReader = new DataReader(systemConfig, logger);
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            //MANUAL INPUT HANDLING
            var inputObject = JObject.Parse(actionInstance.InputJson);
            // Unlike the plain add handler, HQCo stays in the input JSON, so the bulk copy below
            // also receives it.
            int company = inputObject.Value<int>("HQCo");
            string materialId = inputObject.Value<string>("Material");

            # region Initialization/Validation

            try
            {
                using (var cnn = GetOpenConnection())
                using (var txn = cnn.BeginTransaction())
                {
                    var form = FormFactory.LoadForm<Form>("HQMU", txn);

                    // A new record is started for the company before any property is activated or
                    // set.
                    form.Add(txn, company);
                    //Activate all required fields to fail early if a required property is missing from the input
                    form.ActivateFormProperties(new[] { "Price", "PriceECM", "PayDiscRate", "PayDiscType", "UM", "Cost", "CostECM", "Conversion", "PayDiscRate" });

                    // MatlGroup is activated on its own so its result can be inspected; a failure
                    // is only logged and left for Save's validation to report.
                    var (activateSuccess, activateMaterialError) = form.ActivateFormProperties(new[] { "MatlGroup" });
                    if(!activateSuccess)
                    {
                        Logger.Warn($"Error activating field 'MatlGroup': {activateMaterialError}");
                        //ignore the failed activation here as it will be caught in the validation results afterward
                    }

                    //Populate all fields
                    form.SetFormPropertiesAndActivateFromJToken(inputObject, txn);

                    // This checks the raw input, not the form: after the copy, a Cost or Price the
                    // caller did not send is marked unset before the conversion calculation and
                    // Save.
                    if (inputObject["Cost"] == null)
                    {
                        form.GetProperty("Cost").IsSet = false;
                    }
                    if (inputObject["Price"] == null)
                    {
                        form.GetProperty("Price").IsSet = false;
                    }

                    var gp = form.GetProperty("MatlGroup").GetValue<int>();

                    // Runs after the input copy and the Cost/Price flags are settled, so it sees
                    // the final state of the form before Save.
                    MaterialServices.UMConvFactorCalc(form, txn);

                    (var success, var outputList, var validationResults) = form.Save(txn);
                   
                    // Unlike the plain add handler, failure is decided by Save's success flag; the
                    // validation results go out unchanged as the Source of one error.
                    if (!success)
                    {
                        return QueuedActionHandlerOutcome.Failed(new
                        {
                            Code = "Unexpected Error",
                            Errors = new object[]
                            {
                                new
                                {
                                    Text = "Form validation errors",
                                    Source = validationResults.ToList(),
                                    Meta = new Dictionary<string, object>()
                                }
                            }
                        });
                    }

                    // Commit happens only on success; the earlier return leaves the transaction
                    // uncommitted when it is disposed.
                    txn.Commit();

                    var result = outputList.FirstOrDefault();

                    // Output fields are the raw tokens from the saved row. The cache key is not
                    // this row's KeyID: a KeyID is looked up by MatlGroup and Material, e.g. group
                    // 1 and material "ABC" resolve to that material's KeyID, whose string form
                    // keys the upsert.
                    return QueuedActionHandlerOutcome.Successful(new {
                        MatlGroup = result["MatlGroup"],
                        Material = result["Material"],
                        UM = result["UM"],
                        KeyID = result["KeyID"] },
                    GetCacheChanges(_materialReader.GetViewpointObjectKeyId(new MaterialsChangeKey { MatlGroup = int.Parse(result["MatlGroup"].ToString()), Material = result["Material"].ToString() }).ToString()));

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
                Logger.Error("Could not add material: " + e.Message);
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
            #endregion
        }
        /// <summary>
        /// Same shape as the plain add handler's version: one upsert under hq/2/data/materials
        /// keyed keyid/{key}, with a missing record only logged as a warning.
        /// </summary>
        private Dictionary<string, List<CacheChange>> GetCacheChanges(string key)
        {
            var vistaObject = _materialReader.GetViewpointObject(key);
            if (vistaObject == null)
            {
                Logger.Warn($"Could not find material record for KeyID: {key}");
            }

            var cacheChanges = new Dictionary<string, List<CacheChange>>{
            {"hq/2/data/materials", new List<CacheChange>(1){
                new CacheChange(){
                    Data = vistaObject,
                    Key = $"keyid/{key}",
                    Operation = "upsert"
                }
            } }};

            return cacheChanges;
        }
    }
}
