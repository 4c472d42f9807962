/*
 * Carries Craft, Class and Description under their C# names in JSON, with EmployeeKeyId excluded
 * from serialization.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.PR
{
    public class EmployeeCraftClass
    {
        public string Craft { get; set; }
        public string Class { get; set; }
        public string Description { get; set; }

        [JsonIgnore]
        public int EmployeeKeyId { get; set; }
    }
}
