namespace Velrilin.Attachments.Vista.jc.v2.original_estimates.add
{
    /// <summary>
    /// Error texts of the original estimate handlers.
    /// </summary>
    public static class Messages
    {
        public const string OriginalEstimateAlreadyExists = "An original estimate already exists for this JCCo, Job, PhaseGroup, Phase and CostType.";
    }
}
