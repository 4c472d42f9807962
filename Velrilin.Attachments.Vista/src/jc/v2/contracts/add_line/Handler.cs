/*
 * Adds one line item to an existing job-cost contract inside a single database transaction. The
 * input JSON, plus any "__custom_fields" object, is applied to the form from
 * GetContractMasterForm. Missing values are then defaulted, first from fixed values and a
 * units-times-price amount, then from the parent contract's stored department, region, tax and
 * billing data. A negative retainage stops the request before saving. After the save returns
 * exactly one row, the transaction is committed and cache changes are built for the parent
 * contract's KeyID, while the output reports the new line's own KeyID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Core.InterfaceSystem;

#nullable enable

namespace Velrilin.Attachments.Vista.jc.v2.contracts.add_line
{
    /// <summary>
    /// GetContractMasterForm, GetContractData and GetCacheChanges used below come from the base
    /// classes.
    /// </summary>
    public class Handler : ContractActionHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }
        public override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            return Task.FromResult(HandleQueuedAction(actionInstance, cancellationToken));
        }

        /// <summary>
        /// Parses the retainage text as a double and accepts zero or more. Text that does not parse
        /// leaves the value at 0 and is accepted, so an empty string passes; only a parsed negative
        /// such as "-5" fails.
        /// </summary>
        private bool ValidateRetainPCT(string item)
        {
            double.TryParse(item, out var RetainPCT);
            return RetainPCT >= 0;
        }

        public override QueuedActionHandlerOutcome HandleQueuedAction(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var dataAsJObject = JObject.Parse(actionInstance.InputJson);
            // Used only when it is a JSON object; any other token type under this key is ignored
            // below.
            var customFields = dataAsJObject["__custom_fields"];
            
            // Parsing and this read sit outside the try, so any exception they raise reaches the
            // caller rather than becoming a failed outcome.
            var company = dataAsJObject["JCCo"].Value<int>();
            // These start empty or zero and are filled inside the transaction; the output and
            // cache changes use them after the commit.
            var contractCode = string.Empty;
            var contractItem = string.Empty;
            var cacheChangeKeyId = (long)0;
            
            try
            {
                using (var connection = GetOpenConnection())
                using (var transaction = connection.BeginTransaction())
                {
                    var contractMaster = GetContractMasterForm(transaction);
        
                    // Add starts a new record for the company. The whole input object, including
                    // "JCCo", "Contract" and "Item", is then applied to the form.
                    contractMaster.Add(transaction, company);
                    contractMaster.SetFormPropertiesAndActivateFromJToken(dataAsJObject, transaction);
        
                    if (customFields is JObject)
                    {
                        contractMaster.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
                    }
        
                    contractMaster.ActivateFormProperties(new List<string> {"TaxGroup"});

                    // Contract and Item must be present by now; a null value throws on ToString,
                    // and the catch turns that into a failed outcome.
                    contractCode = contractMaster.GetProperty("Contract").Value.ToString();
                    contractItem = contractMaster.GetProperty("Item").Value.ToString();
                    // Looks up the parent contract's KeyID in JCCM within the same transaction.
                    // Dapper's QuerySingle throws unless exactly one row matches, so an unknown
                    // contract fails the action through the catch. This header KeyID, not the new
                    // line's, is used later for the cache changes.
                    cacheChangeKeyId = connection.QuerySingle<long>(@"select KeyID from JCCM where JCCo = @JCCo and Contract = @Contract",
                                                                    new
                                                                    {
                                                                        JCCo = company,
                                                                        Contract = contractCode
                                                                    },
                                                                    transaction);

                    // StartMonth defaults to the first day of the current month as a "yyyy-MM-dd"
                    // string, so any day in a month gives that month's day 01. The Description
                    // default is "Item", padding spaces, then the item code.
                    contractMaster.ApplyDefaultValueIfNotSet("StartMonth", new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).ToString("yyyy-MM-dd"), transaction);
                    contractMaster.ApplyDefaultValueIfNotSet("Description", $"Item                {contractItem}", transaction);
                    contractMaster.ApplyDefaultValueIfNotSet("UM", "LS", transaction);
                    contractMaster.ApplyDefaultValueIfNotSet("InitSubs", "N", transaction);
                    contractMaster.ApplyDefaultValueIfNotSet("ProjPlug", "N", transaction);
                    // When UM is "LS", whether sent or defaulted, OrigContractUnits is forced to
                    // 0. That also makes the computed amount below 0.
                    if (contractMaster.GetProperty("UM").Value.ToString() == "LS")
                    {
                        contractMaster.SetProperty("OrigContractUnits", 0, transaction);
                    }
                    
                    // HasValues is true only for tokens with child tokens, so a plain number such
                    // as 1500 also enters this block; the computed figure still only goes through
                    // ApplyDefaultValueIfNotSet. Units or price that are missing or fail to parse
                    // count as 0. For example, 4 units at 2.3333 give Math.Round(9.3332, 2) =
                    // 9.33.
                    if (dataAsJObject["OrigContractAmt"] == null || !dataAsJObject["OrigContractAmt"].HasValues)
                    {
                        var orignalContractUnits = 0.0m;
                        decimal.TryParse(contractMaster.GetProperty("OrigContractUnits").Value?.ToString(), out orignalContractUnits);
                        var orignalUnitPrice = 0.0m;
                        decimal.TryParse(contractMaster.GetProperty("OrigUnitPrice").Value?.ToString(), out orignalUnitPrice);
                        
                        contractMaster.ApplyDefaultValueIfNotSet("OrigContractAmt", Math.Round(orignalContractUnits * orignalUnitPrice, 2), transaction);
                    }

                    // Holds the parent contract's stored values. Each one below is used only when
                    // it is not blank, and only fills a property the input left unset.
                    var (department, region, taxGroup, taxCode, billType, retainPCT) = GetContractData(company, contractCode, transaction);
        
                    if (!string.IsNullOrWhiteSpace(department))
                    {
                        contractMaster.ApplyDefaultValueIfNotSet("Department", department, transaction);
                    }
        
                    if (!string.IsNullOrWhiteSpace(region))
                    {
                        contractMaster.ApplyDefaultValueIfNotSet("SIRegion", region, transaction);
                    }
                    
                    if (!string.IsNullOrWhiteSpace(taxCode))
                    {
                        contractMaster.ApplyDefaultValueIfNotSet("TaxCode", taxCode, transaction);
                    }
                    
                    if (!string.IsNullOrWhiteSpace(taxGroup))
                    {
                        contractMaster.ApplyDefaultValueIfNotSet("TaxGroup", taxGroup, transaction);
                    }
        
                    if (!string.IsNullOrWhiteSpace(billType))
                    {
                        contractMaster.ApplyDefaultValueIfNotSet("BillType", billType, transaction);
                    }

                    if (!string.IsNullOrWhiteSpace(retainPCT))
                    {
                        contractMaster.ApplyDefaultValueIfNotSet("RetainPCT", retainPCT, transaction);
                    }

                    // Runs after any inherited RetainPCT default has been applied, so that value
                    // is checked too. A null value is passed on as an empty string.
                    if (!ValidateRetainPCT(contractMaster.GetProperty("RetainPCT").GetValue<string>() ?? string.Empty))
                    {
                        return QueuedActionHandlerOutcome.Failed("RetainPCT must be greater than zero!");
                    }
                   
                    // On save failure, each validation error's message becomes one ActionError,
                    // and the transaction is left uncommitted.
                    var (success, saved, validationErrors) = contractMaster.Save(transaction);
        
                    if (!success)
                    {
                        var actionErrors = new List<ActionError>();
                        
                        foreach (var validationError in validationErrors)
                        {
                            actionErrors.Add(
                                             new ActionError
                                             {
                                                 Text = validationError.ErrorMessage
                                             });
                        }

                        var errorMessage = "Contract Line save failed.";
        
                        Logger.Error(errorMessage);
        
                        return QueuedActionHandlerOutcome.Failed(
                                                                 new ActionErrorResponseV1
                                                                 {
                                                                     Code = "Unexpected Error",
                                                                     Errors = actionErrors
                                                                 });
                    }

                    // SingleOrDefault gives null for an empty result and throws when more than one
                    // row comes back; the catch turns that throw into a failed outcome.
                    var savedItem = saved.SingleOrDefault();

                    if (savedItem == null)
                    {
                        var emptyResultMessage = "Contract Line save status was true, but was not found in the saved record set.";
                        Logger.Error(emptyResultMessage);

                        return QueuedActionHandlerOutcome.Failed(
                                                                 new ActionErrorResponseV1
                                                                 {
                                                                     Code = "Unexpected Error",
                                                                     Errors =
                                                                         new List<ActionError>
                                                                         {
                                                                             new ActionError
                                                                             {
                                                                                 Text = emptyResultMessage
                                                                             }
                                                                         }
                                                                 });  
                    }
        
                    // Committed only after exactly one saved row has been confirmed.
                    transaction.Commit();

                    // Echoes the input company plus the contract and item codes read from the
                    // form. KeyID is the saved line's own key, parsed from its text form as an
                    // int.
                    var outputData = new
                                     {
                                         JCCo = company,
                                         Contract = contractCode,
                                         Item = contractItem,
                                         KeyID = int.Parse(savedItem["KeyID"].ToString())
                                     };
                    
                    // Uses the parent contract's KeyID queried earlier, and is read after the
                    // commit.
                    var cacheChanges = GetCacheChanges(cacheChangeKeyId);
                    
                    return QueuedActionHandlerOutcome.Successful(
                                                                 data: outputData,
                                                                 cacheChanges: cacheChanges);
                }   
            }
            catch (Exception e)
            {
                // Any exception, SQL or otherwise, becomes a failed outcome with code "Unexpected
                // Error" and the exception message.
                Logger.Error(e.Message, e);

                return QueuedActionHandlerOutcome.Failed(
                                                         new ActionErrorResponseV1
                                                         {
                                                             Code = "Unexpected Error",
                                                             Errors =
                                                                 new List<ActionError>
                                                                 {
                                                                     new ActionError
                                                                     {
                                                                         Text = e.Message
                                                                     }
                                                                 }
                                                         });            }
        }
        
    }
}
