/*
 * Holds the identifying fields returned when an employee action succeeds.
 */
namespace Velrilin.Attachments.Vista.pr.v2.employees
{
    public class EmployeeActionSuccess
    {
        public int PRCo { get; set; }

        public int Employee { get; set; }

        public string SortName { get; set; }

        public int KeyID { get; set; }
    }
}
