/*
 * Equipment type record that adds only a Description string.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public class EquipmentType : SeltaZaBase
    {
        public string Description { get; set; }
    }
}
