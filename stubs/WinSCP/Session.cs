// Stand-in for WinSCP's .NET assembly (namespace WinSCP), which drives the Windows program
// WinSCP.exe and can't run here. Only the members that the connector calls are here.
// The transfer goes through FluentFTP for FTP and FTPS; when SessionOptions.HostName names an
// existing local folder, that folder stands for the server root and files are moved on disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using FluentFTP;

namespace WinSCP
{
    public enum Protocol { Sftp = 0, Scp = 1, Ftp = 2, Webdav = 3, S3 = 4 }

    public enum FtpSecure { None = 0, Implicit = 1, Explicit = 3 }

    public sealed class SessionOptions
    {
        public Protocol Protocol { get; set; }
        public string HostName { get; set; }
        public int PortNumber { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public FtpSecure FtpSecure { get; set; }
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(15);
    }

    public class SessionException : Exception
    {
        public SessionException(string message, Exception inner = null) : base(message, inner) { }
    }

    public class SessionLocalException : SessionException
    {
        public SessionLocalException(string message, Exception inner = null) : base(message, inner) { }
    }

    public class SessionRemoteException : SessionException
    {
        public SessionRemoteException(string message, Exception inner = null) : base(message, inner) { }
    }

    public sealed class RemoteFileInfo
    {
        public string Name { get; internal set; }
        public string FullName { get; internal set; }
        public bool IsDirectory { get; internal set; }
    }

    public sealed class RemoteDirectoryInfo
    {
        public IList<RemoteFileInfo> Files { get; internal set; }
    }

    public class OperationResultBase
    {
        public IList<SessionRemoteException> Failures { get; } = new List<SessionRemoteException>();
        public bool IsSuccess => Failures.Count == 0;
    }

    public sealed class TransferOperationResult : OperationResultBase { }

    public sealed class RemovalOperationResult : OperationResultBase { }

    public sealed class Session : IDisposable
    {
        private SessionOptions _options;
        private FtpClient _ftp;
        private string _localRoot;

        public bool Opened { get; private set; }

        public void Open(SessionOptions sessionOptions)
        {
            if (Opened) throw new InvalidOperationException("Session is already opened");
            _options = sessionOptions ?? throw new ArgumentNullException(nameof(sessionOptions));
            if (!string.IsNullOrEmpty(sessionOptions.HostName) && Path.IsPathRooted(sessionOptions.HostName) && Directory.Exists(sessionOptions.HostName))
            {
                _localRoot = sessionOptions.HostName;
            }
            else if (sessionOptions.Protocol == Protocol.Ftp)
            {
                _ftp = new FtpClient(sessionOptions.HostName, new NetworkCredential(sessionOptions.UserName, sessionOptions.Password), sessionOptions.PortNumber);
                _ftp.Config.EncryptionMode = sessionOptions.FtpSecure == FtpSecure.Implicit ? FtpEncryptionMode.Implicit
                    : sessionOptions.FtpSecure == FtpSecure.Explicit ? FtpEncryptionMode.Explicit : FtpEncryptionMode.None;
                _ftp.Config.ConnectTimeout = _ftp.Config.ReadTimeout = _ftp.Config.DataConnectionConnectTimeout = (int)sessionOptions.Timeout.TotalMilliseconds;
                Remote(() => _ftp.Connect());
            }
            else
            {
                throw new SessionLocalException($"The WinSCP stand-in serves FTP and local folders only, not {sessionOptions.Protocol}.");
            }
            Opened = true;
        }

        public RemoteDirectoryInfo ListDirectory(string path)
        {
            EnsureOpened();
            if (_localRoot != null)
            {
                var dir = new DirectoryInfo(Local(path));
                if (!dir.Exists) throw new SessionRemoteException($"Error listing directory '{path}'. No such file or directory.");
                var files = dir.GetFileSystemInfos().Select(f => new RemoteFileInfo
                {
                    Name = f.Name,
                    FullName = Normalize(path).TrimEnd('/') + "/" + f.Name,
                    IsDirectory = f is DirectoryInfo
                });
                return new RemoteDirectoryInfo { Files = files.ToList() };
            }
            var items = Remote(() => _ftp.GetListing(string.IsNullOrEmpty(path) ? "/" : path));
            return new RemoteDirectoryInfo
            {
                Files = items.Select(i => new RemoteFileInfo { Name = i.Name, FullName = i.FullName, IsDirectory = i.Type == FtpObjectType.Directory }).ToList()
            };
        }

        public bool FileExists(string path)
        {
            EnsureOpened();
            return _localRoot != null ? File.Exists(Local(path)) || Directory.Exists(Local(path)) : Remote(() => _ftp.FileExists(Normalize(path)));
        }

        /// <summary>
        /// Here the remote path names a single file that is copied as it stands, whereas WinSCP's
        /// GetFiles takes a path ending in a file mask and can download many files and folders in
        /// one call; no mask is expanded here.
        /// </summary>
        public TransferOperationResult GetFiles(string remotePath, string localPath)
        {
            EnsureOpened();
            var result = new TransferOperationResult();
            Try(result, () =>
            {
                if (_localRoot != null) File.Copy(Local(remotePath), localPath, true);
                else if (_ftp.DownloadFile(localPath, Normalize(remotePath)) != FtpStatus.Success) throw new SessionRemoteException($"Can't download '{remotePath}'.");
            });
            return result;
        }

        /// <summary>
        /// One local file goes to one remote path per call, whereas WinSCP's PutFiles also takes a
        /// mask or a whole folder.
        /// </summary>
        public TransferOperationResult PutFiles(string localPath, string remotePath)
        {
            EnsureOpened();
            var result = new TransferOperationResult();
            Try(result, () =>
            {
                if (_localRoot != null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Local(remotePath)));
                    File.Copy(localPath, Local(remotePath), true);
                }
                else if (_ftp.UploadFile(localPath, Normalize(remotePath), FtpRemoteExists.Overwrite, true) != FtpStatus.Success)
                {
                    throw new SessionRemoteException($"Can't upload to '{remotePath}'.");
                }
            });
            return result;
        }

        /// <summary>
        /// Only one file is deleted here, whereas WinSCP's RemoveFiles also takes a mask and
        /// removes folders.
        /// </summary>
        public RemovalOperationResult RemoveFiles(string path)
        {
            EnsureOpened();
            var result = new RemovalOperationResult();
            Try(result, () =>
            {
                if (_localRoot != null) File.Delete(Local(path));
                else _ftp.DeleteFile(Normalize(path));
            });
            return result;
        }

        public void Close()
        {
            _ftp?.Disconnect();
            _ftp?.Dispose();
            _ftp = null;
            _localRoot = null;
            Opened = false;
        }

        public void Dispose()
        {
            if (Opened) Close();
        }

        private void EnsureOpened()
        {
            if (!Opened) throw new InvalidOperationException("Session is not opened");
        }

        private static string Normalize(string path) => "/" + string.Join("/", (path ?? "").Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries));

        private string Local(string path) => Path.Combine(_localRoot, Normalize(path).TrimStart('/'));

        private static T Remote<T>(Func<T> call)
        {
            try { return call(); }
            catch (SessionException) { throw; }
            catch (Exception e) { throw new SessionRemoteException(e.Message, e); }
        }

        private static void Remote(Action call) => Remote(() => { call(); return 0; });

        private static void Try(OperationResultBase result, Action action)
        {
            try { action(); }
            catch (Exception e) { result.Failures.Add(e as SessionRemoteException ?? new SessionRemoteException(e.Message, e)); }
        }
    }
}
