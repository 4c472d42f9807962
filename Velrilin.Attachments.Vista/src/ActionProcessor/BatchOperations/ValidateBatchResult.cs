/*
 * Reports a batch validation outcome: the parameterless constructor marks success, while the other
 * stores an error message and marks failure.
 */
namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    public class ValidateBatchResult
    {
        public bool Successful { get; }
        public string ErrorMessage { get; }

        internal ValidateBatchResult()
        {
            Successful = true;
        }

        internal ValidateBatchResult(string errorMessage)
        {
            ErrorMessage = errorMessage;
            Successful = false;
        }
    }
}
