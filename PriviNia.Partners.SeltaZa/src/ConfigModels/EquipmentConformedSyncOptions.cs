/*
 * Equipment conformed sync settings on top of SyncOptions; both flags are nullable bools, so a
 * missing setting stays null rather than becoming false.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public class EquipmentConformedSyncOptions:SyncOptions
    {
        [Title("Use Equipment.Cost_Center to join to Conformed CostCenter table")]
        [Description("If false or null, Conformed CostCenter table will be joined to using Equipment.LastJob.")]
        public bool? UseEquipmentCost_Center { get; set; }
        public bool? SyncEquipmentTypes { get; set; }
    }
}
