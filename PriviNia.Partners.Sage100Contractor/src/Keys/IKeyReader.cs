using PriviNia.Partners.Sage100Contractor.Models;
using System.Threading.Tasks;

namespace PriviNia.Partners.Sage100Contractor.Keys
{
    /// <summary>
    /// Looks up stored key mappings between records and their ids.
    /// </summary>
    public interface IKeyReader
    {
        /// <summary>
        /// Retrieves existing keys for specified organization
        /// </summary>
        Task<KeyInfo[]> ReadKeys(int orgId);

        /// <summary>
        /// Retrieves the Privinia record Id for specified record if it exists
        /// </summary>
        Task<string> FindKey<T>(T sage100Object) where T: Sage100ContractorBase;
    }
}
