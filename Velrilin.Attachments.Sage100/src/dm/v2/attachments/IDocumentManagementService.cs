/*
 * Declares fetching document bytes from a URL, writing them to a path, attaching a document to an
 * entity and linking a stored document to one.
 */
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage100.dm.v2.attachments
{
    public interface IDocumentManagementService
    {
        Task<byte[]> GetDocumentFromUrl(string url);
        WriteDocumentResult WriteDocument(string documentPath, byte[] bytes, bool readOnly);
        /// <summary>
        /// Takes both a file name or URL and a separate URL for the file bytes.
        /// </summary>
        Task<JObject> AttachDocument(LinkDocumentDetail detail, string baseDirectory, string fileNameOrUrl, bool readOnly, string fileBytesUrl);
        JObject LinkDocumentToEntity(string baseDocumentPath, string fullDocumentPath, LinkDocumentDetail documentDetail, bool isWebAttachment);
    }
}
