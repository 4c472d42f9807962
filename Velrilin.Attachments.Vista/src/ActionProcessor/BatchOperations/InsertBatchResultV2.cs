/*
 * Reports a batch insert outcome, adding the batch lock state to success, error message and
 * inserted Batch. InitiallyLocked and LockedAfter are settable and no constructor sets them, so
 * they stay false until a caller assigns them, which must happen before ToBatchEntrySuccessOutput.
 * As with the success output, reading Batch on a failed result throws InvalidOperationException.
 */
using System;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    public class InsertBatchResultV2
    {
        private readonly Batch _batch;

        public bool InitiallyLocked { get; set; }
        public bool LockedAfter { get; set; }
        public bool Successful { get; }
        public string ErrorMessage { get; }

        public Batch Batch
        {
            get
            {
                if (!Successful)
                {
                    throw new InvalidOperationException($"Batch insert was not successful. Error Message: {ErrorMessage}");
                }

                return _batch;
            }
        }

        /// <summary>
        /// Reads the source result's Batch only when that result succeeded, because its getter
        /// throws on failure.
        /// </summary>
        internal InsertBatchResultV2(InsertBatchResultV1 ibr1)
        {
            Successful = ibr1.Successful;
            ErrorMessage = ibr1.ErrorMessage;
            _batch = ibr1.Successful ? ibr1.Batch : null;
        }

        internal InsertBatchResultV2(Batch batch)
        {
            _batch = batch ?? throw new ArgumentNullException(nameof(batch));
            Successful = true;
        }

        internal InsertBatchResultV2(string errorMessage)
        {
            ErrorMessage = errorMessage;
            Successful = false;
        }

        public BatchSuccessOutputV2 ToBatchEntrySuccessOutput()
        {
             // WasUnlocked is the inverse of InitiallyLocked: for example, an initially unlocked
             // batch gives true.
             return new BatchSuccessOutputV2
            {
                Locked = LockedAfter,
                WasUnlocked = !InitiallyLocked,
                Co =  Batch.Co,
                Mth = (BatchMonth)Batch.Mth,
                BatchId = Batch.BatchId,
                KeyID = (int) Batch.KeyId
            };        
        }
    }
}
