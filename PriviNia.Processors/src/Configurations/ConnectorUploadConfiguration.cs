/*
 * Settings for a connector upload: the connection string, an optional stream upload mode and the
 * batch size, labelled with title and description attributes for the config schema.
 */
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Processors.Configurations
{
    public class ConnectorUploadConfiguration : ConfigBase
    {
        [Title("Connection String")]
        public virtual string ConnectionString { get; set; }

        /// <summary>
        /// Nullable, so a missing setting stays null instead of becoming an enum member; this class
        /// does not fall back to Full itself.
        /// </summary>
        [Title("Stream Upload Mode")]
        [Description("If set to Delta, only objects with changes will be sent to SDB. " +
                     "If set to Full, all objects will be sent. Default is Full, but Delta is preferred. " +
                     "CURRENTLY ONLY IMPLEMENTED FOR VIEWPOINT AND SPECTRUM.")]
        public virtual StreamUploadMode? StreamUploadMode { get; set; }

        /// <summary>
        /// Starts at 1000 unless the loaded configuration sets another value; this class does not
        /// check the range.
        /// </summary>
        [Title("The number of objects that should be sent to the object processor at a time.")]
        public virtual int UploadThreshold { get; set; } = 1000;
    }
}
