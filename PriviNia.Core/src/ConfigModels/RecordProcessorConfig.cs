using PriviNia.Core.RecordProcessor;

namespace PriviNia.Core.ConfigModels
{
    /// <summary>
    /// Base of an upload processor's configuration: the options that its record processor reads
    /// (the runner hands its config on as IRecordProcessorOptions).
    /// </summary>
    public class RecordProcessorConfig : ConfigBase, IRecordProcessorOptions
    {
        public bool DoNotOverwriteObjectsQueuedToDownload { get; set; }

        public RecordProcessorUpdateStrategy? UpdateStrategy { get; set; }
    }
}
