/*
 * Extension helpers for moving incoming values onto a typed model and for shaping JSON records.
 * SetRenamedValues reads each dictionary key through the column map to a property name, sets that
 * property on the target object, and removes the keys it used so only unmatched entries remain.
 * The JSON helpers add a joined natural key to a record, and make sure each record has a
 * custom-fields object with an entry for every requested name. The remaining helpers list a
 * table's non-key columns and shorten strings.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.DataApi;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Sage300
{
    public static class StaticExtensions
    {
        /// <summary>
        /// A key is consumed only when it is in sageColumns and its column's DefaultName is a
        /// public property of tObject. Example: dictionary {"X": 5}, sageColumns["X"].DefaultName =
        /// "Amount", and tObject has Amount; then Amount becomes 5, "Amount" is added to
        /// fieldsToUpdate and "X" is removed. SetValue throws if the value's type does not fit the
        /// property.
        /// </summary>
        public static void SetRenamedValues<T>(this IDictionary<string, object> dictionary,
            T tObject, IDictionary<string, SageColumn> sageColumns, HashSet<string> fieldsToUpdate = null)
        {
            // When the dictionary, the column map or the target is empty or null, the method
            // returns at once and changes nothing.
            if (dictionary.Count == 0)
            {
                return;
            }

            if (sageColumns.Count == 0)
            {
                return;
            }

            if (tObject == null)
            {
                return;
            }

            // Properties are read from the runtime type rather than T, so properties declared on a
            // derived type are also found.
            var properties = tObject.GetType().GetProperties().ToDictionary(p => p.Name);

            var changedColumns = new List<string>(sageColumns.Count);

            foreach (var item in dictionary)
            {
                if (sageColumns.TryGetValue(item.Key, out var schemaColumn) &&
                    properties.TryGetValue(schemaColumn.DefaultName, out var property))
                {
                    property.SetValue(tObject, item.Value);
                    // fieldsToUpdate is optional; when it is given, it collects property names,
                    // not the incoming keys.
                    fieldsToUpdate?.Add(schemaColumn.DefaultName);
                    changedColumns.Add(item.Key);
                }
            }

            // Keys are removed after the loop because removing entries from a dictionary while
            // enumerating it throws InvalidOperationException.
            foreach (var item in changedColumns)
            {
                dictionary.Remove(item);
            }
        }

        public static JObject ConcatenatedKeyBuilder(this JObject jObject, IEnumerable<string> keys)
        {
            // Each key's token is turned into text and the results are joined with "__". For
            // example, keys ["A","B"] with A=1 and B="x" give "1__x". A key that is missing gives
            // a null token, which string.Join writes as an empty string.
            var naturalKey = string.Join("__", keys.Select(pk => jObject[pk]));
            // JObject.Add throws if the record already has a "__naturalKey" property, so this must
            // run only once per record.
            jObject.Add("__naturalKey", naturalKey);
            return jObject;
        }

        /// <summary>
        /// The Select is lazy, so records are changed in place only when the result is enumerated.
        /// Enumerating it again repeats the work, but the outcome does not change.
        /// </summary>
        public static IEnumerable<JObject> FillEmptyCustomFields(this IEnumerable<JObject> parentAndChildren, IEnumerable<string> propertyNames)
        {
            return parentAndChildren.Select(element => FillEmptyCustomFields(element, propertyNames));
        }

        private static JObject FillEmptyCustomFields(this JObject element, IEnumerable<string> propertyNames)
        {
            if (element["__custom_fields"] == null)
            {
                // The new "__custom_fields" object is inserted after the record's current last
                // property, so it comes last in the record.
                element.Last.AddAfterSelf(new JProperty("__custom_fields", new JObject()));
            }

            foreach (var item in propertyNames)
            {
                // Only names that are absent get an explicit null, so values that already exist
                // are kept.
                if (element["__custom_fields"][item] == null)
                {
                    element["__custom_fields"][item] = null;
                }
            }

            return element;
        }

        public static IEnumerable<string> GetNonKeyColumns(this ISageData<object> sageData, string tableName)
        {
            return sageData.GetSageColumns(tableName)
                .Where(c => !c.IsKey)
                .Select(c => c.DefaultName);
        }

        /// <summary>
        /// Null or empty strings, and strings no longer than maxLength, are returned unchanged. For
        /// example, "abcdef" with 3 gives "abc".
        /// </summary>
        public static string Truncate(this string value, int maxLength)
        {
            if (!string.IsNullOrEmpty(value) && value.Length > maxLength)
            {
                return value.Substring(0, maxLength);
            }

            return value;
        }
    }
}
