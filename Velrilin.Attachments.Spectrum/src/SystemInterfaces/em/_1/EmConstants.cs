/*
 * Defines em/1 cache writer and action processor names, and builds each object's paths under two
 * roots: ApiRoot for the object cache endpoint and CacheChangesRoot for cache changes.
 */
using System;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.em._1
{
    public static class EmConstants
    {
        public const string ApiRoot = "spectrum/em/1";
        public const string CacheWriterName = "spectrum/em/1 Cache Writer";
        public const string ConnectorAppCacheWriterName = "spectrum/em/1 Cache Writer - Connector App";
        public const string ActionProcessorName = "spectrum/em/1 Action Processor";
        public const string ConnectorAppActionProcessorName = "spectrum/em/1 Action Processor - Connector App";

        // CACHE CHANGES ROOT
        public const string CacheChangesRoot = "em/1/data";

        public static class CostCenters
        {
            public const string UrlPart = "cost_centers";
            public const string ObjectCacheEndpoint = EmConstants.ApiRoot + "/" + UrlPart;
            /// <summary>
            /// Resolves to "em/1/data/cost_centers", while ObjectCacheEndpoint resolves to
            /// "spectrum/em/1/cost_centers".
            /// </summary>
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }
    }
   
}
