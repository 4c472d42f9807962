/*
 * Extends SyncOptions with one boolean, titled as asking whether an employee filter is used.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Selrotix.ConfigModels.ConformedSync
{
    public class PrEmployeeToEmployeeSyncOptions : SyncOptions
    {
        [Title("Employee Filter Used?")]
        public bool EmployeeFilterUsed { get; set; }
    }
}
