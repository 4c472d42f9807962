/*
 * Maps one row of the cstcde table: a record number, description, unit, and references to a cost
 * division, two workers' compensation codes and a department. All columns are strings, including
 * the wage maximum, and unlike most models here it has no _idnum column.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("[cstcde]")]
    public class CostCode
    {
        [Column("[recnum]")]
        public string Recnum { get; set; }
        [Column("[cdenme]")]
        public string Desc { get; set; }
        [Column("[untdsc]")]
        public string Unit { get; set; }
        [Column("[divnum]")]
        public string CostDivisionRef { get; set; }
        [Column("[cmpcde]")]
        public string WorkersCompCode1Ref { get; set; }
        [Column("[maxwge]")]
        public string WageMaximumAmount { get; set; }
        [Column("[cmpcd2]")]
        public string WorkersCompCode2Ref { get; set; }
        [Column("[dptnum]")]
        public string DepartmentRef { get; set; }
        [Column("[ntetxt]")]
        public string Memo { get; set; }
    }
}
