/*
 * Reads fuel batches for the cache; it exposes its cache pointer and limits the base batch reader
 * to the EMFuel source.
 */
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.em.v2.fuel_batches
{
    public class EmFuelBatchesDataReader : BatchDataReaderBase
    {
        public const string Pointer = Constants.fuel_batches.ObjectCacheEndpoint;

        public EmFuelBatchesDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger, new []{"EMFuel"})
        {}
    }
}
