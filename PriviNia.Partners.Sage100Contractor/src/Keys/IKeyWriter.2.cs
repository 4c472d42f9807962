/*
 * Declares how keys are saved for Sage100ContractorBase records. WriteKey stores one record's id
 * together with status and error XML elements, and WriteKeys stores a batch of SDB response items.
 */
using Sage100ContractorDownloaderConnector;
using PriviNia.Partners.Sage100Contractor.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace PriviNia.Partners.Sage100Contractor.Keys
{
    public interface IKeyWriter
    {
        /// <summary>
        /// Saves the key
        /// </summary>
        Task WriteKey<T>(T sage100Object, string id, XElement sdbStatus, XElement sdbError) where T: Sage100ContractorBase;

        /// <summary>
        /// Saves the specified keys
        /// </summary>
        Task WriteKeys<T>(IEnumerable<SdbResponseBatchItem<T>> items) where T : Sage100ContractorBase;
    }
}
