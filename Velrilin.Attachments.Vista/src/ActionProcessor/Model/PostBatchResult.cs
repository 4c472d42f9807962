/*
 * Reports the outcome of posting a batch: a success holds the batch id, status and key, and a
 * failure holds only an error message.
 */
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using System;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class PostBatchResult
    {
        private int _batchId;
        private BatchStatus _status;
        private long _keyId;

        public string ErrorMessage { get; }

        /// <summary>
        /// Success constructor; it sets Successful to true so the guarded getters return the stored
        /// values.
        /// </summary>
        internal PostBatchResult(int batchId, BatchStatus status, long keyId)
        {
            _batchId = batchId;
            _status = status;
            _keyId = keyId;
            Successful = true;
        }
        /// <summary>
        /// Failure constructor; the id, status and key stay at their defaults and cannot be read,
        /// because the getters throw.
        /// </summary>
        internal PostBatchResult(string errorMessage)
        {
            ErrorMessage = errorMessage;
            Successful = false;
        }

        public bool Successful { get; }

        /// <summary>
        /// Throws InvalidOperationException when the post failed; the properties below call
        /// it when read, so they throw on failure.
        /// </summary>
        private void CheckSuccess()
        {
            if (!Successful)
            {
                throw new InvalidOperationException("Can't get this value as batch post was not successful.");
            }
        }

        /// <summary>
        /// The setters skip CheckSuccess, so a failed result accepts assignments but still throws
        /// on every read.
        /// </summary>
        public int BatchId { get { CheckSuccess(); return _batchId; }
            set => _batchId = value; }
        public BatchStatus Status { get { CheckSuccess(); return _status; }
            set => _status = value; }
        public long KeyId { get { CheckSuccess(); return _keyId; }
            set => _keyId = value; }
    }
}
