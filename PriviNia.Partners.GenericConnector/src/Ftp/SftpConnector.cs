/*
 * Wraps an SSH.NET SFTP client for listing, downloading, uploading, moving and deleting remote
 * files. Each constructor builds the authentication methods and connection info. Each remote
 * operation runs inside a retry policy that first calls OpenConnection, so the client connects
 * lazily on first use and reconnects when a retry follows a dropped connection. One client
 * instance is shared by all calls and released by Dispose.
 */
using Polly;
using Polly.Retry;
using Renci.SshNet.Common;
using Renci.SshNet.Sftp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace PriviNia.Partners.GenericConnector.Ftp
{
    public class SftpConnector : IFtpConnector, IDisposable
    {
        /// <summary>
        /// Created once per connector and reused for every operation; only Dispose disconnects it.
        /// </summary>
        private Renci.SshNet.SftpClient _sftpClient { get; set; }
        /// <summary>
        /// Retries only SshConnectionException, three times after waits of 2, 4 and 8 seconds (2 to
        /// the power of the attempt), so an operation runs at most four times; other exceptions
        /// surface at once.
        /// </summary>
        private RetryPolicy _retryPolicy { get; set; }

        public SftpConnector(CacheWriters.DataReaders.FtpConnectionConfig ftpConfiguration)
        {
            var authMethods = new List<Renci.SshNet.AuthenticationMethod>();
            // A key and a password can both be configured; the key method is added first, then the
            // password method.
            if (!string.IsNullOrEmpty(ftpConfiguration.SshKey))
            {
                // The key text is turned into UTF-8 bytes because PrivateKeyFile reads from a
                // stream.
                using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(ftpConfiguration.SshKey)))
                {
                    var keyFile = new Renci.SshNet.PrivateKeyFile(ms);
                    // The same flag also adjusts the connection info below, so key and connection
                    // settings stay in step.
                    if (ftpConfiguration.EnableRsaSha2)
                    {
                        keyFile.ConvertToKeyWithSha256Signature();
                    }
                    authMethods.Add(new Renci.SshNet.PrivateKeyAuthenticationMethod(ftpConfiguration.Username, keyFile));
                }
            }

            if (!string.IsNullOrEmpty(ftpConfiguration.Password))
            {
                authMethods.Add(new Renci.SshNet.PasswordAuthenticationMethod(ftpConfiguration.Username, ftpConfiguration.Password));
            }

            var connectionInfo = new Renci.SshNet.ConnectionInfo(ftpConfiguration.Server, ftpConfiguration.Port, ftpConfiguration.Username, authMethods.ToArray());
            if (ftpConfiguration.EnableRsaSha2)
            {
                connectionInfo.OverrideRsaShaAlgorithm();
            }

            // The timeout is only replaced when above 30 seconds; null, 20 or 30 keep the library
            // default, while 45 sets 45 seconds.
            if (ftpConfiguration.TimeoutInSeconds != null && ftpConfiguration.TimeoutInSeconds > 30)
            {
                connectionInfo.Timeout = TimeSpan.FromSeconds((int)ftpConfiguration.TimeoutInSeconds);
            }

            _sftpClient = new Renci.SshNet.SftpClient(connectionInfo);

            _retryPolicy = Policy.Handle<SshConnectionException>().WaitAndRetry(
                3,
                retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)));
        }

        /// <summary>
        /// Password-only constructor: an empty password leaves no authentication method, and a null
        /// port becomes 22.
        /// </summary>
        public SftpConnector(string host, string username, string password, int? port)
        {
            var authMethods = new List<Renci.SshNet.AuthenticationMethod>();

            if (!string.IsNullOrEmpty(password))
            {
                authMethods.Add(new Renci.SshNet.PasswordAuthenticationMethod(username, password));
            }
            var connectionInfo = new Renci.SshNet.ConnectionInfo(host, port ?? 22, username, authMethods.ToArray());
            _sftpClient = new Renci.SshNet.SftpClient(connectionInfo);

            _retryPolicy = Policy.Handle<SshConnectionException>().WaitAndRetry(
                3,
                retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)));
        }

        /// <summary>
        /// Key-only constructor taking the raw key file bytes; a null port becomes 22.
        /// </summary>
        public SftpConnector(string host, string username, byte[] keyFileBytes, int? port)
        {
            var authMethods = new List<Renci.SshNet.AuthenticationMethod>();
            using (var ms = new MemoryStream(keyFileBytes))
            {
                var keyFile = new Renci.SshNet.PrivateKeyFile(ms);
                authMethods.Add(new Renci.SshNet.PrivateKeyAuthenticationMethod(username, keyFile));
            }
            var connectionInfo = new Renci.SshNet.ConnectionInfo(host, port ?? 22, username, authMethods.ToArray());
            _sftpClient = new Renci.SshNet.SftpClient(connectionInfo);

            _retryPolicy = Policy.Handle<SshConnectionException>().WaitAndRetry(
                3,
                retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)));
        }

        /// <summary>
        /// Safe to call repeatedly; it connects only when the client is not already connected.
        /// </summary>
        private void OpenConnection()
        {
            if (_sftpClient.IsConnected)
            {
                return;
            }
            _sftpClient.Connect();
        }

        public void GetAllFiles(string destination)
        {
            // Kept outside the retried lambda so a retry after a dropped connection skips files
            // fetched in earlier attempts.
            var downloadedFiles = new List<string>();
            _retryPolicy.Execute(() =>
            {
                OpenConnection();
                // Lists the remote working directory only; subdirectories and other non-regular
                // entries are skipped, not descended into.
                foreach (var file in _sftpClient.ListDirectory("./"))
                {
                    if (!file.IsRegularFile || downloadedFiles.Contains(file.FullName))
                    {
                        continue;
                    }
                    // The name is resolved to a full local path, so a name that climbs out, such
                    // as "../x" against destination "in", lands outside it and is skipped.
                    var localPath = Path.GetFullPath(Path.Combine(destination, file.Name));
                    if (!IsWithinDirectory(localPath, destination))
                    {
                        continue;
                    }
                    using (var fileStream = new FileStream(localPath, FileMode.Create))
                    {
                        _sftpClient.DownloadFile(file.FullName, fileStream);
                        fileStream.Close();
                    }
                    downloadedFiles.Add(file.FullName);
                }
            });
        }

        /// <summary>
        /// Normalises the directory and appends a separator so "C:\in" does not accept
        /// "C:\inbox\a.csv"; the prefix test ignores case, and an empty directory means the current
        /// one.
        /// </summary>
        private static bool IsWithinDirectory(string path, string directory)
        {
            var root = Path.GetFullPath(string.IsNullOrEmpty(directory) ? "." : directory);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return path.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A missing source makes the move a silent no-op; otherwise the server-side entry is
        /// renamed to the new path.
        /// </summary>
        public void MoveFile(string oldPath, string newPath)
        {
            _retryPolicy.Execute(() =>
            {
                OpenConnection();
                if (!_sftpClient.Exists(oldPath))
                {
                    return;
                }
                var file = _sftpClient.Get(oldPath);
                file.MoveTo(newPath);
            });
        }

        /// <summary>
        /// Does nothing when the path already exists.
        /// </summary>
        public void CreateDirectoryIfNotExist(string path)
        {
            _retryPolicy.Execute(() =>
            {
                OpenConnection();
                if (_sftpClient.Exists(path))
                {
                    return;
                }
                _sftpClient.CreateDirectory(path);
            });
        }

        public void DeleteFile(string path)
        {
            _retryPolicy.Execute(() =>
            {
                OpenConnection();
                if (!_sftpClient.Exists(path))
                {
                    return;
                }
                _sftpClient.DeleteFile(path);
            });
        }

        public string[] GetFileList(string path)
        {
            return _retryPolicy.Execute(() =>
                {
                    OpenConnection();
                    // A non-blank path that does not exist yields null; a blank path skips the
                    // check and is listed as given. Only regular files are returned, as full
                    // paths, without recursion.
                    return !string.IsNullOrWhiteSpace(path) && !_sftpClient.Exists(path)
                        ? null
                        : _sftpClient.ListDirectory(path).ToList()
                            .Where(x => x.IsRegularFile)
                            .Select(x => x.FullName)
                            .ToArray();
                });
        }

        public byte[] DownloadFile(string filePath)
        {
            // The stream is shared across retries and emptied before each attempt, so a retry after
            // a partial download starts again from the beginning.
            using (var ms = new MemoryStream())
            {
                return _retryPolicy.Execute(() =>
                {
                    OpenConnection();
                    // A missing file returns an empty array, which callers cannot tell apart from
                    // an empty remote file.
                    if (!_sftpClient.Exists(filePath))
                    {
                        return Array.Empty<byte>();
                    }

                    ms.SetLength(0);
                    _sftpClient.DownloadFile(filePath, ms);
                    return ms.ToArray();
                });
            }
        }

        /// <summary>
        /// Connects outside the retry policy, so the first failure goes straight to the caller; the
        /// connection stays open for later calls.
        /// </summary>
        public void TestConnection()
        {
            OpenConnection();
        }

        // Writes contents of the file (as a byte[]) to the remote directory
        public void WriteFile(string fileName, byte[] file, string remoteDirectory = null)
        {
            using (var ms = new MemoryStream(file))
            {
                WriteFile(fileName, ms, remoteDirectory);
            }
        }

        // Writes contents of the fileStream to the specified remote directory
        public void WriteFile(string fileName, Stream fileStream, string remoteDirectory = null)
        {
            // The start position is captured once so every attempt rewinds to it; a non-seekable
            // stream is not rewound.
            var startPosition = fileStream.CanSeek ? fileStream.Position : 0;
            _retryPolicy.Execute(() =>
            {
                OpenConnection();
                if (fileStream.CanSeek)
                {
                    fileStream.Position = startPosition;
                }
                // A trailing slash is trimmed before one is added: "in/" and "in" both give
                // "in/a.csv", and a null directory gives "/a.csv".
                var ftpPath = remoteDirectory?.TrimEnd('/') + "/" + fileName;

                // An existing remote file is deleted before the upload.
                if (_sftpClient.Exists(ftpPath))
                {
                    _sftpClient.DeleteFile(ftpPath);
                }
                _sftpClient.UploadFile(fileStream, ftpPath);
            });
        }

        // Writes contents of the file (as a string) to the remote directory
        public void WriteText(string fileName, string file, string remoteDirectory = null)
        {
            _retryPolicy.Execute(() =>
            {
                OpenConnection();
                // No separator is inserted, so the directory must end in "/": "out/" gives
                // "out/a.txt", and null gives "/a.txt".
                var ftpPath = (remoteDirectory ?? "/") + fileName;

                if (_sftpClient.Exists(ftpPath))
                {
                    _sftpClient.DeleteFile(ftpPath);
                }
                _sftpClient.WriteAllText(ftpPath, file);
            });
        }

        public void Dispose()
        {
            // Disconnect is only called while connected; the client is disposed either way.
            if (_sftpClient.IsConnected)
            {
                _sftpClient.Disconnect();
            }
            _sftpClient.Dispose();
        }
    }
}
