/*
 * Holds the four parts of an app network cache endpoint, checks them when it is built, and
 * assembles them into a URL string in ToString.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;

namespace PriviNia.Partners.Selrotix.VelrilinAppNetworkPlugin
{
    public class AppNetworkUrl
    {
        //AccountServicesBasePath valid format: {baseUrl}/appnetwork/{account}/{source}/{interface}/{version}/data/{dataObject}/cache
        public AppNetworkUrl(string account, string baseUrl, string dataObject, string version)
        {
            // Every argument must be non-null and contain at least one non-whitespace character.
            // Otherwise an ArgumentException names the offending parameter.
            if(string.IsNullOrWhiteSpace(account)) throw new ArgumentException(ValueCantBeNull, nameof(account));
            if(string.IsNullOrWhiteSpace(baseUrl)) throw new ArgumentException(ValueCantBeNull, nameof(baseUrl));
            if(string.IsNullOrWhiteSpace(dataObject)) throw new ArgumentException(ValueCantBeNull, nameof(dataObject));
            if(string.IsNullOrWhiteSpace(version)) throw new ArgumentException(ValueCantBeNull, nameof(version));

            Account = account;
            BaseUrl = baseUrl;
            DataObject = dataObject;
            Version = version;
        }

        public string Account { get; }
        public string BaseUrl { get; }
        public string DataObject { get; }
        public string Version { get; }

        private const string ValueCantBeNull = "Value cannot be null or whitespace.";
        /// <summary>
        /// These are public, non-readonly statics shared by all instances, and ToString reads their
        /// current values on each call.
        /// </summary>
        public static string SystemSource = "Viewpoint";
        public static string SystemIterface = "Vista";

        public override string ToString()
        {
            // TrimEnd strips every trailing slash, and the segments are inserted without URL
            // encoding. For example, BaseUrl "host//", Account "a1", Version "v2" and DataObject
            // "jobs" give host/appnetwork/a1/, then the two static values, then
            // /v2/data/jobs/cache.
            var uriString = BaseUrl.TrimEnd('/');
            uriString += $"/appnetwork/{Account}/{SystemSource}/{SystemIterface}/{Version}/data/{DataObject}/cache";

            return uriString;
        }
    }
}
