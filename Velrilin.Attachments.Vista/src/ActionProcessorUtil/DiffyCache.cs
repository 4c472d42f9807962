/*
 * Builds the cache-change payload returned with an action: a dictionary that maps one cache
 * endpoint path to an array holding a single SyncOperation. Upsert is a shorthand that passes
 * "upsert" as the operation.
 */
using Velrilin.Core.InterfaceSystem;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GallaLix;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.ActionProcessorUtil
{

    public static class DiffyCache
    {
        public static IDictionary<string, SyncOperation[]> GetCacheChanges(ActionInstance ai, string operation, string key, JToken changes)
        {
            var cacheChanges = new Dictionary<string, SyncOperation[]>();
            // The key joins the system interface code and version with "data" and the data
            // object's URL part; for example, code "in", version 2 and URL part "locations" give
            // "in/2/data/locations".
            cacheChanges.Add($"{ai.DataObjectAction.DataObject.SystemInterface.Code}/{ai.DataObjectAction.DataObject.SystemInterface.Version}/data/{ai.DataObjectAction.DataObject.UrlPart}", new[] { new SyncOperation(operation, key, changes) });
            return cacheChanges;
        }

        public static IDictionary<string, SyncOperation[]> Upsert(ActionInstance ai, string key, JToken changes)
        {
            return GetCacheChanges(ai, "upsert", key, changes);
        }
    }

    public class SyncOperation
    {
        /// <summary>
        /// The type of sync operation (such as "upsert" or "delete")
        /// </summary>
        [JsonProperty("operation")]
        public string Operation { get; }

        /// <summary>
        /// The unique key of the entity
        /// </summary>
        [JsonProperty("key", NullValueHandling = NullValueHandling.Ignore)]
        public string Key { get; }

        /// <summary>
        /// The data for an upsert
        /// </summary>
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public object Data { get; }

        public SyncOperation(string operation, object data)
            : this(operation, null, data)
        {
        }

        public SyncOperation(string operation, string key, object data)
        {
            // A null operation throws ArgumentNullException and an empty or whitespace one throws
            // ArgumentException; a null key or null data is allowed and left out of the JSON.
            Operation = operation ?? throw new System.ArgumentNullException(nameof(operation));
            if (string.IsNullOrWhiteSpace(operation)) throw new System.ArgumentException("Value cannot be null or whitespace.", nameof(operation));
            Key = key;
            Data = data;
        }
    }
}
