/*
 * Builds and opens a SQL Server connection from the configured connection string. It rejects a
 * blank setting and makes sure Multiple Active Result Sets is turned on.
 */
using System.Data.SqlClient;
using System;
using Velrilin.Attachments.Sage100.ConfigModels;

#nullable disable
namespace Velrilin.Attachments.Sage100.Extensions
{
    public static class SystemConfigExtensions
    {
        public static SqlConnection GetOpenConnection(this Sage100SystemConfig systemConfig)
        {
            var cn = new SqlConnection(GetConnectionString(systemConfig));
            // The connection comes back already open, and the caller must dispose of it.
            cn.Open();
            return cn;
        }

        private static string GetConnectionString(Sage100SystemConfig systemConfig)
        {
            // Null, empty or whitespace-only strings throw before any connection object is
            // created.
            if (string.IsNullOrWhiteSpace(systemConfig.ConnectionString))
            {
                throw new Exception("Sage 100 Connection String is not configured.");
            }

            var connectionStringBuilder = new SqlConnectionStringBuilder(systemConfig.ConnectionString);
            // Only this one flag changes; the other settings in the configured string pass through
            // the builder.
            if (!connectionStringBuilder.MultipleActiveResultSets)
            {
                connectionStringBuilder.MultipleActiveResultSets = true;
            }

            return connectionStringBuilder.ConnectionString;
        }
    }
}
