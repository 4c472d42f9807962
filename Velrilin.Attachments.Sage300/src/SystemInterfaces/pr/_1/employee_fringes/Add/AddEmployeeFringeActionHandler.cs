/*
 * Adds an employee fringe row to PRM_MASTER__EMPLOYEE_FRINGE through the shared add pipeline of
 * AddHandlerBase. This class supplies the defaults for blank fields, the reader used to re-read
 * the stored row, and the result shape. After the add, GetResults reads the saved row back through
 * EmployeeFringeDataReader and returns it as an update for the employee_fringes cache. The result
 * holds the natural key, Employee plus Fringe_ID.
 */
using System.Collections.Generic;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Validator;
using Velrilin.SystemInterface.Sage300;
using GnetLogger;
using PriviNia.Core;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_fringes.Add
{
    public class AddEmployeeFringeActionHandler : AddHandlerBase<EmployeeFringe, EmployeeFringeDataReader, EmployeeFringeValidator>
    {
        #region Constructors

        /// <summary>
        /// Passes null to the base in the slot after the typed data source, and the table name it
        /// passes must match the one EmployeeFringeDataReader queries.
        /// </summary>
        public AddEmployeeFringeActionHandler(
            Sage300SystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            ISageConnection sageConnection,
            ISageData<EmployeeFringe> sageDataEmployeeFringe,
            EmployeeFringeValidator employeeValidator) : base(systemConfig, logger, organizationContext, sageConnection, sageDataEmployeeFringe, null, employeeValidator, "PRM_MASTER__EMPLOYEE_FRINGE")
        {
        }
        #endregion

        #region Protected/Private Methods
        /// <summary>
        /// Fills only null or empty fields, with the same defaults that the change handler applies.
        /// </summary>
        protected override void ApplyDefaultValues(EmployeeFringe sageData)
        {
            if (string.IsNullOrEmpty(sageData.Calc_Method))
                sageData.Calc_Method = EmployeeFringeCalcMethod.Default.ToString();

            if (string.IsNullOrEmpty(sageData.Frequency))
                sageData.Frequency = EmployeeFringeFreq.Check.ToString();

            if (string.IsNullOrEmpty(sageData.Period))
                sageData.Period = EmployeeFringePeriod.Check.ToString();
        }

        /// <summary>
        /// The returned key pair lets the caller find the new row; Fringe_ID comes from the object
        /// as it was saved.
        /// </summary>
        protected override ActionHandlerReturn GetResults(EmployeeFringe sageObject, EmployeeFringeDataReader dataReader)
        {
            var result = new ActionHandlerReturn
            {
                Result = new AddEmployeeFringeResult
                {
                    Employee = sageObject.Employee,
                    Fringe_ID = sageObject.Fringe_ID
                }
            };

            // This re-reads the stored row by Employee and Fringe_ID and is null if nothing
            // matches; Employee "100" with Fringe_ID "MED" gives the key "natural/100/MED".
            var cacheChanges = dataReader.GetCachedChanges(sageObject);
            result.CacheChanges = new Dictionary<string, object>
            {
                {
                    "pr/1/data/employee_fringes",
                    new List<CacheChange> { new CacheChange { Key = $"natural/{sageObject.Employee}/{sageObject.Fringe_ID}", Operation = CacheChange.Operations.update.ToString(), Data = cacheChanges } }
                }
            };
            return result;
        }

        protected override EmployeeFringeDataReader CreateDataReader(Sage300SystemConfig systemConfig, ISageData<EmployeeFringe> sageData, ISageData<object> sageDataCustomFields = null)
        {
            // Activator looks for a constructor taking (systemConfig, sageData), which matches
            // EmployeeFringeDataReader's two-parameter constructor; changing that constructor's
            // parameters makes this fail at run time rather than at compile time.
            return (EmployeeFringeDataReader)System.Activator.CreateInstance(typeof(EmployeeFringeDataReader), systemConfig, sageData);
        }
        #endregion
    }

    /// <summary>
    /// Result returned by a successful add.
    /// </summary>
    public class AddEmployeeFringeResult
    {
        #region Public Properties
        public string Employee { get; set; }

        public string Fringe_ID { get; set; }
        #endregion
    }
}
