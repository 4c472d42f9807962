/*
 * Holds one switch, off by default, that limits uploads to projects already synced.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class ProIntOptions
    {
        [Title("Procore Synced Projects Upload Filter")]
        public bool FilterForProcoreSyncedProjectsOnly { get; set; } = false;
    }
}
