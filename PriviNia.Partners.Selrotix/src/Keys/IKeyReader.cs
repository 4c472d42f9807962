using System.Data.SqlClient;
using System.Threading.Tasks;
using GnetLogger;
using GnetLogger.Models;

namespace PriviNia.Partners.Selrotix.Keys
{
    public interface IKeyReader
    {
        /// <summary>
        /// Reads all stored keys at once.
        /// </summary>
        Task<KeyInfo[]> ReadKeys();
        /// <summary>
        /// Looks for a key in SDB's local keys table based on Viewpoint type and serviceDbId (ServiceSync id). If found, returns keyId. If not found, returns null.
        /// </summary>
        /// <param name="viewpointType"></param>
        /// <param name="serviceDbId"></param>
        Task<long?> FindKey(System.Type viewpointType, int serviceDbId);
    }
}
