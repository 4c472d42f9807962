/*
 * An Entity Framework context on the "DefaultConnection" connection string that exposes uploaded
 * file records and service configurations, and declares the keys of the role and identity link
 * entities.
 */
using System.Data.Entity;
using PriviNia.Core.ApiSystemModels;
using Microsoft.AspNet.Identity.EntityFramework;

namespace TextFileParser
{
    public class FileDbContext : DbContext
    {
        public FileDbContext()
            : base("DefaultConnection")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            modelBuilder.Entity<ApplicationRole>()
                .HasKey(r => r.Id)
                .Property(p => p.Name)
                .IsRequired();
            // Role links and external logins are keyed by their composite columns, so each
            // user-role pair and each provider login is stored once.
            modelBuilder.Entity<IdentityUserRole>().HasKey(r => new { r.RoleId, r.UserId });
            modelBuilder.Entity<IdentityUserLogin>().HasKey(u => new { u.UserId, u.LoginProvider, u.ProviderKey });
        }

        public DbSet<UploadFileBase> ProcessFile { get; set; }

        public DbSet<ServiceConfigurationBase> ServiceConfiguration { get; set; }
    }
}
