using PriviNia.Core.ServiceDatabase;
using PriviNia.Partners.GenericConnector.Models;
using System.Data.Entity;

namespace PriviNia.Partners.GenericConnector
{
    /// <summary>
    /// EntityFramework context with the tables the GenericConnector functionality needs
    /// </summary>
    public class GenericConnectorContext : SdbContextBase
    {
        /// <summary>
        /// Constructor specifiing which connectionstring to use
        /// </summary>
        public GenericConnectorContext()
            : base("GenericConnectorSdb")
        {            
        }

        /// <summary>
        /// Each DbSet becomes a table in the database named by the "GenericConnectorSdb" connection
        /// string; virtual allows the sets to be replaced by mocks in tests.
        /// </summary>
        public virtual DbSet<OrganizationObjectInfo> OrganizationObjectInfos { get; set; }
        public virtual DbSet<ProcessCache> ProcessCaches { get; set; }
        public virtual DbSet<DeletedItemRecord> DeletedItemRecords { get; set; }
    }


}
