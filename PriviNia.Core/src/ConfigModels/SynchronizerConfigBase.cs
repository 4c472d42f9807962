namespace PriviNia.Core.ConfigModels
{
    /// <summary>
    /// Base of a synchronizer configuration that carries filters for its SQL generators.
    /// </summary>
    public class SynchronizerConfigBase<TFilter> : ConfigBase where TFilter : SqlGeneratorFilter
    {
        [ServiceConfigSchema.Attributes.Title("Synchronizer filters")]
        public TFilter[] SynchronizerFilters { get; set; }
    }
}
