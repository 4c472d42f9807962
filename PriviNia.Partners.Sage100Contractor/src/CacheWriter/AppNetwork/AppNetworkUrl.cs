/*
 * Validates four identifiers for a subscriber's partner-system interface and combines them with a
 * data object name into a relative route that ends in cache/sync. Every argument is rejected when
 * it is null, empty or whitespace, so an instance that was built always yields a path with every
 * segment filled.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter.AppNetwork
{
    public class AppNetworkUrl
    {
        private const string ValueCantBeNull = "Value cannot be null or whitespace.";

        public AppNetworkUrl(string subscriberCode, string partnerSystem, string interfaceCode, string interfaceVersion)
        {
            if (String.IsNullOrWhiteSpace(subscriberCode)) throw new ArgumentException(ValueCantBeNull, "subscriberCode");
            if (String.IsNullOrWhiteSpace(partnerSystem)) throw new ArgumentException(ValueCantBeNull, "partnerSystem");
            if (String.IsNullOrWhiteSpace(interfaceCode)) throw new ArgumentException(ValueCantBeNull, "interfaceCode");
            if (String.IsNullOrWhiteSpace(interfaceVersion)) throw new ArgumentException(ValueCantBeNull, "interfaceVersion");

            this.SubscriberCode = subscriberCode;
            this.PartnerSystem = partnerSystem;
            this.SystemInterfaceCode = interfaceCode;
            this.SystemInterfaceVersion = interfaceVersion;
        }

        /// <summary>
        /// These properties are set only by the constructor, so they are already validated whenever
        /// DataCacheMultiUpert reads them.
        /// </summary>
        public string SubscriberCode { get; private set; }

        public string PartnerSystem { get; private set; }

        public string SystemInterfaceCode { get; private set; }

        public string SystemInterfaceVersion { get; private set; }

        /// <summary>
        /// Puts the stored parts and dataObject in a fixed order: subscriber, partner system,
        /// interface code, version. For example S1, P, C, 1 and job give
        /// appnetwork/subscribers/S1/P/C/1/data/job/cache/sync, and each value is inserted exactly
        /// as given.
        /// </summary>
        public string DataCacheMultiUpert(string dataObject)
        {
            if (String.IsNullOrWhiteSpace(dataObject)) throw new ArgumentException(ValueCantBeNull, "dataObject");

            return $"appnetwork/subscribers/{this.SubscriberCode}/{this.PartnerSystem}/{this.SystemInterfaceCode}/{this.SystemInterfaceVersion}/data/{dataObject}/cache/sync";
        }
    }
}
