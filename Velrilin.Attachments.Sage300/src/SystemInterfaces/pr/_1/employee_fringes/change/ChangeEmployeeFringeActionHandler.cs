/*
 * Changes an existing employee fringe row with a partial update. GetObjectWithChanges reads the
 * current row, lays the input properties over it and records which fields the input named.
 * GetUpdateParameters then writes only those fields, leaving out the blacklisted columns.
 * GetResults re-reads the row for the cache. The _dataReader field from the base class must
 * already exist when GetObjectWithChanges runs.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Validator;
using Velrilin.Core.InterfaceSystem;
using Velrilin.SystemInterface.Sage300;
using GnetLogger;
using PriviNia.Core;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_fringes.change
{
    public class ChangeEmployeeFringeActionHandler : ChangeHandlerBase<EmployeeFringe, EmployeeFringeDataReader, EmployeeFringeValidator>
    {
        #region Private Fields

        /// <summary>
        /// Columns that must never be written by a change: the accumulated fringe and basis totals,
        /// Row_ID and the fund columns. They are excluded from the update filter and also set to
        /// null in the merged object.
        /// </summary>
        private readonly HashSet<string> _blackList = new()
        {
            nameof(EmployeeFringe.Prior_Year_Fringe),
            nameof(EmployeeFringe.YTD_Fringe),
            nameof(EmployeeFringe.Prior_Qtr_Fringe),
            nameof(EmployeeFringe.QTD_Fringe),
            nameof(EmployeeFringe.Prior_Month_Fringe),
            nameof(EmployeeFringe.VELTEVEX_Fringe),
            nameof(EmployeeFringe.Prior_Year_Basis),
            nameof(EmployeeFringe.YTD_Basis),
            nameof(EmployeeFringe.Prior_Qtr_Basis),
            nameof(EmployeeFringe.QTD_Basis),
            nameof(EmployeeFringe.Prior_Month_Basis),
            nameof(EmployeeFringe.VELTEVEX_Basis),
            nameof(EmployeeFringe.Row_ID),
            nameof(EmployeeFringe.Fund_ID),
            nameof(EmployeeFringe.Fund_Member_ID)
        };

        #endregion

        #region Constructors

        public ChangeEmployeeFringeActionHandler(
            Sage300SystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            ISageConnection sageConnection,
            ISageData<EmployeeFringe> sageData,
            EmployeeFringeValidator validator) : base(systemConfig, logger, organizationContext, sageConnection, sageData, null, validator, "PRM_MASTER__EMPLOYEE_FRINGE")
        {
        }
        #endregion

        #region Protected/Private Methods
        protected override EmployeeFringeDataReader CreateDataReader(Sage300SystemConfig systemConfig, ISageData<EmployeeFringe> sageData, ISageData<object> sageDataCustomFields = null)
        {
            // The constructor is resolved by its argument list (systemConfig, sageData) at run
            // time, the same way the add handler does it.
            return (EmployeeFringeDataReader)System.Activator.CreateInstance(typeof(EmployeeFringeDataReader), systemConfig, sageData);
        }

        /// <summary>
        /// These defaults match the add handler and apply only to fields that are null or empty.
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
        /// Success is always reported as true here; the cache entry carries the row as re-read
        /// after the update, or null if it is gone.
        /// </summary>
        protected override ActionHandlerReturn GetResults(EmployeeFringe sageObject, EmployeeFringeDataReader dataReader)
        {
            var result = new ActionHandlerReturn { Result = new PrChangeResult { Success = true } };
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

        /// <summary>
        /// A column is written only if the input named it and it is not blacklisted; for example,
        /// input naming Frequency and YTD_Fringe writes just Frequency.
        /// </summary>
        protected override SageDataUpdateParameters<EmployeeFringe> GetUpdateParameters(string tableName, EmployeeFringe sageObject, HashSet<string> fieldsToUpdate)
        {
            return new SageDataUpdateParameters<EmployeeFringe>
            {
                TableName = tableName,
                Input = sageObject,
                ColumnFilterExpression = c => (!_blackList.Contains(c.DefaultName) && fieldsToUpdate.Contains(c.DefaultName))
            };
        }

        /// <summary>
        /// The lookup key is whatever the input holds under "__key", deserialized as an
        /// EmployeeFringe.
        /// </summary>
        protected override (EmployeeFringe, HashSet<string>, bool) GetObjectWithChanges(ActionInstance actionInstance)
        {
            var inputObject = JObject.Parse(actionInstance.InputJson);
            var employeeFringeKey = inputObject["__key"].ToObject<EmployeeFringe>();
            // A missing __key fails on the first merge; a key with no stored row is reported as
            // not found.
            var cachedChanges = _dataReader.GetCachedChanges(employeeFringeKey);
            if (cachedChanges == null)
                return (null, null, false);

            // Records every top-level input name, including "__key" itself, so that the column
            // filter can match on names.
            var fieldsToUpdate = new HashSet<string>();
            foreach (var property in inputObject.OfType<JProperty>())
            {
                // If the row already has the property, its value is replaced; if not, the property
                // is added. The stored row therefore acts as the base and the input wins where
                // both have a value.
                if (cachedChanges[property.Name] != null)
                    cachedChanges[property.Name] = property.Value;
                else
                    cachedChanges.Add(property);

                fieldsToUpdate.Add(property.Name);
            }

            // Remove any read Black Listed properties so an attempt to update them is not performed.
            foreach (var blackProp in _blackList)
                cachedChanges[blackProp] = null;

            // The merged JSON becomes the object to write; the third value is false on this path
            // and on the not-found path above.
            return new(cachedChanges.ToObject<EmployeeFringe>(), fieldsToUpdate, false);
        }
        #endregion
    }
}
