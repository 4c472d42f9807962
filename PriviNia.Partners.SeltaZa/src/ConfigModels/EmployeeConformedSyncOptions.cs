/*
 * Adds no members, so employee conformed sync uses only the inherited SyncOptions settings.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public class EmployeeConformedSyncOptions : SyncOptions
    {

    }
}
