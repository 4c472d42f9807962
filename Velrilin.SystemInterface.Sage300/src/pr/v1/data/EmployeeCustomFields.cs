/*
 * Carries one employee's custom-field notes and file links as JSON. Employee is always written,
 * null included. The two long text fields are left out when null, and their 15999-character limit
 * applies only under data-annotation validation.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.SystemInterface.Sage300.pr.v1.data
{
    public class EmployeeCustomFields {
        
        [MaxLength(15999)]
        [JsonProperty("Employ_Cstm_Flds_Fil_Lnks", NullValueHandling = NullValueHandling.Ignore)]
        public string EmployCstmFldsFilLnks {get; set;}

        [MaxLength(10)]
        [JsonProperty("Employee")]
        public string Employee {get; set;}

        [MaxLength(15999)]
        [JsonProperty("Employee_Custom_Flds_Nots", NullValueHandling = NullValueHandling.Ignore)]
        public string EmployeeCustomFldsNots {get; set;}
    }
}
