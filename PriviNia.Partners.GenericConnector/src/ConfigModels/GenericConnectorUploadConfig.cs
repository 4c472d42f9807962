/*
 * Upload configuration listing database, FTP and file system sources, plus an optional stream
 * upload mode.
 */
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;

namespace PriviNia.Partners.GenericConnector.ConfigModels
{
    public class GenericConnectorUploadConfig : ConfigBase
    {
        public DatabaseConfig[] DatabaseConfigs { get; set; }
        public FtpConfig[] FtpConfigs { get; set; }
        public FileSystemConfig[] FileSystemConfigs { get; set; }

        /// <summary>
        /// Nullable, so an unset mode stays null in this model.
        /// </summary>
        [Core.ServiceConfigSchema.Attributes.TitleAttribute("Stream Upload Mode")]
        [Core.ServiceConfigSchema.Attributes.DescriptionAttribute("If set to Delta, only objects with changes will be sent to SDB. If set to Full, all objects will be sent. Default is Full, but Delta is preferred. CURRENTLY ONLY IMPLEMENTED FOR VIEWPOINT AND SPECTRUM AND THE GENERIC CONNECTOR.")]
        public StreamUploadMode? StreamUploadMode { get; set; }
    }
}
