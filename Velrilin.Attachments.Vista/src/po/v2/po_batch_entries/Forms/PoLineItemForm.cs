/*
 * Applies the defaulting sequence for a service-management purchase order line item on a form,
 * using both named fields and numeric field identifiers. The order matters: the company and work
 * order fields are validated before the posting company is set from them, and the unit of measure
 * is filled from progressively weaker sources until it finally falls back to "LS".
 */
using System.Data;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista.po.v2.po_batch_entries.Forms
{
    public class PoLineItemForm : Form
    {
        /// <summary>
        /// Numeric form field identifiers read through GetProperty(int); the other fields are
        /// addressed by name.
        /// </summary>
        private const int SMWorkOrderScopeJCCo = 720;
        private const int SMWorkOrderScopeJob = 725;
        private const int SMWorkOrderScopePhase = 745;
        private const int PurchaseUM = 222;

        public void ApplySMLineItemTypeDefaulting(IDbTransaction transaction)
        {
            // PostToCo is written directly from SMCo below, so its own validation is switched off
            // first.
            DisableFormFieldValidation("PostToCo");

            ValidateProperty("SMCo");
            ValidateProperty("SMWorkOrder");
            ValidateProperty("SMScope");

            this.SetFormPropertyAndActivate("PostToCo", this.PropValue<int>("SMCo"), transaction);

            ActivateFormProperties(new[] { "SMPhaseGroup" });

            // A material's purchase unit only becomes the UM when UM is still empty.
            if(GetProperty("Material").Value != null)
            {
                ValidateProperty("Material");
                this.ApplyDefaultValueIfNotSet("UM", GetProperty(PurchaseUM).Value, transaction);
            }

            ValidateProperty("ItemType");
            
            if(GetProperty(SMWorkOrderScopePhase).Value != null)
            {
                this.ApplyDefaultValueIfNotSet("SMPhase", GetProperty(SMWorkOrderScopePhase).Value, transaction);
            }

            // The cost type validation runs only when phase, cost type, and the scope's company
            // and job are all present, and only when UM is still unset.
            if(GetProperty("SMPhase").IsSet && GetProperty("SMJCCostType").IsSet && GetProperty(SMWorkOrderScopeJCCo).IsSet && GetProperty(SMWorkOrderScopeJob).IsSet)
            {
                ActivateFormProperties(new[] { "SMPhase", "SMJCCostType" });

                if (!GetProperty("UM").IsSet)
                {
                    var validationProc = new FormValidationProcedure(
                        "bspJCVCOSTTYPE", 
                        "720,725,730,735,740,'N',-999,-999,-999,-999,-130,-999,-999,-999,-740",
                        transaction);
                    validationProc.ExecuteValidation(this.ActiveRecord);
                }
            }

            // This is the last fallback: if none of the earlier steps set UM, it becomes "LS".
            this.ApplyDefaultValueIfNotSet("UM", "LS", transaction);
        }
    }
}
