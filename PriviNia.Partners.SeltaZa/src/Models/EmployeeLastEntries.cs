/*
 * Holds a LastJobNumber and LastJobCompany pair as strings.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public class EmployeeLastEntries : SeltaZaBase
    {

        public string LastJobNumber { get; set; }
        public string LastJobCompany { get; set; }

    }
}
