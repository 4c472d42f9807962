/*
 * Concrete service-database context that exposes process cache rows and passes the database name
 * or connection string, plus an optional encryption switch, straight to the shared base.
 */
namespace PriviNia.Core.ServiceDatabase
{
    using PriviNia.Core.ApiSystemModels;
    using System.Data.Entity;

    public class ConnectorSdbContext : SdbContextBase
    {
        /// <summary>
        /// Encryption stays on with this overload.
        /// </summary>
        public ConnectorSdbContext(string databaseName) : base(databaseName)
        {
        }

        public ConnectorSdbContext(string databaseName, bool useEncryptionDecryptionServices) 
                                                      : base(databaseName, useEncryptionDecryptionServices)
        {
        }

        public virtual DbSet<ProcessCache> ProcessCaches { get; set; }
    }
}
