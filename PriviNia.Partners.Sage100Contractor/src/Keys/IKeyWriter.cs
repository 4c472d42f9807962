using System.Threading.Tasks;
using System.Xml.Linq;
using PriviNia.Partners.Sage100Contractor.Models;
using System.Collections.Generic;
using static PriviNia.Partners.Sage100Contractor.Sage100ContractorDownloaderConnector;

namespace PriviNia.Partners.Sage100Contractor.Keys
{
    /// <summary>
    /// Interface for reading keys.
    /// </summary>
    public interface IKeyReader
    {
        /// <summary>
        /// Finds a Sage100C <see cref="Models.Sage100ContractorBase"/> object's key in Velrilin's backup.
        /// </summary>
        /// <typeparam name="T"><see cref="Models.Sage100ContractorBase"/> object type.</typeparam>
        /// <param name="sage100Object">Sage100C object.</param>
        /// <returns>The backup Velrilin ID.</returns>
        Task<string> FindKey<T>(T sage100Object) where T : Sage100ContractorBase;

        /// <summary>
        /// Reads all keys of an organization.
        /// </summary>
        /// <param name="orgId">Organization ID.</param>
        /// <returns>List of keys.</returns>
        Task<KeyInfo[]> ReadKeys(int orgId);
    }

    /// <summary>
    /// Interface for writing keys to some backup.
    /// </summary>
    public interface IKeyWriter
    {
        /// <summary>
        /// Writes an association between the Sage100C <see cref="Models.Sage100ContractorBase"/> object and a Velrilin ID in the backup.
        /// </summary>
        /// <typeparam name="T">Sage100C <see cref="Models.Sage100ContractorBase"/> object type.</typeparam>
        /// <param name="sage100Object">Sage100C <see cref="Models.Sage100ContractorBase"/> object.</param>
        /// <param name="id">Velrilin ID.</param>
        Task WriteKey<T>(T sage100Object, string id, XElement sdbStatus, XElement sdbError) where T : Sage100ContractorBase;


        /// <summary>
        /// Write keys using a collection of <see cref="SdbResponseBatchItem{T}"/>.
        /// </summary>
        /// <typeparam name="T">Type of downloader object.</typeparam>
        /// <param name="items">Items.</param>
        Task WriteKeys<T>(IEnumerable<SdbResponseBatchItem<T>> items) where T : Sage100ContractorBase;
    }

    /// <summary>
    /// Interface that contains mehtods for both reading and writing keys.
    /// </summary>
    public interface IKeyManager : IKeyReader, IKeyWriter
    {
    }

}
