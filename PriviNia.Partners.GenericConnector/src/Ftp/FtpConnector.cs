using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using PriviNia.Partners.GenericConnector.CacheWriters.DataReaders;
using Polly;
using WinSCP;

namespace PriviNia.Partners.GenericConnector.Ftp
{
    public class FtpConnector : IFtpConnector, IDisposable
    {
        public SessionOptions _sessionOptions { get; }

        private Session _session { get; set; }
        
        private Polly.Retry.RetryPolicy _retryPolicy { get; set; }

        /// <summary>
        /// The timeout is never below 30 seconds: a configured 10 gives 30, and 60 gives 60. The
        /// retry policy makes up to 4 attempts, waiting 2, 4 and 8 seconds between them, and only
        /// for the listed exception types.
        /// </summary>
        public FtpConnector(FtpConnectionConfig ftpConfiguration)
        {
            _sessionOptions = new SessionOptions
            {
                Protocol = (Protocol) ftpConfiguration.Protocol,
                HostName = ftpConfiguration.Server,
                UserName = ftpConfiguration.Username,
                Password = ftpConfiguration.Password,
                FtpSecure = ftpConfiguration.FtpSecure is {} ftpSecure
                    ? (FtpSecure) ftpSecure
                    : FtpSecure.None,
                PortNumber = ftpConfiguration.Port
            };
            
            // Overwrite the timeout if the client has provided one
            _sessionOptions.Timeout = TimeSpan.FromSeconds(30);
            if (ftpConfiguration.TimeoutInSeconds is {} timeOutInSeconds && timeOutInSeconds > 30)
            {
                _sessionOptions.Timeout = TimeSpan.FromSeconds(timeOutInSeconds);
            }

            // Create a new session
            _session = new Session();
            
            // Configure the retry policy. This will retry up to 3 times with an exponential backoff delay
            _retryPolicy = Policy
                .Handle<SocketException>() // This is thrown if the remote server is unavailable
                .Or<SessionException>() // This is thrown if there is a problem with the session including authentication
                .Or<SessionLocalException>() // This is thrown if the session is closed or if the local machine has a problem
                .Or<SessionRemoteException>() // This is thrown if the remote server has a problem
                .WaitAndRetry(3,
                    retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)) // Exponential backoff
                );
        }

        /// <summary>
        /// The session stays open across calls and is only reopened after it has closed.
        /// </summary>
        private void OpenConnection()
        {
            // Avoid trying to open a connection if we are already connected
            if (_session.Opened)
            {
                return; // Session is already open, nothing to do
            }

            _session.Open(_sessionOptions);
        }


        /// <summary>
        /// Returns full remote paths of files only. Subdirectories are left out, and an empty
        /// directory gives an empty array.
        /// </summary>
        public string[] GetFileList(string filePath)
        {
            // Execute the file listing operation with retry logic
            return
                _retryPolicy
                    .Execute(() =>
                    {
                        // Opening inside the retried delegate lets a later attempt reconnect after
                        // a dropped session.
                        OpenConnection();
                        return _session.ListDirectory(filePath);
                    })
                    .Files
                    .Where(x => !x.IsDirectory)
                    .Select(x => x.FullName)
                    .ToArray();
        }

        public void DeleteFile(string fileName)
        {
            // The name is always resolved from the remote root.
            var remotePath = "/" + fileName;
            // Execute the delete operation with retry logic
            var result = _retryPolicy
                .Execute(() =>
                {
                    OpenConnection();
                    return _session.RemoveFiles(remotePath);
                });
            
            // A result that reports failures is not retried, because only thrown exceptions reach
            // the retry policy. The first failure's message is used, or a generic one when it is
            // blank.
            if (!result.IsSuccess)
            {
                string errorMessage = result.Failures.FirstOrDefault()?.Message;
                errorMessage = string.IsNullOrWhiteSpace(errorMessage) ? $"An error occurred while trying to delete the file {fileName} from the remote server." : errorMessage;
                throw new Exception(errorMessage);
            }            
        }

        [Obsolete("Not used. The write file will create the directory if it does not exist")]
        public void CreateDirectoryIfNotExist(string directory) {}

        public byte[] DownloadFile(string filePath)
        {
            // Extracts the file name from the path
            var filename           = Path.GetFileName(filePath);
            // Files with the same name share one temp path, so a later download overwrites an
            // earlier one.
            var tempPath           = Path.GetTempPath() + filename;

            // Execute the download operation with retry logic
            var result = _retryPolicy
                .Execute(() =>
                {
                    OpenConnection();
                    return _session.FileExists(filePath) ? _session.GetFiles(filePath, tempPath) : null;
                });

            // A missing remote file gives an empty array rather than an error, and so does an
            // empty file.
            if (result == null)
            {
                return Array.Empty<byte>();
            }
            
            if (result.IsSuccess)
            {
                return File.ReadAllBytes(Path.Combine(tempPath));
            }
            
            string errorMessage = result.Failures.FirstOrDefault()?.Message;
            errorMessage = string.IsNullOrWhiteSpace(errorMessage) ? $"An error occurred while trying to download the file {filePath} to the remote server." : errorMessage;
            throw new Exception(errorMessage);
        }
        
        public void WriteFile(string fileName, Stream stream, string? remoteDirectory = null)
        {
            // With no directory the path becomes "/" plus the name. "out/" and "a.csv" give
            // "out/a.csv", which becomes "/out/a.csv" further down.
            var remoteFilePath = remoteDirectory?.TrimEnd('/') + "/" + fileName;
            var sourceFilePath = CreateFileInATempLocation(fileName, stream);

            try
            {
                // This is needed because the remoteDirectory and fileName may not have a slash between them
                // Some files/connections may require a slash at the beginning and some may not
                var remotePath = remoteFilePath.StartsWith("/") ? remoteFilePath : "/" + remoteFilePath;

                // Execute the upload operation with retry logic
                var result = _retryPolicy
                    .Execute(() =>
                    {
                        OpenConnection();
                        return _session.PutFiles(sourceFilePath, remotePath);
                    });
                if (!result.IsSuccess)
                {
                    string errorMessage = result.Failures.FirstOrDefault()?.Message;
                    errorMessage = string.IsNullOrWhiteSpace(errorMessage) ? $"An error occurred while trying to upload the file {remoteFilePath} to the remote server." : errorMessage;
                    throw new Exception(errorMessage);
                }

            }
            finally
            {
                // The temp copy is removed whether the upload succeeds or throws.
                File.Delete(sourceFilePath);
            }
            
        }
        
        private static string CreateFileInATempLocation(string fileName, Stream stream)
        {
            var tempPath           = Path.GetTempPath() + fileName;
            // Write the stream to a temporary file on disk
            using (var fileStream = File.Create(tempPath))
            {
                // Rewinds so the whole stream is uploaded even if it was already read. A
                // non-seekable stream throws here.
                stream.Seek(0, SeekOrigin.Begin);
                stream.CopyTo(fileStream);
            }

            return tempPath;
        }

        public void Dispose()
        {
            if(_session.Opened)
                _session.Close();
        }
    }
}
