/*
 * Accounts-payable database table names. Each is a const, so its value is inlined into compiled
 * callers, and changing it requires rebuilding them.
 */
namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap
{
    public static class DbConstants
    {
        public const string VENDOR_TABLE = "APM_MASTER__VENDOR";
        public const string VENDOR_CUSTOM_FIELDS_TABLE = "APM_MASTER__VENDOR_CUSTOM_FIELDS";
        public const string CHECK_TABLE = "APM_MASTER__CHECK";
        public const string VENDOR_MISC_COMPLIANCE_TABLE = "APM_MASTER__VENDOR_MISC_COMPLIANCE";
        public const string INVOICE_PAYMENTS_TABLE = "APM_MASTER__INVOICE_PAYMENT";
    }
}
