using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.hr.v2.resource_master
{
    internal static class ResourceMasterInputExtensions
    {
        /// <summary>
        /// A copy of the input with the "__payroll" fields, then its "__payrollDefaults" fields,
        /// moved to the top level, as the add handler flattens its input.
        /// </summary>
        public static JObject Flatten(this JObject input)
        {
            var flat = (JObject)input.DeepClone();
            if (flat["__payroll"] is JObject payroll)
            {
                foreach (var field in payroll)
                {
                    flat[field.Key] = field.Value;
                }
                if (payroll["__payrollDefaults"] is JObject defaults)
                {
                    foreach (var field in defaults)
                    {
                        flat[field.Key] = field.Value;
                    }
                }
                flat.Remove("__payroll");
            }
            return flat;
        }
    }
}
