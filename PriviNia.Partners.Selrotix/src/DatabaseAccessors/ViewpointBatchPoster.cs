namespace PriviNia.Partners.Selrotix.DatabaseAccessors
{
    /// <summary>
    /// Posts imported Viewpoint batches. ViewpointDatabaseMutator only declares a Poster of this
    /// type, which nothing sets or calls in this library, so it has no members here.
    /// </summary>
    public class ViewpointBatchPoster
    {
    }
}
