using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    /// <summary>
    /// Settings for the conformed sync, with one options object per record type. Each property can
    /// be null when it is left out of the stored config.
    /// </summary>
    public class SeltaZaConformedSyncConfig : ConfigBase
    {
        // Employee Sync Options
        [Title("Employee Sync Options")]
        public EmployeeConformedSyncOptions EmployeeSyncOptions { get; set; }

        // Union Sync Options
        [Title("Employee Union Sync Options")]
        public SyncOptions UnionSyncOptions { get; set; }

        // Wage Class Sync Options
        [Title("Employee Wage Class Sync Options")]
        public SyncOptions WageClassSyncOptions { get; set; }

        // Customer Sync Options
        [Title("Customer Sync Options")]
        public SyncOptions CustomerSyncOptions { get; set; }

        // Equipment Sync Options
        [Title("Equipment Sync Options")]
        public EquipmentConformedSyncOptions EquipmentSyncOptions { get; set; }

        // EquipmentModel Sync Options
        [Title("EquipmentModel Sync Options")]
        public SyncOptions EquipmentModelSyncOptions { get; set; }

        // EquipmentCategory Sync Options
        [Title("EquipmentCategory Sync Options")]
        public SyncOptions EquipmentCategorySyncOptions { get; set; }

        // EquipmentManufacturer Sync Options
        [Title("EquipmentManufacturer Sync Options")]
        public SyncOptions EquipmentManufacturerSyncOptions { get; set; }

        // Location Sync Options
        [Title("Equipment Location Sync Options")]
        public SyncOptions LocationSyncOptions { get; set; }

        // Job Sync Options
        [Title("Job Sync Options")]
        public SyncOptions JobSyncOptions { get; set; }

        // JobToProject Sync Options
        [Title("Job to Project Employees Sync Options")]
        public SyncOptions JobToProjectEmployees { get; set; }

        // Vendor Sync Options
        [Title("Vendor Sync Options")]
        public SyncOptions VendorSyncOptions { get; set; }

        // WorkOrder Sync Options
        [Title("Work Order Sync Options")]
        public SyncOptions WorkOrderSyncOptions { get; set; }

        // Department Sync Options
        [Title("Department Sync Options")]
        public SyncOptions DepartmentSyncOptions { get; set; }

        // Project Sync Options
        [Title("Project Sync Options")]
        public ProjectConformedSyncOptions ProjectSyncOptions { get; set; }

        // Contact Sync Options
        [Title("Contact Sync Options")]
        public SyncOptions ContactSyncOptions { get; set; }

        // Cost Center Sync Options
        [Title("Cost Center Sync Options"), Description("This Feature is also needed if you would like to use cost centers on Employees.")]
        public SyncOptions CostCenterOptions { get; set; }
        
        // Cost Code Sync Options
        [Title("Cost Code Sync Options")]
        public SyncOptions CostCodeOptions { get; set; }
    }
}
