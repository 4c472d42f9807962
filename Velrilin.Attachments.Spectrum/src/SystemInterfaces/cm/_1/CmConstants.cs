/*
 * Holds the cm/1 cache writer names and builds each object cache endpoint by joining ApiRoot, a
 * slash and the nested type's UrlPart.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.cm._1
{
    public readonly struct CmConstants
    {
        public const string ApiRoot = "spectrum/cm/1";
        public const string CacheWriterName = "spectrum/cm/1 Cache Writer";
        public const string ConnectorAppCacheWriterName = "spectrum/cm/1 Cache Writer - Connector App";

        public readonly struct BankAccountDetails
        {
            public const string UrlPart = "bank_acct_card_dets";
            /// <summary>
            /// Resolves to "spectrum/cm/1/bank_acct_card_dets"; const strings are copied into
            /// calling assemblies when they compile, so edits need those callers rebuilt.
            /// </summary>
            public const string ObjectCacheEndpoint = CmConstants.ApiRoot + "/" + UrlPart;
        }
        public readonly struct BankAccounts
        {
            public const string UrlPart = "bank_accounts";
            /// <summary>
            /// Resolves to "spectrum/cm/1/bank_accounts".
            /// </summary>
            public const string ObjectCacheEndpoint = CmConstants.ApiRoot + "/" + UrlPart;
        }
    }
}
