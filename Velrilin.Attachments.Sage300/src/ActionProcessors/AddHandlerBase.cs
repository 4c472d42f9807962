/*
 * Handles a queued add action for one Sage table. The input JSON becomes a TSageObject, and
 * ApplyDefaultValues fills it. Then, on one connection, BeforeValidation runs, the validator gets
 * the table's columns and checks the object, and the row is inserted, followed by its custom
 * fields. After that connection is disposed, GetResults reads the record back through the data
 * reader. A failed validation returns its errors, and any exception is logged and returned as
 * UnexpectedError.
 */
using System;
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
    /// Base of the "add" handlers: the action input becomes one TSageObject, which gets its default
    /// values, is validated against the Sage columns of the table, inserted with its custom fields,
    /// and read back through the data reader for the result and the cache changes.
    /// </summary>
    public abstract class AddHandlerBase<TSageObject, TDataReader, TValidator> : ActionHandlerBase
        where TValidator : SageValidator<TSageObject>
    {
        protected TDataReader _dataReader;
        protected readonly ISageConnection _sageConnection;
        protected readonly ISageData<TSageObject> _sageData;
        protected readonly ISageData<object> _sageDataCustomFields;
        protected readonly TValidator _validator;
        protected readonly string _tableName;

        protected AddHandlerBase(Sage300SystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext,
            ISageConnection sageConnection, ISageData<TSageObject> sageData, ISageData<object> sageDataCustomFields,
            TValidator validator, string tableName)
            : base(systemConfig, logger, organizationContext)
        {
            _sageConnection = sageConnection;
            _sageData = sageData;
            _sageDataCustomFields = sageDataCustomFields;
            _validator = validator;
            _tableName = tableName;
            // This virtual call runs before any derived constructor body, so an override may use
            // only its parameters, not fields that a subclass sets.
            _dataReader = CreateDataReader(systemConfig, sageData, sageDataCustomFields);
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var sageObject = JObject.Parse(actionInstance.InputJson).ToObject<TSageObject>();
                // Defaults go in before validation, so the validator sees the filled values.
                ApplyDefaultValues(sageObject);

                using (var connection = _sageConnection.GetConnection())
                {
                    BeforeValidation(sageObject, connection);

                    // Columns are keyed by DefaultName. Two columns with the same name make
                    // ToDictionary throw, and the catch below reports that as UnexpectedError.
                    _validator.SetColumns(_sageData.GetSageColumns(_tableName, connection).ToDictionary(c => c.DefaultName));
                    var validationResult = await _validator.ValidateAsync(sageObject, connection, cancellationToken);
                    if (!validationResult.IsValid)
                    {
                        // Returning here skips the insert, so nothing is written for an invalid
                        // object.
                        return QueuedActionHandlerOutcome.Failed(validationResult.ConvertToActionErrorResponse());
                    }

                    _sageData.Insert(_tableName, sageObject, connection);
                    // Custom fields are written only when the type implements
                    // IEntityWithCustomFields and its CustomFields is non-null. The base
                    // InsertCustomFields writes nothing.
                    if (sageObject is IEntityWithCustomFields entity && entity.CustomFields != null)
                    {
                        InsertCustomFields(sageObject, _sageData, connection);
                    }
                }

                // GetResults gets no connection and runs after this one has been disposed.
                var results = GetResults(sageObject, _dataReader);
                return QueuedActionHandlerOutcome.Successful(results.Result, results.CacheChanges);
            }
            catch (Exception ex)
            {
                Logger.Error($"Add to {_tableName} failed: {ex.Message}", ex);
                // Any exception, including one from parsing the input, becomes an UnexpectedError
                // with its message and an empty source list.
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                {
                    Code = ActionErrorResponseCodes.UnexpectedError,
                    Errors = { new ActionError { Text = ex.Message, Source = new System.Collections.Generic.List<string>() } }
                });
            }
        }

        /// <summary>
        /// The reader that reads the stored record back; by default built from the system config
        /// and the two data objects.
        /// </summary>
        protected virtual TDataReader CreateDataReader(Sage300SystemConfig systemConfig, ISageData<TSageObject> sageData, ISageData<object> sageDataCustomFields)
        {
            // TDataReader needs a public constructor that takes the config and both data objects
            // in that order. Otherwise Activator throws, and it does so from the handler's
            // constructor.
            return (TDataReader)Activator.CreateInstance(typeof(TDataReader), systemConfig, sageData, sageDataCustomFields);
        }

        protected virtual void ApplyDefaultValues(TSageObject sageData)
        {
        }

        protected virtual void BeforeValidation(TSageObject sageData, OdbcConnection connection)
        {
        }

        /// <summary>
        /// Writes the custom-field row of a new record that carries custom fields.
        /// </summary>
        protected virtual void InsertCustomFields(TSageObject sageObject, ISageData<TSageObject> sageData, OdbcConnection connection)
        {
        }

        /// <summary>
        /// Builds the action's result and cache changes from the inserted object.
        /// </summary>
        protected abstract ActionHandlerReturn GetResults(TSageObject sageObject, TDataReader dataReader);
    }
}
