/*
 * Adds a miscellaneous work-completed line to an SM work order inside one database transaction,
 * driven by a queued action's JSON input. HandleQueuedAction loads the SMWorkCompletedMisc form
 * and takes the next WorkCompleted sequence from the database. It then fills defaults, overlays
 * the input, derives cost, price and tax where the input left them unset, saves and commits. After
 * commit, GetCacheChanges re-reads the saved row by KeyID through DataReader and returns it as a
 * cache upsert alongside the output keys. Any exception, including malformed InputJson, is logged
 * and returned as a failed outcome rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.sm.v2.wo_work_completeds.add_misc
{
    public class Handler : ActionHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        /// <summary>
        /// Runs the synchronous handler on the calling thread and wraps its result in a completed
        /// task; the cancellation token is passed through, but the handler body never checks it.
        /// </summary>
        public override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            return Task.FromResult(HandleQueuedAction(actionInstance, cancellationToken));
        }

        public override QueuedActionHandlerOutcome HandleQueuedAction(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var jsonInput = JObject.Parse(actionInstance.InputJson);
                // Custom fields are read here but applied last, and only when they form a JSON
                // object.
                JToken customFields = jsonInput["__custom_fields"];
                var company = jsonInput["SMCo"].Value<int>();
                var workOrder = jsonInput["WorkOrder"].Value<int>();
                // CostAmounts, BillableAmounts and Tax are applied in separate later steps, each
                // after the values it depends on have been set.
                JToken costAmounts = jsonInput["CostAmounts"];
                JToken materials = jsonInput["BillableAmounts"];
                JToken taxAmount = jsonInput["Tax"];

                using (var conn = GetOpenConnection())
                {
                    // The sequence lookup, every form step and the save share this transaction, so
                    // nothing is committed until a single saved row has been confirmed.
                    using (var transaction = conn.BeginTransaction())
                    {
                        var form = GetJobCostAdjustmentBatchEntryMasterForm(transaction);
                        // Add is called with the company before any property is set, so every
                        // later setter works on that new record.
                        form.Add(transaction, company);

                        form.ActivateFormProperties(new[] { "PhaseGroup", "GLCo", "NonBillable", "TaxType", "TaxGroup", "TaxCode", "CostAccount", "RevenueAccount", "IsTrackingWIP", "CostWIPAccount", "RevenueWIPAccount", "IsTrackingWIP", "IsTrackingWIP" , "Agreement" , "Revision" , "ServiceSite"});
                        form.SetFormPropertyAndActivate("Type", 3, transaction);

                        // The next WorkCompleted number comes from the database function inside
                        // the same transaction; the same value is returned in the output model.
                        int nextSeq = conn.QuerySingle<int>("SELECT dbo.vfSMGetNextWorkCompletedSeq(@SMCo, @WorkOrder) AS NextNum", new { SMCo = company, WorkOrder = workOrder }, transaction: transaction);

                        form.SetFormPropertyAndActivate("WorkCompleted", nextSeq, transaction);
                        // Field validation on WorkCompleted is turned off after the generated
                        // number is set.
                        form.DisableFormFieldValidation("WorkCompleted");

                        form.SetFormPropertyAndActivate("Date", DateTime.Now.Date, transaction);
                        // MonthToPostCost is the first day of the current month; any date in March
                        // gives March 1 of that year.
                        form.SetFormPropertyAndActivate("MonthToPostCost", new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), transaction);
                        form.SetFormPropertyAndActivate("IsCostAdjustment", "N", transaction);
                        form.SetFormPropertyAndActivate("HasAdjustment", "N", transaction);
                        form.SetFormPropertyAndActivate("IsFromAdjustment", "N", transaction);
                        form.SetFormPropertyAndActivate("ReadyToBill", "N", transaction);
                        form.SetFormPropertyAndActivate("NoCharge", "N", transaction);
                        form.SetFormPropertyAndActivate("IsSession", 0, transaction);
                        form.SetFormPropertyAndActivate("Provisional", 0, transaction);
                        form.SetFormPropertyAndActivate("AutoAdded", 0, transaction);
                        form.SetFormPropertyAndActivate("CostsCaptured", 1, transaction);
                        form.SetFormPropertyAndActivate("InitialCostsCaptured", 1, transaction);
                        form.SetFormPropertyAndActivate("IsDeleted", 0, transaction);
                        form.SetFormPropertyAndActivate("NoCharge", "N", transaction);
                        form.SetFormPropertyAndActivate("Status", "New", transaction);
                        form.SetFormPropertyAndActivate("AdjustmentType", "", transaction);
                        
                        // The whole input object is applied after the defaults above, so input
                        // fields with the same names are set later than the defaults.
                        form.SetFormPropertiesAndActivateFromJToken(jsonInput, transaction);

                        form.ValidateActiveRecord();
                        // Property 760 is read after the first validation; UseAgreementRates takes
                        // its value as a string when it is set and "N" otherwise.
                        var UseAgreementRatesProperty = form.GetProperty(760);
                        form.SetFormPropertyAndActivate("UseAgreementRates", UseAgreementRatesProperty.IsSet ? UseAgreementRatesProperty.Value.ToString() : "N", transaction);
                        // Cost and billable amounts are applied only after the first validation,
                        // and the record is then validated again.
                        form.SetFormPropertiesAndActivateFromJToken(costAmounts, transaction);
                        form.SetFormPropertiesAndActivateFromJToken(materials, transaction);
                        form.ValidateActiveRecord();
                        
                        //materials and labor
                        if (!form.GetProperty("ActualCost").IsSet && form.GetProperty("CostRate").IsSet && form.GetProperty("CostQuantity").IsSet)
                        {
                            // Reached only when ActualCost is unset but CostRate and CostQuantity
                            // are both set; a value that fails TryParse counts as 0. Example:
                            // CostQuantity 2.5 and CostRate 40 give ActualCost 100.
                            form.ActivateFormProperties(new [] {"CostQuantity", "CostRate"});
                            decimal costQuantity;
                            decimal costRate;
                            decimal.TryParse(form.GetProperty("CostQuantity").Value?.ToString(), out costQuantity);
                            decimal.TryParse(form.GetProperty("CostRate").Value?.ToString(), out costRate);
                            form.SetFormPropertyAndActivate("ActualCost", costQuantity*costRate, transaction);
                            if (!form.GetProperty("PriceTotal").IsSet && !form.GetProperty("PriceRate").IsSet &&
                                !form.GetProperty("PriceQuantity").IsSet)
                            {
                                // SetPriceTotal runs only when no price field at all was supplied.
                                form.SetPriceTotal(transaction);
                            }
                        }

                        // Material cost and price quantity are set on every path, and PriceRate
                        // only when it is still unset, before PriceTotal is derived from them.
                        form.SetMaterialCost(transaction);
                        form.SetPriceQuantity(transaction);
                        if (!form.GetProperty("PriceRate").IsSet)
                        {
                            form.SetPriceRate(transaction);
                        }

                        // Example: PriceQuantity 3 and PriceRate 25 with no PriceTotal give
                        // PriceTotal 75; unparsable values count as 0.
                        if (!form.GetProperty("PriceTotal").IsSet && form.GetProperty("PriceRate").IsSet &&
                            form.GetProperty("PriceQuantity").IsSet)
                        {
                            decimal priceQuantity;
                            decimal priceRate;
                            decimal.TryParse(form.GetProperty("PriceQuantity").Value?.ToString(), out priceQuantity);
                            decimal.TryParse(form.GetProperty("PriceRate").Value?.ToString(), out priceRate);

                            form.SetFormPropertyAndActivate("PriceTotal", priceQuantity * priceRate, transaction);
                        }

                        // If no total could be set, or NonBillable is "Y", all three price fields
                        // are zeroed and quantity and rate are deactivated, so the line carries no
                        // charge.
                        if (!form.GetProperty("PriceTotal").IsSet || form.GetProperty("NonBillable").Value?.ToString() == "Y")
                        {
                            form.SetFormPropertyAndActivate("PriceQuantity", 0, transaction);
                            form.SetFormPropertyAndActivate("PriceRate", 0, transaction);
                            form.SetFormPropertyAndActivate("PriceTotal", 0, transaction);
                            form.DeactivateFormProperties(new []{"PriceQuantity", "PriceRate"});
                        }

                            // Tax input is applied only after PriceTotal is final, because
                            // TaxBasis may default to it.
                            form.SetFormPropertiesAndActivateFromJToken(taxAmount, transaction);
                        // Tax fields are derived only when a TaxCode exists; otherwise whatever
                        // the Tax input set stays as it is.
                        if (form.GetProperty("TaxCode").IsSet)
                        {

                           
                            if (!form.GetProperty("TaxType").IsSet)
                            {
                                form.SetFormPropertyAndActivate("TaxType", 1, transaction);
                            }

                            // TaxBasis defaults to the final PriceTotal, which is 0 for a
                            // non-billable line.
                            if (!form.GetProperty("TaxBasis").IsSet)
                            {
                                decimal taxableAmount;
                                decimal.TryParse(form.GetProperty("PriceTotal").Value?.ToString(), out taxableAmount);
                                form.SetFormPropertyAndActivate("TaxBasis", taxableAmount, transaction);
                            }

                            // TaxCode is validated after TaxType and TaxBasis are set and before
                            // property 235 is read for the amount.
                            form.ValidateProperty("TaxCode");

                            // TaxAmount is TaxBasis times the value of property 235; a basis of 75
                            // and a value of 0.08 give 6.00. An unset or unparsable value counts
                            // as 0.
                            if (!form.GetProperty("TaxAmount").IsSet)
                            {
                                decimal taxRate;
                                decimal taxableAmount;
                                decimal.TryParse(form.GetProperty(235).Value?.ToString(), out taxRate);
                                decimal.TryParse(form.GetProperty("TaxBasis").Value?.ToString(), out taxableAmount);
                                form.SetFormPropertyAndActivate("TaxAmount", taxableAmount * taxRate, transaction);
                            }
                        }

                        // Custom fields are applied last, so they are set after every default and
                        // derived value; a missing, null or non-object token is skipped.
                        if (customFields is JObject)
                        {
                            form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
                        }

                        var saveResult = form.Save(transaction);

                        // Save returns a success flag, the saved rows and the errors; on failure
                        // the errors are returned and the transaction is disposed without Commit.
                        if (!saveResult.Item1)
                        {
                            return QueuedActionHandlerOutcome.Failed(saveResult.Item3.ConvertToDefaultActionErrorResponse());
                        }

                        // SingleOrDefault throws when more than one row comes back, which the
                        // outer catch turns into a failed outcome; an empty set gives null.
                        var effectedRow = saveResult.Item2.SingleOrDefault();

                        if (effectedRow == null)
                        {
                            var returnMessage =
                                "Work Order Completed save status was true, but was not found in the saved record set.";
                            Logger.Error(returnMessage);
                            return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                            {
                                Code = "Unexpected Error",
                                Errors = new List<ActionError>
                                {
                                    new ActionError
                                    {
                                        Text = returnMessage
                                    }
                                }
                            });
                        }

                        // Commit happens only once exactly one saved row is present; the output
                        // KeyID is parsed from that row.
                        transaction.Commit();
                        var outputModel = new
                        {
                            SMCo = company,
                            WorkOrder = workOrder,
                            WorkCompleted = nextSeq,
                            KeyID = Int64.Parse(effectedRow["KeyID"].ToString())
                        };

                        // The cache read happens after commit, through DataReader's own
                        // connection, so it sees the saved row.
                        var cacheChanges = GetCacheChanges(company, outputModel.KeyID);
                        return QueuedActionHandlerOutcome.Successful(outputModel, cacheChanges);
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message text is returned to the caller; the exception itself goes to
                // the log.
                Logger.Error(e.Message, e);
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>
                    {
                        new ActionError
                        {
                            Text = e.Message
                        }
                    }
                });
            }
        }


        protected Dictionary<string, List<CacheChange>> GetCacheChanges(int company, long keyId)
        {
            // The filter config is new and unset; the KeyID query does not read it.
            var dataReader = new DataReader(SystemConfig, Logger, new WorkOrderNumberFilterConfig());

            // FirstOrDefault stops after one row, which disposes the reader's connection.
            var jObject = dataReader.GetWorkOrderCompletedByKeyId(company, keyId).FirstOrDefault();
            var changes = new Dictionary<string, List<CacheChange>>();

            // A missing row is only a warning: the dictionary comes back empty and the handler
            // still reports success.
            if (jObject == null)
            {
                Logger.Warn($"Could not find SM Work Order Completed record for Company:{company} and KeyId:{keyId}");
                return changes;
            }

           // The upsert goes under the wo_work_completeds data path, keyed by KeyID; KeyID 4812
           // gives the key "keyid/4812".
           changes.Add($"sm/2/data/wo_work_completeds", new List<CacheChange>(1)
            {
                new CacheChange()
                {
                    Data = jObject,
                    Key = $"keyid/{keyId}",
                    Operation = "upsert"
                }
            });

            return changes;
        }

        

        /// <summary>
        /// Loads the SMWorkCompletedMisc form in the caller's transaction, passing SMCo and the
        /// field list SMCo, WorkOrder, Scope and WorkCompleted.
        /// </summary>
        protected WorkOrderCompleteForm GetJobCostAdjustmentBatchEntryMasterForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<WorkOrderCompleteForm>(
                "SMWorkCompletedMisc",
                transaction,
                "SMCo",
                null,
                new [] {"SMCo", "WorkOrder", "Scope", "WorkCompleted"});
        }
    }
}
