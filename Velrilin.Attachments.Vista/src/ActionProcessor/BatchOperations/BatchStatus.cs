/*
 * Batch states with explicit numbers, so reordering members keeps their values but renumbering
 * does not; ValidationWarnings jumps from the 0–6 run to 25, and each multiword state carries a
 * Description with display text.
 */
using System.ComponentModel;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    public enum BatchStatus
    {
        Open = 0,
        [Description("Validation in Progress")]
        ValidationInProgress = 1,
        [Description("Validation Errors")]
        ValidationErrors = 2,
        Validated = 3,
        [Description("Posting in Progress")]
        PostingInProgress = 4,
        [Description("Update Successful")]
        UpdateSuccessful = 5,
        Canceled = 6,

        [Description("Validation Warnings")]
        ValidationWarnings = 25,
    }
}
