using System.IO;

namespace PriviNia.Core.ApiClient.Models
{
    /// <summary>
    /// An API answer that is not thrown on failure: the data on success, the raw body otherwise.
    /// </summary>
    public class WrappedHttpResponse<T>
    {
        public bool Successful { get; set; }

        public int StatusCode { get; set; }

        public T Data { get; set; }

        public Stream RawContent { get; set; }
    }
}
