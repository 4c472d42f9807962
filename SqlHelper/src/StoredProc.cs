/*
 * Wraps one call of a SQL Server stored procedure. The constructors build a SqlCommand whose
 * parameters are derived from the procedure's definition on the server, and callers set input
 * values by parameter name. ExecuteProcedure then runs it through RunProc, with optional retries,
 * after which returnValue and GetParameterValue expose the results. The continuousConnection flag
 * decides whether RunProc reuses the command's own connection or gets a fresh one for each run.
 * The required order is construct, set values, execute, then read results.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using GnetLogger;
using GnetLogger.Models;
using ILogger = GnetLogger.ILogger;

namespace SqlHelper {
    public class StoredProc {

        /// <summary>
        /// A single command is reused across executions, so parameter values stay set between runs.
        /// </summary>
        private SqlCommand command { get; set; }
        private string connectionString { get; set; }
        private ILogger log { get; set; }

        /// <summary>
        /// True when the command holds a connection for its whole life, either supplied by the
        /// caller or opened by the constructor. False means each run gets and disposes its own
        /// connection.
        /// </summary>
        private bool continuousConnection { get; set; }
        public int returnValue { get; set; }
        /// <summary>
        /// Only the first constructor fills this list; the other constructors leave it null.
        /// </summary>
        public List<SqlParameter> paras { get; set; }

        public StoredProc(string name, string connectionString, ILogger log, SqlConnection conn = null)
        {
            this.log = log;
            this.connectionString = connectionString;


            command = new SqlCommand(name);
            command.CommandType = CommandType.StoredProcedure;
            // 18000 seconds is five hours.
            command.CommandTimeout = 18000;

            // The parameters are derived on a separate connection and come back cloned, so they
            // can be added to this command's collection.
            paras = DiscoverParameters(connectionString, name).ToList();

            command.Parameters.AddRange(paras.ToArray());

            // This class never closes a supplied connection, so the caller keeps ownership of it.
            if (conn != null)
            {
                command.Connection = conn;
                continuousConnection = true;
            }
            else
                continuousConnection = false;
        }

        public StoredProc(string name, ILogger log, string Server, string DbName, string UserId, string Password, LogContext logContext)
        {
            connectionString = "Server=" + Server + ";Database=" + DbName + ";User Id=" + UserId + ";Password=" + Password;
            // The connection is opened at once and held for every run of this object.
            continuousConnection = true;
            command = new SqlCommand(name, CreateNewConnection(connectionString));

            command.CommandType = CommandType.StoredProcedure;
            command.CommandTimeout = 18000; ;
            this.log = log;

            try
            {
                // DeriveParameters queries the server over the open connection and fills
                // command.Parameters, including @RETURN_VALUE. A failure is logged with the
                // caller's context and rethrown, so no object is built.
                SqlCommandBuilder.DeriveParameters(command);
            }
            catch (SqlException e)
            {
                log.Error("Encountered error while deriving parameters for Stored Proc:" + e.Message, e, logContext);
                throw;
            }
        }

        /// <summary>
        /// Behaves like the constructor above, but takes a ready connection string and a concrete
        /// Logger.
        /// </summary>
        public StoredProc(string name, string ConnectionString, Logger log, LogContext logContext)
        {
            connectionString = ConnectionString;
            continuousConnection = true;
            command = new SqlCommand(name, CreateNewConnection(connectionString));

            command.CommandType = CommandType.StoredProcedure;
            command.CommandTimeout = 18000; ;
            this.log = log;

            try
            {
                SqlCommandBuilder.DeriveParameters(command);
            }
            catch (SqlException e)
            {
                log.Error("Encountered error while deriving parameters for Stored Proc:" + e.Message, e, logContext);
                throw;
            }
        }

        public void AddParameterValue(Dictionary<string, object> parameterValues)
        {
            foreach (KeyValuePair<string, object> parameter in parameterValues)
            {
                // Keys must match the derived names, including the "@" prefix, and an unknown name
                // throws.
                command.Parameters[parameter.Key].Value = parameter.Value;
            }
        }

        public void AddParameterValue(string parameter, object value)
        {
            command.Parameters[parameter].Value = value;
        }

        public void ExecuteProcedure(LogContext logContext, int retryOnFailure = 0)
        {
            int retry = 0;

            // A count of zero or less means exactly one attempt.
            if (retryOnFailure <= 0)
            {
                try
                {
                    RunProc(logContext);
                }
                catch (Exception e)
                {
                    throw e;
                }
                return;
            }

            // retryOnFailure counts total attempts, not extra ones. With 3, RunProc runs up to
            // three times with no delay, and the third failure is logged and rethrown.
            while (retry < retryOnFailure)
            {
                try
                {
                    RunProc(logContext);
                    return;
                }
                catch (Exception e)
                {
                    retry++;
                    if (retry == retryOnFailure)
                    {
                        log.ErrorFormat(logContext, "Retried Stored Proc {0} {1} times, but it failed each time. most recent error is: {2}", command.CommandText, retry, e.Message);
                        throw;
                    }
                    continue;
                }
            }
        }

        private void RunProc(LogContext logContext)
        {
            try
            {
                if (continuousConnection)
                {
                    // Opening only when not already open lets repeated runs and caller-managed
                    // transactions share the connection.
                    if (command.Connection.State != ConnectionState.Open)
                        command.Connection.Open();

                    command.ExecuteNonQuery();

                    // Return and output values are readable only after ExecuteNonQuery completes.
                    if (command.Parameters.Contains("@RETURN_VALUE"))
                    {
                        object rawReturnValue = command.Parameters["@RETURN_VALUE"].Value;
                        if (rawReturnValue != null)
                            returnValue = Convert.ToInt32(rawReturnValue);
                    }
                }
                else
                {
                    // The connection from ViewpointSqlHelper lives only for this run.
                    // command.Connection still points to it after it is disposed.
                    using (var conn = ViewpointSqlHelper.CreateNewConnection(connectionString))
                    {
                        command.Connection = conn;
                        command.ExecuteNonQuery();
                        if (command.Parameters.Contains("@RETURN_VALUE"))
                        {
                            object rawReturnValue = command.Parameters["@RETURN_VALUE"].Value;
                            if (rawReturnValue != null)
                                returnValue = Convert.ToInt32(rawReturnValue);
                        }
                    }
                }
            }
            catch (SqlException e)
            {
                // The error is logged without a LogContext and then rethrown, so ExecuteProcedure
                // can count it as a failed attempt.
                log.Error("Error while executing stored procedure " + command.CommandText + ": " + e.Message, null, null);
                throw;
            }
        }

        public SqlCommand GetCommand()
        {
            return command;
        }

        public object GetParameterValue(string parameter)
        {
            // Read this after execution. A tinyint byte is widened to int, and DBNull becomes 0
            // for Int parameters and "" for every other type, so a null bit output gives "".
            if (command.Parameters[parameter].Value != DBNull.Value)
            {
                if (command.Parameters[parameter].SqlDbType == SqlDbType.TinyInt)
                {
                    return (int)(byte)command.Parameters[parameter].Value; //convert to an int if its a byte
                }
                else
                {
                    return command.Parameters[parameter].Value;
                }
            }
            else
            {
                if (command.Parameters[parameter].SqlDbType == SqlDbType.Int)
                    return 0;
                else
                {
                    return "";
                }
            }
        }

        // Static methods
        private static SqlParameter[] DiscoverParameters(string connectionString, string procName)
        {
            //use a new connection we may already be inside a transaction on the shared one
            using (SqlConnection connection = ViewpointSqlHelper.CreateNewConnection(connectionString))
            {
                // A separate connection keeps discovery outside any transaction running on a
                // shared connection.
                using (SqlCommand cmd = new SqlCommand(procName, connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlCommandBuilder.DeriveParameters(cmd);
                    // A SqlParameter can belong to only one collection, so cloning detaches the
                    // parameters from this temporary command. Without it, AddRange in the
                    // constructor would throw.
                    return cmd.Parameters.Cast<ICloneable>().Select(p => p.Clone()).Cast<SqlParameter>().ToArray();
                }
            }
        }

        private static SqlConnection CreateNewConnection(String connectionString)
        {
            SqlConnection conn = new SqlConnection(connectionString);
            // The connection is returned already open, and the caller owns its disposal.
            conn.Open();
            return conn;
        }
    }
}
