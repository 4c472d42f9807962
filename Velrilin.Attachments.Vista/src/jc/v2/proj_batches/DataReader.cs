/*
 * Reads cache data for job-cost projection batches by passing the base reader the single batch
 * source "JC Projctn".
 */
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.jc.v2.proj_batches
{
    public class DataReader : Velrilin.Attachments.Vista.CacheWriter.BatchDataReaderBase
    {
        #region Constructor
        public DataReader(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger) : base(systemConfig, logger, new string[] { "JC Projctn" }) { }
        #endregion
    }
}
