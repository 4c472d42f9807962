/*
 * Supports the health monitor with two static helpers. One asks SQL Server whether the current
 * login holds a given object-level permission on each of a list of tables. The other pulls the
 * server, database or user value out of a connection string. GetPermissions runs on whatever open
 * connection the caller passes.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Models;

namespace Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Services
{
    public static class Service
    {
        public enum PropertyName { Server, DbName, User }

        /// <summary>
        /// tableNames is serialized to JSON text and expanded by OPENJSON, so it should be a JSON
        /// array of names, and each name becomes one result row. Permission equals perm when
        /// fn_my_permissions lists it for the object itself (empty subentity_name, not a column)
        /// and is null otherwise. For example, ["APTH","APHB"] with "SELECT" yields two rows.
        /// </summary>
        public static List<TablePermissions> GetPermissions(JToken tableNames, string perm, IDbConnection connection)
        {
            string sql = @"
                SELECT value AS tbName INTO #tbTables FROM OPENJSON(@TableInserts,'$') 
                SELECT 
	                tbName AS TableName,
	                (
		                SELECT 
			                permission_name 
		                FROM 
			                fn_my_permissions(tbName , 'OBJECT') 
		                WHERE 
			                subentity_name = '' 
			                and permission_name = @PermissionName
	                ) as Permission
                FROM 
	                #tbTables
            ";
            return connection.Query<TablePermissions>(sql, new { TableInserts = tableNames.ToString(), PermissionName = perm }).ToList();
        }
        /// <summary>
        /// The string is split on ';' and the first segment whose key matches the requested
        /// property wins; empty segments never match. For example, "Server=db1;Database=main;User
        /// ID=svc" with DbName returns "main". A null or empty string, or a missing key, returns
        /// "NOTFOUND".
        /// </summary>
        public static string GetConnectionStringProps(string connectionString, PropertyName propertyName)
        {
            if (!string.IsNullOrEmpty(connectionString))
            {
                string[] props = connectionString.Split(';');
                foreach (string item in props)
                {
                    // Keys are matched exactly after trimming, so "Data Source" or "Initial
                    // Catalog" are not recognised; only "User Id" ignores case, so "User ID" is
                    // found too.
                    if (item.Split('=')[0].Trim() == "Server")
                    {
                        if (propertyName == PropertyName.Server)
                            return item.Split('=')[1].Trim();
                    }

                    else if (item.Split('=')[0].Trim() == "Database")
                    {
                        if (propertyName == PropertyName.DbName)
                            return item.Split('=')[1].Trim();
                    }

                    else if (string.Equals(item.Split('=')[0].Trim(), "User Id", System.StringComparison.OrdinalIgnoreCase))
                    {
                        if (propertyName == PropertyName.User)
                            return item.Split('=')[1].Trim();
                    }

                }

            }

            return "NOTFOUND";
        }
    }

}
