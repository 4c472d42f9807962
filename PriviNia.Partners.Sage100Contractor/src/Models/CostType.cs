/*
 * Cost type entity: a description plus the ObjectRef string for IObjectRef.
 */
namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class CostType : Sage100ContractorBase, IObjectRef
    {
        public string Description { get; set; }

        public string ObjectRef { get; set; }
    }
}
