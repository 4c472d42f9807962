/*
 * Prepares column metadata for SQL generation and turns a column's format sections into a display
 * mask and a validation pattern. WithRenamedColumns flags each column whose custom or current name
 * departs from its default name. The SQL generator can then alias that column back to its default
 * name. ToSageFormat sorts the sections by position and builds two strings in step, a '#' mask and
 * an anchored regex, from each section's size, type and punctuation.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Velrilin.Attachments.Sage300.DataApi
{
    public static class SageColumnExtensions
    {
        // For any columns returned, replace any CustomName/ColumnName with the DefaultName so that the source of the ODBC pull
        // returns the raw data that has _not_ yet been converted to the user's custom name
        internal static IEnumerable<SageColumn> WithRenamedColumns(this IEnumerable<SageColumn> columns)
        {
            // Runs lazily and changes the input objects themselves, so the flags are set only when
            // the result is enumerated. CustomName takes precedence over Name. Comparison is
            // ordinal and case-sensitive, so a difference in case alone counts as a rename.
            return columns.Select(c =>
            { 
                // Has been renamed by user
                if (!string.Equals(c.DefaultName, c.CustomName)) {
                    c.IsRenamed = true;
                    c.RenamedName = c.CustomName;
                    return c;
                }

                // Safe rename
                if (!string.Equals(c.DefaultName, c.Name)) {
                    c.IsRenamed = true;
                    c.RenamedName = c.Name;
                    return c;
                }

                return c;
            });
        }

        internal static SageColumnFormat ToSageFormat(this IEnumerable<SageColumnSection> sections)
        {
            // Example: sections (1, Numeric, 3, ".") and (2, Alpha, 2, no punctuation) give Format
            // "###.##" and Regex "^\d{1,3}\.\w{1,2}$". An empty sequence would give "" and "^$".
            var orderedSections = sections.OrderBy(c => c.Section);

            var regexBuilder = new StringBuilder("^");
            var formatBuilder = new StringBuilder("");

            foreach (var section in orderedSections)
            {
                formatBuilder.Append(Enumerable.Repeat('#', section.Size).ToArray());
                regexBuilder.Append(RegexClause(section.FieldType, section.Size));
                
                // Whitespace-only punctuation is dropped from both strings. Other punctuation is
                // escaped in the regex so that characters such as '.' match literally.
                if (!string.IsNullOrWhiteSpace(section.Punctuation))
                {
                    formatBuilder.Append(section.Punctuation);
                    regexBuilder.Append(Regex.Escape(section.Punctuation));
                }
            }

            regexBuilder.Append("$");
            return new SageColumnFormat
            {
                Regex = regexBuilder.ToString(),
                Format = formatBuilder.ToString()
            };
        }

        /// <summary>
        /// Each section allows from one up to size word characters (Alpha) or digits (Numeric). Any
        /// other field type throws ArgumentOutOfRangeException, which aborts the whole format
        /// build.
        /// </summary>
        private static string RegexClause(SageFieldTypes type, int size)
        {
            switch (type)
            {
                case SageFieldTypes.Alpha:
                    return $"\\w{{1,{size}}}";
                case SageFieldTypes.Numeric:
                    return $"\\d{{1,{size}}}";
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
