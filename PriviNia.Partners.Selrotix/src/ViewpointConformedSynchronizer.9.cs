/*
 * Synchronizes Selrotix source records into the conformed account database, one entity area per
 * method. Each method builds a mapping object from the service and organization IDs, that area's
 * sync options from Config where it takes any, and the shared conformed context. It then awaits
 * ExecuteAsync, or ExecuteInsertAsync for job shipping addresses, typed by source and target
 * model.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Selrotix.ConfigModels.ConformedSync;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.SqlGenerators.Conformed;
using SqlGenerator;
using SqlGenerator.FieldRelationships;

namespace PriviNia.Partners.Selrotix
{
    public partial class ViewpointConformedSynchronizer : Synchronizer<ViewpointConformedSynchronizerConfig>
    {
        internal virtual async Task SynchronizeCustomersAsync(AccountDbContext conformed)
        {
            var customerToCustomer = new CustomerToCustomer(ServiceId, OrganizationId, Config.CustomerToCustomerSyncOptions, conformed);
            await ExecuteAsync<Models.Customer, Core.ConformedDbModels.Customer>(customerToCustomer);
        }

        /// <summary>
        /// The shipping-address insert is awaited to completion before the cost-center mapping is
        /// even built, so the two steps run strictly in sequence on the same context.
        /// </summary>
        internal virtual async Task SynchronizeJobsAsync(AccountDbContext conformed)
        {
            // Unlike the other mappings, this one receives neither ServiceId nor sync options from
            // Config.
            var jobShippingAddressToAddress = new JobShippingAddressToAddress(OrganizationId, conformed);
            await ExecuteInsertAsync<Job, Address>(jobShippingAddressToAddress);

            var jobToCostCenter = new JobToCostCenter(ServiceId, OrganizationId, Config.JobToCostCenterSyncOptions, conformed);
            await ExecuteAsync<Job, Core.ConformedDbModels.CostCenter>(jobToCostCenter);
        }

        /// <summary>
        /// Locations are derived from Job records rather than from a separate source model.
        /// </summary>
        internal virtual async Task SynchronizeLocationsAsync(AccountDbContext conformed)
        {
            var jobToLocation = new JobToLocation(ServiceId, OrganizationId, Config.JobToLocationSyncOptions, conformed);
            await ExecuteAsync<Job, Location>(jobToLocation);
        }

        internal virtual async Task SynchronizeVendorsAsync(AccountDbContext conformed)
        {
            var vendorToVendor = new VendorToVendor(ServiceId, OrganizationId, Config.VendorToVendorSyncOptions, conformed);
            await ExecuteAsync<Models.Vendor, Core.ConformedDbModels.Vendor>(vendorToVendor);
        }
    }
}
