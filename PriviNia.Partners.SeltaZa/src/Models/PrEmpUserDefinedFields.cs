using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.Models
{
    /// <summary>
    /// Service database copy of a PR_EMP_USER_FIELDS_DET_MC row; Code holds the user defined field sequence of the employee.
    /// </summary>
    public class PrEmpUserDefinedFields : SeltaZaBase
    {
        [UniqueIdentifier]
        public string EmployeeCode { get; set; }

        public string AlphaField { get; set; }

        public string DateField { get; set; }

        public string AmountField { get; set; }
    }
}
