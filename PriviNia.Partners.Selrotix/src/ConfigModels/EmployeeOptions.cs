/*
 * Employee upload settings: a termination-date cutoff on top of the shared VpUploadOptions, plus a
 * nested group of payroll employee settings. That group holds the payroll toggle, an optional
 * filter switch and the names of custom columns to read from the VP database.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System;
using System.Linq;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class EmployeeOptions : VpUploadOptions
    {
        /// <summary>
        /// Nullable, so leaving it unset turns the exclusion off.
        /// </summary>
        [Title("Exclude Employees Terminated Before a certain date?")]
        [Description("This option only applies to employees that have a value in their 'Date Terminated' box. (NOTE: This option will be ignored when uploading other records that are dependent on Employees, such as Jobs or Equipment.)")]
        public DateTime? EmployeeTerminatedExcludeDate { get; set; }

        [Title("Payroll Employee Options")]
        public PrEmployeeOptions PrEmployeeOptions { get; set; }
    }

    public class PrEmployeeOptions
    {
        [Title("Upload Payroll Employees?")]
        [Description("Enabling this will also upload Pr Classes and Pr Crafts which are related to Pr Employees.")]
        public bool UploadPrEmployees { get; set; } = false;

        /// <summary>
        /// Paired with CustomFieldNameEmployeeFilter, which names the column the filter reads; the
        /// flag alone supplies no column.
        /// </summary>
        [Title("Use an Employee Filter")]
        public bool UseEmployeeFilter { get; set; }

        [Title("Custom Field Name for Employee Filtering In The VP Database")]
        public string CustomFieldNameEmployeeFilter { get; set; }

        [Title("Custom Field Name for ExpenseApprover In The VP Database")]
        public string CustomFieldNameExpenseApprover { get; set; }

        [Title("Custom Field Name for Employee Email In The VP Database (if empty, email will be fetched from default Email field)")]
        public string CustomFieldNameEmployeeEmail { get; set; }

    }
}
