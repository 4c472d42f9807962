/*
 * Turns a credit memo request against an existing AR invoice into a batch entry.
 * BeforeBatchEntryAction sets the header to credit memo values and fills property 81 when the
 * input has no RecType. ValidateInvoice then reads the original invoice row from ARTH and copies
 * its header fields onto the form and into _contractInvoice. Only when the input Co equals the
 * batch company does processing go on to BeforeAddInvoiceBatchEntry; otherwise a failed result is
 * returned.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Data;
using System.Threading.Tasks;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.ar.v2._Models;
using System;
using System.Linq;
using Dapper;

namespace Velrilin.Attachments.Vista.ar.v2.batch_entries.add_credit_memo
{
    public class AddCreditMemoHandler : AddInvoiceBatchEntryHandlerBaseV2
    {
        public AddCreditMemoHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) { }

        protected override Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
        {
            form.SetAllFormPropertiesToActive();
            form.SetFormPropertyAndActivate("TransType", "A", transaction);
            form.SetFormPropertyAndActivate("Source", "AR Invoice", transaction);
            form.SetFormPropertyAndActivate("ARTransType", "C", transaction);
            form.ValidateActiveRecord();
            // The PayTerms taken from property 7 here is overwritten by the invoice's PayTerms in
            // ValidateInvoice.
            form.SetProperty("PayTerms", form.GetProperty(7).Value, transaction);

            var recType = inputJObject["RecType"]?.Value<object>();

            // Same fallback as for adjustments: property 81 is taken from 26 when 84 is empty, and
            // otherwise from 85.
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

            string invoice = inputJObject["Invoice"]?.Value<string>();
            int? co = inputJObject["Co"]?.Value<int>();

            // A missing Invoice or Co is passed through as null; if no row matches, an exception
            // is thrown before the company check runs.
            ValidateInvoice(co, invoice, inputJObject, form, transaction);
            
            if (_BatchEntryConfig.Co == inputJObject["Co"]?.Value<int>())
            {
                return BeforeAddInvoiceBatchEntry(batchEntryConfig, inputJObject, form, transaction);
            }

            return Task.FromResult(new BaseEventReturn(false, "The invoice must be from the same ARCo the batch entry is for."));
        }

        private void ValidateInvoice(int? co, string invoice, JObject inputJObject, Form form, IDbTransaction transaction)
        {
            var invoiceNo = inputJObject["Invoice"]?.Value<string>();

            // Only original invoices (ARTransType 'I') for the given ARCo are matched, and NOLOCK
            // reads without waiting on locks held by other transactions. Invoice and ARCo are
            // bound as Dapper parameters rather than spliced into the text.
            var query = $@"
                SELECT
                    Customer,
                    JCCo,
                    Contract,
                    RecType,
                    Description,
                    CustRef,
                    PayTerms
                FROM ARTH with (NOLOCK)
                WHERE Invoice = @Invoice AND ARCo = @ARCo AND ARTransType = 'I'";

            var arthParameters = new
            {
                Invoice = invoice,
                ARCo = co
            };
            var invoiceRetVal = transaction.Connection.Query<ARTHParameters>(query, arthParameters, transaction).Distinct();
            if (!invoiceRetVal.Any())
                throw new Exception($"Input Invoice: '{invoiceNo}' was not found!");

            try
            {
                // SingleOrDefault throws when more than one row remains, and the catch below turns
                // that into the multiple-customers message; any other exception in this block gets
                // that message too.
                var arth = invoiceRetVal.SingleOrDefault();

                //AR Credit Memo
                form.SetProperty("Contract", arth?.Contract, transaction);
                form.SetProperty("JCCo", arth?.JCCo, transaction);
                form.SetProperty("Customer", arth?.Customer, transaction);
                form.SetProperty("RecType", arth?.RecType, transaction);
                form.SetProperty("PayTerms", arth?.PayTerms, transaction);
                // Description and CustRef are copied from the invoice only when the input leaves
                // them out, so input values take precedence.
                if (inputJObject["Description"]?.Value<string>() == null)
                    form.SetProperty("Description", arth?.Description, transaction);
                if (inputJObject["CustRef"]?.Value<string>() == null)
                    form.SetProperty("CustRef", arth?.CustRef, transaction);

                // Keeps Contract, JCCo and Customer of the matched invoice in _contractInvoice.
                _contractInvoice = new ARTHParameters()
                {
                    Contract = arth?.Contract,
                    JCCo = arth?.JCCo,
                    Customer = arth?.Customer
                };
            }
            catch
            {
                throw new Exception($"Multiple customers found for the combination Invoice/Co provided: '{invoice}'/{co}");
            }
        }
    }
}
