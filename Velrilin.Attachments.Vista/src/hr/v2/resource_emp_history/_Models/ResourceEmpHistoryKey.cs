/*
 * Identifies one HREH row by KeyID or by HRCo, HRRef and Seq; KeyIdOnly returns true when KeyID is
 * non-zero.
 */
namespace Velrilin.Attachments.Vista.hr.v2.resource_emp_history._Models
{
    public class ResourceEmpHistoryKey
    {
        public long KeyID { get; set; }
        public int HRCo { get; set; }
        public int HRRef { get; set; }
        public int Seq { get; set; }

        public bool KeyIdOnly()
        {
            return KeyID != 0;
        }
    }
}
