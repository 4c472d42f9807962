using System;
using PriviNia.Core.ConfigModels;

namespace PriviNia.Core.SystemInterface
{
    /// <summary>
    /// Service configuration of a <see cref="CacheWriterService{TConfig,TSystemConfig}"/>.
    /// </summary>
    [Obsolete("Use CacheWriterConfigV2 instead")]
    public class CacheWriterConfig : ConfigBase
    {
    }

    /// <summary>
    /// Service configuration of a <see cref="CacheWriterServiceV2{TConfig,TSystemConfig}"/>.
    /// </summary>
    public class CacheWriterConfigV2 : ConfigBase
    {
    }

    /// <summary>
    /// Per data object setting of a cache writer: whether that object is uploaded to the cache.
    /// </summary>
    public class CacheWriterObjectConfig
    {
        public bool UploadObject { get; set; }
    }
}
