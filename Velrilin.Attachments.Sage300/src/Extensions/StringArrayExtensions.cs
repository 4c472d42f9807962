using System.Linq;
using System.Reflection;

namespace Velrilin.Attachments.Sage300.Extensions
{
    public static class StringArrayExtensions
    {
        /// <summary>
        /// Gets the standard columns of a type that are missing from an array of column names
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="actualTableColumnNames"></param>
        /// <returns></returns>
        public static string[] GetMissingStandardColumns<T>(this string[] actualTableColumnNames)
        {
            // A null column list gives null; an empty list reports every public property of T as
            // missing.
            if (actualTableColumnNames == null) return null;
            // Matching is ordinal and case-sensitive, so a column named "id" does not cover a
            // property named "Id".
            return typeof(T).GetProperties().Select(x => x.Name).Where(x => !actualTableColumnNames.Contains(x))
                .ToArray();
        }
    }
}
