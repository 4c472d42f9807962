/*
 * Builds key and match helpers for JSON rows: KeyResolver turns an object into a key name plus its
 * ordered key values, and the GetJoinEqualityFunction overloads return predicates that compare two
 * tokens field by field. All three predicates stop at the first differing field and compare
 * through CaseInsensitiveTrimmedEquals, so letter case and trailing whitespace are ignored.
 */
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300
{
    public static class CacheWriterExtensions
    {

        /// <summary>
        /// Serializes arg to a JObject and reads the named properties in the given order, e.g. key
        /// "invoice" with Invoice, Vendor on {Vendor:"V1", Invoice:"17"} returns ("invoice", ["17",
        /// "V1"]).
        /// </summary>
        public static (string, string[]) KeyResolver(this object arg, string keyName, params string[] propNames)
        {
            var jObj = JObject.FromObject(arg);
            var keyValues = new List<string>();

            foreach (var property in propNames)
            {
                var keyVal = jObj[property];

                // Only an absent property throws; one present with a JSON null passes and adds an
                // empty string.
                if (keyVal == null)
                    throw new ArgumentException(property + " did not contain a value. The " + keyName + " has registered " + property + " as a key value and is required.");

                keyValues.Add(keyVal.ToString());
            }

            return (keyName, keyValues.ToArray());
        }

        /// <summary>
        /// Function to check equality of JObject fields
        /// </summary>
        /// <param name="keys">Property names to compare if you know that the object their keys are included in the JObject </param>
        public static Func<JToken, JToken, bool> GetJoinEqualityFunction(params string[] keys)
        {
            // A null token reads as null for every key, so two null tokens match, and an empty key
            // list matches anything.
            return (JToken parent, JToken child) =>
            {
                foreach (var key in keys)
                {

                    var parentValue = parent?.Value<string>(key);
                    var childValue = child?.Value<string>(key);

                    if (!CaseInsensitiveTrimmedEquals(parentValue, childValue))
                        return false;

                }

                return true;
            };
        }
        /// <summary>
        /// Function to check equality of JObject fields
        /// </summary>
        /// <param name="keys">Property names to compare if you know that the object their keys are included in the JObject </param>
        public static Func<JToken, JToken, bool> GetJoinEqualityFunction(this string[] keys, params int?[] truncatedAmount)
        {
            // Keys and limits pair by position; a null limit compares that field in full.
            if (keys.Length != truncatedAmount.Length)
                throw new ArgumentException("Keys and TruncatedAmount must have the same size");

            return (JToken parent, JToken child) =>
            {
                for (int i = 0; i < keys.Length; i++)
                {

                    var parentValue = parent?.Value<string>(keys[i]);
                    var childValue = child?.Value<string>(keys[i]);

                    // Both sides get the same Truncate limit before they are compared.
                    if (truncatedAmount[i].HasValue)
                    {
                        parentValue = parentValue.Truncate(truncatedAmount[i].Value);
                        childValue = childValue.Truncate(truncatedAmount[i].Value);
                    }

                    if (!CaseInsensitiveTrimmedEquals(parentValue, childValue))
                        return false;

                }

                return true;
            };
        }

        /// <summary>
        /// Compares parent[parentKeys[i]] with child[childKeys[i]], so fields with different names
        /// on each side, such as Vendor against Vendor_ID, can be joined.
        /// </summary>
        public static Func<JToken, JToken, bool> GetJoinEqualityFunction(this string[] parentKeys, string[] childKeys)
        {
            if (parentKeys.Length != childKeys.Length)
                throw new ArgumentException("Parent and Child keys must have the same size");

            return (JToken parent, JToken child) =>
            {
                for (int i = 0; i < parentKeys.Length; i++)
                {

                    var parentValue = parent?.Value<string>(parentKeys[i]);
                    var childValue = child?.Value<string>(childKeys[i]);

                    if (!CaseInsensitiveTrimmedEquals(parentValue, childValue))
                        return false;

                }

                return true;
            };
        }


        /// <summary>
        /// Ordinal and case-insensitive, trimming only the end: "AB  " equals "ab" but " AB" does
        /// not; two nulls are equal, while a null and "" are not.
        /// </summary>
        private static bool CaseInsensitiveTrimmedEquals(string parentValue, string childValue)
        {
            return string.Equals(
                                parentValue?.TrimEnd(), childValue?.TrimEnd(),
                                StringComparison.OrdinalIgnoreCase);
        }

    }
}
