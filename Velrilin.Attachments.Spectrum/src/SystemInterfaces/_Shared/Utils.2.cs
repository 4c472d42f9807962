/*
 * Reports whether a JSON property is absent or renders as an empty string.
 */
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces._Shared;

public static class Utils
{
    public static bool IsPropertyNullOrEmpty(JObject changeRequestObj, string propertyName)
    {
        return changeRequestObj[propertyName] is null || changeRequestObj[propertyName].ToString() == string.Empty;
    }
}
