/*
 * Defines the file operations an FTP or SFTP connector offers: listing, downloading, deleting,
 * writing and creating directories. Callers release the connector through Dispose.
 */
using System;
using System.IO;

namespace PriviNia.Partners.GenericConnector.Ftp
{
    public interface IFtpConnector : IDisposable
    {
        string[] GetFileList(string filePath);
        void DeleteFile(string matchingFile);
        byte[] DownloadFile(string matchingFile);
        void WriteFile(string fileName, Stream stream, string directory);
        void CreateDirectoryIfNotExist(string directory);
    }
}
