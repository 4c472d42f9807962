/*
 * Optional key fields for finding an existing employee to update; any may be null.
 */
namespace Velrilin.Attachments.Vista.pr.v2.employees.change
{
    public class EmployeeKey
    {
        public int? KeyId { get; set; }
        public int? PRCo { get; set; }
        public int? Employee { get; set; }
    }
}
