using System;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    /// <summary>
    /// Payroll departments; Department_Code becomes the service database Code.
    /// </summary>
    public class PR_DEPARTMENT_MC
    {
        [UniqueIdentifier]
        public string Company_Code { get; set; }

        [UniqueIdentifier]
        public string Department_Code { get; set; }

        public string Description { get; set; }
    }
}
