/*
 * Defines string keys that name API clients, grouped into connection-test, authentication and
 * service APIs. The values are const, so the compiler copies them into every caller, and code in
 * other assemblies must be rebuilt to see a changed value. Any lookup by one of these keys must
 * use exactly the same string.
 */
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api.Handlers;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.SystemInterfaces;

namespace Velrilin.Attachments.Spectrum.Api
{
    public static class ApiClientConstants
    {
        // Connection Test Apis
        public const string PO_BATCH_API = "PO_BATCH_API";
        public const string PO_HEADER_API = "PO_HEADER_API";
        public const string AR_INVOICE_API = "AR_INVOICE_API ";
        public const string AR_CONTRACT_API = "AR_CONTRACT_API ";
        public const string AP_INVOICE_API = "AP_INVOICE_API ";
        public const string PR_PRETIME_CARDS_API = "PR_PRETIME_CARDS_API ";

        // Authentication Apis
        public const string TOKEN_API = "TOKEN_API ";
        public const string ROTATE_SECRET_API = "ROTATE_SECRET_API ";
        public const string SAVE_CONFIGURATION_API = "SAVE_CONFIGURATION_API ";

        // Sage Spectrum Service Apis
        public const string PR_EMPLOYEE_API = "PR_EMPLOYEE_API ";
        public const string PR_SUPERVISOR_MC = "PR_SUPERVISOR_MC ";
        public const string IC_INVENTORY_API = "IC_INVENTORY_API ";
        public const string PR_UNIONS_API = "PR_UNIONS_API ";
    }
}
