/*
 * Wraps one SqlCommand for a stored procedure: callers add typed parameters, run it with
 * ExecuteProcedure, then read outputs with GetParameterValue and the return code from ReturnValue.
 * If a connection is passed to the constructor, every run reuses it, opening it when needed and
 * never closing it, so the caller owns its lifetime. Otherwise each run opens a fresh connection
 * from the connection string and disposes it afterwards. Parameters stay on the command between
 * runs, so retries reuse the same parameter set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using GnetLogger;
using PriviNia.Partners.Selrotix.Extensions;

namespace PriviNia.Partners.Selrotix.SqlHelper
{
    public class StoredProc
    {
        private SqlCommand Command { get; }
        private string ConnectionString { get; }
        private ILogger Log { get; }
        public SqlTransaction Transaction { get; }
        /// <summary>
        /// True when the constructor received a connection; it chooses which branch of RunProc
        /// runs.
        /// </summary>
        private bool ContinuousConnection { get; }

        public int ReturnValue { get; set; }
        public IEnumerable<SqlParameter> DerivedSqlParameters { get; set; }

        public StoredProc(
            string name,
            string connectionString,
            ILogger log,
            SqlConnection conn = null,
            SqlTransaction transaction = null)
        {
            this.Log = log;
            this.Transaction = transaction;
            this.ConnectionString = connectionString;
            // CommandTimeout is in seconds, so 18000 lets one run last up to five hours before the
            // client gives up.
            this.Command = new SqlCommand(name, conn, transaction)
            { CommandType = CommandType.StoredProcedure, CommandTimeout = 18000 };
            this.DerivedSqlParameters = new List<SqlParameter>();
            if (conn != null)
            {
                this.Command.Connection = conn;
                this.ContinuousConnection = true;
                return;
            }
            this.ContinuousConnection = false;
        }

        public void AddInputParameterTypeAndValue(string parameter, SqlDbType sqlDbType, object value)
        {
            SqlParameter param = new SqlParameter(parameter, sqlDbType) { Direction = ParameterDirection.Input, Value = value };
            param.SetSize();
            this.Command.Parameters.Add(param);
        }

        /// <summary>
        /// Only output parameters take an explicit size, which is passed on to SetSize; the input,
        /// input-output and return variants call it without one.
        /// </summary>
        public void AddOutputParameterType(string parameter, SqlDbType sqlDbType, int? size = null)
        {
            SqlParameter param = new SqlParameter(parameter, sqlDbType) { Direction = ParameterDirection.Output };
            param.SetSize(size);
            this.Command.Parameters.Add(param);
        }

        public void AddInputOutputParameterType(string parameter, SqlDbType sqlDbType, object value)
        {
            SqlParameter param = new SqlParameter(parameter, sqlDbType) { Direction = ParameterDirection.InputOutput, Value = value };
            param.SetSize();
            this.Command.Parameters.Add(param);
        }

        public void AddReturnParameter(string parameter, SqlDbType sqlDbType)
        {
            SqlParameter param = new SqlParameter(parameter, sqlDbType) { Direction = ParameterDirection.ReturnValue };
            param.SetSize();
            this.Command.Parameters.Add(param);
        }


        /// <summary>
        /// retryOnFailure is the total number of attempts, not extra ones. For example, 3 means at
        /// most three runs, with the third failure rethrown. Zero or less means a single attempt.
        /// A trans argument replaces any transaction given to the constructor; without one the
        /// constructor's transaction is used.
        /// </summary>
        public void ExecuteProcedure(int retryOnFailure = 0, SqlTransaction trans = null)
        {
            // Counts failed attempts. Failures before the last attempt are swallowed here with no
            // log line of their own, although RunProc still logs each SqlException before
            // rethrowing it; a success at any point leaves the loop through break.
            int tries = 0;

            if (retryOnFailure > 0)
            {
                while (tries < retryOnFailure)
                {
                    try
                    {
                        RunProc(trans);
                        break;
                    }
                    catch (Exception e)
                    {
                        tries += 1;
                        if (tries == retryOnFailure)
                        {
                            Log.ErrorFormat("Retried Stored Proc {0} {1} times, but it failed each time. most recent error is: {2}", this.Command.CommandText, tries, e.Message);
                            throw;
                        }
                    }
                }
            }
            else
            {
                // A single run; any exception is logged and rethrown to the caller.
                try
                {
                    RunProc(trans);
                }
                catch (Exception e)
                {
                    Log.ErrorFormat("Retried Stored Proc {0} {1} times, but it failed each time. most recent error is: {2}", this.Command.CommandText, tries, e.Message);
                    throw;
                }
            }
        }

        private void RunProc(SqlTransaction trans = null)
        {
            try
            {
                if (ContinuousConnection)
                {
                    // The caller's connection may be closed on first use or between runs, so it is
                    // opened on demand and left open afterwards.
                    if (this.Command.Connection.State != ConnectionState.Open)
                    {
                        this.Command.Connection.Open();
                    }
                    // The argument takes precedence over the constructor's transaction; when both
                    // are null the command runs outside any transaction.
                    this.Command.Transaction = trans ?? this.Transaction;
                    this.Command.ExecuteNonQuery();
                    // ReturnValue is set only when a parameter named exactly "@RETURN_VALUE"
                    // exists, so a return parameter added under another name leaves ReturnValue
                    // unchanged.
                    if (this.Command.Parameters.Contains("@RETURN_VALUE"))
                    {
                        var returnVal = this.Command.Parameters["@RETURN_VALUE"].Value;
                        if (returnVal != null)
                        {
                            this.ReturnValue = Convert.ToInt32(returnVal);
                        }
                    }
                }
                else
                {
                    // Opened by CreateNewConnection and disposed at the end of the using block,
                    // right after the return value has been read.
                    using (SqlConnection connection = CreateNewConnection(this.ConnectionString))
                    {
                        this.Command.Connection = connection;
                        // Only the trans argument is applied on this path; the constructor's
                        // Transaction is not consulted here.
                        this.Command.Transaction = trans;
                        this.Command.ExecuteNonQuery();
                        if (this.Command.Parameters.Contains("@RETURN_VALUE"))
                        {
                            var returnVal = this.Command.Parameters["@RETURN_VALUE"].Value;
                            if (returnVal != null)
                            {
                                this.ReturnValue = Convert.ToInt32(returnVal);
                            }
                        }
                    }
                }
            }
            catch (SqlException ex)
            {
                Log.Error("Error while executing stored procedure " + this.Command.CommandText + ": " + ex.Message);
                throw;
            }
        }

        public SqlCommand GetCommand()
        {
            return this.Command;
        }

        /// <summary>
        /// DBNull becomes 0 when the parameter is typed Int and an empty string for every other
        /// type, so callers cannot tell a null output from a stored 0 or empty string. Tinyint
        /// values come back boxed as int rather than byte, so callers can unbox them with an int
        /// cast.
        /// </summary>
        public object GetParameterValue(string parameter)
        {
            if (this.Command.Parameters[parameter].Value != DBNull.Value)
            {
                if (this.Command.Parameters[parameter].SqlDbType == SqlDbType.TinyInt)
                {
                    return (int)((byte)this.Command.Parameters[parameter].Value);
                }
                else
                {
                    return this.Command.Parameters[parameter].Value;
                }
            }
            else
            {
                if (this.Command.Parameters[parameter].SqlDbType == SqlDbType.Int)
                {
                    return 0;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Creates a new connection.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <returns>
        /// an open connection
        /// </returns>
        private static SqlConnection CreateNewConnection(string connectionString)
        {
            SqlConnection conn = new SqlConnection(connectionString);

            conn.Open();

            return conn;
        }

    }

}
