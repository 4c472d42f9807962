/*
 * Payroll path and name constants. Every resource class has a UrlPart, an ObjectCacheEndpoint
 * under ApiRoot and a CacheChanges path under CacheChangesRoot. The first six classes, Employees
 * through EmployeeDeductions, also have add and change action paths built from ApiRoot and UrlPart
 * directly, which yields ObjectCacheEndpoint plus /add or /change. All values are const, so other
 * assemblies embed the text when they are compiled and keep the old text until rebuilt.
 */
namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1
{
    public static class PrConstants
    {
        /// <summary>
        /// Prefix for object-cache endpoints; for example, Pays.ObjectCacheEndpoint is
        /// sage300/pr/1/pays.
        /// </summary>
        public const string ApiRoot = "sage300/pr/1";
        
        /// <summary>
        /// Not a path: the ApiRoot text followed by a space and Cache Writer. ActionProcessorName
        /// follows the same form with Action Processor.
        /// </summary>
        public const string CacheWriterName = "sage300/pr/1 Cache Writer";

        public const string ActionProcessorName = "sage300/pr/1 Action Processor";

        /// <summary>
        /// Cache-change paths start here without the sage300 prefix, for example
        /// pr/1/data/employees.
        /// </summary>
        public const string CacheChangesRoot = "pr/1/data";

        /// <summary>
        /// Employees resolves to sage300/pr/1/employees for the object cache and to
        /// pr/1/data/employees for cache changes.
        /// </summary>
        public static class Employees
        {
            public const string UrlPart = "employees";
            /// <summary>
            /// Equal to ApiRoot + "/" + "employees"; because both parts are const, the compiler
            /// folds this into one literal.
            /// </summary>
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + Employees.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + Employees.UrlPart;

            public class Actions
            {
                /// <summary>
                /// Gives sage300/pr/1/employees/add, and the change entry below gives
                /// sage300/pr/1/employees/change.
                /// </summary>
                public const string add = PrConstants.ApiRoot + "/" + Employees.UrlPart + "/add";
                public const string change = PrConstants.ApiRoot + "/" + Employees.UrlPart + "/change";
            }

        }

        /// <summary>
        /// EmployeePays resolves to sage300/pr/1/employee_pays; its add and change actions append
        /// /add and /change to that path.
        /// </summary>
        public static class EmployeePays
        {
            public const string UrlPart = "employee_pays";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + EmployeePays.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + EmployeePays.UrlPart;

            public class Actions
            {
                public const string add = PrConstants.ApiRoot + "/" + EmployeePays.UrlPart + "/add";
                public const string change = PrConstants.ApiRoot + "/" + EmployeePays.UrlPart + "/change";
            }
        }

        /// <summary>
        /// EmployeeTaxes resolves to sage300/pr/1/employee_taxes and pr/1/data/employee_taxes.
        /// </summary>
        public static class EmployeeTaxes
        {
            public const string UrlPart = "employee_taxes";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + EmployeeTaxes.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + EmployeeTaxes.UrlPart;

            public class Actions
            {
                /// <summary>
                /// Resolves to sage300/pr/1/employee_taxes/add.
                /// </summary>
                public const string add = PrConstants.ApiRoot + "/" + EmployeeTaxes.UrlPart + "/add";
                public const string change = PrConstants.ApiRoot + "/" + EmployeeTaxes.UrlPart + "/change";
            }
        }

        /// <summary>
        /// EmployeeStates resolves to sage300/pr/1/employee_states, with its change action at
        /// sage300/pr/1/employee_states/change.
        /// </summary>
        public static class EmployeeStates
        {
            public const string UrlPart = "employee_states";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + EmployeeStates.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + EmployeeStates.UrlPart;

            public class Actions
            {
                public const string add = PrConstants.ApiRoot + "/" + EmployeeStates.UrlPart + "/add";
                public const string change = PrConstants.ApiRoot + "/" + EmployeeStates.UrlPart + "/change";
            }
        }

        /// <summary>
        /// EmployeeFringes resolves to sage300/pr/1/employee_fringes, with cache changes at
        /// pr/1/data/employee_fringes.
        /// </summary>
        public static class EmployeeFringes
        {
            public const string UrlPart = "employee_fringes";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + EmployeeFringes.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + EmployeeFringes.UrlPart;

            public class Actions
            {
                public const string add = PrConstants.ApiRoot + "/" + EmployeeFringes.UrlPart + "/add";
                public const string change = PrConstants.ApiRoot + "/" + EmployeeFringes.UrlPart + "/change";
            }
        }

        /// <summary>
        /// EmployeeDeductions is the last class with an Actions block; every class after it defines
        /// only UrlPart and the two endpoints.
        /// </summary>
        public static class EmployeeDeductions
        {
            public const string UrlPart = "employee_deductions";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + EmployeeDeductions.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + EmployeeDeductions.UrlPart;

            public class Actions
            {
                public const string add = PrConstants.ApiRoot + "/" + EmployeeDeductions.UrlPart + "/add";
                public const string change = PrConstants.ApiRoot + "/" + EmployeeDeductions.UrlPart + "/change";
            }
        }

        /// <summary>
        /// CertifiedClasses resolves to sage300/pr/1/certified_classes and
        /// pr/1/data/certified_classes.
        /// </summary>
        public static class CertifiedClasses
        {
            public const string UrlPart = "certified_classes";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + CertifiedClasses.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + CertifiedClasses.UrlPart;
        }

        /// <summary>
        /// Deductions is a separate resource from EmployeeDeductions: sage300/pr/1/deductions
        /// versus sage300/pr/1/employee_deductions.
        /// </summary>
        public static class Deductions
        {
            public const string UrlPart = "deductions";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + Deductions.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + Deductions.UrlPart;
        }

        /// <summary>
        /// Departments resolves to sage300/pr/1/departments and pr/1/data/departments.
        /// </summary>
        public static class Departments
        {
            public const string UrlPart = "departments";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + Departments.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + Departments.UrlPart;
        }

        /// <summary>
        /// Unlike EquipmentTotals in the eq constants, EmployeeTotals does define CacheChanges:
        /// pr/1/data/employee_totals.
        /// </summary>
        public static class EmployeeTotals
        {
            public const string UrlPart = "employee_totals";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + EmployeeTotals.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + EmployeeTotals.UrlPart;
        }

        /// <summary>
        /// Resolves to sage300/pr/1/federal_tax_groups; LocalTaxGroups and StateTaxGroups follow
        /// the same pattern with their own prefixes.
        /// </summary>
        public static class FederalTaxGroups
        {
            public const string UrlPart = "federal_tax_groups";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + FederalTaxGroups.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + FederalTaxGroups.UrlPart;
        }

        /// <summary>
        /// Fringes is distinct from EmployeeFringes: sage300/pr/1/fringes versus
        /// sage300/pr/1/employee_fringes.
        /// </summary>
        public static class Fringes
        {
            public const string UrlPart = "fringes";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + Fringes.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + Fringes.UrlPart;
        }

        /// <summary>
        /// Cache changes for local tax groups go to pr/1/data/local_tax_groups.
        /// </summary>
        public static class LocalTaxGroups
        {
            public const string UrlPart = "local_tax_groups";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + LocalTaxGroups.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + LocalTaxGroups.UrlPart;
        }

        /// <summary>
        /// Four classes share the pay_check_ prefix, for example sage300/pr/1/pay_check_deductions,
        /// and PayChecks itself uses pay_checks.
        /// </summary>
        public static class PayCheckDeductions
        {
            public const string UrlPart = "pay_check_deductions";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + PayCheckDeductions.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + PayCheckDeductions.UrlPart;
        }

        /// <summary>
        /// Resolves to sage300/pr/1/pay_check_fringes and pr/1/data/pay_check_fringes.
        /// </summary>
        public static class PayCheckFringes
        {
            public const string UrlPart = "pay_check_fringes";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + PayCheckFringes.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + PayCheckFringes.UrlPart;
        }

        /// <summary>
        /// UrlPart pay_check_pay_ids gives the endpoint sage300/pr/1/pay_check_pay_ids.
        /// </summary>
        public static class PayCheckPayIds
        {
            public const string UrlPart = "pay_check_pay_ids";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + PayCheckPayIds.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + PayCheckPayIds.UrlPart;
        }

        /// <summary>
        /// Cache changes for paycheck taxes go to pr/1/data/pay_check_taxes.
        /// </summary>
        public static class PayCheckTaxes
        {
            public const string UrlPart = "pay_check_taxes";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + PayCheckTaxes.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + PayCheckTaxes.UrlPart;
        }

        /// <summary>
        /// PayChecks resolves to sage300/pr/1/pay_checks and pr/1/data/pay_checks.
        /// </summary>
        public static class PayChecks
        {
            public const string UrlPart = "pay_checks";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + PayChecks.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + PayChecks.UrlPart;
        }

        /// <summary>
        /// PayGroups resolves to sage300/pr/1/pay_groups and pr/1/data/pay_groups.
        /// </summary>
        public static class PayGroups
        {
            public const string UrlPart = "pay_groups";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + PayGroups.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + PayGroups.UrlPart;
        }

        /// <summary>
        /// Pays resolves to sage300/pr/1/pays and pr/1/data/pays.
        /// </summary>
        public static class Pays
        {
            public const string UrlPart = "pays";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + Pays.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + Pays.UrlPart;
        }

        /// <summary>
        /// StateTaxGroups resolves to sage300/pr/1/state_tax_groups.
        /// </summary>
        public static class StateTaxGroups
        {
            public const string UrlPart = "state_tax_groups";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + StateTaxGroups.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + StateTaxGroups.UrlPart;
        }

        /// <summary>
        /// Each of the four union classes has its own UrlPart; this one gives
        /// sage300/pr/1/union_classes.
        /// </summary>
        public static class UnionClasses
        {
            public const string UrlPart = "union_classes";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + UnionClasses.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UnionClasses.UrlPart;
        }

        /// <summary>
        /// UnionItems resolves to sage300/pr/1/union_items and pr/1/data/union_items.
        /// </summary>
        public static class UnionItems
        {
            public const string UrlPart = "union_items";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + UnionItems.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UnionItems.UrlPart;
        }

        /// <summary>
        /// Cache changes for union locals go to pr/1/data/union_locals.
        /// </summary>
        public static class UnionLocals
        {
            public const string UrlPart = "union_locals";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + UnionLocals.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UnionLocals.UrlPart;
        }

        /// <summary>
        /// Unions resolves to sage300/pr/1/unions and pr/1/data/unions.
        /// </summary>
        public static class Unions
        {
            public const string UrlPart = "unions";
            public const string ObjectCacheEndpoint = PrConstants.ApiRoot + "/" + Unions.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + Unions.UrlPart;
        }
    }
}
