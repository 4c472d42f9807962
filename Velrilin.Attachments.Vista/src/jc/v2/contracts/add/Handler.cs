/*
 * Creates a job-cost contract from queued JSON input. The header is loaded into the "JCCM" form,
 * defaulted, validated and saved. Any "ContractItems" are then added to a "JCCI" form in the same
 * database transaction and saved together. Header values captured before the header save become
 * each item's defaults, passed to AddContractItemsToForm as a JObject. The transaction is
 * committed only after both saves succeed. Afterwards GetCacheChanges reads the stored contract by
 * KeyID so the outcome can carry a cache upsert, and exceptions raised inside the try are logged
 * and returned as a failed outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.jc.v2._Models;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;

#nullable enable
namespace Velrilin.Attachments.Vista.jc.v2.contracts.add
{
    /// <summary>
    /// Declares no fields of its own; connection, logging and configuration access all come through
    /// ActionHandlerBase.
    /// </summary>
    public class Handler : ActionHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext) { }

        /// <summary>
        /// Runs the synchronous handler on the calling thread and wraps its outcome in an already
        /// completed task.
        /// </summary>
        public override Task<QueuedActionHandlerOutcome>
            HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            return Task.FromResult(HandleQueuedAction(actionInstance, cancellationToken));
        }
        
        public override QueuedActionHandlerOutcome HandleQueuedAction(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // Parsing and the "JCCo" read sit outside the try, so any exception they raise reaches
            // the caller rather than becoming a failed outcome.
            var dataAsJObject = JObject.Parse(actionInstance.InputJson);
            var company = dataAsJObject.Value<int>("JCCo");

            try
            {
                // Every form load and save below shares this one transaction. A return before
                // Commit leaves it uncommitted when the using block disposes it, so a failed item
                // save keeps the header row from being committed too.
                using (var connection = GetOpenConnection())
                using (var transaction = connection.BeginTransaction())
                {
                    var contractMaster = FormFactory.LoadForm<Form>("JCCM", transaction);

                    // Add starts a new record for the company before any values are applied; the
                    // whole input object is then layered on top of it.
                    contractMaster.Add(transaction, company);
                    contractMaster.SetFormPropertiesAndActivateFromJToken(dataAsJObject, transaction);
                    contractMaster.ActivateFormProperties(
                                                          new[]
                                                          {
                                                              "TaxGroup",
                                                              "DefaultBillType",
                                                              "CustGroup", 
                                                              "SecurityGroup"
                                                          });

                    // These defaults only fill properties the input left unset: status 1 and tax
                    // interface "N".
                    contractMaster.ApplyDefaultValueIfNotSet(
                                                             "ContractStatus", 1, transaction);
                    contractMaster.ApplyDefaultValueIfNotSet(
                                                             "TaxInterface", "N", transaction);
                    
                    // If custom fields (deep insert) were sent, read them into the form, they will be saved later
                    if (dataAsJObject.SelectToken("__custom_fields") != null)
                    {
                        // Applied after the defaults above, so a custom field with the same name
                        // replaces a value that was only defaulted.
                        contractMaster.SetFormPropertiesAndActivateFromJToken(dataAsJObject.SelectToken("__custom_fields"), transaction);
                    }
                    
                    if (dataAsJObject.SelectToken("JBInfo") != null)
                    {
                        // The "JBInfo" object's properties are applied to the same header form,
                        // not to a separate form.
                        contractMaster.SetFormPropertiesAndActivateFromJToken(dataAsJObject.SelectToken("JBInfo"), transaction);
                    }

                    // The header is validated before any item work starts; the header save itself
                    // follows only after the item defaults are captured.
                    contractMaster.ValidateActiveRecord();

                    // Captures header values before the save so every item can be defaulted from
                    // them. A null retainage becomes 0 instead of being read as a decimal; for
                    // example, a header without RetainPCT gives each item RetainPCT 0 unless the
                    // item sends its own.
                    var itemDefaults = JObject.FromObject(
                                                          new
                                                          {
                                                              Company = contractMaster.PropValue<int>(Contract.ContractCompany),
                                                              Contract = contractMaster.PropValue<string>(Contract.ContractCode),
                                                              Department = contractMaster.PropValue<string>(Contract.ContractItemDepartment),
                                                              TaxCode = contractMaster.PropValue<string>(Contract.ContractItemTaxCode),
                                                              RetainPCT = contractMaster.GetProperty(Contract.ContractRetainPCT).Value != null ? contractMaster.PropValue<decimal>(Contract.ContractRetainPCT) : 0, 
                                                              BillType = contractMaster.PropValue<string>(Contract.ContractDefaultBillType),
                                                          }
                                                         );

                    // Save returns a success flag, the saved rows and validation errors. On
                    // failure the errors are converted to the default action error response and
                    // nothing is committed.
                    var (success, saved, validationErrors) = contractMaster.Save(transaction);

                    if (!success)
                    {
                        return QueuedActionHandlerOutcome.Failed(
                                                                 FormExtensions.ConvertToDefaultActionErrorResponse(validationErrors));
                    }

                    // If there are contract items apply the defaults to them and save them
                    if (dataAsJObject.SelectToken("ContractItems") != null && dataAsJObject.Value<JArray>("ContractItems").Count > 0)
                    {
                        // All items go into this one "JCCI" form, loaded in the same transaction,
                        // and a single Save writes them together.
                        var contractItemForm = FormFactory.LoadForm<Form>("JCCI", transaction);
                        AddContractItemsToForm(contractItemForm, dataAsJObject.Value<JArray>("ContractItems"), itemDefaults, transaction);

                        var resultTuple =
                            contractItemForm.Save(transaction);

                        // Item1 is the success flag and Item3 the validation errors, in the same
                        // order as the header save's tuple.
                        if (!resultTuple.Item1)
                        {
                            return QueuedActionHandlerOutcome.Failed(
                                                                     FormExtensions.ConvertToDefaultActionErrorResponse(resultTuple.Item3));
                        }
                    }

                    // The output values come from the first row of the header save, not from the
                    // items.
                    var result = saved.First();

                    // Commit runs only after the header and every item have saved. The cache read
                    // below runs after it, so it sees the committed contract.
                    transaction.Commit();

                    var outputData = new
                                     {
                                         JCCo = result["JCCo"],
                                         Contract = result["Contract"],
                                         KeyID = result["KeyID"]
                                     };
                    
                    // The new header's KeyID keys both the database read and the cache entry
                    // below.
                    var changes = GetCacheChanges((long)outputData.KeyID);
                    
                    // Builds one upsert under the "jc/2/data/contracts" cache, keyed by the header
                    // KeyID. For example, KeyID 512 gives the key "keyid/512", and the data is the
                    // row read back from the database.
                    var cacheResult = new Dictionary<string, List<CacheChange>>
                                      {
                                          {
                                              "jc/2/data/contracts", new List<CacheChange>
                                                                     {
                                                                         new CacheChange
                                                                         {
                                                                             Data = JObject.FromObject(changes),
                                                                             Key = $"keyid/{outputData.KeyID}",
                                                                             Operation = "upsert"
                                                                         }
                                                                     }
                                          }
                                      };
                    
                    return QueuedActionHandlerOutcome.Successful(outputData, cacheResult);
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // SQL errors get the same "Unexpected Error" code and the raw exception message as
                // any other exception.
                Logger.Error(ex.Message, ex);;

                return QueuedActionHandlerOutcome.Failed(
                    new ActionErrorResponseV1
                    {
                        Code = "Unexpected Error",
                        Errors = new List<ActionError>
                        {
                            new ActionError{Text = ex.Message}
                        }
                    }
                );
            }
            catch (Exception exception)
            {
                Logger.Error(exception.Message, exception);
                
                return QueuedActionHandlerOutcome.Failed(
                    new ActionErrorResponseV1
                    {
                        Code = "Unexpected Error",
                        Errors = new List<ActionError>
                        {
                            new ActionError{Text = exception.Message}
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Reads the stored contract through a new DataReader, using its KeyID. When no row is
        /// found it logs a warning and returns null, leaving the null for the caller to handle.
        /// </summary>
        private JObject? GetCacheChanges(long keyId)
        {
            var dataReader = new DataReader(SystemConfig, Logger);

            var contractRow = dataReader.GetViewpointObject(
                new ContractsKey{KeyID = keyId});

            if (contractRow is null)
            {
                Logger.Warn($"Could not find Contract record. KeyID: {keyId}"); 
            }

            return contractRow;
        }
        
        /// <summary>
        /// Adds one record per array element to the same form, in array order. The item JSON is
        /// applied first. Contract and JCCo are then set from the header unconditionally, so an
        /// item cannot name another contract or company. StartMonth, Department, TaxCode, RetainPCT
        /// and BillType are filled only when the item left them unset.
        /// </summary>
        private static void AddContractItemsToForm(Form form, JArray items, JObject itemDefaults, System.Data.IDbTransaction transaction)
        {
            foreach (var item in items)
            {
                form.Add(transaction, itemDefaults.Value<int>("Company"));
                form.ActivateFormProperties(new[] {"TaxGroup"});
                form.SetFormPropertiesAndActivateFromJToken(item, transaction);
                // The default is the current local date and time, not the start of a month.
                form.ApplyDefaultValueIfNotSet("StartMonth", DateTime.Now, transaction);
                form.SetFormPropertyAndActivate("Contract", itemDefaults.Value<string>("Contract"), transaction);
                form.SetFormPropertyAndActivate("JCCo", itemDefaults.Value<int>("Company"), transaction);
                form.ApplyDefaultValueIfNotSet("Department", itemDefaults.Value<string>("Department"), transaction);
                form.ApplyDefaultValueIfNotSet("TaxCode", itemDefaults.Value<string>("TaxCode"), transaction);
                form.ApplyDefaultValueIfNotSet("RetainPCT", itemDefaults.Value<decimal>("RetainPCT"), transaction);
                form.ApplyDefaultValueIfNotSet("BillType", itemDefaults.Value<string>("BillType"), transaction);

                if (item.SelectToken("__custom_fields") != null)
                {
                    // Item custom fields are applied last, after every default, so they win over
                    // defaulted values.
                    form.SetFormPropertiesAndActivateFromJToken(item.SelectToken("__custom_fields"), transaction);
                }
            }
        }
    }
}
