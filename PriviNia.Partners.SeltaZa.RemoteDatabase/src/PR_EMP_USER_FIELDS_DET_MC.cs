using System;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    /// <summary>
    /// User defined field values of an employee, one row per field sequence.
    /// </summary>
    public class PR_EMP_USER_FIELDS_DET_MC
    {
        [UniqueIdentifier]
        public string Company_Code { get; set; }

        [UniqueIdentifier]
        public string Employee_Code { get; set; }

        public string User_Def_Sequence { get; set; }

        public string Alpha_Field { get; set; }

        public string Date_Field { get; set; }

        public string Amount_Field { get; set; }
    }
}
