/*
 * Passes BatchDataReaderBase a one-element array holding "GL Jrnl" and adds no members of its own,
 * so all reading happens in the base class.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using GnetLogger;

namespace Velrilin.Attachments.Vista.gl.v2.trans_batches
{
    public class DataReader : BatchDataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) :
            base(systemConfig, logger, new[] { "GL Jrnl" })
        {
        }
    }
}
