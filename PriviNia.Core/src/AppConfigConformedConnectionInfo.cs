/*
 * Reads two named connection strings from the App.config of the process on each property access,
 * and throws InvalidOperationException when an entry is missing instead of returning null.
 */
using System;
using System.Configuration;

namespace  PriviNia.Core
{
    public class AppConfigConformedConnectionInfo : IConformedConnectionInfo
    {
        public string ConformedConnectionString
        {
            get
            {
                var connectionString = ConfigurationManager.ConnectionStrings["ConformedDatabase"]?.ConnectionString;
                if (connectionString is null) throw new InvalidOperationException("The conformed connection string is not defined inside of the App.config of this process.");
                return connectionString;
            }
        }

        /// <summary>
        /// The connection factory appends a database name straight onto this value, so the stored
        /// text must end where a database name can follow directly.
        /// </summary>
        public string PartialConnectionString
        {
            get
            {
                var connectionString = ConfigurationManager.ConnectionStrings["PartialConnectionString"]?.ConnectionString;
                if (connectionString is null) throw new InvalidOperationException("The partial connection string is not defined inside of the App.config of this process.");
                return connectionString;
            }
        }
    }
}
