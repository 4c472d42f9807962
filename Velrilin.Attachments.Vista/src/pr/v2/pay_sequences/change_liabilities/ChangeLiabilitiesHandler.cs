/*
 * Updates liability lines of a pay sequence through the deduction change flow, loading the
 * liability form and forcing the line type to "L".
 */
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.pr.v2.pay_sequences.change_deductions;
using Velrilin.Core;
using System.Data;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.pr.v2.pay_sequences.change_liabilities
{
    public class ChangeLiabilitiesHandler : ChangeDeductionsHandler
    {
        public ChangeLiabilitiesHandler(
            ViewpointSystemConfig systemConfig,
            GnetLogger.ILogger logger,
            PriviNia.Core.IOrganizationContext organizationContext,
            IAppNetworkExplorerClient appNetworkExplorerClient,
            IHttpClientFactory httpClientFactory
) : base(systemConfig, logger, organizationContext, appNetworkExplorerClient, httpClientFactory)
        {
        }

        /// <summary>
        /// Same company-scoped load as the base handler, but on the liability form.
        /// </summary>
        protected override FormToolingV2.Form CreateForm(IDbTransaction transaction)
        {
            return FormToolingV2.FormFactory.LoadForm<FormToolingV2.Form>("PRSeqControlLiab", transaction, "PRCo");
        }

        /// <summary>
        /// Runs after "__key" is read, so the lookup and the saved line always use type "L".
        /// </summary>
        protected override void SetEDLTypeOperation()
        {
            deductionLiabitieKey.EDLType = "L";

        }
    }
}
