/*
 * Adds no members, so it carries only what SyncOptions defines.
 */
using PriviNia.Core.ConfigModels.Synchronizer;

namespace PriviNia.Partners.Selrotix.ConfigModels.ConformedSync
{
    public class PmFirmContactConformedSyncOptions : SyncOptions
    {

    }
}
