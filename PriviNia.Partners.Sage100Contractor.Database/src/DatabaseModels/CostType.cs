/*
 * Maps the csttyp table's numeric record number and type name into a long Id and a Description.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("[csttyp]")]
    public class CostType
    {
        [Column("[recnum]")]
        public long Id { get; set; }
        [Column("[typnme]")]
        public string Description { get; set; }
    }

}
