/*
 * Holds a union's name, craft description and status; Employee and WageClass link to it.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public class Union : SeltaZaBase
    {
        public string Union_Name { get; set; }

        public string Craft_Description { get; set; }
        public string Status { get; set; }
    }
}
