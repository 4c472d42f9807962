/*
 * Holds a payroll department code and its description.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public class WorkOrderGlDepartment : SeltaZaBase
    {
        public string PayrollDepartment { get; set; }
        public string Description { get; set; }
    }
}
