using Dapper;
using PriviNia.Partners.Sage300Cre.Odbc.Models;
using PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using System.Reflection;

namespace PriviNia.Partners.Sage300Cre.Odbc.Client
{
    /// <summary>
    /// Runs the SQL of one ODBC source. Every call opens its own connection; a database name, when
    /// given, goes into the connection string as DBQ (the Timberline data folder, or the Pervasive
    /// database). Columns bind to properties by name. Reads report a failure in the response
    /// rather than throw; updates and inserts throw.
    /// </summary>
    public class OdbcClient
    {
        string ConnectionString { get; set; }
        Action<string> Logger { get; set; }

        public OdbcClient(string connectionString, Action<string> logger = null)
        {
            ConnectionString = connectionString;
            Logger = logger;
        }

        #region Reads

        public OdbcQueryResponse<TModel> GetAll<TModel>(string databaseName, string tableName) =>
            Query<TModel>(databaseName, $"SELECT * FROM {new SafeOdbc(tableName)}");

        /// <summary>
        /// Reads only the columns the lite model has.
        /// </summary>
        public OdbcQueryResponse<JcmMasterCostCodeTmLite> GetLiteCostCodes(string databaseName, string tableName)
        {
            var columns = typeof(JcmMasterCostCodeTmLite).GetProperties().Select(p => new SafeOdbc(p.Name).ToString());
            return Query<JcmMasterCostCodeTmLite>(databaseName, $"SELECT {string.Join(", ", columns)} FROM {new SafeOdbc(tableName)}");
        }

        public OdbcQueryResponse<ApmMasterVendorTm> GetActiveVendors(string databaseName) =>
            Query<ApmMasterVendorTm>(databaseName,
                "SELECT * FROM [APM_MASTER__VENDOR] WHERE [Inactive] = ?inactive?", new { inactive = 0 });

        /// <summary>
        /// Every job that is not closed, a job without a status included.
        /// </summary>
        public OdbcQueryResponse<JcmMasterJobTm> GetActiveJobs(string databaseName) =>
            Query<JcmMasterJobTm>(databaseName,
                "SELECT * FROM [JCM_MASTER__JOB] WHERE [Status] IS NULL OR [Status] <> ?closed?", new { closed = "Closed" });

        public OdbcQueryResponse<JcmMasterCommitmentTm> GetActiveCommitments(string databaseName) =>
            Query<JcmMasterCommitmentTm>(databaseName,
                "SELECT * FROM [JCM_MASTER__COMMITMENT] WHERE [Closed] IS NULL OR [Closed] = ?closed?", new { closed = 0 });

        OdbcQueryResponse<TModel> Query<TModel>(string databaseName, string sql, object parameters = null)
        {
            var response = new OdbcQueryResponse<TModel>();
            try
            {
                using (var connection = Open(databaseName))
                {
                    Logger?.Invoke(sql);
                    response.Results = connection.Query<TModel>(sql, parameters).ToList();
                }
            }
            catch (Exception e)
            {
                response.OdbcShortErrorText = $"Failed to read {typeof(TModel).Name}: {e.Message}";
                response.OdbcRawErrorText = e.ToString();
            }
            return response;
        }

        #endregion

        #region Writes

        /// <summary>
        /// Updates each model's row, found by its [UniqueIdentifier] properties, in every column
        /// that is neither a key nor [DbReadOnly]. Returns the rows affected.
        /// </summary>
        public int Update<TModel>(IEnumerable<TModel> models, string tableName)
        {
            var keys = typeof(TModel).GetProperties().Where(p => p.IsDefined(typeof(UniqueIdentifierAttribute))).ToList();
            if (!keys.Any())
                throw new InvalidOperationException($"{typeof(TModel).Name} has no [UniqueIdentifier] property to find its rows by");

            var columns = Writable<TModel>().Except(keys);
            var sql = $"UPDATE {new SafeOdbc(tableName)} SET {string.Join(", ", columns.Select(Assignment))}"
                + $" WHERE {string.Join(" AND ", keys.Select(Assignment))}";
            return Execute(sql, models);
        }

        /// <summary>
        /// Inserts each model with every column that is not [DbReadOnly]. Returns the rows added.
        /// </summary>
        public int Insert<TModel>(IEnumerable<TModel> models, string tableName)
        {
            var columns = Writable<TModel>().ToList();
            var sql = $"INSERT INTO {new SafeOdbc(tableName)} ({string.Join(", ", columns.Select(c => new SafeOdbc(c.Name).ToString()))})"
                + $" VALUES ({string.Join(", ", columns.Select(c => $"?{c.Name}?"))})";
            return Execute(sql, models);
        }

        static IEnumerable<PropertyInfo> Writable<TModel>() =>
            typeof(TModel).GetProperties().Where(p => !p.IsDefined(typeof(DbReadOnlyAttribute)));

        static string Assignment(PropertyInfo property) => $"{new SafeOdbc(property.Name)} = ?{property.Name}?";

        int Execute<TModel>(string sql, IEnumerable<TModel> models)
        {
            using (var connection = Open(null))
            {
                Logger?.Invoke(sql);
                return connection.Execute(sql, models);
            }
        }

        #endregion

        OdbcConnection Open(string databaseName)
        {
            var builder = new OdbcConnectionStringBuilder(ConnectionString ?? "");
            if (!string.IsNullOrWhiteSpace(databaseName))
                builder["DBQ"] = databaseName;
            var connection = new OdbcConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }
    }
}
