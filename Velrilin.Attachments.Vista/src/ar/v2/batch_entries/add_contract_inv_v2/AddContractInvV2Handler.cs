/*
 * Sets up each new line of a contract AR invoice entry with NewContractLineV2, using the line's
 * form, saved record set and transaction, and then computes its amount and tax.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.ar.v2._Models;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ar.v2.batch_entries._Services;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista.ar.v2.batch_entries.add_contract_inv_v2
{
    public class AddContractInvV2Handler : AddInvoiceBatchEntryHandlerBaseV2
    {
        public AddContractInvV2Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) { }

        protected override void BeforeAddNewLine(AddLineParams addLineParams)
        {
            var transaction = addLineParams.Transaction;
            var form = addLineParams.Form;
            var savedRecordSet = addLineParams.SavedRecordSet;

            LineTypeValidators.NewContractLineV2(form, savedRecordSet, transaction);

            // Amount and tax are computed only after the contract line defaults are in place.
            CalculateAmountAndTax(transaction, form);
        }
    }
}
