/*
 * Sync options holding an array of maps, each pairing a SubcontractStatus value with a conformed
 * status string, in the same shape as the purchase order status maps.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Selrotix.Models;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class SubcontractSyncOptions : SyncOptions
    {
        public SubcontractStatusMap[] SubcontractStatusMaps { get; set; }

        public class SubcontractStatusMap
        {
            public SubcontractStatus SubcontractStatus { get; set; }

            public string ConformedStatus { get; set; }
        }
    }
}
