/*
 * Checks a Spectrum connection in three steps and collects every failure into one message instead
 * of stopping at the first. It first requires at least one company. It then opens the SQL
 * connection, resolves the authorization id to a Unique_ID and checks that each configured company
 * code is linked to it. Finally it calls the API client's test endpoint. The result is status 200
 * with a fixed success text, or 400 with the collected errors.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels.Connections;
using PriviNia.Core.Plugins;
using Velrilin.Attachments.Spectrum.Api;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.Connections
{
    public class ConnectionTestHandler : IConnectionTestHandler
    {
        /// <summary>
        /// Exactly one of these two is set, by whichever constructor ran; TestConnection takes the
        /// enhanced path whenever _basicAuth is null.
        /// </summary>
        private readonly BasicAuthentication? _basicAuth;
        private readonly EnhancedAuthentication? _oAuth2ClientCredentials;
        private readonly IConnectionApiClient _apiClient;
        private readonly string _sqlConnectionString;
        private readonly string _authorizationId;
        private List<CompanyConfiguration> _companyConfigurations = new();
        public ConnectionTestHandler(BasicAuthentication connection, IConnectionApiClient apiClient)
        {
            _basicAuth = connection;
            _apiClient = apiClient;
            _sqlConnectionString = connection.ConnectionString;
            _authorizationId = connection.AuthorizationId;
        }

        public ConnectionTestHandler(EnhancedAuthentication connection, IConnectionApiClient apiClient)
        {
            _oAuth2ClientCredentials = connection;
            _apiClient = apiClient;
            _sqlConnectionString = connection.ConnectionString;
            _authorizationId = connection.AuthorizationId;
        }
        public async Task<TestConnectionResult> TestConnection()
        {
            var logger = new Logger(typeof(ServiceRunnerJobLog));

            string errorMessage = string.Empty;
            bool success = true;

            if (_basicAuth is not null)
            {
                logger.Info("Using Basic Authentication");
                // A null company list is treated as empty and reported below.
                _companyConfigurations = _basicAuth.CompanyConfigurations ?? new List<CompanyConfiguration>();
            }
            else
            {
                logger.Info("Using Enhanced Authentication");
                _companyConfigurations = _oAuth2ClientCredentials.CompanyConfigurations ?? new List<CompanyConfiguration>();
            }

            // An empty list is reported, but the database and API checks still run.
            if (!_companyConfigurations.Any())
            {
                success = false;
                errorMessage += $"No company configuration found{Environment.NewLine}";
            }

            // Check SQL connection to Spectrum database      
            try
            {
                // Any exception in this block is reported as an invalid connection string, whether
                // it comes from opening the connection or from either query.
                using (var conn = new SqlConnection(_sqlConnectionString))
                {
                    conn.Open();
                    // SELECT 1 confirms the connection can run a query before the table lookups.
                    await conn.ExecuteScalarAsync<int>("SELECT 1");
                        
                    // Get Unique_ID from WS_AUTH_UNIQUE_IDS_MC using Authorization_ID
                    var uniqueId = await GetUnique_IDByAuthorization_ID(conn, _authorizationId);

                    // A missing row and a lack of table access both give null or empty here.
                    // Either case is flagged, but the company check still runs.
                    if (string.IsNullOrEmpty(uniqueId))
                    {
                        success = false;
                        errorMessage += $"Authorization ID '{_authorizationId}' is not valid or you do not have access to table WS_AUTH_UNIQUE_IDS_MC{Environment.NewLine}";

                    }

                    // Get Company Codes from WS_AUTH_UNIQUE_ID_COMPANIES_MC using Unique_ID
                    var companyCodes = await GetCompanyCodesByUnique_ID(conn, uniqueId);

                    // Except matches codes exactly and case-sensitively and drops duplicates. For
                    // example, configured codes A, B, B checked against linked code A give the
                    // list B.
                    var invalidCompanyCodes = _companyConfigurations.Select(x => x.CompanyCode).Except(companyCodes).ToList();

                    if (invalidCompanyCodes.Any())
                    {
                        success = false;
                        errorMessage += $"Invalid Company Codes: {string.Join(", ", invalidCompanyCodes)} for Authorization ID '{_authorizationId}', or you do not have access to table WS_AUTH_UNIQUE_ID_COMPANIES_MC{Environment.NewLine}";
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                success = false;
                errorMessage += $"Invalid Connection String. {ex.Message}{Environment.NewLine}";
            }

            // The API check runs whatever the earlier results were.
            try
            {
                var testConnectionResponse = await _apiClient.TestConnection(_authorizationId);
                if(!testConnectionResponse.IsSuccessful)
                {
                    // An unsuccessful response is turned into an exception so it shares the catch
                    // path below.
                    throw new Exception();
                }
            }
            catch (Exception ex)
            {
                success = false;
                errorMessage += $"Error while calling WSTestConnection endpoint{Environment.NewLine}";
                // The hint depends on the authentication type: basic points to the base URL,
                // enhanced to the OAuth2 client credentials.
                if(_basicAuth is not null)
                {
                    errorMessage += $"Please verify the base URL{Environment.NewLine}";
                }
                else
                {
                    errorMessage += $"Please verify OAuth2 client credentials";
                }
            }

            return new TestConnectionResult
            {
                Success = success,
                Message = success ? "The test connection was successful." : errorMessage,
                StatusCode = success ? 200 : 400,
            };
        }

        /// <summary>
        /// Returns the first column of the first matching row, or null when no row matches. The
        /// NOLOCK hint allows uncommitted rows to be read.
        /// </summary>
        private async Task<string?> GetUnique_IDByAuthorization_ID(SqlConnection connection, string authorizationId)
        {
            const string sql = @"SELECT Unique_ID FROM WS_AUTH_UNIQUE_IDS_MC WITH (NOLOCK) WHERE Authorization_ID = @Authorization_ID";
            return await connection.ExecuteScalarAsync<string?>(sql, new { Authorization_ID = authorizationId });
        }

        /// <summary>
        /// Returns every Company_Code linked to the Unique_ID, or an empty array when none are.
        /// </summary>
        private async Task<string[]> GetCompanyCodesByUnique_ID(SqlConnection sqlConnection, string uniqueId)
        {
            const string sql = @"SELECT Company_Code FROM WS_AUTH_UNIQUE_ID_COMPANIES_MC WITH (NOLOCK) WHERE Unique_ID = @Unique_ID";
            return (await sqlConnection.QueryAsync<string>(sql, new { Unique_ID = uniqueId })).AsList().ToArray();
        }
    }
}
