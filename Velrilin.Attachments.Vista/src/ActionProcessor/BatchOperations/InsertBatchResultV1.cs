/*
 * Reports the outcome of a batch insert: either success holding the inserted Batch, or failure
 * holding an error message. Reading Batch on a failed result throws InvalidOperationException with
 * that message, so callers check Successful first. ToBatchEntrySuccessOutput reads Batch as well,
 * so it also throws on failure.
 */
using System;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    public class InsertBatchResultV1
    {
        private readonly Batch _batch;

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
        /// Rejects a null batch, so a successful result always holds one.
        /// </summary>
        internal InsertBatchResultV1(Batch batch)
        {
            _batch = batch ?? throw new ArgumentNullException(nameof(batch));
            Successful = true;
        }

        internal InsertBatchResultV1(string errorMessage)
        {
            ErrorMessage = errorMessage;
            Successful = false;
        }

        public BatchSuccessOutputV1 ToBatchEntrySuccessOutput()
        {
             // Copies the batch keys into the output, casting Mth to BatchMonth and KeyId to int.
             return new BatchSuccessOutputV1
            {
                Co =  Batch.Co,
                Mth = (BatchMonth)Batch.Mth,
                BatchId = Batch.BatchId,
                KeyID = (int) Batch.KeyId
            };        
        }
    }
}
