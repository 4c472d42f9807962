/*
 * Reports whether an attempt to unlock a batch succeeded, with an optional error message that
 * defaults to null.
 */
namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    public class UnlockBatchResult
    {
        public bool Successful { get; }
        public string ErrorMessage { get; }

        internal UnlockBatchResult(bool successful, string errorMessage = null)
        {
            Successful = successful;
            ErrorMessage = errorMessage;
        }
    }
}
