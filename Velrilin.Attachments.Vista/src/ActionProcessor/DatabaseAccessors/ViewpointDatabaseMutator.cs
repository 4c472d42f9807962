/*
 * Builds and runs parameterized SQL through Dapper. It maps model types to table names for inserts
 * and updates and builds plain equality-filtered selects. Callers pass an open connection and
 * transaction into Insert, Update or Select, and those methods never open, commit or dispose
 * either one. Column names come from dictionary keys or explicit lists, and parameter names match
 * them, so each key must be a real column name. An optional callback gets the mutator and the
 * parameter dictionary just before the SQL is built and run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ActionProcessor.Model.TimecardEntryBatch;

namespace Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors
{
    public class ViewpointDatabaseMutator : IDbConnectionFactory
    {
        public ILogger Log { get; }
        public string ConnectionString { get; }
        public ViewpointFormatter JobFormatter { get; }
        public ViewpointFormatter ContractFormatter { get; }
        public ViewpointFormatter PhaseFormatter { get; }
        /// <summary>
        /// Creates three ViewpointFormatter instances for the bJob, bContract and bPhase names, all
        /// sharing this connection string and logger.
        /// </summary>
        public ViewpointDatabaseMutator(string connectionString,ILogger log)
        {
            ConnectionString = connectionString;
            Log = log;
            JobFormatter = new ViewpointFormatter("bJob",ConnectionString,log);
            ContractFormatter = new ViewpointFormatter("bContract",ConnectionString, log);
            PhaseFormatter = new ViewpointFormatter("bPhase",ConnectionString, log);
        }
        /// <summary>
        /// Returns an already open connection that the caller owns and must dispose, as the
        /// validators do with using blocks.
        /// </summary>
        public SqlConnection GetOpenConnection()
        {
            var connection = new SqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Picks the target table from the runtime type of obj. obj itself supplies no values,
        /// which come only from objKeyValuePair. The returned task yields the value read back by
        /// the insert, which is SCOPE_IDENTITY for all of these tables. Any other type throws
        /// InvalidOperationException.
        /// </summary>
        public Task<int> Insert(object obj, Dictionary<string, object> objKeyValuePair,Action<ViewpointDatabaseMutator, Dictionary<string, object>> beforeQueryExecute,SqlConnection connection, SqlTransaction transaction)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            switch (obj)
            {
                case PrEmployee _:
                    return this.ExecuteInsertAsync("bPREH", objKeyValuePair,beforeQueryExecute,connection, transaction);
                case DirectDeposit _:
                    return this.ExecuteInsertAsync("bPRDD", objKeyValuePair,beforeQueryExecute, connection, transaction);
                case JobMaster _:
                    return this.ExecuteInsertAsync("bJCJM", objKeyValuePair,beforeQueryExecute, connection, transaction);
                case JobPhase _:
                    return this.ExecuteInsertAsync("bJCJP", objKeyValuePair,beforeQueryExecute, connection, transaction);
                case ContractMaster _:
                    return this.ExecuteInsertAsync("bJCCM", objKeyValuePair,beforeQueryExecute, connection, transaction);
                case Vendor _:
                    return this.ExecuteInsertAsync("bAPVM", objKeyValuePair,beforeQueryExecute, connection, transaction);
                case OriginalEstimate _:
                    return this.ExecuteInsertAsync("bJCCH", objKeyValuePair,beforeQueryExecute, connection, transaction);
                case TimecardEntry _:
                    return this.ExecuteInsertAsync("bPRTB", objKeyValuePair,beforeQueryExecute, connection, transaction);
                case MaterialUsage _:
                    return this.ExecuteInsertAsync("bJCCB", objKeyValuePair,beforeQueryExecute, connection, transaction);
            }

            throw new InvalidOperationException("No insert method found for type " + obj.GetType().Name);
        }

        /// <summary>
        /// Maps types to tables the same way as Insert, but the accepted set differs: DirectDeposit
        /// and JobPhase are absent, and UpdatePurchaseOrderEntryLineItem and HrResource are added.
        /// </summary>
        public Task Update(object obj, List<string> columnsToUpdate, List<string> whereConditionColumns, Dictionary<string, object> parameters, Action<ViewpointDatabaseMutator, Dictionary<string, object>> beforeQueryExecute,SqlConnection connection, SqlTransaction transaction)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            switch (obj)
            {
                case PrEmployee _:
                    return this.ExecuteUpdateAsync("bPREH", columnsToUpdate, whereConditionColumns, parameters,beforeQueryExecute,connection, transaction);
                case JobMaster _:
                    return this.ExecuteUpdateAsync("bJCJM", columnsToUpdate,whereConditionColumns, parameters,beforeQueryExecute, connection, transaction);
                case ContractMaster _:
                    return this.ExecuteUpdateAsync("bJCCM", columnsToUpdate, whereConditionColumns, parameters,beforeQueryExecute, connection, transaction);
                case Vendor _:
                    return this.ExecuteUpdateAsync("bAPVM", columnsToUpdate, whereConditionColumns,parameters, beforeQueryExecute,connection, transaction);
                case OriginalEstimate _:
                    return this.ExecuteUpdateAsync("bJCCH", columnsToUpdate, whereConditionColumns, parameters,beforeQueryExecute, connection, transaction);
                case TimecardEntry _:
                    return this.ExecuteUpdateAsync("bPRTB", columnsToUpdate, whereConditionColumns, parameters,beforeQueryExecute, connection, transaction);
                case MaterialUsage _:
                    return this.ExecuteUpdateAsync("bJCCB", columnsToUpdate, whereConditionColumns, parameters,beforeQueryExecute, connection, transaction);
                case UpdatePurchaseOrderEntryLineItem _:
                    return this.ExecuteUpdateAsync("bPOIB", columnsToUpdate, whereConditionColumns, parameters,beforeQueryExecute, connection, transaction);
                case HrResource _:
                    return this.ExecuteUpdateAsync("bHRRM", columnsToUpdate, whereConditionColumns, parameters,beforeQueryExecute, connection, transaction);
            }

            throw new InvalidOperationException("No update method found for " + obj.GetType().Name);
        }

        /// <summary>
        /// The switch has only a default branch, so every non-empty table name goes straight to
        /// ExecuteSelectAsync.
        /// </summary>
        public Task<IEnumerable<T>> Select<T>(string tableName, Dictionary<string, object> parameters, SqlConnection connection, SqlTransaction transaction)
        {
            if (String.IsNullOrEmpty(tableName))
            {
                throw new ArgumentNullException(tableName);
            }
            switch (tableName)
            {
                default:
                    return this.ExecuteSelectAsync<T>(tableName, parameters,connection, transaction);
            }
        }

        /// <summary>
        /// The callback runs before the SQL is built, so it can change parameter values. The SET
        /// and WHERE columns come from the lists, so the callback does not change them. Commands
        /// may run for up to 300 seconds.
        /// </summary>
        private async Task ExecuteUpdateAsync(string tableName, List<string> columns, List<string> whereConditionColumns, Dictionary<string, object>  parameters, Action<ViewpointDatabaseMutator, Dictionary<string, object>> beforeInsert, SqlConnection connection, SqlTransaction transaction)
        {
            if (beforeInsert != null)
            {
                beforeInsert(this, parameters);
            }

            var sql = GetUpdateSqlQuery(tableName, columns, whereConditionColumns);
            await connection.ExecuteAsync(sql, parameters, transaction, commandTimeout: 300);
        }

        public string GetUpdateSqlQuery(string tableName, List<string> columns, List<string> whereConditionColumns = null)
        {
            var setColumns = columns.Select(p => $"{p} = @{p}");
            if (whereConditionColumns != null)
            {
                var whereConditionColumnsSetColumns = whereConditionColumns.Select(p => $"{p} = @{p}");
         
                return $@"UPDATE {tableName} SET {String.Join(", ", setColumns)} WHERE {String.Join(" and ", whereConditionColumnsSetColumns)}";
            }
            return $@"UPDATE {tableName} SET {String.Join(", ", setColumns)}";
        }
        /// <summary>
        /// Keys are read after the callback runs, so any keys it adds become columns of the insert.
        /// ExecuteScalarAsync returns the first value the statement yields, converted to int.
        /// </summary>
        private async Task<int> ExecuteInsertAsync(string tableName, Dictionary<string, object> parameters, Action<ViewpointDatabaseMutator, Dictionary<string, object>> beforeInsert, SqlConnection connection, SqlTransaction transaction)
        {
            if (beforeInsert != null)
            {
                beforeInsert(this, parameters);
            }

            var sql =  GetInsertSqlQuery(tableName, parameters.Keys.ToList());
      
           
            int insertedId = await connection.ExecuteScalarAsync<int>(sql, parameters, transaction, commandTimeout: 300);
            return insertedId;
        }

        public string GetInsertSqlQuery(string tableName, List<string> columns)
        {
            string scopeIdentity = "SCOPE_IDENTITY()";
            var select = "SELECT " + scopeIdentity;
            string outputClause = "";
            // For DDCIc the OUTPUT clause returns the inserted Seq ahead of VALUES and the
            // trailing SELECT is dropped, so the scalar read back is Seq rather than an identity.
            if (tableName == "DDCIc")
            {
                outputClause = "OUTPUT Inserted.Seq";
                select = "";
            }

            var sql =
                "INSERT INTO " + tableName + " (" + String.Join(", ", columns.Select(c => "[" + c + "]")) + ") " +  outputClause + " VALUES (" + String.Join(", ", columns.Select(c => "@" + c)) + ") " + 
                select;
            return sql;
        }

        /// <summary>
        /// Every parameter key becomes an equality filter, and the filters are joined with and.
        /// </summary>
        private Task<IEnumerable<T>> ExecuteSelectAsync<T>(string tableName, Dictionary<string,object> parameters, SqlConnection connection, SqlTransaction transaction)
        {
            string sqlQuery = GetSelectSqlQuery(tableName, parameters.Keys.ToList());
            return connection.QueryAsync<T>(sqlQuery,parameters,transaction);
        }

        

        public string GetSelectSqlQuery(string tableName, List<string> columns)
        {
            var setColumns = columns.Select(p => $"{p} = @{p}");
            return $@"SELECT * from {tableName} WHERE { String.Join(" and ", setColumns)}";
        }

          
        

        /// <summary>
        /// Satisfies IDbConnectionFactory by returning an already opened connection, the same way
        /// GetOpenConnection does.
        /// </summary>
        public IDbConnection CreateConnection()
        {
            return GetOpenConnection();
        }

        /// <summary>
        /// Unlike the overload above, this returns the connection unopened, built from
        /// ConnectionString.
        /// </summary>
        public IDbConnection CreateConnection(string databaseName)
        {
            SqlConnection connection = new SqlConnection(ConnectionString);
            return connection;
        }
    }
}
