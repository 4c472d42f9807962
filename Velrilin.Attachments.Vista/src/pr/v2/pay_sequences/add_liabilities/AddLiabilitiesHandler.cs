/*
 * Adds liability lines to a pay sequence by reusing the deduction add flow, changing only the line
 * type and the form that is loaded.
 */
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.pr.v2.pay_sequences._Models;
using Velrilin.Attachments.Vista.pr.v2.pay_sequences.add_deductions;
using Velrilin.Core;
using System.Data;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.pr.v2.pay_sequences.add_liabilities
{
    public class AddLiabilitiesHandler : AddDeductionsHandler
    {
        public AddLiabilitiesHandler(
            ViewpointSystemConfig systemConfig,
            GnetLogger.ILogger logger,
            PriviNia.Core.IOrganizationContext organizationContext,
            IAppNetworkExplorerClient appNetworkExplorerClient,
            IHttpClientFactory httpClientFactory
) : base(systemConfig, logger, organizationContext, appNetworkExplorerClient, httpClientFactory)
        {
            // Switches the type that the base handler forces onto each new line from "D" to "L".
            _EDLType = "L";
        }

        /// <summary>
        /// Loads the liability form in place of the deduction form, and the base handler saves
        /// through it.
        /// </summary>
        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("PRSeqControlLiab", transaction);
        }

    }
}
