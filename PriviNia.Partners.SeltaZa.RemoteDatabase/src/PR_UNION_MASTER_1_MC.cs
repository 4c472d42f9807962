/*
 * Holds one union row, keyed by Company_Code and Union_Code, so the same union code in two
 * companies yields two rows; Status is free text.
 */
using System;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    /// <summary>
    /// Payroll unions; Union_Code becomes the service database Code.
    /// </summary>
    public class PR_UNION_MASTER_1_MC
    {
        [UniqueIdentifier]
        public string Company_Code { get; set; }

        [UniqueIdentifier]
        public string Union_Code { get; set; }

        public string Union_Name { get; set; }

        public string Craft_Description { get; set; }

        public string Status { get; set; }
    }
}
