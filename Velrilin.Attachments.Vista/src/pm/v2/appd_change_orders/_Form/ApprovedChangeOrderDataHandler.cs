/*
 * Builds the detail form for approved change order items by having FormFactory load the
 * PMACOSItemsDetail form under the caller's transaction, keyed by PMCo. It also creates an
 * estimate validator when constructed.
 */
using System.Data;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Validation;
using GnetLogger;
namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Form
{
    public class ApprovedChangeOrderDataHandler
    {
        private readonly IValidation _estimateValidation;

        public ApprovedChangeOrderDataHandler(ViewpointSystemConfig systemConfig, ILogger logger) {
            _estimateValidation = new EstimateValidation();
        }

        /// <summary>
        /// The caller's transaction is passed straight to FormFactory, and the three trailing
        /// arguments are null.
        /// </summary>
        public Velrilin.Attachments.Vista.FormTooling.Form CreateForm(IDbTransaction transaction) {
            return FormFactory.LoadForm<Velrilin.Attachments.Vista.FormTooling.Form>("PMACOSItemsDetail", transaction, "PMCo", null, null, null);
        }
    }
}
