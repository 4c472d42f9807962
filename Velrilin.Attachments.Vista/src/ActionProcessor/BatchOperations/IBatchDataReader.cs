/*
 * Extends IDataReader with an async fetch of one record, as a JObject, by its long key.
 */
using Newtonsoft.Json.Linq;
using PriviNia.Core.Partners;

using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    public interface IBatchDataReader : IDataReader
    {
        Task<JObject> GetViewpointObjectAsync(long keyID);
    }
}
