/*
 * Controls whether operations on individual objects run concurrently, and caps how many run at
 * once.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public class ParallelProcessOptions
    {
        [Title("Enable parallel processing (experimental)"), Description("When this is set, operations on individual objects will be run in parallel.")]
        public bool EnableParallelProcessing { get; set; }
        /// <summary>
        /// Initialised to 10, so a configuration that omits the value still gets a cap of 10.
        /// </summary>
        [Title("Max degree of parallelism"), Description("Optionally set how many objects can be processed in parallel. Default is 10.")]
        public int MaxDegreeOfParallelism { get; set; } = 10;
    }
}
