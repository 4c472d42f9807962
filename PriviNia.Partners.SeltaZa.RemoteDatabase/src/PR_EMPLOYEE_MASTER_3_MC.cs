using System;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    /// <summary>
    /// Payroll employee master, third part: location, e-mail, shift and mobile phone of an employee.
    /// </summary>
    public class PR_EMPLOYEE_MASTER_3_MC
    {
        [UniqueIdentifier]
        public string Company_Code { get; set; }

        [UniqueIdentifier]
        public string Employee_Code { get; set; }

        public string Employee_Location { get; set; }

        public string Employee_Email { get; set; }

        public string Pref_Shift { get; set; }

        public string Employee_Mobile_Phone { get; set; }
    }
}
