/*
 * Adds an employee deduction row through AddHandlerBase and supplies only the deduction-specific
 * pieces: default values before the insert, and the result and cache changes afterwards. Both
 * pieces are delegated to EmployeeDeductionsUtils.
 */
using FluentValidation;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Validator;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_deductions.add
{
    public class AddEmployeeDeductionActionHandler : AddHandlerBase<EmployeeDeduction, EmployeeDeductionsDataReader,
        EmployeeDeductionsValidator>
    {
        /// <summary>
        /// Passes null where the employee handlers pass custom-field data, so no custom-field table
        /// is involved for deductions, and names PRM_MASTER__EMPLOYEE_DEDUCT as the table for the
        /// base class.
        /// </summary>
        public AddEmployeeDeductionActionHandler(Sage300SystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, ISageConnection sageConnection,
            ISageData<EmployeeDeduction> sageDataEmployeeDeductions, EmployeeDeductionsValidator employeeDeductionsValidator)
            : base(systemConfig, logger, organizationContext, sageConnection, sageDataEmployeeDeductions, null,
                employeeDeductionsValidator, "PRM_MASTER__EMPLOYEE_DEDUCT")
        {

        }

        protected override void ApplyDefaultValues(EmployeeDeduction sageData)
        {
            EmployeeDeductionsUtils.ApplyDefaultValues(ref sageData);
        }

        protected override ActionHandlerReturn GetResults(EmployeeDeduction sageObject, EmployeeDeductionsDataReader dataReader)
        {
            return EmployeeDeductionsUtils.GetResults(sageObject, dataReader);
        }
    }
}
