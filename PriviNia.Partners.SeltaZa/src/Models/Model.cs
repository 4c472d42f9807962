/*
 * Holds an equipment model's year, make and type as plain strings, with no links to Manufacturer
 * or other records.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public class Model : SeltaZaBase
    {
        public string Year { get; set; }
        public string EquipmentModel { get; set; }
        public string EquipmentMake { get; set; }
        public string EquipmentType { get; set; }
    }
}
