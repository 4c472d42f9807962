/*
 * Pairs a controlling account reference with an object ID, both held as plain strings.
 */
namespace PriviNia.Partners.Sage100Contractor.Api.Models.ObjectRefs
{
    public class SubAcctObjectRef
    {
        public string ControllingAccountRef { get; set; }

        public string ObjectId { get; set; }
    }
}
