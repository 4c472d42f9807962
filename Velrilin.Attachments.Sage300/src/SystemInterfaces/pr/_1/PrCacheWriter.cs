/*
 * Wires up the payroll cache writer. The constructor pairs each of 25 payroll data-object pointers
 * with two things: the reader type that fetches that object's rows, and the matching section of
 * the writer's config. It then gives each of the same pointers a key resolver that lists the
 * columns identifying a row. All resolvers go into one options object, and a SQLite-backed
 * change-detector provider is built from it. GetChangeDetector hands that provider's detector for
 * a pointer back to the base class. The pointer strings are the only link between the two lists,
 * so a reader and its resolver must use exactly the same text.
 */
using ChangeAndDeletionTooling;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.certified_classes;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.departments;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.deductions;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_deductions;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_fringes;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_pay;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_states;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_taxes;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_totals;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employees;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.fringes;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.local_tax_groups;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.pay_check_deductions;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.pay_check_pay_ids;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.pay_check_taxes;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.pay_checks;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.pay_groups;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.pays;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.pay_check_fringes;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.union_classes;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.union_items;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.federal_tax_groups;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.state_tax_group;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.union_locals;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.unions;
using System.Net.Http;
using System.Threading;
using Gnetlogger = GnetLogger;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1
{
    /// <summary>
    /// Names the service and the two config types it takes; PrCacheWriterConfig is the type whose
    /// sections the constructor reads through Config.
    /// </summary>
    [ServiceRunner("sage300/pr/1 Cache Writer", typeof(PrCacheWriterConfig), typeof(Sage300SystemConfig))]
    public class PrCacheWriter
        : CacheWriterServiceWithDiffySupportV2<PrCacheWriterConfig, Sage300SystemConfig>
    {
        /// <summary>
        /// Built once, at the end of the constructor, from the fully configured options; every
        /// GetChangeDetector call is answered from it.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        /// <summary>
        /// Config is read in the body after the base constructor has run, so the per-object
        /// sections must already be bound by then. The registration order here differs from the
        /// key-resolver order below; only the pointer strings pair them.
        /// </summary>
        public PrCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, Gnetlogger.ILogger logger, CancellationToken cancellationToken)
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {

            // Each call ties a pointer to a reader type and to one PrCacheWriterConfig section.
            // The section name does not always echo the pointer, e.g. employee_pays takes
            // EmployeePayConfig and pays takes PaysConfig.
            this.RegisterDataReader<EmployeeDataReader>("sage300/pr/1/employees", Config.EmployeeConfig);
            this.RegisterDataReader<EmployeeTotalsDataReader>("sage300/pr/1/employee_totals", Config.EmployeeTotalsConfig);
            this.RegisterDataReader<EmployeeDeductionsDataReader>("sage300/pr/1/employee_deductions", Config.EmployeeDeductionsConfig);
            this.RegisterDataReader<EmployeeStateDataReader>("sage300/pr/1/employee_states", Config.EmployeeStateConfig);
            this.RegisterDataReader<EmployeePayDataReader>("sage300/pr/1/employee_pays", Config.EmployeePayConfig);
            this.RegisterDataReader<EmployeeTaxDataReader>("sage300/pr/1/employee_taxes", Config.EmployeeTaxConfig);
            this.RegisterDataReader<EmployeeFringeDataReader>("sage300/pr/1/employee_fringes", Config.EmployeeFringeConfig);
            // The four pay-check objects are registered together: the check header, then its
            // fringe, deduction and tax detail rows; pay_check_pay_ids follows separately after
            // pay_groups.
            this.RegisterDataReader<PayCheckDataReader>("sage300/pr/1/pay_checks", Config.PayCheckConfig);
            this.RegisterDataReader<PayCheckFringeDataReader>("sage300/pr/1/pay_check_fringes", Config.PayCheckFringeConfig);
            this.RegisterDataReader<PayCheckDeductionDataReader>("sage300/pr/1/pay_check_deductions", Config.PayCheckDeductionConfig);
            this.RegisterDataReader<PayCheckTaxDataReader>("sage300/pr/1/pay_check_taxes", Config.PayCheckTaxConfig);
            this.RegisterDataReader<PayGroupDataReader>("sage300/pr/1/pay_groups", Config.PayGroupConfig);
            this.RegisterDataReader<PayCheckPayIdDataReader>("sage300/pr/1/pay_check_pay_ids", Config.PayCheckPayIdsConfig);
            // The local, state and federal tax-group readers each feed a single-column key below:
            // Local, State and Federal respectively.
            this.RegisterDataReader<LocalTaxGroupDataReader>("sage300/pr/1/local_tax_groups", Config.LocalTaxGroupConfig);
            this.RegisterDataReader<StateTaxGroupDataReader>("sage300/pr/1/state_tax_groups", Config.StateTaxGroupConfig);
            this.RegisterDataReader<FederalTaxGroupDataReader>("sage300/pr/1/federal_tax_groups", Config.FederalTaxGroupConfig);
            this.RegisterDataReader<DepartmentDataReader>("sage300/pr/1/departments", Config.DepartmentConfig);
            // The union readers run from the widest table to the narrowest: unions, union_locals,
            // union_classes, then union_items.
            this.RegisterDataReader<UnionDataReader>("sage300/pr/1/unions", Config.UnionConfig);
            this.RegisterDataReader<UnionLocalDataReader>("sage300/pr/1/union_locals", Config.UnionLocalConfig);
            this.RegisterDataReader<UnionClassDataReader>("sage300/pr/1/union_classes", Config.UnionClassConfig);
            this.RegisterDataReader<UnionItemsDataReader>("sage300/pr/1/union_items", Config.UnionItemConfig);
            this.RegisterDataReader<DeductionDataReader>("sage300/pr/1/deductions", Config.DeductionsConfig);
            this.RegisterDataReader<CertifiedClassDataReader>("sage300/pr/1/certified_classes", Config.CertifiedClassesConfig);
            this.RegisterDataReader<PayDataReader>("sage300/pr/1/pays", Config.PaysConfig);
            this.RegisterDataReader<FringeDataReader>("sage300/pr/1/fringes", Config.FringesConfig);

            // The options are scoped to OrganizationContext from the base class. Every
            // ForDataObjectAt call below adds to this one instance before it is handed to the
            // provider.
            var options = new DataObjectSqliteChangeDetectorProviderOptionsV2(OrganizationContext);
            // KeyResolver receives the row, a label and the identifying column names. The two
            // employee-level objects pass "employee" as the label, while every other object passes
            // "natural"; both employees and employee_totals use Employee alone.
            options.ForDataObjectAt("sage300/pr/1/employees").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "employee", "Employee"));
            options.ForDataObjectAt("sage300/pr/1/employee_totals").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "employee", "Employee"));
            // Child rows of an employee list Employee first, then their own columns; for example,
            // employee_pays needs three columns, Employee, Pay_ID and Pay_Type, because one
            // employee can hold the same Pay_ID under different Pay_Type values.
            options.ForDataObjectAt("sage300/pr/1/employee_states").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "Employee", "Work_State"));
            options.ForDataObjectAt("sage300/pr/1/employee_pays").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "Employee", "Pay_ID", "Pay_Type"));
            options.ForDataObjectAt("sage300/pr/1/employee_deductions").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "Employee", "Deduction_ID"));
            options.ForDataObjectAt("sage300/pr/1/employee_taxes").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "Employee", "Tax_ID"));
            options.ForDataObjectAt("sage300/pr/1/employee_fringes").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "Employee", "Fringe_ID"));
            // pay_checks lists Check_Sequence before Period_End_Date, the reverse of the order
            // used by the pay_check_* detail objects below, so a key for one should not be assumed
            // to share a column order with the other.
            options.ForDataObjectAt("sage300/pr/1/pay_checks").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "Employee", "Check_Sequence", "Period_End_Date"));
            // The pay-check detail objects all start with Employee, Period_End_Date and
            // Check_Sequence, then add their own ID; pay_check_taxes needs both Tax_Level and
            // Tax_ID, making five columns.
            options.ForDataObjectAt("sage300/pr/1/pay_check_fringes").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "Employee", "Period_End_Date", "Check_Sequence", "Fringe_ID"));
            options.ForDataObjectAt("sage300/pr/1/pay_check_deductions").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "Employee", "Period_End_Date", "Check_Sequence", "Deduction_ID"));
            options.ForDataObjectAt("sage300/pr/1/pay_check_taxes").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "Employee", "Period_End_Date", "Check_Sequence", "Tax_Level", "Tax_ID"));
            // Master tables such as fringes and pay_groups are keyed by one column each.
            options.ForDataObjectAt("sage300/pr/1/fringes").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "Fringe_ID"));
            options.ForDataObjectAt("sage300/pr/1/pay_groups").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "Pay_Group"));
            options.ForDataObjectAt("sage300/pr/1/pay_check_pay_ids").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "Employee", "Period_End_Date", "Check_Sequence", "Pay_ID"));
            options.ForDataObjectAt("sage300/pr/1/local_tax_groups").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "Local"));
            // StateTaxGroupDataReader keeps its key array private, so "State" is repeated here as
            // a literal; changing either one means changing both.
            options.ForDataObjectAt("sage300/pr/1/state_tax_groups").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "State"));
            options.ForDataObjectAt("sage300/pr/1/federal_tax_groups").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "Federal"));
            options.ForDataObjectAt("sage300/pr/1/departments").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "Department"));
            // The union keys grow one column per level: Union_ID, then Union_Local, then
            // Union_Class. These match the arrays inside UnionDataReader, UnionLocalDataReader and
            // UnionClassDataReader, which are repeated here as literals.
            options.ForDataObjectAt("sage300/pr/1/unions").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "Union_ID"));
            options.ForDataObjectAt("sage300/pr/1/union_locals").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "Union_ID", "Union_Local"));
            options.ForDataObjectAt("sage300/pr/1/union_classes").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "Union_ID", "Union_Local", "Union_Class"));
            // union_items, deductions and pays take their columns from the reader's public static
            // PRIMARY_KEY_COLUMNS, so the resolver shares one array with that reader's
            // UniqueProperties and sort order; for union_items that array is Union_ID,
            // Union_Local, Union_Class, Item_Sequence.
            options.ForDataObjectAt("sage300/pr/1/union_items").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", UnionItemsDataReader.PRIMARY_KEY_COLUMNS));
            options.ForDataObjectAt("sage300/pr/1/deductions").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", DeductionDataReader.PRIMARY_KEY_COLUMNS));
            options.ForDataObjectAt("sage300/pr/1/certified_classes").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "Certified_Class"));
            options.ForDataObjectAt("sage300/pr/1/pays").UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", PayDataReader.PRIMARY_KEY_COLUMNS));

            // Created last, so that every resolver registered above is already in the options it
            // receives.
            _dataObjectChangeDetectorProvider = new DefaultDataObjectSqliteChangeDetectorProviderV2(options);
        }

        /// <summary>
        /// The base class calls this with a pointer; the lookup is passed straight to the provider
        /// built in the constructor.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer) =>
            _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);



    }
}
