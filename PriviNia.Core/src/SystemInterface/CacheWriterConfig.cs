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

        /// <summary>
        /// Path of the object's JSON schema file, where the data object names one.
        /// </summary>
        public string Schema { get; set; }

        /// <summary>
        /// Path of the object's sample JSON file, where the data object names one.
        /// </summary>
        public string Sample { get; set; }
    }
}
