/*
 * An Entity Framework context that exposes ten DbSets over the Viewpoint tables.
 */
using PriviNia.Partners.Viewpoint.Models;
using System.Data.Entity;

namespace PriviNia.Partners.Viewpoint
{
	public class ViewpointContext : DbContext
	{
		/// <summary>
		/// Entity Framework resolves this string as a connection string name from the config file.
		/// The synchronizer reads the same VPDatabase entry directly.
		/// </summary>
		public ViewpointContext()
			: base("VPDatabase")
		{
		}

		public DbSet<Customer> Customer { get; set; }
		public DbSet<Employee> Employee { get; set; }
		public DbSet<Equipment> Equipment { get; set; }
		public DbSet<EquipmentCategory> EquipmentCategory { get; set; }
		public DbSet<Firm> Firm { get; set; }
		public DbSet<Job> Job { get; set; }
		public DbSet<JobPhase> JobPhase { get; set; }
		public DbSet<Phase> Phase { get; set; }
		public DbSet<Vendor> Vendor { get; set; }
	    public DbSet<CompanyGroupConfiguration> CompanyGroupConfigurations { get; set; }
    }
}
