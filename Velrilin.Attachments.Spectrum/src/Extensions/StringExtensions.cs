/*
 * Provides string helpers: one replaces several substrings with one value, and the other tries to
 * parse JSON without throwing on malformed input.
 */
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.Extensions
{
    public static class StringExtensions
    {
        public static string Replace(this string value, string[] oldValues, string newValue)
        {
            var builder = new StringBuilder(value);
            // Replacements run in array order, so a later old value can match text produced by an
            // earlier replacement.
            foreach (var oldValue in oldValues)
                builder.Replace(oldValue, newValue);
            return builder.ToString();
        }
        public static bool TryParseJToken(this string value, out JToken token)
        {
            try
            {
                token = JToken.Parse(value);
                return true;
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
                // Only JsonReaderException is caught here; other exception types still propagate.
                token = null;
                return false;
            }
        }
    }
}
