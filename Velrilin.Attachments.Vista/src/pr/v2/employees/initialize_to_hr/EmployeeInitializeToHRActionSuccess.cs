/*
 * Holds HRCo, HRRef and KeyID for an employee HR initialization result, plus an EmployeeKey whose
 * three parts may each be null.
 */
namespace Velrilin.Attachments.Vista.pr.v2.employees.initialize_to_hr
{
    public class EmployeeInitializeToHRActionSuccess
    {
        public int HRCo { get; set; }
        public int HRRef { get; set; }
        public int KeyID { get; set; }
    }
    public class EmployeeKey
    {
        public int? KeyID { get; set; }
        public int? PRCo { get; set; }
        public int? Employee { get; set; }
    }
}
