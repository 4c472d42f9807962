/*
 * Settings for a heartbeat file holding one timestamp line, uploaded on each downloader run
 * whether or not any other data is synced.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public class FtpPulseOptions
    {
        /// <summary>
        /// Nullable, so an unconfigured setting is null rather than false.
        /// </summary>
        [Title("Send FTP pulse"), Description("If this is selected, a file will be generated and sent to the configured ftp server with one line that includes the current timestamp. This file will be sent every time the downloader runs, regardless of whether or not any other data is available or selected to sync.")]
        public bool? SendFtpPulse { get; set; }
        [Title("The name of the file to be placed on the server.")]
        public string FileName { get; set; }
        /// <summary>
        /// A path relative to the server's default directory, written without leading or trailing
        /// slashes, for example Pulse/Files.
        /// </summary>
        [Title("The relative directory to place the file in."), Description("Examples: VelrilinPulse or VelrilinPulse/Files (default directory is used otherwise). Don't include leading or trailing slashes.")]
        public string FilePath { get; set; }
        [Title("Whether or not a timestamp should be appended to the end of the filename.")]
        public bool AppendTimestamp { get; set; }
    }
}
