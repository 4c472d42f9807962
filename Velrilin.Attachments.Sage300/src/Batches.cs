/*
 * Cuts an ordered list of vendor/invoice key objects into consecutive from/to key ranges of
 * BatchSize entries each, with the last range left open.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Sage300
{
    public static class Batches
    {
        /// <summary>
        /// Splits a collection into batches
        /// </summary>
        /// <param name="ids">Only need keys JArray's from DbConnectionExtensions</param>
        public static IEnumerable<(string from, string to)> Split(IEnumerable<JObject> ids)
        {
            if (!ids.Any())
                return Enumerable.Empty<(string, string)>();

            var numIds = ids.Count();

            var keys = new List<(string,string)>();

            var from = ids.ElementAt(0);
            var i = BatchSize;
            // With 2500 ids this adds (key 0, key 1000) and (key 1000, key 2000), then the open
            // (key 2000, null); each boundary also starts the next range.
            while (i < numIds)
            {
                var to = ids.ElementAt(i);
                keys.Add((Key(from), Key(to)));
                from = to;
                i += BatchSize;
            }

            keys.Add((Key(from), null));

            return keys;

        }

        /// <summary>
        /// Vendor "V1" and invoice "17" give "V1-17".
        /// </summary>
        private static string Key(JObject id) => id.Value<string>("Vendor")
            + "-" + id.Value<string>("Invoice");


        public static readonly int BatchSize = 1000;
    }
}
