using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;

namespace PriviNia.Partners.Selrotix.Extensions
{
    /// <summary>
    /// Extensions to make it easier to write the data in an object for debugging purposes
    /// </summary>
    public static class ObjectWriter
    {
        /// <summary>
        /// Get a list of message lines that represents the properties in an object.
        /// Each line is formatted as {property name} = {property value}
        /// </summary>
        /// <param name="obj">The object</param>
        /// <returns>The messages to write to the console, string logger, etc.</returns>
        public static string PropertiesToString(object obj)
        {
            if (obj == null)
            {
                return "null";
            }

            var lines = new List<string>();
            // Sorted by name so output is stable across runs and easy to compare.
            foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(obj).Cast<PropertyDescriptor>().OrderBy(p => p.Name))
            {
                string name = descriptor.Name;
                // Null values print as "NULL" so they are not confused with empty strings.
                object value = descriptor.GetValue(obj) ?? "NULL";
                lines.Add($@"{name} = {value}");
            }

            // An object with no properties yields an empty string, while a null object yields
            // "null".
            return string.Join(System.Environment.NewLine, lines);
        }
    }
}
