using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using Newtonsoft.Json.Linq;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.Validations;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Sage300.ActionProcessors
{
    /// <summary>
    /// Base of the "change" handlers: GetObjectWithChanges merges the action input over the stored
    /// record (null when there is none), the merged record is validated against the Sage columns of
    /// the table, the changed columns are updated, the custom-field row when its fields changed,
    /// and the record is read back for the result and the cache changes.
    /// </summary>
    public abstract class ChangeHandlerBase<TSageObject, TDataReader, TValidator> : ActionHandlerBase
        where TValidator : SageValidator<TSageObject>
    {
        protected TDataReader _dataReader;
        protected readonly ISageConnection _sageConnection;
        protected readonly ISageData<TSageObject> _sageData;
        protected readonly ISageData<object> _sageDataCustomFields;
        protected readonly TValidator _validator;
        protected readonly string _tableName;

        protected ChangeHandlerBase(Sage300SystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext,
            ISageConnection sageConnection, ISageData<TSageObject> sageData, ISageData<object> sageDataCustomFields,
            TValidator validator, string tableName)
            : base(systemConfig, logger, organizationContext)
        {
            _sageConnection = sageConnection;
            _sageData = sageData;
            _sageDataCustomFields = sageDataCustomFields;
            _validator = validator;
            _tableName = tableName;
            _dataReader = CreateDataReader(systemConfig, sageData, sageDataCustomFields);
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var (sageObject, fieldsToUpdate, customFieldsChanged) = GetObjectWithChanges(actionInstance);
                if (sageObject == null)
                {
                    return EntityNotFoundResponse();
                }

                ApplyDefaultValues(sageObject);

                using (var connection = _sageConnection.GetConnection())
                {
                    _validator.SetColumns(_sageData.GetSageColumns(_tableName, connection).ToDictionary(c => c.DefaultName));
                    var validationResult = await _validator.ValidateAsync(sageObject, connection, cancellationToken);
                    if (!validationResult.IsValid)
                    {
                        return QueuedActionHandlerOutcome.Failed(validationResult.ConvertToActionErrorResponse());
                    }

                    if (fieldsToUpdate.Count > 0)
                    {
                        _sageData.Update(GetUpdateParameters(_tableName, sageObject, fieldsToUpdate), connection);
                    }

                    if (customFieldsChanged)
                    {
                        ChangeCustomFields(sageObject, _sageData, connection);
                    }
                }

                var results = GetResults(sageObject, _dataReader);
                return QueuedActionHandlerOutcome.Successful(results.Result, results.CacheChanges);
            }
            catch (Exception ex)
            {
                Logger.Error($"Change of {_tableName} failed: {ex.Message}", ex);
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                {
                    Code = ActionErrorResponseCodes.UnexpectedError,
                    Errors = { new ActionError { Text = ex.Message, Source = new List<string>() } }
                });
            }
        }

        /// <summary>
        /// The reader that reads the stored record; by default built from the system config and the
        /// two data objects.
        /// </summary>
        protected virtual TDataReader CreateDataReader(Sage300SystemConfig systemConfig, ISageData<TSageObject> sageData, ISageData<object> sageDataCustomFields)
        {
            return (TDataReader)Activator.CreateInstance(typeof(TDataReader), systemConfig, sageData, sageDataCustomFields);
        }

        protected virtual QueuedActionHandlerOutcome EntityNotFoundResponse()
        {
            return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
            {
                Code = ActionErrorResponseCodes.NotFound,
                Errors = { new ActionError { Text = "The specified record does not exist.", Source = new List<string> { "__key" } } }
            });
        }

        protected virtual void ApplyDefaultValues(TSageObject sageData)
        {
        }

        /// <summary>
        /// By default every changed field that names a column of the table is written.
        /// </summary>
        protected virtual SageDataUpdateParameters<TSageObject> GetUpdateParameters(string tableName, TSageObject sageObject, HashSet<string> fieldsToUpdate)
        {
            return new SageDataUpdateParameters<TSageObject>
            {
                TableName = tableName,
                Input = sageObject,
                ColumnFilterExpression = c => fieldsToUpdate.Contains(c.DefaultName)
            };
        }

        protected virtual void ChangeCustomFields(TSageObject sageObject, ISageData<TSageObject> sageData, OdbcConnection connection)
        {
        }

        /// <summary>
        /// The stored record with the input merged over it, the names of the fields the input
        /// gives, and whether its custom fields changed; a null record when none is stored.
        /// </summary>
        protected abstract (TSageObject, HashSet<string>, bool) GetObjectWithChanges(ActionInstance actionInstance);

        protected abstract ActionHandlerReturn GetResults(TSageObject sageObject, TDataReader dataReader);

        /// <summary>
        /// Copies every property of the input over the stored object (adding those it lacks) and
        /// returns their names: each field the input gives counts as changed.
        /// </summary>
        protected HashSet<string> Merge(JObject input, JObject stored)
        {
            var fieldsChanged = new HashSet<string>();
            foreach (var property in input.OfType<JProperty>())
            {
                if (stored[property.Name] != null)
                    stored[property.Name] = property.Value;
                else
                    stored.Add(new JProperty(property));

                fieldsChanged.Add(property.Name);
            }
            return fieldsChanged;
        }
    }
}
