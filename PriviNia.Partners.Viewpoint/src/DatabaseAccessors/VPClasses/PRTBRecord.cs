/*
 * Adds employee, posting date, job, phase, earn code, hours and shift fields. It has no
 * constructor, so Company and RecordType start at their defaults.
 */
using System;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors.VPClasses
{
    public class PRTBRecord : VpRecord
    {
        public int Employee { get; set; }
        public DateTime PostingDate { get; set; }

        public string Job { get; set; }
        public string Phase { get; set; }
        public int Earncode { get; set; }
        public decimal Hours { get; set; }
        public int Shift { get; set; }
    }
}
