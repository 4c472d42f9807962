/*
 * Removes a single approved change order line using a connection and transaction that it opens
 * itself, and commits only after the removal succeeds. The line is found by the "__key" line key.
 * An empty PCO value marks an ACO-only line; otherwise the line is PCO-related. Two lowercased
 * options, defaulting to "remove" and "unapprove", decide what happens in each case. A "fail"
 * option throws an ActionErrorException, which becomes a failed outcome. Cache changes cover the
 * line's ACO and the PCO found for the line, if any.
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
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using GnetLogger;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders.remove_line
{
    public class Handler : ActionHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        public override async Task<PriviNia.Core.SystemInterface.QueuedActionHandlerOutcome>
            HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                // Both the connection and the transaction are disposed by the using blocks on
                // every path, and Commit is reached only when nothing before it throws.
                using (var connection = GetOpenConnection())
                {
                    using (var transaction = connection.BeginTransaction())
                    {
                        var inputObject = JObject.Parse(actionInstance.InputJson);
                        var keyObject = inputObject["__key"].ToObject<AcoLineKey>();
                        // Absent options fall back to "remove" for ACO-only lines and "unapprove"
                        // for PCO-related lines, matching the whole-order removal handler.
                        var removeAcoParameter = inputObject.Value<string>("__line_item_aco_only")?.ToLower() ?? "remove";
                        var removePcoParameter = inputObject.Value<string>("__line_item_pco_related")?.ToLower() ?? "unapprove";

                        var acoline = LineItemsDataAccess.QueryByLineKey(keyObject, transaction);

                        // An unknown line returns before any change and without committing.
                        if (acoline == null) return ActionFailed("No records for provided key found in Vista DB", "ACO", "Not Found");

                        // query for pco information
                        var pcoline = PcoData.QueryByAcoLineKey(keyObject, transaction);

                        // Check if the AcoLine information is a pco or aco line only
                        if (string.IsNullOrEmpty(acoline["PCO"]?.ToString()))
                        {
                            RemoveAcoLine(transaction, keyObject, removeAcoParameter);
                        }
                        else
                        {
                            RemovePcoLine(transaction, keyObject, removePcoParameter, acoline);
                        }

                        // Every delete and unapprove above runs in this transaction, so none of
                        // them is committed until this call.
                        transaction.Commit();
                        return QueuedActionHandlerOutcome.Successful(new { Success = true }, GetCacheChanges(acoline, pcoline));
                    }
                }              
            }
            catch (ActionErrorException ex)
            {
                Logger.Error(ex.Message, ex);
                return QueuedActionHandlerOutcome.Failed(ex.ErrorResponse);
            }
            catch (Exception ex)
            {
                Logger.Error("An error occurred when handling the action.", ex);
                return QueuedActionHandlerOutcome.Failed(ex.ConvertToActionErrorResponse());
            }
        }


        private void RemovePcoLine(System.Data.IDbTransaction transaction, AcoLineKey acoLineKey, string pcoRelatedOption, JToken lineItem)
        {
            // For a PCO-related line, "fail" rejects the request outright before anything is
            // deleted.
            if (pcoRelatedOption == "fail")
            {
                throw new ActionErrorException("__line_item_pco_related", $"There are PCO related associated to the ACO record. __line_item_pco_related = {pcoRelatedOption}");
            }

            // Besides "fail", only "remove" and "unapprove" act; any other value leaves the line
            // in place, yet the transaction still commits and success is returned.
            if (pcoRelatedOption == "remove")
            {
                EstimateDetailsDataAccess.DeleteAllEstimates(acoLineKey, transaction);
                LineItemsDataAccess.DeletePcoRelated(acoLineKey, transaction);
            }
            else if (pcoRelatedOption == "unapprove")
            {
                UnapprovePcoRelated(acoLineKey, transaction);
            }
        }

        private static void RemoveAcoLine(System.Data.IDbTransaction transaction, AcoLineKey acoLineKey, string acoOnlyOption)
        {
            // For an ACO-only line, "fail" rejects only when the line has estimates. For example,
            // a line with zero estimates is still deleted under "fail", and a null estimate result
            // compares as not greater than 0, so it counts as none.
            if (acoOnlyOption == "fail")
            {
                var estimates = EstimateDetailsDataAccess.QueryByAcoLineKey(acoLineKey, transaction);
                if (estimates?.Count() > 0)
                {
                    throw new ActionErrorException("__line_item_aco_only", $"There are Estimates associated to the ACO record. __line_item_aco_only = {acoOnlyOption}");
                }
            }

            // Estimates are removed before the line itself.
            EstimateDetailsDataAccess.DeleteAllEstimates(acoLineKey, transaction);
            LineItemsDataAccess.DeleteAcoOnly(acoLineKey, transaction);
        }

        private void UnapprovePcoRelated(AcoLineKey acoLineKey, System.Data.IDbTransaction transaction)
        {
            // When no PCO line maps to this ACO line, nothing is unapproved, although the complete
            // key is still queried.
            var pcoLineKey = PcoLinesData.QueryByAcoLineKey(acoLineKey, transaction)?.ToObject<PcoLineKey>();
            var acoLineCompleteKey = LineItemsDataAccess.QueryCompleteKey(acoLineKey, transaction);
            if (pcoLineKey != null)
            {
                LineItemsDataAccess.UnnaprovePcoRelated(acoLineCompleteKey, pcoLineKey, transaction);
            }
        }

        private Dictionary<string, List<CacheChange>> GetCacheChanges(JObject aco, JObject pco)
        {
            Dictionary<string, List<CacheChange>> cacheChanges = new Dictionary<string, List<CacheChange>>();
            // A null record yields an empty set of changes rather than a failure.
            if (aco == null) return cacheChanges;

            var acoKey = aco.ToObject<AcoKey>();
            // A null PCO record leaves the list empty, so only the ACO is reported.
            var pcoKey = pco?.ToObject<PcoKey>();
            var pcoKeys = new List<PcoKey>();
            if (pcoKey != null)
            {
                pcoKeys.Add(pcoKey);
            }
            // The ACO is reported with the "upsert" operation, together with any PCO key.
            cacheChanges = new SuccessResponseBuilder(SystemConfig, Logger).GetCacheChanges(acoKey, pcoKeys, "upsert");
            return cacheChanges;
        }



    }
}
