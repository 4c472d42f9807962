/*
 * Adds no members, so project conformed sync uses only the inherited SyncOptions settings.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public class ProjectConformedSyncOptions : SyncOptions
    {

    }
}
