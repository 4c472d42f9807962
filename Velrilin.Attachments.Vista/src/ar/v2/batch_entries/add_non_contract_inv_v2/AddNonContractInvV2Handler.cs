/*
 * Builds non-contract AR invoice entries. The header step only deactivates Contract and JCCo. Each
 * line gets ECM, unit and retainage defaults; material lines (LineType M) also get material group,
 * units, UM and unit price. Each line is then validated before CalculateAmountAndTax runs. The
 * overrides set property 245 from __BaseAmount and combine base amount, tax and retainage tax into
 * Amount.
 */
using System.Data;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ar.v2._Models;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using GnetLogger;
using PriviNia.Core;
using System;

namespace Velrilin.Attachments.Vista.ar.v2.batch_entries.add_non_contract_inv_v2
{
    public class AddNonContractInvV2Handler : AddInvoiceBatchEntryHandlerBaseV2
    {
        public AddNonContractInvV2Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) { }

        protected override void SetBaseAmount(JObject lineItem, IDbTransaction transaction, Form contractInvoiceLineForm)
        {
            // Does nothing when __BaseAmount is absent or empty, leaving property 245 as it was.
            var baseAmount = lineItem["__BaseAmount"]?.Value<string>();

            if (!string.IsNullOrEmpty(baseAmount))
            {
                contractInvoiceLineForm.SetFormPropertyAndActivate(245, baseAmount, transaction);
            }
        }

        protected override void SetAmount(IDbTransaction transaction, Form contractInvoiceLineForm, string defaultedBaseAmount, string retgTax)
        {
            // A missing base amount or TaxAmount counts as "0" before CalcTotalAmount combines
            // them with retgTax.
            contractInvoiceLineForm.SetFormPropertyAndActivate("Amount", FrmArInvoiceEntryMethods.CalcTotalAmount(defaultedBaseAmount ?? "0", contractInvoiceLineForm.GetProperty("TaxAmount").Value?.ToString() ?? "0", retgTax), transaction);
        }

        protected override Task<BaseEventReturn> BeforeAddInvoiceBatchEntry(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
        {
            form.DeactivateFormProperties(new[] { "Contract", "JCCo" });

            return Task.FromResult(new BaseEventReturn() { Success = true });
        }

        protected override void BeforeAddNewLine(AddLineParams addLineParams)
        {
            var form = addLineParams.Form;
            var lineItem = addLineParams.Line;
            var transaction = addLineParams.Transaction;
            var companyInfo = addLineParams.CompanyInfo;

            // ECM defaults to E for every line, and UM, MatlUnits and UnitPrice are activated
            // before the type branch.
            form.ApplyDefaultValueIfNotSet("ECM", "E", addLineParams.Transaction);
            form.ActivateFormProperties(new []{"UM", "MatlUnits", "UnitPrice"});

            if (string.Equals(lineItem.Value<string>("LineType"), "M", StringComparison.InvariantCultureIgnoreCase))
            {
                form.SetFormPropertyAndActivate("MatlGroup", companyInfo.MatlGroup, transaction);
                form.ValidateActiveRecord();
                form.ApplyDefaultValueIfNotSet("MatlUnits", 0, transaction);
                form.ApplyDefaultValueIfNotSet("UM", form.GetProperty(142).Value, transaction);
                // The UnitPrice default takes property 139 when properties 142 and 220 render as
                // the same string, and otherwise property 148, using "0.0" when the chosen value
                // is null. Two null values count as equal, so 139 is picked.
                form.ApplyDefaultValueIfNotSet("UnitPrice", form.GetProperty(142).Value?.ToString() == form.GetProperty(220).Value?.ToString() ? form.GetProperty(139).Value ?? "0.0" : form.GetProperty(148).Value ?? "0.0", transaction);
                form.ApplyDefaultValueIfNotSet("ECM", "E", transaction);
            }
            else
            {
                form.ApplyDefaultValueIfNotSet("ContractUnits", "0", transaction);
            }
            form.ApplyDefaultValueIfNotSet("RetgPct", "0", transaction);

            // The check reads UM from the input line rather than the form, ignoring case, so "ls"
            // also deactivates ECM.
            if(string.Equals(lineItem.Value<string>("UM"), "LS", StringComparison.InvariantCultureIgnoreCase))
            {
                form.DeactivateFormProperties(new[] { "ECM" });
            }
            
            // Validation runs once more after the defaults and the ECM change, before amount and
            // tax are calculated.
            form.ValidateActiveRecord();

            CalculateAmountAndTax(addLineParams.Transaction, form);
        }
    }
}
