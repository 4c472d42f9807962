/*
 * Adds a new material record through the HQMT form inside one database transaction and reports the
 * result to the queued-action system. The input JSON is written onto a new record for the given
 * company. Fixed defaults and any custom fields are layered on top, and the form is saved. Any
 * validation message aborts before commit. After commit, the saved row supplies the material group
 * and KeyID for the output, and GetCacheChanges re-reads the stored record so the materials cache
 * can be upserted. Business and unexpected exceptions both become failed outcomes instead of
 * propagating.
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

namespace Velrilin.Attachments.Vista.hq.v2.materials.add
{
    public class HqMaterialsAddHandler : ActionHandlerBase
    {
        /// <summary>
        /// Reads material data outside the form: the company's form-load defaults, and the stored
        /// record by KeyID for the cache update.
        /// </summary>
        public readonly DataReader materialReader;

        public HqMaterialsAddHandler(ViewpointSystemConfig systemConfig,
            ILogger logger,
            PriviNia.Core.IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
            materialReader = new DataReader(SystemConfig, Logger);
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            //MANUAL INPUT HANDLING
            var inputObject = JObject.Parse(actionInstance.InputJson);
            // Company and material are captured before HQCo is removed; materialId is echoed back
            // in the output instead of being read from the saved row.
            var company = inputObject.Value<int>("HQCo");
            var materialId = inputObject.Value<string>("Material");

            // HQCo is removed so the bulk property copy below does not try to set it; the company
            // reaches the form through form.Add instead.
            inputObject.Remove("HQCo");

            var validationMessages = new List<string>();

            try
            {
                using (var cnn = GetOpenConnection())
                using (var txn = cnn.BeginTransaction())
                {
                    var form = FormFactory.LoadForm<Form>("HQMT", txn);
                    // form.Add starts a new record for the company; it has to come before the
                    // property copies, which write onto that record.
                    form.Add(txn, company);

                    // The load procedure result provides the company's default material group,
                    // used by SetDefaultValues.
                    var loadProc = materialReader.FormLoadProc(company, txn);

                    //Populate all fields
                    form.SetFormPropertiesAndActivateFromJToken(inputObject, txn);
                    // Defaults run after the input is copied, so ApplyDefaultValueIfNotSet is
                    // checked against what the caller already supplied.
                    SetDefaultValues(form, loadProc, txn);

                    // Custom fields sit under a nested __custom_fields token and are applied as a
                    // second pass, after the defaults.
                    if (inputObject.SelectToken("__custom_fields") != null)
                    {
                        form.SetFormPropertiesAndActivateFromJToken(inputObject.SelectToken("__custom_fields"), txn);
                    }

                    (var success, var outputList, var validationResults) = form.Save(txn);

                    if (validationResults != null)
                    {
                        validationMessages.AddRange(validationResults.Select(vr => vr.ErrorMessage));
                    }

                    // Failure here depends only on whether any validation message was collected,
                    // not on the success flag from Save; a null or empty result list lets the save
                    // go on to commit.
                    if (validationMessages != null && validationMessages.Any())
                    {
                        var errMsg = "Material save status was true, but was not found in the saved record set.";
                        Logger.Error(errMsg);
                        return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                        {
                            Code = "Unexpected Error",
                            Errors = validationMessages.Select(err => new ActionError() { Text = err }).ToList()
                        });
                    }
                    // Commit happens only after validation passes; the earlier return leaves the
                    // transaction uncommitted when the using block disposes it.
                    txn.Commit();
                    var outputItem = outputList.FirstOrDefault();
                    // Saved-row values are parsed through their string form, e.g. a KeyID token of
                    // 42 becomes "42" and then the integer 42.
                    var output = new
                    {
                        MatlGroup = int.Parse(outputItem["MatlGroup"].ToString()),
                        Material = materialId,
                        KeyId = int.Parse(outputItem["KeyID"].ToString())
                    };

                    // Runs after Commit; the lookup is given only the KeyID string, not the
                    // transaction.
                    var cacheChanges = GetCacheChanges(outputItem["KeyID"].ToString());
                    return QueuedActionHandlerOutcome.Successful(output, cacheChanges);
                }
            }
            catch (BusinessException e)
            {
                // The exception message becomes the single error text of an ActionErrorResponseV1.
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
                // Any other exception is reported as an anonymous object with the same Code/Errors
                // layout, each error carrying empty Source and Meta, rather than as an
                // ActionErrorResponseV1.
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
        }

        /// <summary>
        /// Fills fields left unset after the input copy: the material group comes from the
        /// company's load procedure, and the rest are fixed codes and zero rates.
        /// </summary>
        private void SetDefaultValues(Form form, MaterialsFormLoadProc loadProc, System.Data.IDbTransaction transaction){
            form.ApplyDefaultValueIfNotSet("MatlGroup", loadProc.MatlGroup, transaction);
            form.ApplyDefaultValueIfNotSet("PayDiscType", "S", transaction);
            form.ApplyDefaultValueIfNotSet("PriceECM", "Y", transaction);
            form.ApplyDefaultValueIfNotSet("SerialFlag", "N", transaction);
            form.ApplyDefaultValueIfNotSet("CostECM", "N", transaction);
            form.ApplyDefaultValueIfNotSet("PayDiscRate", 0, transaction);
            form.ApplyDefaultValueIfNotSet("Taxable", "E", transaction);
            form.ApplyDefaultValueIfNotSet("TaxRate", 0, transaction);
            form.ApplyDefaultValueIfNotSet("TaxType", "E", transaction);
            form.ApplyDefaultValueIfNotSet("StockStatusFlg", "N", transaction);
        }

        /// <summary>
        /// Builds the cache update for the materials data set: one upsert entry keyed
        /// keyid/{KeyID}, e.g. KeyID "42" gives "keyid/42". A record that cannot be found is only
        /// logged as a warning, and the entry is still returned with null Data.
        /// </summary>
        private Dictionary<string, List<CacheChange>> GetCacheChanges(string key)
        {
            var vistaObject = materialReader.GetViewpointObject(key);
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
