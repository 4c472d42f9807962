

namespace PriviNia.Partners.SeltaZa.Models
{
    /// <summary>
    /// Service database copy of a PR_DEPARTMENT_MC row; Code holds the payroll department code.
    /// </summary>
    public class PrDepartment : SeltaZaBase
    {
        public string Description { get; set; }
    }
}
