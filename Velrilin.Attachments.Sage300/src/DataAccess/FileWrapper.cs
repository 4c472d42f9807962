/*
 * Thin disk layer that writes bytes to a path and tests whether a file exists.
 */
using System.IO;

namespace Velrilin.Attachments.Sage300.DataAccess
{
    public class FileWrapper : IFileWrapper
    {
        public void WriteAllBytes(string filePath, byte[] bytes)
        {
            // Builds any missing parent folders first; folders that already exist are left alone.
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            File.WriteAllBytes(filePath, bytes);
        }

        public bool Exists(string path) => File.Exists(path);
    }
}
