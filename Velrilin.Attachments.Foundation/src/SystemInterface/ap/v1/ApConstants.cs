/*
 * Holds the accounts-payable service names and the data object pointers; each pointer is built by
 * appending the object name to APP_V1.
 */
namespace Velrilin.Attachments.Foundation.SystemInterface.ap.v1
{
    public class ApConstants
    {
        public const string APP_V1 = "foundation/ap/1/";
        public const string ACTION_PROCESSOR_SERVICE_NAME = "foundation/ap/1 Action Processor";
        public const string CACHE_WRITER_SERVICE_NAME = "foundation/ap/1 Cache Writer";
        /// <summary>
        /// Evaluates to foundation/ap/1/vendors, the pointer named in the description below.
        /// </summary>
        public static string VendorDataObject = APP_V1 + "vendors";
        public const string VendorDataObjectDescription = "vendors -> foundation/ap/1/vendors";
        public static string SalesTaxesDataObject = APP_V1 + "sales_taxes";
        public const string SalesTaxesDataObjectDescription = "sales_taxes -> foundation/ap/1/sales_taxes";
    }
}
