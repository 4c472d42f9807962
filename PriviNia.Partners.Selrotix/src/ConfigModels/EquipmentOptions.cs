/*
 * Equipment settings of two kinds. EquipmentOptions extends the shared upload options with a
 * sold-date cutoff, excluded categories and dealer-to-vendor matching. The two SyncOptions
 * subclasses each carry a C# script that can override the SQL generator, one for
 * equipment-to-model and one for equipment-to-manufacturer relationships. The scripts are held as
 * plain strings and run elsewhere with the Relationship, ServiceRunner and Logger globals.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class EquipmentOptions : VpUploadOptions
    {
        [Title("Exclude Equipment sold before a given date?")]
        [Description("Any equipment whose 'SoldDate' value is before this date will not be uploaded. If a piece of equipment has no SoldDate value, it will be uploaded regardless.")]
        public DateTime? EquipExcludeSoldDate { get; set; }

        /// <summary>
        /// Plain string array with no default, so it stays null when the setting is absent from the
        /// config.
        /// </summary>
        [Title("Exclude Categories of Equipment")]
        [Description("List Tool Categories that will NOT be synced from Viewpoint.")]
        public string[] EquipCategoryExclusions { get; set; }

        [Title("Attempt to map Equipment 'dealers' to Vendors?")]
        [Description("If true, the system will attempt to match the 'Dealer' field of active, owned equipment to an existing Vendor. The mapping will be attempted by matching the text in the Dealer field to a Vendor's name.")]
        public bool MapDealersToVendors { get; set; } = false;
    }

    /// <summary>
    /// Both script-bearing classes share one shape: a SyncOptions subclass whose only added member
    /// is one script string.
    /// </summary>
    public class EquipmentToModelSyncOptions : SyncOptions
    {
        [Title("Relationship script for Equipment to SdbModels")]
        [Description("A C# script that you can use to override the Sql Generator behaviors. The available globals are: Relationship (a reference to the SQL generator), ServiceRunner (the service runner that is currently executing the SQL generator) and Logger (a logger available for you to write messages to the logs.)")]
        public string EquipmentToSdbModelCSharpScript { get; set; }
    }

    public  class EquipmentToSdbManufacturerSyncOptions : SyncOptions
    {
        [Title("Relationship script for Equipment to SdbManufacturers")]
        [Description("A C# script that you can use to override the Sql Generator behaviors. The available globals are: Relationship (a reference to the SQL generator), ServiceRunner (the service runner that is currently executing the SQL generator) and Logger (a logger available for you to write messages to the logs.)")]
        public string EquipmentToSdbManufacturerCSharpScript { get; set; }
    }
}
