/*
 * Connection settings for a remote file server, together with the list of files to fetch from it,
 * each file carrying its own upload settings.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.GenericConnector.ConfigModels
{
    public class FtpConfig
    {
        [Title("FTP Server")]
        [Description("The FTP server to download files to")]
        public string Server { get; set; }

        [Title("FTP Username")]
        [Description("The username to login to the FTP server")]
        public string Username { get; set; }

        [Title("FTP Password")]
        [Description("The password to login to the FTP server")]
        public string Password { get; set; }

        [Title("Private Key File path")]
        [Description("Path to the private key file (only used if they have an FTP that uses private keys)")]
        public string PrivateKeyFilePath { get; set; }

        /// <summary>
        /// Null means no port was configured; the host-based SftpConnector constructors turn a null
        /// port into 22.
        /// </summary>
        [Title("FTP Server Port")]
        [Description("The port of the FTP server (defaults to 22)")]
        public int? Port { get; set; }

        [Title("FTP File Configs")]
        public FtpFileConfig[] FtpFileConfigs { get; set; }
    }
}
