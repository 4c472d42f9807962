/*
 * Builds the list of available items from property names found by reflection on one or more types.
 * Each constructor drops a fixed set of bookkeeping names, then filters by an explicit exclusion
 * list or by whether the name contains a substring. The multi-type constructor also orders the
 * result: alphabetically, or, with sortOnNumericSuffix, within groups by the number that follows
 * the filter text, using NumericSuffixComparer. GetPropertyList lets a subclass narrow the
 * properties before any of this filtering.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PriviNia.Core.ServiceConfigSchema.Attributes;

public class PropertyListAttribute : ItemsAttribute
{
    public System.Type Type { get; }
    /// <summary>
    /// Names removed in every constructor, whatever the other filters say.
    /// </summary>
    readonly string[] _autoExcludedProperties = new string[]{
        "Id",
        "ServiceDbId",
        "OrganizationId",
        "CreatedUtc",
        "ModifiedUtc",
        "OriginalConformedObjectId",
        "Download",
        "SdbStatus",
        "SdbError"
    };

    public PropertyListAttribute(System.Type type, string[] exclusions = null, BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.Instance) : base()
    {
        Type = type;
        var properties = type.GetProperties(bindingFlags);
        // Example: properties Id, Name and Email with exclusions {"Email"} give {"Name"}; names
        // stay in reflection order and are not sorted.
        AvailableItems = GetPropertyList(properties).Where(p => !_autoExcludedProperties.Contains(p.Name) && (exclusions == null || !exclusions.Contains(p.Name))).Select(p => p.Name).ToArray();
    }

    public PropertyListAttribute(System.Type type, ContainsFilterTypes filterType, string filter, BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.Instance) : base()
    {
        Type = type;
        var properties = type.GetProperties(bindingFlags);

        // Include keeps names containing the filter; Exclude removes them.
        if (filterType == ContainsFilterTypes.Include)
        {
            // A null or blank filter keeps every property that is not auto-excluded, under both
            // filter types.
            AvailableItems = GetPropertyList(properties).Where(p => !_autoExcludedProperties.Contains(p.Name) && (string.IsNullOrWhiteSpace(filter) || p.Name.Contains(filter))).Select(p => p.Name).ToArray();
        }
        else
        {
            AvailableItems = GetPropertyList(properties).Where(p => !_autoExcludedProperties.Contains(p.Name) && (string.IsNullOrWhiteSpace(filter) || !p.Name.Contains(filter))).Select(p => p.Name).ToArray();
        }
    }

    public PropertyListAttribute(
        System.Type[] types,
        ContainsFilterTypes filterType,
        string filter,
        bool sortOnNumericSuffix = false,
        BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.Instance
    ) : base()
    {
        var resultList = new List<string>();
        foreach (var type in types)
        {
            var properties = type.GetProperties(bindingFlags);
            var resultListLocal = new List<string>();
            // Include yields names qualified as Type.Property, while Exclude yields bare property
            // names.
            if (filterType == ContainsFilterTypes.Include)
            {
                resultListLocal.AddRange(
                    GetPropertyList(properties).Where(p => !_autoExcludedProperties.Contains(p.Name) && (string.IsNullOrWhiteSpace(filter) || p.Name.Contains(filter))).Select(p => $"{type.Name}.{p.Name}").ToArray()
                );
            }
            else
            {
                resultListLocal.AddRange(
                    GetPropertyList(properties).Where(p => !_autoExcludedProperties.Contains(p.Name) && (string.IsNullOrWhiteSpace(filter) || !p.Name.Contains(filter))).Select(p => p.Name).ToArray()
                );
            }

            // Grouping needs each name to contain the filter text, which Include with a non-blank
            // filter guarantees. Example: filter Field on type Form gives Form.Field1,
            // Form.Field10 and Form.Field2, all with prefix Form., ordered 1, 2, 10; groups are
            // appended in order of first appearance.
            if (sortOnNumericSuffix)
            {
                var nameGroups = 
                    resultListLocal.GroupBy(s => new { Prefix = s.Substring(0, s.LastIndexOf(filter, System.StringComparison.Ordinal)) });
                foreach (var nameGroup in nameGroups)
                {
                    resultList.AddRange(nameGroup.OrderBy(s => s, new NumericSuffixComparer(filter)));
                }
            }
            else
            {
                resultList.AddRange(resultListLocal);
            }
        }
        if (!sortOnNumericSuffix)
        {
            // Without numeric sorting, the combined list for all types is sorted once, so
            // Form.Field10 comes before Form.Field2.
            resultList.Sort();
        }
        AvailableItems = resultList.ToArray();
    }

    protected virtual IEnumerable<PropertyInfo> GetPropertyList(IEnumerable<PropertyInfo> propertyInfos)
    {
        return propertyInfos;
    }

    protected class NumericSuffixComparer : IComparer<string>
    {
        public string filter { get; }

        public NumericSuffixComparer(string filter)
        {
            this.filter = filter;
        }

        /// <summary>
        /// Compares the text after the last occurrence of the filter: two integers compare by
        /// value, an integer sorts before a non-integer, and otherwise the whole strings compare
        /// ignoring case.
        /// </summary>
        public int Compare(string s1, string s2)
        {
            // A blank filter throws on the first comparison; a group holding a single name never
            // calls the comparer.
            if (string.IsNullOrWhiteSpace(filter))
            {
                throw new System.ArgumentException("Comparer prefix must contain a value.");
            }
            // Grab the number end on text by the filter (i.e., Text2.Value)
            var s1suffix = s1.Substring(s1.LastIndexOf(filter) + filter.Length);
            var s2suffix = s2.Substring(s2.LastIndexOf(filter) + filter.Length);
            if (IsNumeric(s1suffix) && IsNumeric(s2suffix))
            {
                if (System.Convert.ToInt32(s1suffix) > System.Convert.ToInt32(s2suffix)) return 1;
                if (System.Convert.ToInt32(s1suffix) < System.Convert.ToInt32(s2suffix)) return -1;
                if (System.Convert.ToInt32(s1suffix) == System.Convert.ToInt32(s2suffix)) return 0;
            }

            if (IsNumeric(s1suffix) && !IsNumeric(s2suffix))
                return -1;

            if (!IsNumeric(s1suffix) && IsNumeric(s2suffix))
                return 1;

            return string.Compare(s1, s2, true);
        }

        public static bool IsNumeric(object value)
        {
            // A suffix outside the int range fails to parse and counts as non-numeric, so the
            // Convert calls above only see values that parse.
            return int.TryParse(value.ToString(), out _);
        }
    }

    public enum ContainsFilterTypes
    {
        Include,
        Exclude
    }
}
