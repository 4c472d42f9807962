/*
 * Identifies one PRED row either by KeyID or by PRCo, Employee and DLCode.
 */
namespace Velrilin.Attachments.Vista.pr.v2.employee_dedn_liabs._Models
{
    public class EmployeeDednLiabKey
    {
        public int PRCo { get; set; }
        public long Employee { get; set; }
        public int DLCode { get; set; }
        public long KeyID { get; set; }
    }
}
