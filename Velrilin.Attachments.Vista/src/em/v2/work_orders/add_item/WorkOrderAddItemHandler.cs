/*
 * Adds one line item to an existing EM work order and returns the new item's key along with cache
 * changes for the parent work order. No form is built here: the handler reads the company and work
 * order from the input, looks up the order's equipment, and passes the whole input to
 * WorkOrderServices.AddItem as a one-element array. After a successful add, it resolves the work
 * order's KeyID from the saved record and asks the service for the matching cache changes. Any
 * exception becomes an UnexpectedError that carries the exception message.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using GnetLogger;
using PriviNia.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.em.v2.work_orders.add_item
{
    public class WorkOrderAddItemHandler : FormV2BasedActionHandler<WorkOrderItemKey>
    {
        private readonly WorkOrderServices _service;

        public WorkOrderAddItemHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {

            _service = new WorkOrderServices(SystemConfig, Logger);
        }
        /// <summary>
        /// Returns no form; HandleQueuedActionAsync ignores its form argument and works through the
        /// service instead.
        /// </summary>
        protected override Form CreateForm(IDbTransaction transaction)
        {
            return null;
        }

        protected override async Task<FormResult<WorkOrderItemKey, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            try
            {

                var emco = inputObject[nameof(Vista3xScripts.EMWOEditItems.EMCo)].Value<int>();
                var workorder = inputObject[nameof(Vista3xScripts.EMWOEditItems.WorkOrder)].Value<string>();
               
                // The equipment passed to AddItem is read from the stored work order, not taken
                // from the input.
                var equipment = await _service.GetWOEquipment(emco, workorder, transaction);

                // We are about to re build WOItemInfo structure from inputObject; every item has all information from JSON 
                var jsonObject = new JArray(inputObject);

                // records is expected to hold exactly one saved row; Single throws otherwise, and
                // the catch below turns that into an UnexpectedError.
                var(success, records, saveValidationErrors) = _service.AddItem(emco, equipment, workorder , jsonObject, transaction);

                if (!success)
                {
                    return Failed(saveValidationErrors.ConvertToDefaultActionErrorResponse());
                }




                // We already have the workorder, but deriving from validation keeps data assumptions down
                var workOrderKeyId = await _service.GetWorkOrderKeyIdAsync(
                    new WorkOrderKey
                    {
                        EMCo = int.Parse(records.Single()["EMCo"].ToString()),
                        WorkOrder = records.Single()["WorkOrder"].ToString()
                    },
                    transaction);

                var cacheChanges = _service.GetCacheChanges(workOrderKeyId.Value);

                // The key is read from the row as saved, including its KeyID and WOItem, rather
                // than from the input.
                return Success(new WorkOrderItemKey
                {
                    EMCo = int.Parse(records.Single()["EMCo"].ToString()),
                    WorkOrder = records.Single()["WorkOrder"].ToString(),
                    WOItem = int.Parse(records.Single()["WOItem"].ToString()),
                    KeyID = int.Parse(records.Single()["KeyID"].ToString())
                }, cacheChanges);
            }
            catch (Exception ex)
            {
                return Failed(new ActionErrorResponse
                {
                    Code = ActionErrorResponseCode.UnexpectedError,
                    Errors = new List<DetailedError> { new DetailedError { Source = { "-" }, Text = ex.Message } }
                });
            }

           

        }
    }
}
