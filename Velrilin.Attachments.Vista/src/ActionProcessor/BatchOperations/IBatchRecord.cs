/*
 * Generic contract that inserts a record asynchronously and returns the resulting record.
 */
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    public interface IBatchRecord<T>
    {
        Task<T> InsertAsync(T record);
    }
}
