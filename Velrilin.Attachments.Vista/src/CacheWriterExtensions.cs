/*
 * Builds predicates that decide whether a parent and a child JSON token match on a set of keys.
 * Each key's value is read as a string from both tokens and compared ordinally, ignoring case and
 * trailing whitespace. The predicate stops at the first key that differs.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista
{
    public static class CacheWriterExtensions
    {
        public static Func<JToken, JToken, bool> GetJoinEqualityFunction(params string[] keys)
        {
            return (parent, child) =>
            {
                foreach (var key in keys)
                    if (!CaseInsensitiveTrimmedEquals(parent?.Value<string>(key), child?.Value<string>(key)))
                        return false;

                // With an empty key list every pair matches.
                return true;
            };
        }

        public static Func<JToken, JToken, bool> GetJoinEqualityFunction(string[] parentKeys, string[] childKeys)
        {
            // Checked once, when the predicate is built, because keys are paired by index.
            if (parentKeys.Length != childKeys.Length) throw new ArgumentException("Parent and Child keys must have the same size");

            return (parent, child) =>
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

        private static bool CaseInsensitiveTrimmedEquals(string parentValue, string childValue)
        {
            // A null token or a missing key gives null, and two nulls count as equal, so "A "
            // matches "a" and missing matches missing.
            return string.Equals(parentValue?.TrimEnd(), childValue?.TrimEnd(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
