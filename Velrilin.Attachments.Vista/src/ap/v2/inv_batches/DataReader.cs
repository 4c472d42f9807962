/*
 * Configures BatchDataReaderBase with a single source name, "AP Entry", and adds no behavior of
 * its own.
 */
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using System.Data.SqlClient;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.ap.v2.inv_batches
{
    public class DataReader : BatchDataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger, new string[]{

                "AP Entry"
            }) 
        {
            
        }
    }
}
