/*
 * Adds one entry to an AP Entry batch, doing work before and after the base class saves it. Before
 * the save it activates every form property, sets BatchTransType to A, maps and saves the invoice
 * header from the input JSON, and defaults DueDate to InvDate. After the save it adds the input's
 * line items to the saved record and turns line failures into errors. One ApInvoiceEntryUtilV2
 * instance serves both phases and the cache-change lookup.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v3;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.FormToolingV2;
using System.Data;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.ap.v2.inv_batch_entries.add
{
    public class HandlerV2 : BatchEntryAddHandlerBase
    {
        private ApInvoiceEntryUtilV2 _ApInvoiceEntryUtilV2 { get; set; }

        public HandlerV2(ViewpointSystemConfig systemConfig, ILogger logger, PriviNia.Core.IOrganizationContext organizationContext) 
            : base(systemConfig, logger, organizationContext, "APHB", "ap/2/data/inv_batch_entries", "APEntry", "AP Entry")
        {
            _ApInvoiceEntryUtilV2 = new ApInvoiceEntryUtilV2();
        }

        protected override async Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
        {
            // bool.Parse accepts only true or false text, in any case, so any other value here
            // throws FormatException; a missing key leaves OverrideValidation unchanged.
            if (inputJObject["__disable_validation"] != null && bool.Parse(inputJObject["__disable_validation"].ToString()))
            {
                OverrideValidation = true;
            }

            form.SetAllFormPropertiesToActive();
            form.SetProperty("BatchTransType", "A", transaction);
            // The cast relies on GetBatchEntryForm having built an ApHeaderFormV2; any other form
            // type throws InvalidCastException.
            _ApInvoiceEntryUtilV2.MapAndSaveInvoiceHeader((ApHeaderFormV2)form, inputJObject, transaction);
            // Runs after the header mapping, so InvDate already holds the input's value when it
            // becomes the DueDate default.
            form.ApplyDefaultValueIfNotSet("DueDate", form.GetProperty("InvDate").Value, transaction);

            // With validation switched off, APRef alone is still checked, and a failure returns at
            // once with APRef as the error source.
            if (OverrideValidation)
            {
                var (IsValid, Message) = form.ValidateProperty("APRef");
                if (!IsValid)
                {
                    return new BaseEventReturn()
                    {
                        Success = false,
                        Errors = new List<ActionError>()
                        {
                            new ActionError()
                            {
                                Text = Message,
                                Source = new List<string>() { "APRef" }
                            }
                        }
                    };
                }
            }

            return new BaseEventReturn()
            {
                Success = true
            };
        }
        protected override async Task<BaseEventReturn> AfterBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, IDictionary<string, object> savedRecordSet, IDbTransaction transaction)
        {
            // The flag is read from the input again, by the same parse rule, and passed to the
            // line-item step.
            var overrideValidation = inputJObject["__disable_validation"] != null && bool.Parse(inputJObject["__disable_validation"].ToString());

            var (success, savedLineItems, validatedLineItems) = _ApInvoiceEntryUtilV2.AddLineItemsToInvoice(inputJObject, savedRecordSet, transaction, overrideValidation);

            if (!success)
            {
                // Builds one error per entry in validatedLineItems; the Source initializer adds to
                // the list ActionError already holds instead of assigning a new one.
                var errors = validatedLineItems.Select(v => new ActionError
                {
                    Source = { v.ValidatedPropertyName },
                    Text = v.ErrorMessage
                }).ToList();

                return new BaseEventReturn()
                {
                    Success = false,
                    Errors = errors
                };
            }

            return new BaseEventReturn()
            {
                Success = true
            };
        }


        protected override Form GetBatchEntryForm(IDbTransaction transaction, List<FormValProcParams> formValProcParamsOverride = null)
        {
            // Loads the form by the configured name, with Co plus a position map of 1 to Mth and 2
            // to BatchId.
            return FormFactory.LoadForm<ApHeaderFormV2>(
                    _BatchEntryConfig.FormName,
                    transaction, "Co", new Dictionary<int, string>() { { 1, "Mth" }, { 2, "BatchId" } }
                );
        }

        protected override Dictionary<string, List<CacheChange>> GetCacheChanges(int keyID, IDbConnection conn)
        {
            return _ApInvoiceEntryUtilV2.GetCacheChanges(this.SystemConfig, this.Logger, this._BatchEntryConfig.Co, keyID);
        }
    }
}
