/*
 * Updates one existing change order line phase detail record, found by the input's __key. The
 * input fields, then any __custom_fields, are applied to the loaded form within a transaction.
 * After a successful save, the owning change order key is looked up to build cache changes, and
 * then the transaction commits. Exceptions are not caught here.
 */
using System;
using Velrilin.Attachments.Vista.FormTooling;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.jc.v2.change_orders.data_access;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.jc.v2.change_orders.chg_line_phase
{
    public class ChangeLinePhaseHandler : ChangeOrderActionHandlerBase
    {

        public ChangeLinePhaseHandler(ViewpointSystemConfig systemConfig, ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext) { }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            // The input is parsed before any connection is opened.
            var changeLinePhaseJObject = JObject.Parse(actionInstance.InputJson);

            using (var conn = GetOpenConnection())
            using (var transaction = conn.BeginTransaction())
            {
                // The __key object is resolved to the phase detail's KeyID. A null result means no
                // matching row, and the method returns before loading anything.
                var keyId = await ChangeOrderData.GetLinePhaseKeyID(changeLinePhaseJObject.Value<JObject>("__key"), transaction);
                if (!keyId.HasValue)
                {
                    return ActionFailed("No records for provided key found in Vista DB", "", "Unexpected Error");
                }

                var form = GetChangeOrderItemPhaseDetailForm(transaction);

                // The form is loaded by KeyID so that only the fields given in the input change. A
                // load failure returns its message uncommitted.
                var (loadSuccess, loadMessage) = form.Load((long)keyId, transaction);
                if (!loadSuccess)
                {
                    return ActionFailed(loadMessage, "", "Unexpected Error");
                }

                form.SetFormPropertiesAndActivateFromJToken(changeLinePhaseJObject, transaction);

                var fieldsInputJObject = changeLinePhaseJObject["__custom_fields"];
                // Custom fields are applied only when __custom_fields is a JSON object. A missing
                // value or any other token type is ignored.
                if (fieldsInputJObject is JObject) {
                    form.SetFormPropertiesAndActivateFromJToken(fieldsInputJObject, transaction);
                }

                var (success, _, failedValidation) = form.Save(transaction);

                if (!success)
                {
                    return QueuedActionHandlerOutcome.Failed(failedValidation.ConvertToDefaultActionErrorResponse());
                }

                // The parent change order key is resolved from the phase detail's KeyID, and its
                // KeyID is used for the cache changes.
                var changeOrderKey = await ChangeOrderData.GetChangeOrderKeyByLinePhase(keyId.Value, transaction);

                var cacheChanges = GetCacheChanges(changeOrderKey.JCCo, changeOrderKey, changeOrderKey.KeyID);
                 
                transaction.Commit();

                return QueuedActionHandlerOutcome.Successful(new ChangeRemoveActionSuccessOutput(),cacheChanges);
            }
        }
    }
}
