/*
 * Describes one row of the taxdst table for the attribute-based mapper, linking each property to a
 * bracketed column name. The row carries five nullable integer columns, entty1 to entty5, along
 * with a set of raw string flags and a stored total rate.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("taxdst")]
    public class TaxDistrict
    {
        [Column("[_idnum]")]
        public System.Guid? Id { get; set; }


        /// <summary>
        /// The recnum column is named DistrictNum here, while other models name the same column
        /// RecordNumber.
        /// </summary>
        [Column("[recnum]")]
        public System.Int32? DistrictNum { get; set; }


        [Column("[dstnme]")]
        public string DistrictName { get; set; }
        /// <summary>
        /// Each of these five slots is nullable and set on its own, so any subset may be filled;
        /// nothing here keeps them packed from the first slot.
        /// </summary>
        [Column("[entty1]")]
        public System.Nullable<System.Int32> TaxEntity1 { get; set; }
        [Column("[entty2]")]
        public System.Nullable<System.Int32> TaxEntity2 { get; set; }
        [Column("[entty3]")]
        public System.Nullable<System.Int32> TaxEntity3 { get; set; }
        [Column("[entty4]")]
        public System.Nullable<System.Int32> TaxEntity4 { get; set; }
        [Column("[entty5]")]
        public System.Nullable<System.Int32> TaxEntity5 { get; set; }
        /// <summary>
        /// The flag columns from mattax through pfttax are kept as raw strings, and this class does
        /// not interpret their values.
        /// </summary>
        [Column("[mattax]")]
        public string MaterialTax { get; set; }
        [Column("[labtax]")]
        public string LaborTax { get; set; }
        [Column("[eqptax]")]
        public string EquipmentTax { get; set; }
        [Column("[subtax]")]
        public string Subcontract { get; set; }
        [Column("[othtax]")]
        public string OtherTax { get; set; }
        [Column("[usrcs6]")]
        public string UserDefType6 { get; set; }
        [Column("[usrcs7]")]
        public string UserDefType7 { get; set; }
        [Column("[usrcs8]")]
        public string UserDefType8 { get; set; }
        [Column("[usrcs9]")]
        public string UserDefType9 { get; set; }
        [Column("[pfttax]")]
        public string Profit { get; set; }


        [Column("[ntetxt]")]
        public string Notes { get; set; }


        /// <summary>
        /// Unlike the rates on LocalTax and TaxEntity, this is a non-nullable decimal, so an unset
        /// object holds zero. It is a plain stored value and is never worked out from the other
        /// columns.
        /// </summary>
        [Column("[sumrte]")]
        public decimal TotalTaxRate { get; set; }

    }
}
