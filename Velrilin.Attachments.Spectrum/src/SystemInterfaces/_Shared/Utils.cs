/*
 * Reports whether a JObject property is missing or renders as an empty string, so blank values
 * count as absent.
 */
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces._Shared;

public static class Utils
{
    public static bool IsPropertyNullOrEmpty(JObject changeRequestObj, string propertyName)
    {
        return changeRequestObj[propertyName] == null || changeRequestObj[propertyName].ToString() == string.Empty;
    }
}
