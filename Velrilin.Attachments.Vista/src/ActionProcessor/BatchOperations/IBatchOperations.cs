/*
 * Async batch lifecycle: create a batch for a company and month, then lock, unlock, validate and
 * post it. Each of those four later steps has two overloads, one naming the batch by company,
 * month and batch id, the other by a single long key id. Validation also takes a company name that
 * defaults to "co", and creation takes options that default to null.
 */
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    public interface IBatchOperations
    {
        Task<InsertBatchResultV1> CreateBatchAsync(int company, BatchMonth batchMonth, CreateBatchOptions createBatchToInsert = null);
        Task<PostBatchResult> PostBatchAsync(int company, BatchMonth batchMonth, int batchId);
        Task<PostBatchResult> PostBatchAsync(long keyId);
        Task<ValidateBatchResult> ValidateBatchAsync(int company, BatchMonth batchMonth, int batchId, string companyName = "co");
        Task<ValidateBatchResult> ValidateBatchAsync(long keyId, string companyName = "co");
        Task<UnlockBatchResult> UnlockBatchAsync(int company, BatchMonth batchMonth, int batchId);
        Task<UnlockBatchResult> UnlockBatchAsync(long keyId);
        Task<LockBatchResult> LockBatchAsync(int company, BatchMonth batchMonth, int batchId);
        Task<LockBatchResult> LockBatchAsync(long keyId);
    }
}
