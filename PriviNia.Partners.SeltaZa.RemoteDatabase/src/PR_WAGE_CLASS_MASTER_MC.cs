using System;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    /// <summary>
    /// Wage classes of a union; Wage_Code becomes the service database Code.
    /// </summary>
    public class PR_WAGE_CLASS_MASTER_MC
    {
        [UniqueIdentifier]
        public string Company_Code { get; set; }

        [UniqueIdentifier]
        public string Union_Code { get; set; }

        [UniqueIdentifier]
        public string Wage_Code { get; set; }

        public string Short_Description { get; set; }

        public string Full_Description { get; set; }

        public string Status { get; set; }
    }
}
