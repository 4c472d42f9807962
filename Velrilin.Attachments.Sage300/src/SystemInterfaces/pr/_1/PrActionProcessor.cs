/*
 * A queued action service that routes payroll employee actions to their handlers. Its constructor
 * registers an add handler and a change handler for six record kinds: employees, pay, states,
 * deductions, taxes and fringes. Each handler is registered under an action path string together
 * with its own queued-handler settings read from PrActionProcessorConfig. The attribute makes the
 * service known under its runner name, with that config type and the shared system config type.
 * Adding a new action needs a handler class, a config property and a matching registration here.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_fringes.Add;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_fringes.change;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_pay.add;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_pay.change;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_states.add;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_states.change;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_taxes.add;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_taxes.change;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_deductions.add;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_deductions.change;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employees.add;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employees.change;
using System.Threading;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1
{
    /// <summary>
    /// The two types given here set the shapes of Config and the system config. The base class uses
    /// them as its generic arguments.
    /// </summary>
    [ServiceRunner("sage300/pr/1 Action Processor", typeof(PrActionProcessorConfig), typeof(Sage300SystemConfig))]
    public class PrActionProcessor : QueuedActionHandlerApiServiceV2<PrActionProcessorConfig, Sage300SystemConfig>
    {
        /// <summary>
        /// Registration happens in the constructor, after the base constructor has run, because
        /// each call reads a property from Config.
        /// </summary>
        public PrActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            // Employee

            RegisterHandlerForDataObjectAction<AddEmployeeActionHandler>(
                "sage300/pr/1/employees/add", Config.Employee_Add_Config);

            // The paths follow the form "sage300/pr/1/<record kind>/<add|change>". A path string
            // that does not match the action names sent to the service means that handler is never
            // chosen.
            RegisterHandlerForDataObjectAction<ChangeEmployeeActionHandler>(
                "sage300/pr/1/employees/change", Config.Employee_Change_Config);

            // Employee Pay

            RegisterHandlerForDataObjectAction<AddEmployeePayActionHandler>(
                "sage300/pr/1/employee_pays/add", Config.Employee_Pay_Add_Config);

            // The path uses "employee_pays", while the handler namespace uses "employee_pay". The
            // registered string is what matters here, not the namespace.
            RegisterHandlerForDataObjectAction<ChangeEmployeePayActionHandler>(
                "sage300/pr/1/employee_pays/change", Config.Employee_Pay_Change_Config);

            //Employee state

            RegisterHandlerForDataObjectAction<AddEmployeeStateActionHandler>(
                "sage300/pr/1/employee_states/add", Config.Employee_State_Add_Config);

            // The add and change handlers for states each get their own config, so their queue
            // settings can be tuned separately.
            RegisterHandlerForDataObjectAction<ChangeEmployeeStateActionHandler>(
                "sage300/pr/1/employee_states/change", Config.Employee_State_Change_Config);

            // Employee deductions

            RegisterHandlerForDataObjectAction<AddEmployeeDeductionActionHandler>(
               "sage300/pr/1/employee_deductions/add", Config.Employee_Deductions_Add_Config);

            // Deductions follow the same pattern: one handler type per path, each with a separate
            // config property.
            RegisterHandlerForDataObjectAction<ChangeEmployeeDeductionActionHandler>(
               "sage300/pr/1/employee_deductions/change", Config.Employee_Deductions_Change_Config);

            // Employee Taxes

            RegisterHandlerForDataObjectAction<AddEmployeeTaxActionHandler>(
               "sage300/pr/1/employee_taxes/add", Config.Employee_Taxes_Add_Config);

            // Each tax handler reads only its own config property. A property left unset in the
            // config is passed through as it is.
            RegisterHandlerForDataObjectAction<ChangeEmployeeTaxActionHandler>(
               "sage300/pr/1/employee_taxes/change", Config.Employee_Taxes_Change_Config);

            // Employee Fringes

            RegisterHandlerForDataObjectAction<AddEmployeeFringeActionHandler>(
               "sage300/pr/1/employee_fringes/add", Config.Employee_Fringe_Add_Config);

            // This is the last registration. The order of registration follows the record kinds
            // and differs from the order of the properties in the config class.
            RegisterHandlerForDataObjectAction<ChangeEmployeeFringeActionHandler>(
                 "sage300/pr/1/employee_fringes/change", Config.Employee_Fringe_Change_Config);
        }
    }

    /// <summary>
    /// Holds one queued-action setting for each registered action. The constructor above reads each
    /// of the twelve properties exactly once, so renaming a property means changing its
    /// registration too.
    /// </summary>
    public class PrActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        /// <summary>
        /// The Title attribute comes from the config schema attributes and gives each setting a
        /// readable label.
        /// </summary>
        [Title("Employee Add Action Configuration")]
        public QueuedActionHandlerConfig Employee_Add_Config { get; set; }

        [Title("Employee Pay Add Action Configuration")]
        public QueuedActionHandlerConfig Employee_Pay_Add_Config { get; set; }

        /// <summary>
        /// The properties are declared in an order that differs from the constructor's. Only the
        /// names link them.
        /// </summary>
        [Title("Employee Taxes Add Action Configuration")]
        public QueuedActionHandlerConfig Employee_Taxes_Add_Config { get; set; }

        [Title("Employee Taxes Change Action Configuration")]
        public QueuedActionHandlerConfig Employee_Taxes_Change_Config { get; set; }

        [Title("Employee Change Action Configuration")]
        public QueuedActionHandlerConfig Employee_Change_Config { get; set; }

        [Title("Employee Pay Change Action Configuration")]
        public QueuedActionHandlerConfig Employee_Pay_Change_Config { get; set; }

        [Title("Employee State Add Action Configuration")]
        public QueuedActionHandlerConfig Employee_State_Add_Config { get; set; }

        [Title("Employee State Change Action Configuration")]
        public QueuedActionHandlerConfig Employee_State_Change_Config { get; set; }

        [Title("Employee Fringes Add Action Configuration")]
        public QueuedActionHandlerConfig Employee_Fringe_Add_Config { get; set; }

        [Title("Employee Fringe Change Action Configuration")]
        public QueuedActionHandlerConfig Employee_Fringe_Change_Config { get; set; }

        [Title("Employee Deductions Add Action Configuration")]
        public QueuedActionHandlerConfig Employee_Deductions_Add_Config { get; set; }

        [Title("Employee Deductions Change Action Configuration")]
        public QueuedActionHandlerConfig Employee_Deductions_Change_Config { get; set; }
    }
}
