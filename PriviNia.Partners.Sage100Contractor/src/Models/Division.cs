/*
 * Division entity: a description plus the ObjectRef string for IObjectRef.
 */
namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class Division: Sage100ContractorBase, IObjectRef
    {
        public string ObjectRef { get; set; }

        public string Desc { get; set; }
        
    }
}
