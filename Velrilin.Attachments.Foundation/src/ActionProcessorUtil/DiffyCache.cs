/*
 * Builds the cache change set for an action: a dictionary with exactly one entry, keyed by the
 * data object's path, that holds a single SyncOperation made from the given operation type, key
 * and changes. Upsert is GetCacheChanges with the operation type fixed to "upsert".
 */
using Velrilin.Core.InterfaceSystem;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Velrilin.Attachments.Foundation.ActionProcessorUtil
{
    public static class DiffyCache
    {
        public static IDictionary<string, SyncOperation[]> GetCacheChanges(ActionInstance ai, string operation, string key, JToken changes)
        {
            var changesDict = new Dictionary<string, SyncOperation[]>();
            // The key is Code/Version/data/UrlPart. For example, Code "ap", Version "v1" and
            // UrlPart "tax" give "ap/v1/data/tax".
            changesDict.Add(
                $"{ai.DataObjectAction.DataObject.SystemInterface.Code}/{string.Format("{0}/", ai.DataObjectAction.DataObject.SystemInterface.Version)}data/{ai.DataObjectAction.DataObject.UrlPart}",
                new SyncOperation[] { new SyncOperation(operation, key, changes) });
            return changesDict;
        }

        public static IDictionary<string, SyncOperation[]> Upsert(ActionInstance ai, string key, JToken changes)
        {
            return DiffyCache.GetCacheChanges(ai, "upsert", key, changes);
        }
    }
}
