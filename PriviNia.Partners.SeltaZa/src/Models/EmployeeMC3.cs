/*
 * Four employee strings: location, email, Pref_Shift and mobile phone number.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public class EmployeeMC3 : SeltaZaBase
    {
        public string EmployeeLocation { get; set; }
        public string EmployeeEmail { get; set; }
        public string Pref_Shift { get; set; }
        public string EmployeeMobilePhone { get; set; }
    }
}
