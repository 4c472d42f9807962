/*
 * Fetches a file from a URL asynchronously and returns it as a byte array.
 */
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage300.DataAccess
{
    public interface IFileApiDataAccess
    {
        Task<byte[]> GetFileFromUrl(string url);
    }
}
