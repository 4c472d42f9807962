/*
 * Wraps a single LineID string that refers to one line by its ID.
 */
namespace PriviNia.Partners.Sage100Contractor.Api.Models.ObjectRefs
{
    public class LineIDRef
    {
        public string LineID { get; set; }
    }
}
