/*
 * Replaces ${key} tokens in a template with dictionary values, leaving unknown tokens as written.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace PriviNia.Core
{
    public static class StringParser
    {
        public static string ReplaceTokens(string template, Dictionary<string, string> replacements)
        {
            if (string.IsNullOrWhiteSpace(template)) return template;

            // A key is everything up to the first closing brace, so "Hi ${name}" with name mapped
            // to Bo gives "Hi Bo", while "${x}" with no entry stays unchanged.
            var regex = new Regex(@"\$\{([^}]+)\}");

            return regex.Replace(template, m =>
            {
                var key = m.Groups[1].Value;
                return !replacements.ContainsKey(key) ? m.Value : replacements[key];
            });
        }

        public static string ReplaceTokens(string template, string token, string replacementValue)
        {
            return ReplaceTokens(template, new Dictionary<string, string>{{token, replacementValue}});
        }
    }
}
