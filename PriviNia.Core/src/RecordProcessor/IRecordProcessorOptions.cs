namespace PriviNia.Core.RecordProcessor
{
    /// <summary>
    /// UpdateStrategy is nullable, so null means no strategy was chosen.
    /// </summary>
    public interface IRecordProcessorOptions
    {
        /// <summary>
        /// Indicates that records that are currently queued to download should not be overwritten.
        /// </summary>
        bool DoNotOverwriteObjectsQueuedToDownload { get; }

        /// <summary>
        /// A null UpdateStrategy means the option gives no strategy.
        /// </summary>
        RecordProcessorUpdateStrategy? UpdateStrategy { get; }
    }
}
