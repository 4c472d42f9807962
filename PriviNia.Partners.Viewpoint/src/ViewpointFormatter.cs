/*
 * Converts raw strings into a configured data type's display format by running the type's input
 * mask through a database helper, and caches each result by its trimmed input. The constructor
 * looks up the mask once and refuses to build a formatter without one. GetFormattedValue formats
 * one value, and FormatValues runs many values over one shared connection so the cache is filled
 * ahead of later lookups. Failures are logged and the trimmed input comes back unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using GnetLogger;
using GnetLogger.Models;
using SqlHelper;

namespace PriviNia.Partners.Viewpoint
{
    public class ViewpointFormatter
    {
        public readonly string InputMask;
        public readonly string ViewpointDataType;
        private readonly ILogger _log;
        private readonly LogContext _logContext;
        /// <summary>
        /// Keys are trimmed inputs and values are their formatted results. Only successful formats
        /// are stored here.
        /// </summary>
        public Dictionary<string, string> FormattedValues { get; private set; }
        public ViewpointSqlHelper SqlHelper { get; set; }

        public ViewpointFormatter(string viewpointDataType, ViewpointSqlHelper sqlHelper, ILogger log, LogContext logContext = null)
        {
            _log = log;
            if (logContext != null)
            {
                _logContext = logContext;
            }
            if (sqlHelper == null)
            {
                throw new ArgumentNullException("sqlHelper");
            }
            if (string.IsNullOrWhiteSpace(viewpointDataType))
            {
                throw new ArgumentNullException("viewpointDataType");
            }
            ViewpointDataType = viewpointDataType;
            SqlHelper = sqlHelper;
            // The mask is fetched once per instance and reused for every value. A blank mask stops
            // construction.
            InputMask = sqlHelper.LookupInputMask(viewpointDataType);
            if (string.IsNullOrWhiteSpace(InputMask))
            {
                throw new Exception("Unable to retrieve a valid input mask for viewpoint dataType " + viewpointDataType);
            }
            FormattedValues = new Dictionary<string, string>();
        }

        public string GetFormattedValue(string value, SqlConnection connection = null)
        {
            // Null, empty and whitespace inputs are returned as given and never cached.
            if (string.IsNullOrWhiteSpace(value))
            {
                return value;
            }

            // Trimming makes " 12 " and "12" share one cache entry, so the second call skips the
            // database.
            var valueStr = value.Trim();
            string formattedVal;
            if (!FormattedValues.TryGetValue(valueStr, out formattedVal))
            {
                try
                {

                    if (connection != null)
                    {
                        // A supplied connection is opened if needed and left open afterward. Its
                        // lifetime stays with the caller.
                        if (connection.State != System.Data.ConnectionState.Open)
                        {
                            connection.Open();
                        }
                        formattedVal = SqlHelper.ApplyInputMask(InputMask, valueStr.Trim(), connection, _logContext);
                    }
                    else
                    {

                        // Without a supplied connection, each cache miss opens and disposes its
                        // own connection.
                        using (var conn = SqlHelper.CreateNewConnection())
                        {
                            formattedVal = SqlHelper.ApplyInputMask(InputMask, valueStr, conn, _logContext);
                        }

                    }
                }
                catch (Exception ex)
                {
                    // The failed value is not cached, so a later call for the same input tries the
                    // database again.
                    _log.Warn(string.Format("Encountered Exception while formatting '{0}' as VP dataType '{1}'. Original Un-formatted value will be returned.", valueStr, ViewpointDataType), ex, _logContext);
                    return valueStr;
                }
                FormattedValues.Add(valueStr, formattedVal);
            }

            return formattedVal;
        }

        /// <summary>
        /// Fills the cache and discards each result; callers read them back through FormattedValues
        /// or GetFormattedValue. Passing its one connection down avoids a new connection for each
        /// value.
        /// </summary>
        public void FormatValues(List<string> values, SqlConnection connection = null)
        {
            if (connection == null)
            {
                using (var conn = SqlHelper.CreateNewConnection())
                {
                    foreach (var value in values.Where(value => !string.IsNullOrWhiteSpace(value)))
                    {
                        GetFormattedValue(value, conn);
                    }
                }
            }
            else
            {

                foreach (var value in values.Where(value => !string.IsNullOrWhiteSpace(value)))
                {
                    GetFormattedValue(value, connection);
                }
            }
        }
    }
}
