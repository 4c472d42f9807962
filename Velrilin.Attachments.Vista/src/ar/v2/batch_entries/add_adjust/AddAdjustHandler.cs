/*
 * Turns an adjustment request against an existing AR invoice into a batch entry and prepares each
 * of its lines. BeforeBatchEntryAction sets the header to adjustment values and looks up the
 * invoice by Co and Invoice. It copies that invoice's header fields onto the form and into
 * _contractInvoice, and only then hands off to BeforeAddInvoiceBatchEntry, provided the input Co
 * matches the batch company. For each line, BeforeAddNewLine stashes and clears the fields named
 * in one of three dictionaries, loads the line defaults, and then puts the stashed values back
 * only where defaulting left a field empty. If TaxCode is null afterwards, property 275 is set to
 * "0".
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ar.v2._Models;
using Velrilin.Attachments.Vista.ar.v2.batch_entries._Services;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using GnetLogger;
using PriviNia.Core;
using System;

namespace Velrilin.Attachments.Vista.ar.v2.batch_entries.add_adjust
{
    public class AddAdjustHandler : AddInvoiceBatchEntryHandlerBaseV2
    {
        /// <summary>
        /// Each dictionary pairs a field name, used with SetProperty, with the numeric form
        /// property id read through GetProperty. Material lines also stash Material and UM, while
        /// contract and other lines stash only TaxCode.
        /// </summary>
        private readonly IDictionary<string, int> _materialFields = new Dictionary<string, int> { {"Material", 162}, {"TaxCode", 195}, {"UM", 220} };
        private readonly IDictionary<string, int> _contractFields = new Dictionary<string, int> { {"TaxCode", 195} };
        private readonly IDictionary<string, int> _otherFields = new Dictionary<string, int> { {"TaxCode", 195} };

        public AddAdjustHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) { }

        protected override Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
        {
            form.SetAllFormPropertiesToActive();
            form.SetFormPropertyAndActivate("TransType", "A", transaction);
            form.SetFormPropertyAndActivate("Source", "AR Invoice", transaction);
            form.SetFormPropertyAndActivate("ARTransType", "A", transaction);
            form.ValidateActiveRecord();

            var recType = inputJObject["RecType"]?.Value<object>();

            // When the input gives no RecType, property 81 is filled from property 26 if property
            // 84 is empty, and otherwise from property 85. An empty source leaves 81 unchanged.
            if (recType == null)
            {
                if (string.IsNullOrEmpty(form.PropValue<string>(84)))
                {
                    if (!string.IsNullOrEmpty(form.PropValue<string>(26)))
                        form.SetProperty(81, form.GetProperty(26).Value , transaction);
                }
                else if (!string.IsNullOrEmpty(form.PropValue<string>(85)))
                    form.SetProperty(81, form.GetProperty(85).Value, transaction);
            }

            // A missing Co or Invoice becomes 0 or an empty string, so the lookup still runs; if
            // it returns no row, the exception below names the invoice.
            int invoiceCo = inputJObject["Co"]?.Value<int>() ?? 0;
            string invoice = inputJObject["Invoice"]?.Value<string>() ?? string.Empty;

            // Only the first matching transaction is used.
            var arthParams = ARShared.GetARTransactions(invoiceCo, invoice, transaction).FirstOrDefault();

            int? customer = arthParams?.Customer;

            if (arthParams == null)
                throw new Exception($"Input Invoice: '{invoice}' was not found!");

            form.SetFormPropertyAndActivate("Invoice", invoice, transaction);
            form.SetFormPropertyAndActivate("Customer", customer, transaction);

            // SetHeader sets the remaining header fields from the same row and records Contract,
            // JCCo and Customer in _contractInvoice.
            SetHeader(form, transaction, arthParams);

            // The company check comes after the lookup, so a missing invoice throws even when Co
            // is wrong.
            if (_BatchEntryConfig.Co == inputJObject["Co"]?.Value<int>())
            {
                return BeforeAddInvoiceBatchEntry(batchEntryConfig, inputJObject, form, transaction);
            }

            return Task.FromResult(new BaseEventReturn(false, "The invoice must be from the same ARCo the batch entry is for."));
        }

        protected override void BeforeAddNewLine(AddLineParams addLineParams)
        {
            // Each branch follows the same four steps; only the material branch also validates
            // Material and may default the unit price.
            if (ARInvoiceEntryLines.LineTypeIsMaterial(addLineParams.Form))
            {
                var defaultableMaterialFields = RemoveNonSettableFields(addLineParams.Form, addLineParams.Transaction, _materialFields);

                LoadDefaultValues(addLineParams);

                // When property 132 already holds a value, the cached TaxCode is dropped, so a
                // TaxCode left empty by defaulting is set to null instead of getting the input
                // value back.
                if(!IsNew(addLineParams.Form))
                {
                    defaultableMaterialFields["TaxCode"] = null;
                }
                SetFieldsBackIfLineIsNew(addLineParams.Form, defaultableMaterialFields, addLineParams.Transaction, _materialFields);

                addLineParams.Form.ValidateProperty("Material");
                
                // Property 225 is defaulted only if it is not set, using properties 145, 142, 220,
                // 139 and 148; a missing 139 or 148 is parsed as 0.
                addLineParams.Form.ApplyDefaultValueIfNotSet(225, FrmArInvoiceEntryMethods.GetUnitPrice(addLineParams.Form.GetProperty(145)?.Value?.ToString(), addLineParams.Form.GetProperty(142)?.Value?.ToString(), addLineParams.Form.GetProperty(220)?.Value?.ToString(), decimal.Parse((addLineParams.Form.GetProperty(139)?.Value?.ToString()) ?? "0"), decimal.Parse(addLineParams.Form.GetProperty(148)?.Value?.ToString() ?? "0")), addLineParams.Transaction);
            }
            else if (ARInvoiceEntryLines.LineTypeIsContract(addLineParams.Form))
            {
                var defaultableContractFields = RemoveNonSettableFields(addLineParams.Form, addLineParams.Transaction, _contractFields);

                LoadDefaultValues(addLineParams);

                if (!IsNew(addLineParams.Form))
                {
                    defaultableContractFields["TaxCode"] = null;
                }
                SetFieldsBackIfLineIsNew(addLineParams.Form, defaultableContractFields, addLineParams.Transaction, _contractFields);
            }
            else
            {
                var defaultableOtherFields = RemoveNonSettableFields(addLineParams.Form, addLineParams.Transaction, _otherFields);

                LoadDefaultValues(addLineParams);

                if (!IsNew(addLineParams.Form))
                {
                    defaultableOtherFields["TaxCode"] = null;
                }
                SetFieldsBackIfLineIsNew(addLineParams.Form, defaultableOtherFields, addLineParams.Transaction, _otherFields);
            }

            // Runs after the branch, so it sees the TaxCode left by defaulting or restoring.
            AdjustTaxAmount(addLineParams);

            DefaultBeforeAddNewLine(addLineParams);
        }

        /// <summary>
        /// A line counts as new when property 132 has no value.
        /// </summary>
        private bool IsNew(Form form)
        {
            return form.GetProperty(132)?.Value == null;
        }

        private void AdjustTaxAmount(AddLineParams addLineParams)
        {
            if(addLineParams.Form.GetProperty(195)?.Value == null)
            {
                addLineParams.Form.SetProperty(275, "0", addLineParams.Transaction);
            }
        }

        /// <summary>
        /// Returns the current string values of the listed fields, keyed by name, and clears each
        /// one on the form and marks it unset before defaults load. Fields whose property is null
        /// are left out of the result.
        /// </summary>
        private IDictionary<string, string> RemoveNonSettableFields(Form form, IDbTransaction trans, IDictionary<string, int> fields)
        {
            var dict = new Dictionary<string, string>();
            foreach (string key in fields.Keys)
            {
                FormValue formVal = form.GetProperty(fields[key]);
                if (formVal != null)
                {
                    dict[key] = (string)formVal.Value;
                    form.SetProperty(key, null, trans);
                    formVal.IsSet = false;
                }
            }

            // The warning lists the stashed names, for example 'TaxCode' for a contract line,
            // whatever the line type.
            Logger.WarnFormat("Material Line Adjustment: Fields {0} are going to be ignored!", string.Join(", ", dict.Keys.Select(k => $"'{k}'")));

            return dict;
        }

        private void LoadDefaultValues(AddLineParams addLineParams)
        {
            LineTypeValidators.LoadDefaultLineInfo(addLineParams.Form, addLineParams.SavedRecordSet, addLineParams.Transaction, addLineParams.CreditMemoApplyProperties, Logger);
        }

        /// <summary>
        /// For each listed field whose form value is null or empty after defaulting, writes the
        /// cached value back and activates it; a value produced by defaulting is kept.
        /// </summary>
        private void SetFieldsBackIfLineIsNew(Form form, IDictionary<string, string> cachedValues, IDbTransaction trans, IDictionary<string, int> fields)
        {
            foreach (string key in fields.Keys)
            {
                var id = fields[key];
                if (string.IsNullOrEmpty((string)form.GetProperty(id).Value))
                {
                    form.SetFormPropertyAndActivate(id, cachedValues[key], trans);
                }
            }
        }

        /// <summary>
        /// Header values come from the matched invoice row; only Contract, JCCo and Customer are
        /// kept in _contractInvoice.
        /// </summary>
        private void SetHeader(Form form, IDbTransaction transaction, ARTHParameters headerProps)
        {
            //AR Adjustment
            form.SetFormPropertyAndActivate("Contract", headerProps?.Contract, transaction);
            form.SetFormPropertyAndActivate("JCCo", headerProps.JCCo, transaction);
            form.SetFormPropertyAndActivate("Customer", headerProps.Customer, transaction);
            form.SetFormPropertyAndActivate("RecType", headerProps.RecType, transaction);
            form.SetFormPropertyAndActivate("PayTerms", headerProps.PayTerms, transaction);

            _contractInvoice = new ARTHParameters()
            {
                Contract = headerProps.Contract,
                JCCo = headerProps.JCCo,
                Customer = headerProps.Customer
            };
        }
    }
}
