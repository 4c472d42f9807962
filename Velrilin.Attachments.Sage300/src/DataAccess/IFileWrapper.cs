/*
 * Interface over two file operations: writing bytes to a path and testing whether a path exists.
 */
namespace Velrilin.Attachments.Sage300.DataAccess
{
    public interface IFileWrapper
    {
        void WriteAllBytes(string filePath, byte[] bytes);
        bool Exists(string filePath);
    }
}
