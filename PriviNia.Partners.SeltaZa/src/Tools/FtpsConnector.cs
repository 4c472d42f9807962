using System.IO;
using FluentFTP;

namespace PriviNia.Core.Tools.Ftp
{
    /// <summary>
    /// Writes files to an FTPS (FTP over SSL) server; the counterpart of the SFTP FtpConnector for
    /// destinations that use the FTPS protocol, in the encryption mode given.
    /// </summary>
    public class FtpsConnector
    {
        public string Host { get; }
        public string Username { get; }
        public string Password { get; }
        public int Port { get; }
        public FtpEncryptionMode EncryptionMode { get; }

        public FtpsConnector(string host, string username, string password, int port, FtpEncryptionMode encryptionMode)
        {
            this.Host = host;
            this.Username = username;
            this.Password = password;
            this.Port = port;
            this.EncryptionMode = encryptionMode;
        }

        private FtpClient GetConnection()
        {
            var conn = new FtpClient(Host, Username, Password, Port);
            conn.Config.EncryptionMode = EncryptionMode;
            return conn;
        }

        /// <summary>
        /// Uploads the stream from its current position, replacing a remote file of the same name.
        /// </summary>
        public void WriteFile(string fileName, MemoryStream stream, string remoteDirectory = "./")
        {
            using (var conn = GetConnection())
            {
                conn.Connect();

                var path = Path.Combine(remoteDirectory, fileName);
                conn.UploadStream(stream, path, FtpRemoteExists.Overwrite, true);
            }
        }
    }
}
