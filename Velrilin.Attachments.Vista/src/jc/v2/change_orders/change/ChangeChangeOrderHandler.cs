/*
 * Applies changes to an existing change order from queued JSON. It passes the parsed input, a
 * header form and a new transaction to Change, builds cache changes from the returned record, then
 * commits. A null record from Change, a KeyException or any other exception becomes a Failed
 * outcome, and all of those paths return before Commit.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Optional;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Core.InterfaceSystem;
using GnetLogger;
using static Velrilin.Attachments.Vista.jc.v2.change_orders.form.ChangeOrderForm;
using System.Data.SqlClient;
using Velrilin.Attachments.Vista.jc.v2.change_orders.add;

namespace Velrilin.Attachments.Vista.jc.v2.change_orders.change
{
    public class ChangeChangeOrderHandler : ChangeOrderActionHandlerBase
    {
        public ChangeChangeOrderHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                // Parsing happens inside the try, so malformed JSON is reported as Unexpected
                // Error instead of being thrown.
                var changeOrderJObject = JObject.Parse(actionInstance.InputJson);

                using (var conn = GetOpenConnection())
                {
                    using (var transaction = conn.BeginTransaction())
                    {
                        var retChange = await Change(changeOrderJObject, GetChangeOrderHeaderForm(transaction), transaction);
                        
                        var returnVal = retChange.Item1;
                        
                        var similarity = retChange.Item2;

                        // When Change returns no record, the items of its second tuple element are
                        // joined with commas to form the error text.
                        if (returnVal == null)
                        {
                            return ActionFailed(string.Join(",", similarity), "", "Unexpected Error");
                        }
                        
                        // The returned JObject must carry JCCo, KeyID and fields that deserialize
                        // into ChangeOrderNaturalKey.
                        var changes = GetCacheChanges(returnVal.Value<int>("JCCo"), returnVal.ToObject<ChangeOrderNaturalKey>(), returnVal.Value<int>("KeyID"));

                        transaction.Commit();

                        // The result only reports success; the changed record itself is not
                        // returned.
                        return QueuedActionHandlerOutcome.Successful(new {Success = true}, changes);
                    }
                }
            }
            catch (KeyException e)
            {
                // A KeyException maps to Not Found; only the exception message is logged.
                Logger.Error($"KeyException: {e.Message}");
                return ActionFailed(e.Message, "", "Not Found");
            }
            catch (Exception e)
            {
                Logger.Error($"Unexpected error: {e.Message}");
                return ActionFailed(e.Message, "", "Unexpected Error");
            }
        }   
    }
}
