using System;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    /// <summary>
    /// The last job an employee was entered on.
    /// </summary>
    public class PR_EMPLOYEE_LAST_ENTRIES_MC
    {
        [UniqueIdentifier]
        public string Company_Code { get; set; }

        [UniqueIdentifier]
        public string Employee_Code { get; set; }

        public string Last_Job_Number { get; set; }

        public string Last_Job_Company { get; set; }
    }
}
