/*
 * Cost type record holding a Description, a GlAccount code and a DetailFlag string.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public class CostType : SeltaZaBase
    {
        public string Description { get; set; }

        public string GlAccount { get; set; }

        public string DetailFlag { get; set; }
    }
}
