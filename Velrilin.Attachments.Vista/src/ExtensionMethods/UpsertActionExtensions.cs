/*
 * Locks or unlocks a Batch record around its creation, using the supplied Locker inside the
 * caller's database transaction.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.shared;
using System.Data;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ExtensionMethods
{
    public static class UpsertActionExtensions
    {
        /// <summary>
        /// The lock key is made of company, month in the sortable "s" format (yyyy-MM-ddTHH:mm:ss)
        /// and batch id. A null batch is skipped. Success is always true, because any failure from
        /// Lock comes out as an exception.
        /// </summary>
        internal static async Task<BaseEventReturn> BeforeBatchCreate(this Batch batch, Locker locker, IDbTransaction transaction)
        {
            if (batch != null)
                await locker.Lock(new LockInput(batch.Co, batch.Mth.ToString("s"), batch.BatchId), transaction);
            return new BaseEventReturn() { Success = true };
        }

        internal static async Task<BaseEventReturn> AfterBatchCreate(this JObject inputJObject, Batch after, Locker locker, IDbTransaction transaction)
        {
            var lockInput = new LockInput(after.Co, after.Mth.ToString("s"), after.BatchId);
            // The input flag __lockBatch decides whether the new batch stays locked after
            // creation. When the flag is false, the same key is unlocked.
            if (inputJObject.Value<bool>("__lockBatch"))
                await locker.Lock(lockInput, transaction);
            else
                await locker.Unlock(lockInput, transaction);
            return new BaseEventReturn() { Success = true };
        }
    }
}
