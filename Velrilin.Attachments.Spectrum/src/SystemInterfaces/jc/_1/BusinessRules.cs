/*
 * Holds a job-cost check that passes a JSON item only when its Phase_Code value is present and not
 * blank or whitespace.
 */
using GnetLogger;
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
