/*
 * Registers one data reader per payroll data object under a "vista/pr/2/..." pointer and hands out
 * change detectors for those pointers. The constructor passes the job context, HTTP client
 * factory, logger and cancellation token to the base class, keeps the change detector provider,
 * then registers each reader with a config whose UploadObject comes from that object's Enable flag
 * in ApiConfig. Pay periods, time batches, time batch entries and time entries get richer configs
 * carrying date and lookback filters, all read from the TimeEntries section. GetChangeDetector
 * defers every pointer to the injected provider.
 */
using System.Net.Http;
using System.Threading;
using Autofac;
using ChangeAndDeletionTooling;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.pr.v2.class_templates;
using Velrilin.Attachments.Vista.pr.v2.craft_templates;
using Velrilin.Attachments.Vista.pr.v2.earning_codes;
using Velrilin.Attachments.Vista.pr.v2.leave_codes;
using Velrilin.Attachments.Vista.pr.v2.templates;
using Velrilin.Attachments.Vista.pr.v2.time_batch_entries;
using Velrilin.Attachments.Vista.pr.v2.time_batches;
using Velrilin.Attachments.Vista.pr.v2.time_entries;
using Velrilin.Attachments.Vista.shared.data_reader.filters;
using Velrilin.Attachments.Vista.pr.v2.pay_periods;

namespace Velrilin.Attachments.Vista.pr.v2
{
	/// <summary>
	/// The attribute ties the runner name to the two config types the service runner binds for this
	/// job: the cache writer settings and the system connection settings.
	/// </summary>
	[ServiceRunner(ServiceRunnerName, typeof(CacheWriterConfig), typeof(ViewpointSystemConfig))]
	public class CacheWriter : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig, ViewpointSystemConfig>
	{
		/// <summary>
		/// Internal so code elsewhere in the assembly can refer to this runner by the same name the
		/// attribute registers.
		/// </summary>
		internal const string ServiceRunnerName = "vista/pr/2 Cache Writer";
		/// <summary>
		/// Kept only so GetChangeDetector can resolve a detector by pointer, because the base
		/// constructor does not receive this provider.
		/// </summary>
		private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

		/// <summary>
		/// Config is read below after the base constructor has run; each registration depends on
		/// it.
		/// </summary>
		public CacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken)
			: base(jobContext, httpClientFactory, logger, cancellationToken)
		{
			_dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;

			// Each registration follows this pattern: pointer string, reader type, and a config
			// whose UploadObject is the section's Enable flag. Any null link in
			// Config?.ApiConfig?.Section?.Enable makes the expression fall back to default, so a
			// missing section leaves that object with UploadObject at its default value.
			var dataObjectPointerClasses = "vista/pr/2/classes";
			RegisterDataReader<classes.DataReader>(dataObjectPointerClasses, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.Classes?.Enable ?? default});
			
