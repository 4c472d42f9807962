namespace Velrilin.Attachments.Spectrum.Shared.refresh_cache
{
    /// <summary>
    /// Marker for the natural key of a cached record; each refresh handler's comparer casts it to
    /// its own key class.
    /// </summary>
    public interface IRefreshCacheKey
    {
    }
}
