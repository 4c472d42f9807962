/*
 * Defines the settings for the spectrum/pr/1 action processor: one on/off switch per queued
 * action, grouped by data object under a titled Api section. Each switch's Description is the data
 * object action pointer under which the processor registers the matching handler. The processor
 * reads the switch to set that handler's ProcessQueuedEvent.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System.Net.Http;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.ConfigModels;


namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1
{
    public class PrActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        /// <summary>
        /// Creates every section up front, so a new config never holds a null section. Every bool
        /// inside starts false, so all actions stay off until enabled.
        /// </summary>
        public PrActionProcessorConfig()
        {
            ApiConfig = new Api()
            {
                Employees = new employees(),
                EmployeesDeductionsAddons = new employees_deductions_addons(),
                EmployeeEntities = new employee_entities(),
                PreTimeEmpImports = new pre_time_emp_imports(),
                Unions = new unions()
            };
        }

        [Title("spectrum/pr/1")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Each nested section is named after a pointer segment; Title sets its heading in the
        /// config schema.
        /// </summary>
        public class Api
        {
            [Title("Employees")]
            public employees Employees { get; set; }
            [Title("Employees Deductions/Add-ons")]
            public employees_deductions_addons EmployeesDeductionsAddons { get; set; }
            [Title("Employees Entities")]
            public employee_entities EmployeeEntities { get; set; }
            [Title("Pre Time Employee Imports")]
            public pre_time_emp_imports PreTimeEmpImports { get; set; }
            [Title("Unions")]
            public unions Unions { get; set; }
        }

        public class employee_entities
        {
            [Description("spectrum/pr/1/employee_entities/upsert")]
            public bool Enable_upsert { get; set; }
        }

        public class employees_deductions_addons
        {
            [Description("spectrum/pr/1/empl_deducts_addons/upsert")]
            public bool Enable_upsert { get; set; }
        }

        /// <summary>
        /// Eight switches, one per employee action. Each v2 switch is independent of its v1
        /// counterpart, so both versions of an action can be enabled at once.
        /// </summary>
        public class employees
        {
            [Description("spectrum/pr/1/employees/add_required")]
            public bool Enable_add_required { get; set; }

            [Description("spectrum/pr/1/employees/add_required_v2")]
            public bool Enable_add_required_v2 { get; set; }

            [Description("spectrum/pr/1/employees/chg_personal_info")]
            public bool Enable_chg_personal_info { get; set; }

            [Description("spectrum/pr/1/employees/chg_required")]
            public bool Enable_chg_required { get; set; }

            [Description("spectrum/pr/1/employees/chg_required_v2")]
            public bool Enable_chg_required_v2 { get; set; }

            [Description("spectrum/pr/1/employees/chg_payroll_tax")]
            public bool Enable_chg_payroll_tax { get; set; }

            [Description("spectrum/pr/1/employees/chg_payroll_tax_v2")]
            public bool Enable_chg_payroll_tax_v2 { get; set; }

            [Description("spectrum/pr/1/employees/chg_user_defined")]
            public bool Enable_chg_user_defined { get; set; }
        }

        public class unions
        {
            [Description("spectrum/pr/1/unions/upsert")]
            public bool Enable_upsert { get; set; }
        }

        public class pre_time_emp_imports
        {
            /// <summary>
            /// The pointer segment keeps the hyphen in pre-time_emp_imports, and the registration
            /// pointer uses exactly that text.
            /// </summary>
            [Description("spectrum/pr/1/pre-time_emp_imports/add_many")]
            public bool Enable_add_many { get; set; }
        }
    }
}
