/*
 * Deletes an approved change order and its line items inside the transaction that the base form
 * handler supplies, then reports cache changes for the order and for its related pending change
 * orders. HandleQueuedActionAsync resolves "__key" to a stored record and collects the related PCO
 * keys before any delete runs. It then removes the lines according to two input options and
 * finally deletes the order itself. Line handling takes two passes: every line is checked against
 * the "fail" options first, and only then are lines removed, so a rejected request reaches no
 * delete here. Errors are turned into not-found or failed results rather than propagated.
 */
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._DataAccess;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Form;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Utils;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._DataAccess;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using ActionSuccess = Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models.ActionSuccess;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using GnetLogger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders.remove
{
    public class Handler : FormBasedActionHandler<ActionSuccess>
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        protected override async Task<FormResult<ActionSuccess, ActionErrorResponseV1>>
            HandleQueuedActionAsync(Form form, System.Data.IDbTransaction transaction, JObject inputObject)
        {
            try
            {
                // A missing "__key" makes the indexer return null, and the ToObject call then
                // throws; the general catch below reports that as "Unexpected Error".
                var originalAco = ApprovedChangeOrderDataAccess.QueryByNaturalKey(inputObject["__key"].ToObject<AcoKey>(), transaction);

                // A null record, a missing KeyID, or a KeyID of 0 or below are all treated as not
                // found; for example, a stored KeyID of -1 returns NotFound.
                if (originalAco?["KeyID"] == null || originalAco["KeyID"].Value<int>() <= 0)
                {
                    return NotFound().WithError("KeyID", "No records for provided key found in Vista DB");
                }

                // Later steps use the key as read back from the database, not the caller's input.
                var aco = originalAco.ToObject<AcoKey>();
                // Read before any delete runs in this transaction, so the PCO keys can still be
                // included in the cache changes.
                var pcos = GetPCOsRelated(transaction, aco);

                // Remove Lines With Options
                RemoveLines(transaction, aco, inputObject);

                // Remove Aco
                RemoveAco(aco, transaction);
               
                // Both the ACO key and the collected PCO keys are reported with the "delete"
                // operation.
                var cacheChanges = GetCacheChanges(aco, pcos);
                var returnModel = new ActionSuccess { Success = true };

                return Success(returnModel, cacheChanges);
            }
            catch (KeyNotFoundException)
            {
                // Mapped to not found without logging, unlike the two handlers below.
                return NotFound().WithError("No records for provided key found in Vista DB");
            }
            catch (ActionErrorException ex)
            {
                // ActionErrorException carries its own error response, such as the "fail"
                // rejections raised by CheckForFailure.
                Logger.Error(ex.Message, ex);
                return Failed(ex.ErrorResponse);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                // Any other exception becomes a generic failure whose only error text is the
                // exception message.
                return Failed(new ActionErrorResponseV1
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>
                    {
                        new ActionError
                        {
                            Text = ex.Message
                        }
                    }
                });
            }
        }
        
        private void RemoveLines(System.Data.IDbTransaction transaction, AcoKey acoKey, JObject inputObject)
        {
            // Both options are lowercased, so "FAIL" and "fail" behave the same. An absent option
            // makes Value return null, which falls back to "remove" for ACO-only lines and
            // "unapprove" for PCO-related lines.
            var removeAcoParameter = inputObject.Value<string>("__line_item_aco_only")?.ToLower() ?? "remove";
            var removePcoParameter = inputObject.Value<string>("__line_item_pco_related")?.ToLower() ?? "unapprove";

            var acoLines = LineItemsDataAccess.QueryByAco(acoKey, transaction);

            // A null result means there are no lines, and both passes are skipped.
            if (acoLines != null)
            {
                // This first pass only validates, so a "fail" on any line throws before any line
                // is touched.
                foreach (var lineItem in acoLines)
                {
                    CheckForFailure(removeAcoParameter, removePcoParameter, lineItem);
                }
            }

            if (acoLines != null)
            {
                foreach (var lineItem in acoLines)
                {
                    RemoveLine(transaction, acoKey, removeAcoParameter, removePcoParameter, lineItem);
                }
            }
        }

        private void CheckForFailure(string acoOnlyOption, string pcoRelatedOption, JToken lineItem)
        {
            // An empty or missing PCO value marks an ACO-only line; each check throws only when
            // the matching option is exactly "fail".
            if (string.IsNullOrEmpty(lineItem["PCO"]?.ToString()) && acoOnlyOption == "fail")
            {
                throw new ActionErrorException("__line_item_aco_only", $"There are ACO Lines associated to the ACO record. __line_item_aco_only = {acoOnlyOption}");
            }

            if (!string.IsNullOrEmpty(lineItem["PCO"]?.ToString()) && pcoRelatedOption == "fail")
            {
                throw new ActionErrorException("__line_item_pco_related", $"There are PCO related associated to the ACO record. __line_item_pco_related = {pcoRelatedOption}");
            }
        }
        
        private void RemoveLine(System.Data.IDbTransaction transaction, AcoKey acoKey, string acoOnlyOption, string pcoRelatedOption, JToken lineItem)
        {
            // This uses the same PCO test as CheckForFailure, so every line that passed validation
            // takes the matching branch here.
            if (string.IsNullOrEmpty(lineItem["PCO"]?.ToString()))
            {
                RemoveAcoLine(transaction, acoKey);
               
            }
            else
            {
                RemovePcoLine(transaction, acoKey, pcoRelatedOption, lineItem);               
            }
        }

        private void RemovePcoLine(System.Data.IDbTransaction transaction, AcoKey acoKey, string pcoRelatedOption, JToken lineItem)
        {
            // Only "remove" and "unapprove" act; any other value, for example "keep", leaves the
            // line as it is in this step.
            if (pcoRelatedOption == "remove")
            {
                // Estimates are deleted before the line items that they hang off.
                EstimateDetailsDataAccess.DeleteAllEstimates(acoKey, transaction);
                LineItemsDataAccess.DeleteAllPcoRelated(acoKey, transaction);
            }
            else if (pcoRelatedOption == "unapprove")
            {
                UnapprovePcoRelated(lineItem, transaction);
            }
        }

        private static void RemoveAcoLine(System.Data.IDbTransaction transaction, AcoKey acoKey)
        {
            EstimateDetailsDataAccess.DeleteAllEstimates(acoKey, transaction);
            LineItemsDataAccess.DeleteAllAcoOnly(acoKey, transaction);
        }

        private static List<PcoKey> GetPCOsRelated(System.Data.IDbTransaction transaction, AcoKey acoKey)
        {
            return ApprovedChangeOrderDataAccess.GetAllPcoRelated(acoKey, transaction).Select(pco => pco.ToObject<PcoKey>()).ToList();
        }

        private void UnapprovePcoRelated(JToken lineItem, System.Data.IDbTransaction transaction)
        {
            // The PCO line is looked up from the ACO line key. When none is found, nothing is
            // unapproved, although the complete key is still queried.
            var acoLineKey = lineItem.ToObject<AcoLineKey>();
            var pcoLineKey = PcoLinesData.QueryByAcoLineKey(acoLineKey, transaction)?.ToObject<PcoLineKey>();
            var acoLineCompleteKey = LineItemsDataAccess.QueryCompleteKey(acoLineKey, transaction);
            if (pcoLineKey != null)
            {
                LineItemsDataAccess.UnnaprovePcoRelated(acoLineCompleteKey, pcoLineKey, transaction);
            }
        }
        
        private void RemoveAco(AcoKey key, System.Data.IDbTransaction transaction)
        {
            ApprovedChangeOrderDataAccess.DeleteAco(key, transaction);
        }
        
        private Dictionary<string, List<CacheChange>> GetCacheChanges(AcoKey aco, IEnumerable<PcoKey> pcos)
        {
            // The operation label tells the response builder that these records were deleted.
            return new SuccessResponseBuilder(SystemConfig, Logger).GetCacheChanges(aco, pcos, "delete");
        }



        protected override Form CreateForm(System.Data.IDbTransaction transaction)
        {
            // Form construction is delegated to the shared approved change order data handler.
            return new ApprovedChangeOrderDataHandler(SystemConfig, Logger).CreateForm(transaction);
        }

    }
}
