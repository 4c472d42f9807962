/*
 * Declares which payroll data caches the cache writer fills for vista/pr/2. Each nested class
 * stands for one cache and has an Enable flag, false by default. Its Description lists the source
 * tables left of the arrow and the cache path on the right. Api gathers the groups under titled
 * properties. The constructor creates twenty of the twenty-eight groups, so Groups,
 * InsuranceCodes, Locals, PaySequences, States, Templates, CraftTemplates and ClassTemplates stay
 * null on a newly built object until something assigns them. TimeEntries carries the only
 * non-boolean settings, a date filter and a lookback period, and the descriptions of three other
 * caches tie them to that date filter.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Velrilin.Attachments.Vista.shared.data_reader.filters;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Velrilin.Attachments.Vista.pr.v2
{
    public class CacheWriterConfig : ConfigBase
    {
        public CacheWriterConfig()
        {
            // Every group created here has Enable false until configured, so a freshly built
            // config turns on no cache.
            ApiConfig = new Api()
            {
                Classes = new Classes(),
                CompanyParameters = new CompanyParameters(),
                Crafts = new Crafts(),
                Crews = new Crews(),
                DednLiabCodes = new DednLiabCodes(),
                Departments = new Departments(),
                EarningCodes = new EarningCodes(),
                Employees = new Employees(),
                EmployeeDailyTimes = new EmployeeDailyTimes(),
                EmployeeDednsLiabs = new EmployeeDednsLiabs(),
                PayPeriods = new PayPeriods(),
                RaceCodes = new RaceCodes(),
                TimeBatches = new TimeBatches(),
                TimeBatchEntries = new TimeBatchEntries(),
                TimeEntries = new TimeEntries(),
                LeaveCodes = new LeaveCodes(),
                EmployeeLeaves = new EmployeeLeaves(),
                LeaveBatches = new LeaveBatches(),
                LeaveBatchEntries = new LeaveBatchEntries(),
                EmployeesLite = new EmployeesLite(),
            };
        }

        /// <summary>
        /// Single titled root for all cache groups; assigning a new Api replaces every group
        /// instance created by the constructor.
        /// </summary>
        [TitleAttribute("vista/pr/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// The description maps five source tables to one cache. PRCC also appears in the Crafts
        /// description, so that table feeds two caches.
        /// </summary>
        public class Classes
        {
            [Description("PRCC, PRCP, PRCE, PRCF, PRCD -> vista/pr/2/classes")]
            public bool Enable { get; set; }
        }
        public class CompanyParameters
        {
            [Description("PRCO -> vista/pr/2/company_parameters")]
            public bool Enable { get; set; }
        }
        public class Crafts
        {
            [Description("PRCM, PRCC, PRCT -> vista/pr/2/crafts")]
            public bool Enable { get; set; }
        }
        public class Crews
        {
            [Description("PRCR, PRCW -> vista/pr/2/crews")]
            public bool Enable { get; set; }
        }
        public class DednLiabCodes
        {
            [Description("PRDL, PRDB -> vista/pr/2/dedn_liab_codes")]
            public bool Enable { get; set; }
        }
        public class Departments
        {
            [Description("PRDP -> vista/pr/2/departments")]
            public bool Enable { get; set; }
        }
        public class EarningCodes
        {
            [Description("PREC -> vista/pr/2/earning_codes")]
            public bool Enable { get; set; }
        }
        public class Employees
        {
            [Description("PREH -> vista/pr/2/employees")]
            public bool Enable { get; set; }
        }
        public class EmployeeDailyTimes
        {
            [Description("PREmployeeDailyTimes -> vista/pr/2/employee_daily_times")]
            public bool Enable { get; set; }
        }
        public class EmployeeDednsLiabs
        {
            [Description("PRED -> vista/pr/2/employee_dedn_liabs")]
            public bool Enable { get; set; }
        }
        public class Groups
        {
            [Description("PRGR, PRGB, PRGV -> vista/pr/2/groups")]
            public bool Enable { get; set; }
        }
        public class InsuranceCodes
        {
            [Description("PRIN, PRID -> vista/pr/2/insurance_codes")]
            public bool Enable { get; set; }
        }
        public class Locals
        {
            [Description("PRLI, PRLD -> vista/pr/2/locals")]
            public bool Enable { get; set; }
        }
        /// <summary>
        /// Four source tables feed this cache. Its description ties the rows kept here to the
        /// PREndDate value set under TimeEntries, since this class has no filter property of its
        /// own.
        /// </summary>
        public class PayPeriods
        {
            [Description("PRPC, PRPS, PRHD, PRAF -> vista/pr/2/pay_periods.  Note: This data cache is filtered by the PREndDate value on time_entries.")]
            public bool Enable { get; set; }
        }
        /// <summary>
        /// Per its description this flag has no effect. The cache is filled by the
        /// pay_sequences/refresh_pay_period action, which ActionProcessorConfig's PaySequences
        /// group switches on. The constructor does not create this group, so it is null unless
        /// assigned.
        /// </summary>
        public class PaySequences
        {
            [Description("PRSQ, PRDT, PRDS -> vista/pr/2/pay_sequences.  Note: This data cache is not populated by a cache writer.  This setting has no effect.  It is populated through the pay_sequences/refresh_pay_period action.")]
            public bool Enable { get; set; }
        }
        public class RaceCodes
        {
            [Description("PRRC -> vista/pr/2/race_codes")]
            public bool Enable { get; set; }
        }
        public class States
        {
            [Description("PRSI, PRSD -> vista/pr/2/states")]
            public bool Enable { get; set; }
        }
        /// <summary>
        /// The description restricts HQBC to batches whose Source is 'PR Entry' and links the rows
        /// to the TimeEntries PREndDate value. LeaveBatches also names HQBC, but without a Source
        /// restriction.
        /// </summary>
        public class TimeBatches
        {
            [Description("HQBC Source = 'PR Entry' -> vista/pr/2/time_batches.  Note: This data cache is filtered by the PREndDate value on time_entries.")]
            public bool Enable { get; set; }
        }
        /// <summary>
        /// Like PayPeriods and TimeBatches, this cache is described as filtered by the TimeEntries
        /// PREndDate value instead of a setting of its own.
        /// </summary>
        public class TimeBatchEntries
        {
            [Description("PRTB -> vista/pr/2/time_batch_entries.  Note: This data cache is filtered by the PREndDate value on time_entries.")]
            public bool Enable { get; set; }
        }
        /// <summary>
        /// The only group carrying more than an on/off switch. Its two filter properties are the
        /// ones the date-filtered caches above refer to in their descriptions.
        /// </summary>
        public class TimeEntries
        {
            [Description("PRTH -> vista/pr/2/time_entries")]
            public bool Enable { get; set; }

            /// <summary>
            /// Kept as a string rather than a DateTime, so any text, including blank, is accepted
            /// at this level; the description treats blank as "include all records".
            /// </summary>
            [Description("PREndDate Filter - Enter the Oldest PREndDate value to populate in the System Interface Cache.  Ex 2018-01-01.  If this setting is left blank then all records will be included.")]
            public string PREndDate { get; set; }

            /// <summary>
            /// StringEnumConverter makes Json.NET read and write this enum by member name rather
            /// than by number. Being nullable, it can be left unset, in which case only the
            /// PREndDate text applies.
            /// </summary>
            [Description("LookbackPeriod Filter - This lookback filter takes precedence over the date-based \"PREndDate Filter\"")]
            [JsonConverter(typeof(StringEnumConverter))]
            public LookbackPeriod? LookbackPeriod { get; set; }
        }
        public class Templates
        {
            [Description("PRTM -> vista/pr/2/templates")]
            public bool Enable { get; set; }
        }
        /// <summary>
        /// PRCT also appears in the Crafts description, so these descriptions list that table for
        /// two caches.
        /// </summary>
        public class CraftTemplates
        {
            [Description("PRCT -> vista/pr/2/craft_templates")]
            public bool Enable { get; set; }
        }
        public class ClassTemplates
        {
            [Description("PRTC -> vista/pr/2/class_templates")]
            public bool Enable { get; set; }
        }
        public class LeaveCodes
        {
            [Description("PRLV, PRAU, PRLVEarnLeave -> vista/pr/2/leave_codes")]
            public bool Enable { get; set; }
        }
        public class EmployeeLeaves
        {
            [Description("PREL, PRLB -> vista/pr/2/employee_leaves")]
            public bool Enable { get; set; }
        }
        /// <summary>
        /// HQBC also feeds TimeBatches, where the description narrows it to Source 'PR Entry'. No
        /// such narrowing is stated here.
        /// </summary>
        public class LeaveBatches
        {
            [Description("HQBC -> vista/pr/2/leave_batches")]
            public bool Enable { get; set; }
        }
        public class LeaveBatchEntries
        {
            [Description("PRAB -> vista/pr/2/leave_batch_entries")]
            public bool Enable { get; set; }
        }
        /// <summary>
        /// Described as drawn from PREHFullName, apart from the full employees cache fed by PREH.
        /// Api shows it under the heading "Employees Full Name".
        /// </summary>
        public class EmployeesLite
        {
            [Description("PREHFullName -> vista/pr/2/employees_lite")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// Property order here differs from the constructor's creation order, which does not affect
        /// values. TitleAttribute supplies each group's heading text.
        /// </summary>
        public class Api
        {
            [TitleAttribute("Classes")]
            public Classes Classes { get; set; }

            [TitleAttribute("Company Parameters")]
            public CompanyParameters CompanyParameters { get; set; }

            [TitleAttribute("Crafts")]
            public Crafts Crafts { get; set; }

            [TitleAttribute("Crews")]
            public Crews Crews { get; set; }

            [TitleAttribute("Deduction and Liability Codes")]
            public DednLiabCodes DednLiabCodes { get; set; }

            [TitleAttribute("Departments")]
            public Departments Departments { get; set; }

            [TitleAttribute("Earning Codes")]
            public EarningCodes EarningCodes { get; set; }

            [TitleAttribute("Employees")]
            public Employees Employees { get; set; }

            [TitleAttribute("Employee Daily Times")]
            public EmployeeDailyTimes EmployeeDailyTimes { get; set; }

            [TitleAttribute("Employee Deductions and Liabilities")]
            public EmployeeDednsLiabs EmployeeDednsLiabs { get; set; }

            [TitleAttribute("Groups")]
            public Groups Groups { get; set; }

            [TitleAttribute("Insurance Codes")]
            public InsuranceCodes InsuranceCodes { get; set; }

            [TitleAttribute("Locals")]
            public Locals Locals { get; set; }

            [TitleAttribute("Pay Periods")]
            public PayPeriods PayPeriods { get; set; }

            /// <summary>
            /// Listed here although its description says the flag does nothing.
            /// </summary>
            [TitleAttribute("Pay Sequences")]
            public PaySequences PaySequences { get; set; }

            [TitleAttribute("Race Codes")]
            public RaceCodes RaceCodes { get; set; }

            [TitleAttribute("States")]
            public States States { get; set; }

            [TitleAttribute("Time Batches")]
            public TimeBatches TimeBatches { get; set; }

            [TitleAttribute("Time Batch Entries")]
            public TimeBatchEntries TimeBatchEntries { get; set; }

            [TitleAttribute("Time Entries")]
            public TimeEntries TimeEntries { get; set; }

            [TitleAttribute("Templates")]
            public Templates Templates { get; set; }

            [TitleAttribute("Craft Templates")]
            public CraftTemplates CraftTemplates { get; set; }

            [TitleAttribute("Class Templates")]
            public ClassTemplates ClassTemplates { get; set; }

            [TitleAttribute("Leave Codes")]
            public LeaveCodes LeaveCodes { get; set; }

            [TitleAttribute("Employee Leaves")]
            public EmployeeLeaves EmployeeLeaves { get; set; }

            [TitleAttribute("Leave Batches")]
            public LeaveBatches LeaveBatches { get; set; }

            [TitleAttribute("Leave Batch Entries")]
            public LeaveBatchEntries LeaveBatchEntries { get; set; }

            [TitleAttribute("Employees Full Name")]
            public EmployeesLite EmployeesLite { get; set; }
        }
    }
}
