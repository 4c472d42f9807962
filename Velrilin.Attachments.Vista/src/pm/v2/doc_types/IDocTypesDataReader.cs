using PriviNia.Core.Partners;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.pm.v2.doc_types
{
    /// <summary>
    /// IDataReader here is the PriviNia.Core.Partners interface, not System.Data's.
    /// </summary>
    public interface IDocTypesDataReader : IDataReader
    {
        JObject GetDocType(string docType);
    }
}
