/*
 * Provides string helpers for left padding, truncation, cutting at the earliest delimiter, filling
 * placeholders from an object's public instance properties, and turning blank strings into null.
 * InjectProperties reads property values through the object extension GetPropValue and formats
 * them into the text.
 */
namespace PriviNia.Core.Extensions
{
    using System;
    using System.Linq;
    using System.Reflection;

    public static class StringExtensions
    {
        /// <summary>
        /// Gets a string that is left-padded with white-spaces to the
        /// provided max length. For example, "Test".WithLeftPadding(3) will
        /// return "Test", but "Test".WithLeftPadding(6) will return "  Test".
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="maxLength">Maximum length of the value.</param>
        /// <returns>The padded value.</returns>
        /// <exception cref="ArgumentNullException">value</exception>
        public static string WithLeftPadding(this string value, int maxLength)
        {
            // A zero or negative maxLength returns the value unchanged through the length check
            // below.
            if (value == null) { throw new ArgumentNullException("value"); }

            // If at least maxLength return.
            if (value.Length >= maxLength) { return value; }

            // Calculate the number of spaces to be added.
            int numberOfSpaces = maxLength - value.Length;

            for (int i = 0; i < numberOfSpaces; i++)
            {
                // Prepend the spaces.
                value = " " + value;
            }

            // Return the result.
            return value;
        }

        public static string Truncate(this string value, int maxLength)
        {
            // Null and empty input are returned as is; otherwise at most maxLength leading
            // characters are kept, so "abcdef" with 3 gives "abc".
            if (string.IsNullOrEmpty(value))
                return value;
            if (value.Length > maxLength)
                return value.Substring(0, maxLength);
            return value;
        }

        public static string SubstringUpToFirst(this string text, char[] delimiters)
        {
            if (text == null)
                return null;
            if (delimiters == null || !delimiters.Any())
                return text;
            // Takes the first position of each delimiter, drops misses and keeps the smallest;
            // DefaultIfEmpty(-1) stops Min from throwing when no delimiter occurs. For "a,b;c"
            // with ';' and ',' the positions are 3 and 1, giving "a".
            int i = delimiters.Select(d => text.IndexOf(d)).Where(index => index >= 0).DefaultIfEmpty(-1).Min();
            if (i >= 0)
                return text.Substring(0, i);
            return text;
        }

        public static string InjectProperties(this string str, object obj, string startFormat = "${", string endFormat = "}")
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (str == null)
                throw new ArgumentNullException("str");
            if (String.IsNullOrEmpty(startFormat))
                throw new ArgumentException("startFormat cannot be null or empty.", "startFormat");
            if (String.IsNullOrEmpty(endFormat))
                throw new ArgumentException("endFormat cannot be null or empty.", "endFormat");

            int startIndex = 0;
            while ((startIndex = str.IndexOf(startFormat, startIndex)) > -1)
            {
                int endIndex = str.IndexOf(endFormat, startIndex);
                // A start marker with no end marker after it stops processing, and the text keeps
                // any substitutions already made.
                if (endIndex == -1)
                    return str;
                string replacementKey = str.Substring(startIndex, endIndex - startIndex + endFormat.Length);
                // The inner text splits into a property name and an optional format, so
                // "${Date:yyyy}" formats Date with "{0:yyyy}"; three or more parts fall back to
                // plain Convert.ToString.
                string[] parts = str.Substring(startIndex + startFormat.Length, endIndex - startIndex - startFormat.Length).Split(':');
                string key = parts[0];
                var value = obj.GetPropValue(key, BindingFlags.Instance | BindingFlags.Public);
                string outputValue = parts.Length == 2
                    ? String.Format("{0:" + parts[1] + "}", value)
                    : Convert.ToString(value);
                // Replace swaps every copy of the same token in one pass, which shifts indexes, so
                // scanning restarts from the beginning.
                str = str.Replace(replacementKey, outputValue);
                startIndex = 0;
            }

            return str;
        }

        public static string NullIfEmptyOrWhitespace(this string str)
        {
            // Null, empty and whitespace-only strings all become null.
            if (string.IsNullOrWhiteSpace(str))
                return null;
            return str;
        }
    }
}
