/*
 * Connects a SQL Server system by saving its configuration through a new AccountDbContext. It
 * tests a system by opening a connection built from the configuration's full connection string and
 * running a trivial query.
 */
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Dapper;
using PriviNia.Core.ApiSystemModels;

namespace PriviNia.Core.ConfigModels.Connections
{
    public class SQLServerConnectionType : IConnectionType
    {
        public async Task Connect(SystemConfiguration config)
        {
            await new AccountDbContext
            {
                SystemConfigurations = {config}
            }.SaveChangesAsync();
        }

        public async Task<bool> CheckConnection(SystemConfiguration config)
        {
            var configData = config.ConfigurationAs<SQLServerConnectionConfig>();
            
            using (SqlConnection conn = new SqlConnection(configData.GetFullConnectionString()))
            {
                // Failures while opening or querying, such as an unreachable server or a rejected
                // login, yield false instead of an exception; the using block disposes the
                // connection either way.
                try
                {
                    await conn.OpenAsync();
                    await conn.ExecuteScalarAsync("SELECT 1");
                }
                catch (Exception)
                {
                    return false;
                }

                return true;
            }
        }

        public Task Disconnect(SystemConfiguration config)
        {
            throw new NotImplementedException();
        }
    }
}
