/*
 * Defines the Entity Framework Core model for organizations, systems, data objects, actions,
 * events and related records. OnModelCreating adds unique indexes, a restricted delete and
 * database-side default timestamps. The lookup methods turn a string identifier into a path
 * object, then query for the data object or action whose codes and version match every segment of
 * that path. They return null when nothing matches.
 */
using Microsoft.EntityFrameworkCore;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Core
{
    public class VelrilinDbContext : DbContext
    {
        public VelrilinDbContext(DbContextOptions<VelrilinDbContext> options) : base(options)
        { }

        public DbSet<Organization> Organizations { get; set; }
        public DbSet<VelrilinSystem> Systems { get; set; }
        public DbSet<InterfaceRequest> InterfaceRequests { get; set; }

        public DbSet<OrganizationApiKey> OrganizationApiKeys { get; set; }
        public DbSet<DataObject> DataObjects { get; set; }
        public DbSet<Velrilin.Core.InterfaceSystem.DataObjectAction> DataObjectActions { get; set; }
        public DbSet<ActionInstance> ActionInstances { get; set; }
        public DbSet<SystemInterface> SystemInterfaces { get; set; }
        public DbSet<VelrilinEvent> VelrilinEvent { get; set; }
        public DbSet<Velrilin.Core.InterfaceSystem.VelrilinEventCheckpoint> VelrilinEventCheckpoint { get; set; }
        public DbSet<DataObjectKey> DataObjectKeys { get; set; }
        public DbSet<DataObjectActionHandlerRegistration> DataObjectActionHandlerRegistrations { get; set; }
        public DbSet<DataObjectActionHandlerRegistrationOverrides> DataObjectActionHandlerRegistrationOverrides { get; set; }
        public DbSet<RealTimeActionProcessingOptOut> RealTimeActionProcessingOptOuts { get; set; }

        /// <summary>
        /// Runs when the model is first built; the indexes declared here become database
        /// constraints through migrations.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            var organizationsBuilder = modelBuilder.Entity<Organization>();
            // Code and Name are each unique across all organizations, so saving a duplicate fails
            // at the database.
            organizationsBuilder.HasIndex(s => s.Code).IsUnique();
            organizationsBuilder.HasIndex(s => s.Name).IsUnique();

            // Non-unique index, so many organizations can share the same ManagedBy value.
            organizationsBuilder.HasIndex(x => x.ManagedBy);

            // UrlPart only has to be unique within one SystemInterfaceId; two interfaces may reuse
            // the same UrlPart.
            modelBuilder.Entity<DataObject>().HasIndex(s => new { SystemInterfaceId = s.SystemInterfaceId, s.UrlPart }).IsUnique();

            var DataObjectActionsBuilder = modelBuilder.Entity<DataObjectAction>();
            DataObjectActionsBuilder.HasIndex(s => new { s.DataObjectId, s.UrlPart }).IsUnique();

            var interfaceSystemBuilder = modelBuilder.Entity<SystemInterface>();
            // An interface is identified by partner system, code and version together, so several
            // versions of one code can coexist.
            interfaceSystemBuilder.HasIndex(s => new { s.PartnerSystemId, s.Code, s.Version }).IsUnique();
            // Restrict means deleting a VelrilinSystem still referenced by an interface's SystemId
            // fails instead of cascading.
            interfaceSystemBuilder.HasOne<VelrilinSystem>().WithMany().HasForeignKey(x => x.SystemId).OnDelete(DeleteBehavior.Restrict);

            // VelrilinEventConsumer has no DbSet here; configuring it still brings it into the
            // model.
            modelBuilder.Entity<VelrilinEventConsumer>().HasIndex(s => new { s.VelrilinEventId, s.Key }).IsUnique();

            modelBuilder.Entity<DataObjectKey>().HasIndex(s => new { s.DataObjectId, s.UrlPart }).IsUnique();

            // Non-unique composite index with a fixed name, serving lookups by subscriber and
            // status.
            modelBuilder.Entity<ActionInstance>()
                .HasIndex(s => new { s.SubscriberId, s.Status })
                .HasName("IX_ActionInstances_SubscriberId_Status");

            // Unique index, so no two action instances can share an ActionInstanceId.
            modelBuilder.Entity<ActionInstance>()
                .HasIndex(s => new { s.ActionInstanceId })
                .IsUnique()
                .HasName("AK_ActionInstances_ActionInstanceId");

            // At most one checkpoint per subscriber and key pair.
            modelBuilder.Entity<VelrilinEventCheckpoint>()
                .HasIndex(s => new { s.SubscriberId, s.Key })
                .IsUnique()
                .HasName("AK_VelrilinEventCheckpoint_SubscriberId_Key");

            // An action path can be registered only once across all handler registrations.
            modelBuilder.Entity<DataObjectActionHandlerRegistration>().HasIndex(s => s.ActionPath).IsUnique();

            modelBuilder.Entity<RealTimeActionProcessingOptOut>().HasIndex(s => new { s.SubscriberId, s.PartnerSystemId }).IsUnique();

            var interfaceRequestsBuilder = modelBuilder.Entity<InterfaceRequest>();

            // When the inserted CreatedOn still holds its CLR default, Entity Framework leaves it
            // out and the server fills it from sysdatetimeoffset().
            interfaceRequestsBuilder.Property(x => x.CreatedOn).HasDefaultValueSql("sysdatetimeoffset()");
            interfaceRequestsBuilder.HasIndex(x => x.CreatedOn);

            modelBuilder.Entity<DataObject>().Property(x => x.CreatedDate).HasDefaultValueSql("sysdatetimeoffset()");
            modelBuilder.Entity<DataObjectAction>().Property(x => x.CreatedDate).HasDefaultValueSql("sysdatetimeoffset()");

            // The base implementation runs after the custom configuration.
            base.OnModelCreating(modelBuilder);
        }

        public Task<DataObject> FindDataObjectAsync(string dataObjectIdentifier, CancellationToken cancellationToken = default)
        {
            // The string form is only a convenience; parsing is left to DataObjectPath, then the
            // typed overload does the query.
            var pointer = new DataObjectPath(dataObjectIdentifier);
            return FindDataObjectAsync(pointer, cancellationToken);
        }

        public Task<DataObject> FindDataObjectAsync(DataObjectPath dataObjectPointer, CancellationToken cancellationToken = default)
        {
            // Checked up front because the query lambda dereferences the pointer for every
            // segment.
            if (dataObjectPointer == null)
            {
                throw new ArgumentNullException(nameof(dataObjectPointer));
            }

            // The navigation chain becomes joins to interface and partner system.
            // SingleOrDefaultAsync yields null when nothing matches and throws when more than one
            // row matches.
            return DataObjects
                        .Where(d => d.UrlPart == dataObjectPointer.DataObjectCode
                            && d.SystemInterface.Code == dataObjectPointer.SystemInterfaceCode
                            && d.SystemInterface.PartnerSystem.Code == dataObjectPointer.PartnerSystemCode
                            && d.SystemInterface.Version == dataObjectPointer.SystemInterfaceVersion)
                        .SingleOrDefaultAsync(cancellationToken);
        }

        public Task<DataObjectAction> FindDataObjectActionAsync(string dataObjectIdentifier, CancellationToken cancellationToken = default)
        {
            var pointer = new ActionPath(dataObjectIdentifier);
            return FindDataObjectActionAsync(pointer, cancellationToken);
        }

        public Task<DataObjectAction> FindDataObjectActionAsync(ActionPath actionPath, CancellationToken cancellationToken = default)
        {
            if (actionPath == null)
            {
                throw new ArgumentNullException(nameof(actionPath));
            }

            // Same match as the data-object lookup plus the action's own UrlPart, so all five path
            // segments must agree.
            return DataObjectActions
                        .Where(d => d.UrlPart == actionPath.ActionCode
                            && d.DataObject.UrlPart == actionPath.DataObjectCode
                            && d.DataObject.SystemInterface.Code == actionPath.SystemInterfaceCode
                            && d.DataObject.SystemInterface.PartnerSystem.Code == actionPath.PartnerSystemCode
                            && d.DataObject.SystemInterface.Version == actionPath.SystemInterfaceVersion)
                        .SingleOrDefaultAsync(cancellationToken);
        }
    }
}
