/*
 * One certified class row: code, description, notes, file links, and operator, date and time
 * stamps, with Time_Stamp kept as a string.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.Models.Timberline
{
    public class PrsSystemCertifiedClass : Sage300CreBase
    {
        public string Certified_Class { get; set; }

        public string Description { get; set; }

        public string Operator_Stamp { get; set; }

        public DateTime? Date_Stamp { get; set; }

        public string Time_Stamp { get; set; }

        public string Certified_Class_Notes { get; set; }

        public string Certified_Class_File_Lnks { get; set; }
    }
}
