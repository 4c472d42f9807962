using System.Linq;
using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.ap.v2.pay_batches
{
    /// <summary>
    /// This class is used to create the set of data for the get per object-attribute in the ACM config.
    /// If you need to know what endpoint you are going to you would use the config from the SystemConfig in the base class.
    /// the base class will provide you with the relevant config for the system and company that we are processing.
    /// </summary>
    public class PayBatchesDataReader : BatchDataReaderBase
    {
        /// <summary>
        /// The base reader does all the work, filtered by the "AP Payment" source, which is
        /// singular, unlike the "AP Payments" used by the entries reader.
        /// </summary>
        public PayBatchesDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger, "AP Payment")
        {
        }
    }
}
