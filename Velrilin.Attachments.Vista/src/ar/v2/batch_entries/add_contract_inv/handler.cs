/*
 * Handles contract AR invoice batch entries by passing each new line to
 * LineTypeValidators.NewContractLine; every other step is inherited from
 * AddInvoiceBatchEntryHandlerBase.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ar.v2.batch_entries._Services;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ar.v2._Models;

namespace Velrilin.Attachments.Vista.ar.v2.batch_entries.add_contract_inv
{
    public class Handler : AddInvoiceBatchEntryHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger,  IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) { }

        /// <summary>
        /// The whole line setup is delegated, with no extra defaults applied here.
        /// </summary>
        protected override void BeforeAddNewLine(AddLineParams addLineParams)
        {
            LineTypeValidators.NewContractLine(addLineParams);
        }
    }
}
