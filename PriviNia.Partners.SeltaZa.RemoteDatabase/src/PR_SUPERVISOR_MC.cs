/*
 * Holds one supervisor row, keyed by Company_Code and Supervisor_Code; Supervisor_Employee_Code is
 * a plain column, so one employee code may appear on several supervisor rows.
 */
using System;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    /// <summary>
    /// Payroll supervisors; Supervisor_Code becomes the service database Code.
    /// </summary>
    public class PR_SUPERVISOR_MC
    {
        [UniqueIdentifier]
        public string Company_Code { get; set; }

        [UniqueIdentifier]
        public string Supervisor_Code { get; set; }

        public string Name { get; set; }

        public string Supervisor_Department { get; set; }

        public string Supervisor_Employee_Code { get; set; }
    }
}
