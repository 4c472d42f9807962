/*
 * Handles a queued change action for one Sage table, with every step on one connection.
 * GetObjectWithChanges reads the stored record and merges the input over it. The validator then
 * gets the table's columns and checks the result, and the changed columns are updated. GetResults
 * reads the record back before the connection is disposed. A failed validation returns its errors,
 * and any exception is logged and returned as UnexpectedError.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.Validations;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Sage300.ActionProcessors
{
    /// <summary>
    /// ChangeHandlerBase whose steps share one open connection: the stored record is read, the
    /// merged record validated and updated, and read back for the results on the same connection.
    /// </summary>
    public abstract class ChangeHandlerBaseV2<TSageObject, TDataReader, TValidator> : ActionHandlerBase
        where TValidator : SageValidator<TSageObject>
    {
        protected TDataReader _dataReader;
        protected readonly ISageConnection _sageConnection;
        protected readonly ISageData<TSageObject> _sageData;
        protected readonly ISageData<object> _sageDataCustomFields;
        protected readonly TValidator _validator;
        protected readonly string _tableName;

        protected ChangeHandlerBaseV2(Sage300SystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext,
            ISageConnection sageConnection, ISageData<TSageObject> sageData, ISageData<object> sageDataCustomFields,
            TValidator validator, string tableName)
            : base(systemConfig, logger, organizationContext)
        {
            _sageConnection = sageConnection;
            _sageData = sageData;
            _sageDataCustomFields = sageDataCustomFields;
            _validator = validator;
            _tableName = tableName;
            // CreateDataReader is abstract and is called here, before any derived constructor
            // body, so an override can use only its parameters.
            _dataReader = CreateDataReader(systemConfig, sageData, sageDataCustomFields);
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                using (var connection = _sageConnection.GetConnection())
                {
                    // The third element is discarded here; only the set of changed column names
                    // decides what is written.
                    var (sageObject, fieldsToUpdate, _) = GetObjectWithChanges(actionInstance, connection);

                    // Columns are keyed by DefaultName, which is also the name the update filter
                    // matches against.
                    _validator.SetColumns(_sageData.GetSageColumns(_tableName, connection).ToDictionary(c => c.DefaultName));
                    var validationResult = await _validator.ValidateAsync(sageObject, connection, cancellationToken);
                    if (!validationResult.IsValid)
                    {
                        return QueuedActionHandlerOutcome.Failed(validationResult.ConvertToActionErrorResponse());
                    }

                    // When no fields changed, no update runs, yet the record is still read back
                    // and reported as successful.
                    if (fieldsToUpdate.Count > 0)
                    {
                        // The filter selects only columns whose DefaultName is in fieldsToUpdate.
                        // For example, a set of {"Name", "Status"} puts just those two columns
                        // into the update.
                        _sageData.Update(new SageDataUpdateParameters<TSageObject>
                        {
                            TableName = _tableName,
                            Input = sageObject,
                            ColumnFilterExpression = c => fieldsToUpdate.Contains(c.DefaultName)
                        }, connection);
                    }

                    // GetResults runs inside the using block and receives the same open
                    // connection.
                    var results = GetResults(sageObject, _dataReader, connection);
                    return QueuedActionHandlerOutcome.Successful(results.Result, results.CacheChanges);
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"Change of {_tableName} failed: {ex.Message}", ex);
                // The error carries the exception message and an empty source list.
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                {
                    Code = ActionErrorResponseCodes.UnexpectedError,
                    Errors = { new ActionError { Text = ex.Message, Source = new List<string>() } }
                });
            }
        }

        protected abstract TDataReader CreateDataReader(Sage300SystemConfig systemConfig, ISageData<TSageObject> sageData, ISageData<object> sageDataCustomFields);

        /// <summary>
        /// Returns the merged record, the names of its changed columns, and a flag that this base
        /// ignores.
        /// </summary>
        protected abstract (TSageObject Dto, HashSet<string> ColumnsWithChanges, bool SkipNoChanges) GetObjectWithChanges(ActionInstance actionInstance, OdbcConnection connection);

        protected abstract ActionHandlerReturn GetResults(TSageObject sageObject, TDataReader dataReader, OdbcConnection connection);
    }
}
