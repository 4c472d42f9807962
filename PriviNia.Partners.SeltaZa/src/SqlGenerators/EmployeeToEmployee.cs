/*
 * Builds a declarative mapping from source employee rows to conformed Employee records through the
 * SqlGenerator fluent API inherited from SeltaZaRelationshipBase. The constructor stores the sync
 * options and an optional integration component. DefineObjectRelationship first adds a source
 * filter when that component is present, built from comma-separated configuration lists. It then
 * declares left joins to cost center, extra employee data, supervisor, address, department, union
 * and wage class tables, and maps source or joined values onto destination fields, marking which
 * feed change comparison and which form the business key. CreateSourceWhere builds that filter as
 * an expression tree, turning each configured list into a trimmed membership test joined with AND.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using PriviNia.Core;
using PriviNia.Core.Integrations.SpectrumApeMobile;
using PriviNia.Partners.SeltaZa.ConfigModels;
using PriviNia.Partners.SeltaZa.Models;
using SqlGenerator;
using ConformedDbModels = PriviNia.Core.ConformedDbModels;
using Employee = PriviNia.Partners.SeltaZa.Models.Employee;


namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    /// <summary>
    /// Sql related to the employee repo data source pelrodor_per_master
    /// </summary>
    public class EmployeeToEmployee : SeltaZaRelationshipBase<Employee, ConformedDbModels.Employee>
    {
        private EmployeeConformedSyncOptions EmployeeSyncOptions;
        /// <summary>
        /// Optional; when it is null, DefineObjectRelationship adds no source filter and every
        /// source row is mapped.
        /// </summary>
        private readonly EmployeeIntegrationComponent _employeeIntegrationComponent = null;
        /// <summary>
        /// Constructor
        /// </summary>
        public EmployeeToEmployee(int serviceId, int organizationId,
            EmployeeConformedSyncOptions employeeSyncOptions, AccountDbContext conformedContext = null,
            EmployeeIntegrationComponent employeeIntegrationComponent = null)
            : base(serviceId, organizationId, employeeSyncOptions, conformedContext)
        {
            EmployeeSyncOptions = employeeSyncOptions;

            _employeeIntegrationComponent = employeeIntegrationComponent;
        }

        /// <summary>
        /// Define the how to map Employee to Employee
        /// </summary>
        public override void DefineObjectRelationship()
        {
            if (_employeeIntegrationComponent != null)
            {
                // Each setting is split on commas and trimmed, so "A, B" becomes ["A","B"]; a null
                // configuration or null setting yields a null list, which CreateSourceWhere skips
                // as a criterion.
                List<string> prDeptList = _employeeIntegrationComponent.SpectrumEmployeeConfigs?.PrDeptList?.Split(',').Select(v => v.Trim()).ToList();
                List<string> wageClassList = _employeeIntegrationComponent.SpectrumEmployeeConfigs?.WageClassList?.Split(',').Select(v => v.Trim()).ToList();
                List<string> tradeList = _employeeIntegrationComponent.SpectrumEmployeeConfigs?.TradeList?.Split(',').Select(v => v.Trim()).ToList();
                List<string> employmentStatusList = _employeeIntegrationComponent.SpectrumEmployeeConfigs?.EmploymentStatusList?.Split(',').Select(v => v.Trim()).ToList();

                // The filter is registered only inside this branch, so it depends entirely on the
                // integration component being supplied.
                SourceWhere(CreateSourceWhere<Employee>(prDeptList, wageClassList, tradeList, employmentStatusList));
            }
            // Cost centers match on trimmed code plus company and organization; being a left join,
            // employees with no matching cost center still map, with a null CostCenter_Id.
            var costCenterJoin = LeftJoin<CostCenter>()
                .On<Employee>(SourceTable,
                    (cc, emp) => cc.Code.Trim() == emp.CostCenter.Trim() && cc.CompanyCode == emp.CompanyCode && cc.OrganizationId == emp.OrganizationId);

            // The conformed cost center reached through the join supplies the Id stored in
            // CostCenter_Id.
            var conformedCostCenter = ConformedTableFor<ConformedDbModels.CostCenter>(costCenterJoin);
            SourceField(conformedCostCenter, s => s.Id).IsEqualTo(t => t.CostCenter_Id).IsUsedInChangeCompare();

            // Extra employee data matched by trimmed code, company and organization; it feeds
            // Email and Shift below.
            var employeeMc3Join = LeftJoin<EmployeeMC3>()
                .On<Employee>(SourceTable,
                    (emp, exData) => emp.Code.Trim() == exData.Code.Trim() && emp.CompanyCode == exData.CompanyCode && emp.OrganizationId == exData.OrganizationId);

            var supervisorEmployeesJoin = LeftJoin<SupervisorEmployees>()
              .On<Employee>(SourceTable,
                  (emp, empSup) => emp.SupervisorEmployeeCode.Trim() == empSup.Code.Trim() && emp.CompanyCode == empSup.CompanyCode && emp.OrganizationId == empSup.OrganizationId);

            // Management is true only when the supervisor-employee join found a row whose
            // SupervisorEmployeeCode is non-null; an unmatched left join yields null and therefore
            // false.
            DestinationField(t => t.Management).Case()
               .When<SupervisorEmployees>(supervisorEmployeesJoin, e => e.SupervisorEmployeeCode != null)
               .Then(true)
               .Else(false);

            SourceField(s => s.EmployeeDateList1).IsEqualTo(t => t.DateHired).IsUsedInChangeCompare();

            SourceField(s => s.EmployeeDateList3).IsEqualTo(t => t.DateTerminated).IsUsedInChangeCompare();

            // Whitespace-only or empty email becomes null rather than an empty string; " x " maps
            // to "x".
            SourceField<EmployeeMC3>(employeeMc3Join, e => string.IsNullOrEmpty(e.EmployeeEmail.Trim())? null: e.EmployeeEmail.Trim()).IsEqualTo(t => t.Email).IsUsedInChangeCompare();

            SourceField<EmployeeMC3>(employeeMc3Join, s => s.Pref_Shift.Trim()).IsEqualTo(d => d.Shift).IsUsedInChangeCompare();

            // The company code, not a department code, is written to the Department field; the
            // department link itself comes from Department_Id below.
            SourceField(s => s.CompanyCode).IsEqualTo(t => t.Department).IsUsedInChangeCompare();

            SourceField(s => s.FirstName.Trim()).IsEqualTo(t => t.FirstName).IsUsedInChangeCompare();

            SourceField(s => s.LastName.Trim()).IsEqualTo(t => t.LastName).IsUsedInChangeCompare();

            SourceField(s => s.Phone.Trim()).IsEqualTo(t => t.Phone).IsUsedInChangeCompare();

            // The trimmed employee code is the business key that pairs a source row with its
            // conformed employee, so it is not part of change comparison.
            SourceField(s => s.Code.Trim()).IsEqualTo(t => t.Number).IsPartOfBusinessKey();

            SourceField(s => s.MiddleName.Trim()).IsEqualTo(t => t.MiddleName).IsUsedInChangeCompare();

            SourceField(s => s.Title).IsEqualTo(t => t.Description).IsUsedInChangeCompare();

            SourceField(s => s.Sex).IsEqualTo(t => t.Gender).IsUsedInChangeCompare();

            SourceField(s => s.EffectiveDate).IsEqualTo(t => t.EffectiveDate).IsUsedInChangeCompare();

            SourceField(s => s.AnnualPayRate).IsEqualTo(t => t.Salary).IsUsedInChangeCompare();

            // Only an exact "A" status gives true; unlike the source filter, no trimming is
            // applied here.
            DestinationField(t => t.IsActive).Case().When(SourceTable, s => s.EmploymentStatus == "A").Then(true).Else(false);

            // Always written as false regardless of source data.
            DestinationField(d => d.IsTWUser).TransformsDirectlyTo(false);


            // Each address part matches either by trimmed equality or when both sides are null or
            // empty, so addresses with the same blank parts still match; the source Address column
            // is compared to City.
            var addressJoin = LeftJoin<ConformedDbModels.Address>()
                .On<Employee>(SourceTable,
                    (a, s) => 
                    (a.Address1.Trim() == s.StreetAddress.Trim() || (String.IsNullOrEmpty(a.Address1) && string.IsNullOrEmpty(s.StreetAddress))) && 
                    (a.City.Trim() == s.Address.Trim() || (String.IsNullOrEmpty(a.City) && string.IsNullOrEmpty(s.Address))) && 
                    (a.State.Trim() == s.State.Trim() || (String.IsNullOrEmpty(a.State) && string.IsNullOrEmpty(s.State))) && 
                    (a.Zip.Trim() == s.ZipCode.Trim() || (String.IsNullOrEmpty(a.Zip) && string.IsNullOrEmpty(s.ZipCode))) && 
                    a.Organization_Id == s.OrganizationId);

            // The join targets the conformed Address table directly, so its Id is used without a
            // ConformedTableFor step.
            SourceField<ConformedDbModels.Address>(addressJoin, s => s.Id)
                .IsEqualTo(t => t.Address_Id)
                .IsUsedInChangeCompare();


            // Department rows match on organization, company and trimmed Department_Code.
            var prDepartmentJoin = LeftJoin<PrDepartment>()
              .On<Employee>(SourceTable,
                 (prDept, employee) => prDept.OrganizationId==employee.OrganizationId && prDept.CompanyCode == employee.CompanyCode && prDept.Code.Trim() == employee.Department_Code.Trim());

            var conformedDepartment = ConformedTableFor<ConformedDbModels.Department>(prDepartmentJoin);
            SourceField(conformedDepartment, s => s.Id).IsEqualTo(d => d.Department_Id).IsUsedInChangeCompare();

            var unionJoin = LeftJoin<Union>()
              .On<Employee>(SourceTable,
                 (union, employee) => union.OrganizationId == employee.OrganizationId && union.CompanyCode == employee.CompanyCode && union.Code.Trim() == employee.Union_Code.Trim());

            var conformedUnion = ConformedTableFor<ConformedDbModels.Union>(unionJoin);
            SourceField(conformedUnion, s => s.Id).IsEqualTo(d => d.Union_Id).IsUsedInChangeCompare();

            // This join refers to unionJoin, so it must be declared after it; a wage class is
            // found only when the union matched and its untrimmed Union_Code equals that union's
            // code.
            var wageClassJoin = LeftJoin<WageClass>()
              .On<Employee, Union>(SourceTable, unionJoin,
                 (wageClass, employee, union) => 
                 wageClass.OrganizationId == employee.OrganizationId && 
                 wageClass.Union_Code == union.Code && 
                 wageClass.CompanyCode == employee.CompanyCode && 
                 wageClass.Code.Trim() == employee.Wage_Class.Trim());

            var conformedEmployeeClass = ConformedTableFor<ConformedDbModels.EmployeeClass>(wageClassJoin);
            SourceField(conformedEmployeeClass, s => s.Id).IsEqualTo(d => d.EmployeeClass_Id).IsUsedInChangeCompare();


            // First of two steps for the supervisor: finds the supervisor-employee row whose
            // trimmed code equals the employee's Supervisor_Code.
            var supervisorJoin = LeftJoin<SupervisorEmployees>()
              .On<Employee>(SourceTable,
                  (super, emp) => super.OrganizationId == emp.OrganizationId && super.Code.Trim() == emp.Supervisor_Code.Trim() && super.CompanyCode == emp.CompanyCode);


            // Second step: joins the employee table to itself to find the employee whose code
            // equals that row's SupervisorEmployeeCode; its conformed Id becomes Supervisor_Id.
            var supervisorEmployeeJoin = LeftJoin<Employee>()
              .On<Employee, SupervisorEmployees>(SourceTable, supervisorJoin,
                  (supervisor, employee, super) => 
                  supervisor.OrganizationId == employee.OrganizationId && 
                  supervisor.CompanyCode == employee.CompanyCode && 
                  supervisor.Code.Trim() == super.SupervisorEmployeeCode.Trim());

            var conformedSupervisor = ConformedTableFor<ConformedDbModels.Employee>(supervisorEmployeeJoin);
            SourceField(conformedSupervisor, s => s.Id).IsEqualTo(d => d.Supervisor_Id).IsUsedInChangeCompare();

            SourceField(s => s.Occupation.Trim())
              .IsEqualTo(d => d.Occupation)
              .IsUsedInChangeCompare();

            SourceField(s => s.Trade.Trim())
                .IsEqualTo(d => d.Trade)
                .IsUsedInChangeCompare();
        }
        /// <summary>
        /// Returns a predicate over T that requires the trimmed property for each non-null list to
        /// be contained in that list; null lists impose no condition.
        /// </summary>
        private static Expression<Func<T, bool>> CreateSourceWhere<T>(IReadOnlyCollection<string> prDeptList, IReadOnlyCollection<string> wageClassList,
            IReadOnlyCollection<string> tradeList, IReadOnlyCollection<string> employmentStatusList)
        {
            // The single lambda parameter shared by every property access so all conditions test
            // the same row.
            var param = Expression.Parameter(typeof(T), "s");


            // Selects the two-argument Enumerable.Contains (source, value) and closes it over
            // string; Single throws if there is not exactly one such overload.
            MethodInfo containsMethod = typeof(Enumerable).GetMethods()
                .Single(m => m.Name == nameof(Enumerable.Contains) && m.GetParameters().Length == 2)
                .MakeGenericMethod(typeof(string));
            // Parameterless Trim, applied to each property before the lookup so padded source
            // values still match trimmed list entries.
            MethodInfo trimMethod = typeof(string).GetMethod("Trim", Type.EmptyTypes);

            List<Expression> expressions = new List<Expression>();

            if (prDeptList != null)
            {
                // The list is embedded as a constant; property names are strings, so
                // Expression.Property throws at runtime if a model property is renamed.
                ConstantExpression prDeptConstant = Expression.Constant(prDeptList);
                Expression prDeptExpression = Expression.Call(containsMethod, prDeptConstant, Expression.Call(Expression.Property(param, "Department_Code"), trimMethod));
                expressions.Add(prDeptExpression);

            }
            if (wageClassList != null)
            {
                ConstantExpression wageClassConstant = Expression.Constant(wageClassList);
                Expression wageClassModelExpression = Expression.Call(containsMethod, wageClassConstant, Expression.Call(Expression.Property(param, "Wage_Class"), trimMethod));
                expressions.Add(wageClassModelExpression);

            }
            if (tradeList != null)
            {
                ConstantExpression tradeConstant = Expression.Constant(tradeList);
                Expression tradesExpression = Expression.Call(containsMethod, tradeConstant, Expression.Call(Expression.Property(param, "Trade"), trimMethod));
                expressions.Add(tradesExpression);

            }
            if (employmentStatusList != null)
            {
                ConstantExpression employementStatusConstant = Expression.Constant(employmentStatusList);
                Expression employeeStatusExpression = Expression.Call(containsMethod, employementStatusConstant, Expression.Call(Expression.Property(param, "EmploymentStatus"), trimMethod));
                expressions.Add(employeeStatusExpression);

            }


            // With no lists configured the predicate is only s != null, which leaves the source
            // rows unrestricted.
            if (!expressions.Any())
                return Expression.Lambda<Func<T, bool>>(Expression.NotEqual(param, Expression.Constant(null, param.Type)), param);


            BinaryExpression whereExpression = null;

            // Each new condition is placed to the left of the ones before it: lists A, B, C give
            // (C == true) AndAlso ((B == true) AndAlso (A == true)).
            foreach (Expression expression in expressions)
            {
                if (whereExpression == null)
                {
                    // Contains already returns bool; comparing with true produces the
                    // BinaryExpression type this variable holds.
                    whereExpression = Expression.Equal(expression, Expression.Constant(true));
                    continue;
                }

                whereExpression = Expression.AndAlso(Expression.Equal(expression, Expression.Constant(true)), whereExpression);

            }

            // whereExpression is non-null here because the empty case returned earlier.
            var whereLambda = Expression.Lambda<Func<T, bool>>(whereExpression, param);


            return whereLambda;
        }
    }
}
