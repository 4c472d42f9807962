/*
 * Batch states run from 0 to 6 in order; ValidatedWithWarnings stands apart at 25.
 */
namespace PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters.BatchModels
{
    public enum BatchStatus
    {
        Open = 0,
        ValidationInProgress,
        Errors,
        Validated,
        UpdateInProgress,
        Updated,
        Canceled,
        ValidatedWithWarnings = 25
    }
}
