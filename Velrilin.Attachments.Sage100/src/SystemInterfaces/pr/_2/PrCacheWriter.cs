/*
 * Runs as a cache writer service for four payroll data sets: employees, employee positions, daily
 * payrolls and pay groups. The constructor binds each data object pointer to its reader type and
 * sets upload from the matching config switch. Change detection for any pointer is delegated to an
 * injected provider.
 */
using System.Net.Http;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.SystemInterfaces.pr._2.employees;
using System.Threading;
using ChangeAndDeletionTooling;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Velrilin.Attachments.Sage100.SystemInterfaces.pr._2.daily_payrolls;
using Velrilin.Attachments.Sage100.SystemInterfaces.pr._2.employee_positions;
using Velrilin.Attachments.Sage100.SystemInterfaces.pr._2.pay_groups;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pr._2
{
    [ServiceRunner("sage100/pr/2 Cache Writer", typeof(PrCacheWriterConfig), typeof(Sage100SystemConfig))]
    public class PrCacheWriter : CacheWriterServiceWithDiffySupportV2<PrCacheWriterConfig, Sage100SystemConfig>
    {
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        /// <summary>
        /// This name matches the name given in the ServiceRunner attribute.
        /// </summary>
        public const string ServiceRunnerName = "sage100/pr/2 Cache Writer";

        public PrCacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken)
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            var employeesPointer = "sage100/pr/2/employees";
            // Each registration pairs a pointer with a reader type. If Config, ApiConfig or the
            // section is null, the reader is registered with UploadObject false.
            this.RegisterDataReader<EmployeesDataReader>(
                employeesPointer, 
                new CacheWriterObjectConfig() { UploadObject = Config?.ApiConfig?.Employees?.Enable ?? false });

            var employeePositionsPointer = "sage100/pr/2/employee_positions";
            this.RegisterDataReader<EmployeePositionsDataReader>(
                employeePositionsPointer,
                new CacheWriterObjectConfig() { UploadObject = Config?.ApiConfig?.EmployeePosition?.Enable ?? false });

            var dailyPayrollsPointer = "sage100/pr/2/daily_payrolls";
            this.RegisterDataReader<DailyPayrollsDataReader>(
                dailyPayrollsPointer,
                new CacheWriterObjectConfig() { UploadObject = Config?.ApiConfig?.DailyPayrolls?.Enable ?? false });
            
            var payGroupsPointer = "sage100/pr/2/pay_groups";
            this.RegisterDataReader<PayGroupsDataReader>(
                payGroupsPointer,
                new CacheWriterObjectConfig() { UploadObject = Config?.ApiConfig?.PayGroups?.Enable ?? false });
                
            // The provider is stored after all readers are registered, and it is used only through
            // GetChangeDetector.
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;
        }

        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            // The provider chooses the detector from the pointer string, such as
            // "sage100/pr/2/pay_groups", so this class holds no per-object change logic.
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }

    public class PrCacheWriterConfig : ConfigBase
    {
        public PrCacheWriterConfig()
        {
            // Building all four sections up front means a default config has every switch present
            // and set to false, so no data set uploads unless it is enabled.
            this.ApiConfig = new Api
            {
                Employees = new Employees(),
                EmployeePosition = new EmployeePosition(),
                DailyPayrolls = new DailyPayrolls(),
                PayGroups = new PayGroups()
            };
        }

        [Title("sage100/pr/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Each section class holds one Enable switch. Its Description records the source table and
        /// the pointer that table feeds, such as employ for employees.
        /// </summary>
        public class Employees
        {
            [Description("employ -> sage100/pr/2/employees")]
            public bool Enable { get; set; }
        }

        public class EmployeePosition
        {
            [Description("paypst -> sage100/pr/2/employee_positions")]
            public bool Enable { get; set; }
        }

        public class DailyPayrolls
        {
            [Description("dlypyr -> sage100/pr/2/daily_payrolls")]
            public bool Enable { get; set; }
        }
        
        public class PayGroups
        {
            [Description("paygrp -> sage100/pr/2/pay_groups")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// Groups the four switches under one titled section of the config schema.
        /// </summary>
        public class Api
        {
            [Title("Employees()")]
            public Employees Employees { get; set; }
            
            [Title("Daily Payrolls")]
            public DailyPayrolls DailyPayrolls { get; set; }

            [Title("Employee Positions")]
            public EmployeePosition EmployeePosition { get; set; }

            [Title("Pay Groups")]
            public PayGroups PayGroups { get; set; }
        }
    }
}
