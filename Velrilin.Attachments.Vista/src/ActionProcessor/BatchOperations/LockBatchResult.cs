/*
 * Reports whether an attempt to lock a batch succeeded, with an optional error message that
 * defaults to null.
 */
namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    public class LockBatchResult
    {
        public bool Successful { get; }
        public string ErrorMessage { get; }

        internal LockBatchResult(bool successful, string errorMessage = null)
        {
            Successful = successful;
            ErrorMessage = errorMessage;
        }
    }
}
