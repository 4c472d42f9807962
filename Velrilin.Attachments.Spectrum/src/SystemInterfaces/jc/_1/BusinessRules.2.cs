/*
 * Checks one JSON item for a usable Phase_Code: it returns false when the value is missing, empty
 * or only whitespace, and true otherwise.
 */
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1
{
    public static class BusinessRules
    {
        public static bool PhaseCodeIsNotEmpty(JObject item)
        {
            if (string.IsNullOrWhiteSpace(item.Value<string>("Phase_Code")))
            {
                return false;
            }

            return true;
        }
    }
}
