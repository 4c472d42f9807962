/*
 * Defines oe/1 cache writer and action processor names plus the ship via endpoints.
 */
using System;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.oe._1
{
    public static class OeConstants
    {
        public const string ApiRoot = "spectrum/oe/1";
        public const string CacheWriterName = "spectrum/oe/1 Cache Writer";
        public const string ConnectorAppCacheWriterName = "spectrum/oe/1 Cache Writer - Connector App";
        public const string ActionProcessorName = "spectrum/oe/1 Action Processor";
        public const string ConnectorAppActionProcessorName = "spectrum/oe/1 Action Processor - Connector App";

        public static class ShipVias
        {
            /// <summary>
            /// With no access modifier this constant is private, so code outside ShipVias can't
            /// read it.
            /// </summary>
            const string UrlPart = "ship_vias";
            public const string ObjectCacheEndpoint = OeConstants.ApiRoot + "/" + UrlPart;
            /// <summary>
            /// This path is written out in full rather than built from a root, so changing ApiRoot
            /// or UrlPart leaves it as it is.
            /// </summary>
            public const string CacheChangesEndpoint = "oe/1/data/ship_vias";
        }
        
    }
}
