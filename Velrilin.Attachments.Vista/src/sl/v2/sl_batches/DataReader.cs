/*
 * Reads SL batches through the shared batch reader, passing "SL Entry" as the only source name to
 * the base class.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.sl.v2.sl_batches
{
	public class DataReader : BatchDataReaderBase
	{
		public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger, new[] { "SL Entry" })
		{
		}
	}
}
