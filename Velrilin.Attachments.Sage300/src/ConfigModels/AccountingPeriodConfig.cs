/*
 * Holds one flag that turns the upload of accounting periods on or off.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.ConfigModels
{
    public class AccountingPeriodConfig
    {
        [Description("GLM_MASTER__ACCOUNT_PREFIX_A -> sage300/ap/1/accounting_periods")]
        public bool UploadObject { get; set; }
    }
}
