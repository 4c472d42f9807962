/*
 * Record of a deleted item by type name and identifier; Processed starts false until set.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public class DeletedItemRecord : SeltaZaBaseWithoutCompanyCode
    {
        public string Description { get; set; }
        public string TypeName { get; set; }
        public string UniqueIdentifier { get; set; }
        public bool Processed { get; set; }
    }
}
