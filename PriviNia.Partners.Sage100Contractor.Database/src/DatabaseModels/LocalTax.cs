/*
 * Describes one row of the loctax table, linking each property to a bracketed column name. Both
 * rates are nullable, so a row may have no resident or no non-resident rate stored, and code
 * reading them must handle null rather than assume zero.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("loctax")]
    public class LocalTax
    {
        [Column("[_idnum]")]
        public System.Guid? Id { get; set; }


        [Column("[recnum]")]
        public System.Int32? RecordNumber { get; set; }


        [Column("[dscrpt]")]
        public string DistrictName { get; set; }
        [Column("[resrte]")]
        public System.Nullable<System.Decimal> ResidentRate { get; set; }
        [Column("[nonrte]")]
        public System.Nullable<System.Decimal> NonResRate { get; set; }
        [Column("[inctax]")]
        public string TaxState { get; set; }
        [Column("[kckbck]")]
        public string Differential { get; set; }


    }
}
