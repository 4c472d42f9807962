/*
 * Declares the EF6 entities and contexts that the SqlGenerator tests read table metadata from,
 * with no database behind them. Table and Column attributes give the names in the expected SQL,
 * such as [sage].[APVEN] and its VNDCODE column for SageVendor. SageTestDb compiles one model up
 * front and passes it to every instance. OtherTestDb also maps Vendor, so a lookup can meet two
 * contexts for one type.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;

namespace PriviNia.Tests.SqlGen
{
    [Table("APVEN", Schema = "sage")]
    public class SageVendor
    {
        /// <summary>
        /// VendorNum does not match EF's key conventions, so Key is needed for the model to build;
        /// None stops EF from treating it as an identity column.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int VendorNum { get; set; }
        [Column("VNDCODE")]
        public string Code { get; set; }
        public string Name { get; set; }
        public int? TypeId { get; set; }
        public bool Active { get; set; }
        public decimal Balance { get; set; }
    }

    [Table("Vendors", Schema = "conformed")]
    public class Vendor
    {
        /// <summary>
        /// Id is the key by convention; the generated insert tests [destination].[Id] IS NULL to
        /// find unmatched rows.
        /// </summary>
        public int Id { get; set; }
        public string Code { get; set; }
        public string ShortName { get; set; }
        public string TypeName { get; set; }
        public int? TypeId { get; set; }
        public string Status { get; set; }
    }

    /// <summary>
    /// With no Table attribute, EF's conventions give dbo and the pluralised VendorTypes, as the
    /// expected joins show.
    /// </summary>
    public class VendorType
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>Rows of a temp table; no context maps it.</summary>
    public class VendorBalance
    {
        public string Code { get; set; }
        public decimal Balance { get; set; }
    }

    /// <summary>
    /// An EF6 context whose model is compiled for SQL Server 2008 up front, so its mapping can be
    /// read without a server.
    /// </summary>
    public class SageTestDb : DbContext
    {
        /// <summary>
        /// Built once per process and shared by every SageTestDb instance.
        /// </summary>
        private static readonly DbCompiledModel Model = BuildModel();

        static SageTestDb()
        {
            // A null initializer keeps EF from creating or checking the database, which this
            // connection could not reach.
            Database.SetInitializer<SageTestDb>(null);
        }

        public SageTestDb() : base(new SqlConnection("Data Source=nowhere;Initial Catalog=SageDb"), Model, true)
        {
        }

        public DbSet<SageVendor> SageVendors { get; set; }
        public DbSet<Vendor> Vendors { get; set; }
        public DbSet<VendorType> VendorTypes { get; set; }

        private static DbCompiledModel BuildModel()
        {
            var builder = new DbModelBuilder();
            builder.Entity<SageVendor>();
            builder.Entity<Vendor>();
            builder.Entity<VendorType>();
            // A provider name and manifest token let Build work without opening a connection.
            return builder.Build(new DbProviderInfo("System.Data.SqlClient", "2008")).Compile();
        }
    }

    /// <summary>A second context that also has a set of vendors.</summary>
    public class OtherTestDb : DbContext
    {
        public OtherTestDb() : base(new SqlConnection("Initial Catalog=Other"), true)
        {
        }

        public DbSet<Vendor> Vendors { get; set; }
    }
}
