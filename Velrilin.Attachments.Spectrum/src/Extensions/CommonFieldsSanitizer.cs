/*
 * Strips dashes, parentheses and spaces from the listed phone or fax fields of a JSON object, in
 * place.
 */
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.Extensions
{
    /// <summary>
    /// Sanitizer for the common fields.
    /// </summary>
    public static class CommonFieldsSanitizer
    {
        /// <summary>
        /// Removing the dashes, parentheses and spaces.
        /// </summary>
        /// <param name="input"></param>
        public static void SanitizeTelephoneFaxNumber(ref JObject input, string[] fieldList)
        {
            string[] REPLACE_LIST = { "-", "(", ")", " " };
            void Sanitize(JObject jObject, string token)
            {
                // Listed fields that the object lacks are skipped.
                if (jObject.TryGetValue(token, out var value) == false)
                {
                    return;
                }

                // For example, "(555) 123-4567" becomes "5551234567". The result is stored back as
                // a string, even if the field held a number.
                string val = value.ToString().Replace(REPLACE_LIST, "");
                jObject[token] = val;
            }

            foreach (string f in fieldList)
                Sanitize(input, f);
        }
    }
}
