/*
 * Holds a supervisor's name, department and employee code; Employee links to it through
 * SupervisorSdbId.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public class SupervisorEmployees : SeltaZaBase
    {
        public string Name { get; set; }
        public string SupervisorDepartment { get; set; }
        public string SupervisorEmployeeCode { get; set; }
    }
}