			var dataObjectPointerCompanyParameters = "vista/pr/2/company_parameters";
			RegisterDataReader<company_parameters.DataReader>(dataObjectPointerCompanyParameters, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.CompanyParameters?.Enable ?? default});
			
			var dataObjectPointerCrafts = "vista/pr/2/crafts";
			RegisterDataReader<crafts.DataReader>(dataObjectPointerCrafts, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.Crafts?.Enable ?? default});
			
			var dataObjectPointerCrews = "vista/pr/2/crews";
			RegisterDataReader<crews.DataReader>(dataObjectPointerCrews, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.Crews?.Enable ?? default});
			
			var dataObjectPointerDednLiabCodes = "vista/pr/2/dedn_liab_codes";
			RegisterDataReader<dedn_liab_codes.DataReader>(dataObjectPointerDednLiabCodes, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.DednLiabCodes?.Enable ?? default});
			
			var dataObjectPointerDepartments = "vista/pr/2/departments";
			RegisterDataReader<departments.DataReader>(dataObjectPointerDepartments, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.Departments?.Enable ?? default});
			
			var dataObjectPointerEarningCodes = "vista/pr/2/earning_codes";
			RegisterDataReader<earning_codes.DataReader>(dataObjectPointerEarningCodes, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.EarningCodes?.Enable ?? default});
			
			var dataObjectPointerEmployees = "vista/pr/2/employees";
			// Unlike most entries, employees use a named reader type rather than the folder's
			// DataReader. Its pointer differs from employees_lite and employee_dedn_liabs, so each
			// is registered separately.
			RegisterDataReader<employees.EmployeesDataReader>(dataObjectPointerEmployees, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.Employees?.Enable ?? default});

			var dataObjectPointerEmployeeDailyTimes = "vista/pr/2/employee_daily_times";
			RegisterDataReader<employee_daily_time.DataReader>(dataObjectPointerEmployeeDailyTimes, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.EmployeeDailyTimes?.Enable ?? default});

			var dataObjectPointerEmployeeDednsLiabs = "vista/pr/2/employee_dedn_liabs";
			RegisterDataReader<employee_dedn_liabs.EmployeeDednsLiabDataReader>(dataObjectPointerEmployeeDednsLiabs, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.EmployeeDednsLiabs?.Enable ?? default});
			
			var dataObjectPointerGroups = "vista/pr/2/groups";
			RegisterDataReader<groups.DataReader>(dataObjectPointerGroups, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.Groups?.Enable ?? default});
			
			var dataObjectPointerInsuranceCodes = "vista/pr/2/insurance_codes";
			RegisterDataReader<insurance_codes.DataReader>(dataObjectPointerInsuranceCodes, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.InsuranceCodes?.Enable ?? default});
			
			var dataObjectPointerLocals = "vista/pr/2/locals";
			RegisterDataReader<locals.DataReader>(dataObjectPointerLocals, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.Locals?.Enable ?? default});
			
			var dataObjectPointerPayPeriods = "vista/pr/2/pay_periods";
			// Pay periods use their own DataReaderConfig, which adds PREndDateFilter. The filter
			// is taken from the TimeEntries section, not PayPeriods, so changing
			// TimeEntries.PREndDate also changes which pay periods are read. It becomes an empty
			// string when that section or value is absent.
			RegisterDataReader<PayPeriodsDataReader>(dataObjectPointerPayPeriods, new pay_periods.DataReaderConfig()
			{
				UploadObject = Config?.ApiConfig?.PayPeriods?.Enable ?? default,
				PREndDateFilter = Config?.ApiConfig?.TimeEntries?.PREndDate ?? "",
			});

			var dataObjectPointerRaceCodes = "vista/pr/2/race_codes";
			RegisterDataReader<race_codes.DataReader>(dataObjectPointerRaceCodes, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.RaceCodes?.Enable ?? default});
			
			var dataObjectPointerStates = "vista/pr/2/states";
			RegisterDataReader<states.DataReader>(dataObjectPointerStates, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.States?.Enable ?? default});
			
			var dataObjectPointerTimeBatchEntries = "vista/pr/2/time_batch_entries";
			// Time batch entries take both PREndDateFilter and LookbackPeriodFilter from
			// TimeEntries. The lookback falls back to a null LookbackPeriod?, not a zero period,
			// when unset, so the reader can tell an unset lookback from a configured one.
			RegisterDataReader<TimeBatchEntriesDataReader>(dataObjectPointerTimeBatchEntries, new time_batch_entries.DataReaderConfig()
			{
				UploadObject = Config?.ApiConfig?.TimeBatchEntries?.Enable ?? default,
				PREndDateFilter = Config?.ApiConfig?.TimeEntries?.PREndDate ?? "",
				LookbackPeriodFilter = Config?.ApiConfig?.TimeEntries?.LookbackPeriod ?? default(LookbackPeriod?),
			});
			
			var dataObjectPointerTimeBatches = "vista/pr/2/time_batches";
			// Time batches use the same two TimeEntries filters with the same empty-string and
			// null fallbacks, so batches, batch entries and entries share one date window.
			RegisterDataReader<time_batches.DataReader>(dataObjectPointerTimeBatches, new time_batches.DataReaderConfig()
			{
				UploadObject = Config?.ApiConfig?.TimeBatches?.Enable ?? default,
				PREndDateFilter = Config?.ApiConfig?.TimeEntries?.PREndDate ?? "",
				LookbackPeriodFilter = Config?.ApiConfig?.TimeEntries?.LookbackPeriod ?? default(LookbackPeriod?),
			});
			
			var dataObjectPointerTimeEntries = "vista/pr/2/time_entries";
			// Time entries read their filters from their own section. Changing PREndDate or
			// LookbackPeriod here therefore shifts the window for every time-related reader
			// registered above.
			RegisterDataReader<time_entries.DataReader>(dataObjectPointerTimeEntries, new time_entries.DataReaderConfig()
			{
				UploadObject = Config?.ApiConfig?.TimeEntries?.Enable ?? default,
				PREndDateFilter = Config?.ApiConfig?.TimeEntries?.PREndDate ?? "",
				LookbackPeriodFilter = Config?.ApiConfig?.TimeEntries?.LookbackPeriod ?? default(LookbackPeriod?),
			});
			
			var dataObjectPointerTemplates = "vista/pr/2/templates";
			// The three template readers (templates, craft templates, class templates) are
			// separate pointers, each with its own Enable flag.
			RegisterDataReader<templates.DataReader>(dataObjectPointerTemplates, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.Templates?.Enable ?? default});	
			
			var dataObjectPointerCraftTemplates = "vista/pr/2/craft_templates";
			RegisterDataReader<craft_templates.DataReader>(dataObjectPointerCraftTemplates, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.CraftTemplates?.Enable ?? default});	

			var dataObjectPointerClassTemplates = "vista/pr/2/class_templates";
			RegisterDataReader<class_templates.DataReader>(dataObjectPointerClassTemplates, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.ClassTemplates?.Enable ?? default});	
			
			var dataObjectPointerLeaveCodes = "vista/pr/2/leave_codes";
			RegisterDataReader<leave_codes.DataReader>(dataObjectPointerLeaveCodes, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.LeaveCodes?.Enable ?? default});
			
			var dataObjectPointerEmployeeLeaves = "vista/pr/2/employee_leaves";
			RegisterDataReader<employee_leaves.DataReader>(dataObjectPointerEmployeeLeaves, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.EmployeeLeaves?.Enable ?? default});	
		
			var dataObjectPointerLeaveBatches = "vista/pr/2/leave_batches";
			RegisterDataReader<leave_batches.DataReader>(dataObjectPointerLeaveBatches, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.LeaveBatches?.Enable ?? default});
			
			var dataObjectPointerLeaveBatchEntries = "vista/pr/2/leave_batch_entries";
			RegisterDataReader<leave_batch_entries.DataReader>(dataObjectPointerLeaveBatchEntries, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.LeaveBatchEntries?.Enable ?? default});
			
			var dataObjectPointerEmployeesLite = "vista/pr/2/employees_lite";
			// Lite employees come last, with their own Enable flag independent of Employees, so
			// either object can be uploaded without the other.
			RegisterDataReader<employees_lite.PrEmployeesLiteDataReader>(dataObjectPointerEmployeesLite, new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.EmployeesLite?.Enable ?? default});
		}

		/// <summary>
		/// Override used by the base class to get a detector for a given pointer. Any pointer
		/// registered in the constructor is passed through unchanged to the provider, so a new
		/// registration needs a matching entry the provider can resolve.
		/// </summary>
		protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
		{
			// Returns whatever the provider yields for the pointer, with no caching or fallback in
			// this class.
			return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
		}
	}
}
