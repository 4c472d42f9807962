/*
 * Holds a tax district record: its number, name, up to five tax-entity numbers, per-category tax
 * settings, notes and a total rate, added to the shared base fields.
 */
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.ServiceDatabase;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class TaxDistrict : Sage100ContractorBase
    {
        public int? DistrictNum { get; set; }

        public string DistrictName { get; set; }

        /// <summary>
        /// TaxEntity1 through TaxEntity5 are plain nullable ints with no [ForeignKey] or
        /// navigation, so no relationship to TaxEntity rows is declared.
        /// </summary>
        public int? TaxEntity1 { get; set; }

        public int? TaxEntity2 { get; set; }

        public int? TaxEntity3 { get; set; }

        public int? TaxEntity4 { get; set; }

        public int? TaxEntity5 { get; set; }

        public string MaterialTax { get; set; }

        public string LaborTax { get; set; }

        public string EquipmentTax { get; set; }

        /// <summary>
        /// A string setting, not a link to the Subcontract entity despite the shared name.
        /// </summary>
        public string Subcontract { get; set; }

        public string OtherTax { get; set; }

        public string UserDefType6 { get; set; }

        public string UserDefType7 { get; set; }

        public string UserDefType8 { get; set; }

        public string UserDefType9 { get; set; }

        public string Profit { get; set; }

        public string Notes { get; set; }

        public decimal TotalTaxRate { get; set; }

    }
}
