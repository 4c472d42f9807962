namespace Velrilin.Attachments.Sage300.ActionProcessors.Models
{
    /// <summary>
    /// The natural key of a cached record; each refresh handler's comparer casts it to its own key
    /// class.
    /// </summary>
    public interface IRefreshCacheKey
    {
    }
}
