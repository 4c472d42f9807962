/*
 * Declares the settings that switch individual payroll write actions on or off for the vista/pr/2
 * handler. The constructor fills ApiConfig with one instance of each nested group class, so no
 * group is null on a freshly built object. Each flag starts false, the bool default, so every
 * action stays disabled until a setting turns it on. Each group class holds only boolean flags,
 * and each flag's Description attribute carries the action path it governs. Api gathers the groups
 * under titled properties.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.pr.v2
{
    public class ActionProcessorConfig : QueuedActionHandlerServiceConfig
    {
        public ActionProcessorConfig()
        {
            // SystemInterfaceConfig is declared outside this class; it is given a fresh instance
            // here so it is not null on a newly constructed object.
            SystemInterfaceConfig = new SystemInterfaceConfig();
            // All eight Api groups are created here. A group later added to Api but not listed
            // here would stay null after construction, unlike its siblings.
            ApiConfig = new Api()
            {
                TimeBatches = new TimeBatches(),
                TimeBatchEntries = new TimeBatchEntries(),
                Employees = new Employees(),
                EmployeeDailyTimes = new EmployeeDailyTimes(),
                EmployeeDednLiabs = new EmployeeDednLiabs(),
                PaySequences = new PaySequences(),
                LeaveBatches = new LeaveBatches(),
                LeaveBatchEntries = new LeaveBatchEntries(),
            };
        }

        /// <summary>
        /// Single root for every action flag, titled with the api name and version. Replacing it
        /// discards the group instances created by the constructor.
        /// </summary>
        [TitleAttribute("vista/pr/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Holds one flag, for refresh_pay_period. The cache writer's PaySequences description
        /// names this action as what populates the pay_sequences cache.
        /// </summary>
        public class PaySequences
        {
            [Description("vista/pr/2/pay_sequences/refresh_pay_period")]
            public bool Enable_refresh_pay_period { get; set; }
        }
        /// <summary>
        /// Besides add, upsert and cancel, this group also holds the lock and unlock flags, whose
        /// descriptions name time_batch_entries paths rather than time_batches paths.
        /// </summary>
        public class TimeBatches
        {
            [Description("vista/pr/2/time_batches/add")]
            public bool Enable_add { get; set; }

            [Description("vista/pr/2/time_batches/upsert")]
            public bool Enable_upsert { get; set; }

            [Description("vista/pr/2/time_batches/cancel")]
            public bool Enable_cancel { get; set; }

            [Description("vista/pr/2/time_batch_entries/lock")]
            public bool Enable_lock { get; set; }

            [Description("vista/pr/2/time_batch_entries/unlock")]
            public bool Enable_unlock { get; set; }
        }
        public class TimeBatchEntries
        {
            [Description("vista/pr/2/time_batch_entries/add_job")]
            public bool Enable_add_job { get; set; }
            
            [Description("vista/pr/2/time_batch_entries/add")]
            public bool Enable_add { get; set; }
        }
        /// <summary>
        /// Six flags: one each for add, change and initialize_to_hr, plus three for additional
        /// direct deposits (change, remove and add). Each flag is independent, so enabling add does
        /// not enable change.
        /// </summary>
        public class Employees
        {
            [Description("vista/pr/2/employees/add")]
            public bool Enable_add_employee { get; set; }
            
            [Description("vista/pr/2/employees/change")]
            public bool Enable_change_employee { get; set; }

            [Description("vista/pr/2/employees/initialize_to_hr")]
            public bool Enable_initialize_to_hr_employee { get; set; }

            [Description("vista/pr/2/employees/chg_adtnl_direct_dep")]
            public bool Enable_change_additional_direct_deposit { get; set; }

            [Description("vista/pr/2/employees/rem_adtnl_direct_dep")]
            public bool Enable_remove_additional_direct_deposits { get; set; }

            [Description("vista/pr/2/employees/add_adtnl_direct_dep")]
            public bool Enable_add_additional_direct_deposit { get; set; }
        }
        public class EmployeeDailyTimes
        {
            [Description("vista/pr/2/employee_daily_times/add")]
            public bool Enable_add_employee_daily_times { get; set; }
            
            [Description("vista/pr/2/employee_daily_times/change")]
            public bool Enable_change_employee_daily_times { get; set; }
        }
        public class EmployeeDednLiabs
        {
            [Description("vista/pr/2/employee_dedn_liabs/add")]
            public bool Enable_add_employee_dedn_liabs { get; set; }
            
            [Description("vista/pr/2/employee_dedn_liabs/change")]
            public bool Enable_change_employee_dedn_liabs { get; set; }
        }
        public class LeaveBatches
        {
            [Description("vista/pr/2/leave_batches/add")]
            public bool Enable_add_leave_batches { get; set; }
        }
        public class LeaveBatchEntries
        {
            [Description("vista/pr/2/leave_batch_entries/add")]
            public bool Enable_add { get; set; }
        }

        /// <summary>
        /// Container whose properties each expose one resource group, with TitleAttribute giving
        /// each its heading text. Property order here differs from the constructor's creation
        /// order, which does not affect any values.
        /// </summary>
        public class Api
        {
            [TitleAttribute("Pay Sequences")]
            public PaySequences PaySequences { get; set; }

            [TitleAttribute("Time Batches")]
            public TimeBatches TimeBatches { get; set; }

            [TitleAttribute("Time Batch Entries")]
            public TimeBatchEntries TimeBatchEntries { get; set; }

            [TitleAttribute("Employees")]
            public Employees Employees { get; set; }

            [TitleAttribute("Employee Daily Times")]
            public EmployeeDailyTimes EmployeeDailyTimes { get; set; }

            /// <summary>
            /// The title reads "Dedns Liabs" while the class and property use DednLiabs; only the
            /// heading text differs.
            /// </summary>
            [TitleAttribute("Employee Dedns Liabs")]
            public EmployeeDednLiabs EmployeeDednLiabs { get; set; }

            [TitleAttribute("Leave Batches")]
            public LeaveBatches LeaveBatches { get; set; }

            [TitleAttribute("Leave Batch Entries")]
            public LeaveBatchEntries LeaveBatchEntries { get; set; }
        }
    }
}
