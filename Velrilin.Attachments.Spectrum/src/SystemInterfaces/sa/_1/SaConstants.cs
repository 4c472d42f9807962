/*
 * Defines sa/1 cache writer and action processor names. For company information and the control
 * file, it builds an object cache endpoint under ApiRoot and a cache changes path under
 * CacheChangesRoot.
 */
using System;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.sa._1
{
    public static class SaConstants
    {
        public const string ApiRoot = "spectrum/sa/1";
        public const string CacheWriterName = "spectrum/sa/1 Cache Writer";
        public const string ConnectorAppCacheWriterName = "spectrum/sa/1 Cache Writer - Connector App";
        public const string ActionProcessorName = "spectrum/sa/1 Action Processor";

        // CACHE CHANGES ROOT
        public const string CacheChangesRoot = "sa/1/data";

        public static class CompanyInformation
        {
            public const string UrlPart = "company_information";
            public const string ObjectCacheEndpoint = SaConstants.ApiRoot + "/" + UrlPart;
            /// <summary>
            /// Resolves to "sa/1/data/company_information"; ObjectCacheEndpoint above resolves to
            /// "spectrum/sa/1/company_information".
            /// </summary>
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public static class ControlFile
        {
            public const string UrlPart = "control_file";
            public const string ObjectCacheEndpoint = SaConstants.ApiRoot + "/" + UrlPart;
            /// <summary>
            /// Resolves to "sa/1/data/control_file".
            /// </summary>
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }
    }
}
