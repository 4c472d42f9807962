/*
 * Sets up a payroll cache writer that registers fifteen data readers, one per spectrum/pr/1 data
 * object pointer, and gives each pointer a rule for building the record keys used in change
 * detection. The constructor first registers every reader with an upload flag read from
 * PrCacheWriterConfig. It then fills DataObjectSqliteChangeDetectorProviderOptionsV2 with
 * per-pointer key resolvers and builds the SQLite-backed change detector provider from those
 * options. GetChangeDetector hands out a detector by pointer from that provider.
 * PrCacheWriterConfig and the small classes after it form the settings schema: one Enable switch
 * per data object, all starting false.
 */
using ChangeAndDeletionTooling;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.deduct_addon_codes;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.Departments;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.earning_histories;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employee_cryptos;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employee_statuses;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees_lite;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.empl_deducts_addons;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.empl_time_off_bank;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.pretime_cards;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.pretime_emp_imports;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.supervisors;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.Unions;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.wage_codes;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.worker_comp_codes;
using System.Net.Http;
using System.Threading;
using GnetLogger;
using ServiceConfigSchema = PriviNia.Core.ServiceConfigSchema;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1
{
  /// <summary>
  /// Abstract, so only a derived type is created; every instance wires up all readers and key rules
  /// once, in its constructor.
  /// </summary>
  public abstract class PrCacheWriter : CacheWriterServiceWithDiffySupportV2<PrCacheWriterConfig, SpectrumSystemConfig>
  {
    /// <summary>
    /// Assigned once at the end of the constructor from the finished options, then used by
    /// GetChangeDetector for every pointer; readonly, so it is never swapped later.
    /// </summary>
    private readonly DefaultDataObjectSqliteChangeDetectorProviderV2 _changeDetectorProvider;

    /// <summary>
    /// The base constructor runs first, so Config is read here as the base left it. Each
    /// UploadObject flag compares with == true, so a null Config, ApiConfig or sub-config gives
    /// false: the object is still registered but not uploaded, and nothing throws.
    /// </summary>
    protected PrCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(
      jobContext, httpClientFactory, logger, cancellationToken)
    {
      // Each pointer string here must match the one passed to ForDataObjectAt below character for
      // character; otherwise the options hold only DefaultKeyResolver for that object.
      RegisterDataReader<EmployeesDataReader>("spectrum/pr/1/employees", 
        new CacheWriterObjectConfig
        {
          UploadObject = Config?.ApiConfig?.EmployeesConfig?.Enable == true
        });

      RegisterDataReader<EmployeesLiteDataReader>("spectrum/pr/1/employees_lite", 
        new CacheWriterObjectConfig
        {
          UploadObject = Config?.ApiConfig?.EmployeesLiteConfig?.Enable == true
        });

      RegisterDataReader<EmployeeStatusesDataReader>("spectrum/pr/1/employee_statuses", 
        new CacheWriterObjectConfig
        {
          UploadObject = Config?.ApiConfig?.EmployeeStatusesConfig?.Enable == true
        });

      RegisterDataReader<WageCodesDataReader>("spectrum/pr/1/wage_codes", 
        new CacheWriterObjectConfig
        {
          UploadObject = Config?.ApiConfig?.WageCodesConfig?.Enable == true
        });

      RegisterDataReader<DepartmentsDataReader>("spectrum/pr/1/departments",
        new CacheWriterObjectConfig
        {
          UploadObject = Config?.ApiConfig?.DepartmentsConfig?.Enable == true
        });

      RegisterDataReader<WorkerCompCodesDataReader>("spectrum/pr/1/worker_comp_codes",
        new CacheWriterObjectConfig
        {
          UploadObject = Config?.ApiConfig?.WorkerCompConfig?.Enable == true
        });

      RegisterDataReader<EarningHistoriesDataReader>("spectrum/pr/1/earning_histories",
        new CacheWriterObjectConfig
        {
          UploadObject = Config?.ApiConfig?.EarningHistoriesConfig?.Enable == true
        });

      RegisterDataReader<DeductAddonCodesDataReader>("spectrum/pr/1/deduct_addon_codes",
        new CacheWriterObjectConfig
        {
          UploadObject = Config?.ApiConfig?.DeductAddonCodesConfig?.Enable == true
        });

      RegisterDataReader<EmployeeCryptosDataReader>("spectrum/pr/1/employee_cryptos",
        new CacheWriterObjectConfig
        {
          UploadObject = Config?.ApiConfig?.EmployeeCryptosConfig?.Enable == true
        });

      RegisterDataReader<EmplDeductsAddonsDataReader>("spectrum/pr/1/empl_deducts_addons",
        new CacheWriterObjectConfig
        {
          UploadObject = Config?.ApiConfig?.EmployeesDeductionsAddonsConfig?.Enable == true
        });

      // This pointer is spelled with a hyphen (pre-time_cards) while the namespace and reader
      // class are not; the hyphenated form is what the resolver setup below repeats.
      RegisterDataReader<PretimeCardsDataReader>("spectrum/pr/1/pre-time_cards",
        new CacheWriterObjectConfig
        {
          UploadObject = Config?.ApiConfig?.PreTimeCardsConfig?.Enable == true
        });

      RegisterDataReader<PretimeEmpImportsDataReader>("spectrum/pr/1/pre-time_emp_imports",
        new CacheWriterObjectConfig
        {
          UploadObject = Config?.ApiConfig?.PreTimeEmpImportsConfig?.Enable == true
        });

      RegisterDataReader<EmplTimeOffBankDataReader>("spectrum/pr/1/empl_time_off_bank",
        new CacheWriterObjectConfig
        {
          UploadObject = Config?.ApiConfig?.EmplTimeOffBankConfig?.Enable == true
        });

      RegisterDataReader<UnionsDataReader>("spectrum/pr/1/unions",
        new CacheWriterObjectConfig
        {
          UploadObject = Config?.ApiConfig?.UnionsConfig?.Enable == true
        });

      // Unlike the other sub-configs, this property has no Config suffix, so it is read as
      // Config.ApiConfig.Supervisors.
      RegisterDataReader<SupervisorsDataReader>("spectrum/pr/1/supervisors",
        new CacheWriterObjectConfig
        {
          UploadObject = Config?.ApiConfig?.Supervisors?.Enable == true
        });

      // The default resolver needs Company_Code and Employee_Code on every record it sees; if
      // either is missing, the JObject indexer returns null and ToString throws.
      var options =
        new DataObjectSqliteChangeDetectorProviderOptionsV2(OrganizationContext)
        {
          // Fallback in case we miss a pointer; the natural key is company + employee code.
          DefaultKeyResolver = obj => ("natural", new [] { ((JObject)obj)["Company_Code"].ToString(), ((JObject)obj)["Employee_Code"].ToString() })
        };

      // Each call binds one pointer to one static resolver. All fifteen pointers registered above
      // get an entry here, so the default resolver is not used for any of them.
      options.ForDataObjectAt("spectrum/pr/1/departments")
        .UseKeyResolver(PRDepartmentsKeyResolver);

      options.ForDataObjectAt("spectrum/pr/1/wage_codes")
        .UseKeyResolver(PRWageCodesKeyResolver);

      options.ForDataObjectAt("spectrum/pr/1/unions")
        .UseKeyResolver(PRUnionsKeyResolver);

      options.ForDataObjectAt("spectrum/pr/1/employee_statuses")
        .UseKeyResolver(PREmployeeStatusesKeyResolver);

      options.ForDataObjectAt("spectrum/pr/1/employees")
        .UseKeyResolver(PREmployeesKeyResolver);

      options.ForDataObjectAt("spectrum/pr/1/employees_lite")
        .UseKeyResolver(PREmployeesLiteKeyResolver);

      options.ForDataObjectAt("spectrum/pr/1/worker_comp_codes")
        .UseKeyResolver(PRWorkerCompCodesKeyResolver);

      options.ForDataObjectAt("spectrum/pr/1/earning_histories")
        .UseKeyResolver(PREarningHistoriesKeyResolver);

      options.ForDataObjectAt("spectrum/pr/1/deduct_addon_codes")
        .UseKeyResolver(DeductAddonCodesKeyResolver);

      // Employee cryptos reuse the employees resolver, so a crypto record is keyed by company and
      // employee code alone, exactly like an employee record.
      options.ForDataObjectAt("spectrum/pr/1/employee_cryptos")
        .UseKeyResolver(PREmployeesKeyResolver);

      options.ForDataObjectAt("spectrum/pr/1/empl_deducts_addons")
        .UseKeyResolver(PREmployeesDeductionsAddonsKeyResolver);

      options.ForDataObjectAt("spectrum/pr/1/pre-time_cards")
        .UseKeyResolver(PRPreTimeCardCodesKeyResolver);

      options.ForDataObjectAt("spectrum/pr/1/pre-time_emp_imports")
        .UseKeyResolver(PRPreTimeEmpImportCodesKeyResolver);

      options.ForDataObjectAt("spectrum/pr/1/empl_time_off_bank")
        .UseKeyResolver(EmplTimeOffBankKeyResolver);

      options.ForDataObjectAt("spectrum/pr/1/supervisors")
        .UseKeyResolver(SupervisorsKeyResolver);

      // Built only after every resolver has been set on options, so the provider receives the
      // complete pointer-to-resolver mapping.
      _changeDetectorProvider = new DefaultDataObjectSqliteChangeDetectorProviderV2(options);
    }

    /// <summary>
    /// Every resolver casts the record to JObject and returns the tag "natural" plus field values
    /// in a fixed order; for example {"Company_Code":"01","Employee_Code":"1002"} yields
    /// ("natural", ["01","1002"]). A record that is not a JObject throws InvalidCastException, and
    /// a missing property throws NullReferenceException. Changing which fields appear, or their
    /// order, changes the key every record gets.
    /// </summary>
    private static (string, string[]) PREmployeesKeyResolver(object obj) => ("natural", new [] { ((JObject)obj)["Company_Code"].ToString(), ((JObject)obj)["Employee_Code"].ToString() });
    /// <summary>
    /// Same parts as the employees key, so full and lite rows for one employee produce identical
    /// keys.
    /// </summary>
    private static (string, string[]) PREmployeesLiteKeyResolver(object obj) => ("natural", new [] { ((JObject)obj)["Company_Code"].ToString(), ((JObject)obj)["Employee_Code"].ToString() });
    /// <summary>
    /// Vol_Deduct_Code is added so one employee's several deduction or add-on rows get distinct
    /// keys, e.g. ["01","1002","401K"] and ["01","1002","MED"].
    /// </summary>
    private static (string, string[]) PREmployeesDeductionsAddonsKeyResolver(object obj) => ("natural", new [] { ((JObject)obj)["Company_Code"].ToString(), ((JObject)obj)["Employee_Code"].ToString(), ((JObject)obj)["Vol_Deduct_Code"].ToString()});
    /// <summary>
    /// Status codes are scoped by company; the same Status_Code in two companies yields two keys.
    /// </summary>
    private static (string, string[]) PREmployeeStatusesKeyResolver(object obj) => ("natural", new [] { ((JObject)obj)["Company_Code"].ToString(), ((JObject)obj)["Status_Code"].ToString() });
    /// <summary>
    /// Union_Code sits between company and wage code, so one wage code used under two unions yields
    /// two separate keys.
    /// </summary>
    private static (string, string[]) PRWageCodesKeyResolver(object obj) => ("natural", new [] { ((JObject)obj)["Company_Code"].ToString(), ((JObject)obj)["Union_Code"].ToString(), ((JObject)obj)["Wage_Code"].ToString() });
    private static (string, string[]) PRUnionsKeyResolver(object obj) => ("natural", new [] { ((JObject)obj)["Company_Code"].ToString(), ((JObject)obj)["Union_Code"].ToString() });
    private static (string, string[]) PRDepartmentsKeyResolver(object obj) => ("natural", new [] { ((JObject)obj)["Company_Code"].ToString(), ((JObject)obj)["Department_Code"].ToString() });
    /// <summary>
    /// State is the last part, so one worker comp class code used in two states yields two keys.
    /// </summary>
    private static (string, string[]) PRWorkerCompCodesKeyResolver(object obj) => ("natural", new [] { ((JObject)obj)["Company_Code"].ToString(), ((JObject)obj)["Worker_Comp_Class_Code"].ToString(), ((JObject)obj)["State"].ToString() });
    /// <summary>
    /// Check_Number and Check_Type together separate one employee's checks; two checks with the
    /// same number but different types stay distinct.
    /// </summary>
    private static (string, string[]) PREarningHistoriesKeyResolver(object obj) => ("natural", new [] { ((JObject)obj)["Company_Code"].ToString(), ((JObject)obj)["Employee_Code"].ToString(), ((JObject)obj)["Check_Number"].ToString(), ((JObject)obj)["Check_Type"].ToString() });
    /// <summary>
    /// Check_Sequence_Number and System_Key follow the employee, so several pre-time card rows per
    /// employee and check each get their own key.
    /// </summary>
    private static (string, string[]) PRPreTimeCardCodesKeyResolver(object obj) => ("natural", new [] { ((JObject)obj)["Company_Code"].ToString(), ((JObject)obj)["Employee_Code"].ToString(), ((JObject)obj)["Check_Sequence_Number"].ToString(), ((JObject)obj)["System_Key"].ToString() });
    /// <summary>
    /// Only company and System_Key are used here; no employee code is part of this key.
    /// </summary>
    private static (string, string[]) PRPreTimeEmpImportCodesKeyResolver(object obj) => ("natural", new [] { ((JObject)obj)["Company_Code"].ToString(), ((JObject)obj)["System_Key"].ToString() });
    /// <summary>
    /// Five parts, the longest key here. If parsing has turned Effective_Date into a date token,
    /// ToString formats it with the current culture, so the key text depends on that setting.
    /// </summary>
    private static (string, string[]) EmplTimeOffBankKeyResolver(object obj) => ("natural", new [] { ((JObject)obj)["Company_Code"].ToString(), ((JObject)obj)["Employee_Code"].ToString(), ((JObject)obj)["Pay_Type"].ToString(), ((JObject)obj)["Effective_Date"].ToString(), ((JObject)obj)["Internal_Key"].ToString() });
    /// <summary>
    /// Deduction and add-on codes are keyed per company by Vol_Deduct_Code, the same field that
    /// ends the employee deduction key above.
    /// </summary>
    private static (string, string[]) DeductAddonCodesKeyResolver(object obj) => ("natural", new [] { ((JObject)obj)["Company_Code"].ToString(), ((JObject)obj)["Vol_Deduct_Code"].ToString() });
    /// <summary>
    /// Supervisors are keyed by company and Supervisor_Code, with no employee code.
    /// </summary>
    private static (string, string[]) SupervisorsKeyResolver(object obj) => ("natural", new [] { ((JObject)obj)["Company_Code"].ToString(), ((JObject)obj)["Supervisor_Code"].ToString() });

    /// <summary>
    /// Whatever resolver the constructor bound to this pointer decides the keys of the detector
    /// returned here.
    /// </summary>
    protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer) => _changeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
  }

  /// <summary>
  /// Settings object for PrCacheWriter; it reaches the writer through the base class's Config and
  /// is read there only in the constructor.
  /// </summary>
  public class PrCacheWriterConfig: ConfigBase
  {
    /// <summary>
    /// Every sub-config is created up front, so a fresh instance has a non-null ApiConfig tree with
    /// each Enable false. The setters are public, so a loaded config can still hold nulls, which
    /// the == true checks treat as disabled.
    /// </summary>
    public PrCacheWriterConfig()
    {
      ApiConfig = new Api
      {
        EmployeesConfig = new EmployeesConfig(),
        EmployeesLiteConfig = new EmployeesLiteConfig(),
        EmployeeStatusesConfig = new EmployeeStatusesConfig(),
        WageCodesConfig = new WageCodesConfig(),
        DepartmentsConfig = new DepartmentsConfig(),
        WorkerCompConfig = new WorkerCompConfig(),
        EarningHistoriesConfig = new EarningHistoriesConfig(),
        EmployeeCryptosConfig = new EmployeeCryptosConfig(),
        DeductAddonCodesConfig = new DeductAddonCodesConfig(),
        EmployeesDeductionsAddonsConfig = new EmployeesDeductionsAddonsConfig(),
        PreTimeCardsConfig = new PreTimeCardsConfig(),
        PreTimeEmpImportsConfig = new PreTimeEmpImportsConfig(),
        EmplTimeOffBankConfig = new EmplTimeOffBankConfig(),
        Supervisors = new Supervisors(),
        UnionsConfig = new UnionsConfig()
      };
    }

    /// <summary>
    /// The Title labels this group in the service config schema with the pointer prefix shared by
    /// all fifteen objects.
    /// </summary>
    [ServiceConfigSchema.Attributes.Title("spectrum/pr/1")]
    public Api ApiConfig { get; set; }
  }

  /// <summary>
  /// One switch object per data object, fifteen in all; each property is read by the matching
  /// RegisterDataReader call in PrCacheWriter.
  /// </summary>
  public class Api
  {
    [ServiceConfigSchema.Attributes.Title("Employees")]
    public EmployeesConfig EmployeesConfig { get; set; }

    [ServiceConfigSchema.Attributes.Title("Employees Lite")]
    public EmployeesLiteConfig EmployeesLiteConfig { get; set; }

    [ServiceConfigSchema.Attributes.Title("Employees Deductions/Add-ons")]
    public EmployeesDeductionsAddonsConfig EmployeesDeductionsAddonsConfig { get; set; }

    [ServiceConfigSchema.Attributes.Title("Employee Statuses")]
    public EmployeeStatusesConfig EmployeeStatusesConfig { get; set; }

    [ServiceConfigSchema.Attributes.Title("Wage Codes")]
    public WageCodesConfig WageCodesConfig { get; set; }

    [ServiceConfigSchema.Attributes.Title("Departments")]
    public DepartmentsConfig DepartmentsConfig { get; set; }

    [ServiceConfigSchema.Attributes.Title("Unions")]
    public UnionsConfig UnionsConfig { get; set; }

    [ServiceConfigSchema.Attributes.Title("Worker Comp Codes")]
    public WorkerCompConfig WorkerCompConfig { get; set; }

    [ServiceConfigSchema.Attributes.Title("Earning Histories")]
    public EarningHistoriesConfig EarningHistoriesConfig { get; set; }

    /// <summary>
    /// The schema shows this title, while the code reads the property DeductAddonCodesConfig for
    /// the deduct_addon_codes pointer.
    /// </summary>
    [ServiceConfigSchema.Attributes.Title("Deduction Earning Codes")]
    public DeductAddonCodesConfig DeductAddonCodesConfig { get; set; }

    [ServiceConfigSchema.Attributes.Title("Employee Cryptos")]
    public EmployeeCryptosConfig EmployeeCryptosConfig { get; set; }

    [ServiceConfigSchema.Attributes.Title("Pre-Time Cards")]
    public PreTimeCardsConfig PreTimeCardsConfig { get; set; }

    [ServiceConfigSchema.Attributes.Title("Pre-Time Imports")]
    public PreTimeEmpImportsConfig PreTimeEmpImportsConfig { get; set; }

    [ServiceConfigSchema.Attributes.Title("Employee Time Off Bank")]
    public EmplTimeOffBankConfig EmplTimeOffBankConfig { get; set; }

    [ServiceConfigSchema.Attributes.Title("Supervisors")]
    public Supervisors Supervisors { get; set; }
  }

  /// <summary>
  /// Each class from here on holds a single Enable switch; its Description lists the source tables
  /// that feed the object and the pointer the data lands at.
  /// </summary>
  public class EmployeesConfig
  {
    /// <summary>
    /// This is the widest source list here; all of those tables feed the single employees pointer
    /// that the Enable flag controls.
    /// </summary>
    [ServiceConfigSchema.Attributes.Description("PR_EMPLOYEE_MASTER_1_MC, PR_EMPLOYEE_MASTER_3_MC, PR_EMPLOYEE_DATES_MC, PR_EMPLOYEE_LAST_ENTRIES_MC, PR_RATE_REVISION_MC, PR_EMP_USER_FIELDS_DET_MC, PA_USER_FIELDS_SETUP_U_MC -> spectrum/pr/1/employees")]
    public bool Enable { get; set; }
  }

  public class EmployeesLiteConfig
  {
    /// <summary>
    /// The lite object draws on two of the employee master tables that the full employees object
    /// also lists.
    /// </summary>
    [ServiceConfigSchema.Attributes.Description("PR_EMPLOYEE_MASTER_1_MC, PR_EMPLOYEE_MASTER_3_MC (zVelrilin_pr_1_employees_lite) -> spectrum/pr/1/employees_lite")]
    public bool Enable { get; set; }
  }

  public class EmployeesDeductionsAddonsConfig
  {
    [ServiceConfigSchema.Attributes.Description("PR_EMPL_VOL_DEDUCT_MC -> spectrum/pr/1/empl_deducts_addons")]
    public bool Enable { get; set; }
  }

  public class EmployeeStatusesConfig
  {
    [ServiceConfigSchema.Attributes.Description("PR_EMPLOYEE_STATUS_MC -> spectrum/pr/1/employee_statuses")]
    public bool Enable { get; set; }
  }

  public class WageCodesConfig
  {
    [ServiceConfigSchema.Attributes.Description("PR_WAGE_CLASS_MASTER_MC -> spectrum/pr/1/wage_codes")]
    public bool Enable { get; set; }
  }

  public class DepartmentsConfig
  {
    [ServiceConfigSchema.Attributes.Description("PR_DEPARTMENT_MC -> spectrum/pr/1/departments")]
    public bool Enable { get; set; }
  }

  public class UnionsConfig
  {
    /// <summary>
    /// Three source tables feed the unions pointer, which is keyed by company and Union_Code.
    /// </summary>
    [ServiceConfigSchema.Attributes.Description("PR_UNION_MASTER_1_MC, PR_FRINGES_MC, PR_DEDUCTIONS_MC -> spectrum/pr/1/unions")]
    public bool Enable { get; set; }
  }

  public class WorkerCompConfig
  {
    [ServiceConfigSchema.Attributes.Description("PR_WORK_CLASS_MC -> spectrum/pr/1/worker_comp_codes")]
    public bool Enable { get; set; }
  }

  public class EarningHistoriesConfig
  {
    [ServiceConfigSchema.Attributes.Description("PR_CHECK_HISTORY_MC -> spectrum/pr/1/earning_histories")]
    public bool Enable { get; set; }
  }

  public class DeductAddonCodesConfig
  {
    [ServiceConfigSchema.Attributes.Description("PR_VOL_DEDUCT_MASTER_MC -> spectrum/pr/1/deduct_addon_codes")]
    public bool Enable { get; set; }
  }

  public class EmployeeCryptosConfig
  {
    /// <summary>
    /// The crypto table feeds employee_cryptos, whose records share the employee key above.
    /// </summary>
    [ServiceConfigSchema.Attributes.Description("PR_EMPLOYEE_MASTER_1_CRYPTO_MC -> spectrum/pr/1/employee_cryptos")]
    public bool Enable { get; set; }
  }

  public class PreTimeCardsConfig
  {
    /// <summary>
    /// The description uses the hyphenated pointer form, matching the registration string in
    /// PrCacheWriter.
    /// </summary>
    [ServiceConfigSchema.Attributes.Description("PR_PRE_TIME_CARD_MC -> spectrum/pr/1/pre-time_cards")]
    public bool Enable { get; set; }
  }

  public class PreTimeEmpImportsConfig
  {
    [ServiceConfigSchema.Attributes.Description("PR_PRE_TC_IMPORT_ERR_MC -> spectrum/pr/1/pre-time_emp_imports")]
    public bool Enable { get; set; }
  }

  public class EmplTimeOffBankConfig
  {
    /// <summary>
    /// The time off bank log feeds empl_time_off_bank, whose key includes Effective_Date and
    /// Internal_Key.
    /// </summary>
    [ServiceConfigSchema.Attributes.Description("PR_TIME_OFF_BANK_LOG_MC -> spectrum/pr/1/empl_time_off_bank")]
    public bool Enable { get; set; }
  }
}
