/*
 * Runs the spectrum/pr/1 queued action processor. The constructor registers one handler type per
 * data object action pointer, and the matching bool in PrActionProcessorConfig switches each one
 * on. Twelve pointers are registered: eight employee actions, plus one each for deductions and
 * add-ons, employee entities, pre-time employee imports and unions. Two ServiceRunner subclasses
 * expose the same processor under a cloud name and a connector app name.
 */
using Autofac;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Core;
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;


namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1
{
    /// <summary>
    /// Adds only the runner attribute and passes every constructor argument unchanged to
    /// PrActionProcessor.
    /// </summary>
    [ServiceRunner("spectrum/pr/1 Action Processor", typeof(PrActionProcessorConfig), typeof(SpectrumSystemConfig))]
    public class CloudServiceActionProcessor : PrActionProcessor
    {
        public CloudServiceActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
        }
    }

    [ServiceRunner("spectrum/pr/1 Action Processor - Connector App", typeof(PrActionProcessorConfig), typeof(SpectrumSystemConfig))]
    public class ConnectorAppActionProcessor : PrActionProcessor
    {
        public ConnectorAppActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
        }
    }

    /// <summary>
    /// Abstract, so only the two runner subclasses are created.
    /// </summary>
    public abstract class PrActionProcessor : QueuedActionHandlerApiServiceV2<PrActionProcessorConfig, SpectrumSystemConfig>
    {

        /// <summary>
        /// Registration reads Config, so it has to run after the base constructor. If Config or
        /// ApiConfig is null, every handler is still registered, with ProcessQueuedEvent false.
        /// </summary>
        protected PrActionProcessor(
            IServiceJobContext jobContext,
            CancellationToken cancellationToken, 
            IHttpClientFactory httpClientFactory,
            ILogger logger) 
            : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
            // Employees
            const string add_required_data_object_pointer = "spectrum/pr/1/employees/add_required";
            // Each switch falls back to false through the null-conditional chain. For example, a
            // config whose Employees section is null turns off this action and the other seven
            // employee actions.
            RegisterHandlerForDataObjectAction<employees.add.AddRequiredEmployeeSpectrumActionHandler>(add_required_data_object_pointer, 
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Employees?.Enable_add_required ?? false
                }
            );

            const string add_required_v2_data_object_pointer = "spectrum/pr/1/employees/add_required_v2";
            // The v2 pointer has its own handler type and its own switch, separate from
            // add_required.
            RegisterHandlerForDataObjectAction<employees.add_v2.AddRequiredEmployeeV2ActionHandler>(add_required_v2_data_object_pointer,
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Employees?.Enable_add_required_v2 ?? false
                }
            );

            const string update_employee_req_data_object_pointer = "spectrum/pr/1/employees/chg_required";
            // The v1 change pointers use handlers from the employees.change namespace, while the
            // v2 pointers use employees.change_v2.
            RegisterHandlerForDataObjectAction<employees.change.UpdateEmployeeReqActionHandler>(update_employee_req_data_object_pointer,
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Employees?.Enable_chg_required ?? false
                }
            );

            const string update_employee_reqv2_data_object_pointer = "spectrum/pr/1/employees/chg_required_v2";
            RegisterHandlerForDataObjectAction<employees.change_v2.UpdateEmployeeReqV2ActionHandler>(update_employee_reqv2_data_object_pointer,
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Employees?.Enable_chg_required_v2 ?? false
                }
            );

            const string update_employee_personal_data_object_pointer = "spectrum/pr/1/employees/chg_personal_info";
            // Personal info changes have only this v1 pointer; there is no v2 variant.
            RegisterHandlerForDataObjectAction<employees.change.UpdateEmployeePersonalActionHandler>(update_employee_personal_data_object_pointer,
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Employees?.Enable_chg_personal_info ?? false
                }
            );

            const string update_payrolltax_employee_data_object_pointer = "spectrum/pr/1/employees/chg_payroll_tax";
            // The payroll tax v1 and v2 pointers are driven by separate switches,
            // Enable_chg_payroll_tax and Enable_chg_payroll_tax_v2.
            RegisterHandlerForDataObjectAction<employees.change.UpdatePrTaxEmployeeActionHandler>(update_payrolltax_employee_data_object_pointer,
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Employees?.Enable_chg_payroll_tax ?? false
                }
            );

            const string update_payrolltax_employeev2_data_object_pointer = "spectrum/pr/1/employees/chg_payroll_tax_v2";
            RegisterHandlerForDataObjectAction<employees.change_v2.UpdatePrTaxEmployeeV2ActionHandler>(update_payrolltax_employeev2_data_object_pointer,
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Employees?.Enable_chg_payroll_tax_v2 ?? false
                }
            );

            const string update_emp_userdefined_data_object_pointer = "spectrum/pr/1/employees/chg_user_defined";
            // The last employee action; its switch is Enable_chg_user_defined.
            RegisterHandlerForDataObjectAction<employees.change.UpdateEmployeeUdfActionHandler>(update_emp_userdefined_data_object_pointer,
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Employees?.Enable_chg_user_defined ?? false
                }
            );

            const string upsert_employee_deductions_addons_v1 = "spectrum/pr/1/empl_deducts_addons/upsert";
            // The pointer string matches the Description on
            // EmployeesDeductionsAddons.Enable_upsert, so the config text names the pointer this
            // handler serves.
            RegisterHandlerForDataObjectAction<empl_deducts_addons.upsert.UpsertEmployeeDeductionAddonsActionHandler>(upsert_employee_deductions_addons_v1,
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.EmployeesDeductionsAddons?.Enable_upsert ?? false
                }
            );

            const string upsert_employee_entities_v1 = "spectrum/pr/1/employee_entities/upsert";
            // The employee entity upsert is driven by the EmployeeEntities section, whose
            // Description carries the same pointer string.
            RegisterHandlerForDataObjectAction<employee_entities.upsert.UpsertEmployeeEntityActionHandler>(upsert_employee_entities_v1,
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.EmployeeEntities?.Enable_upsert ?? false
                }
            );

            const string pre_time_emp_imports_v1 = "spectrum/pr/1/pre-time_emp_imports/add_many";
            // The pointer keeps the hyphen in pre-time, while the handler's namespace is
            // pretime_emp_imports.
            RegisterHandlerForDataObjectAction<pretime_emp_imports.add_many.AddManyHandler>(pre_time_emp_imports_v1,
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.PreTimeEmpImports?.Enable_add_many ?? false
                }
            );

            const string upsert_unions_v1 = "spectrum/pr/1/unions/upsert";
            // The last registration. Its switch comes from the Unions section, and it defaults to
            // false like all the others.
            RegisterHandlerForDataObjectAction<Unions.upsert.UpsertUnionsActionHandler>(upsert_unions_v1,
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Unions?.Enable_upsert ?? false
                }
            );
        }
    }

    
}
