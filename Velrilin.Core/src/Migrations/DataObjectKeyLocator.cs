/*
 * Adds two nullable columns, DataObjectKeyLocation (int) and DataObjectKeyPath (string), to
 * InterfaceApi.Actions, the table behind DataObjectAction, and Down drops them again.
 * BuildTargetModel describes the whole model as it stands once this migration is applied. In that
 * model, DataObjectAction carries the two new properties, and the entity list and relationship
 * list cover every mapped table. EF Core runs Up or Down as the migration is applied or reverted
 * and records the id in the Migration attribute in its history table.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Velrilin.Core;

namespace Velrilin.Core.Migrations
{
    /// <summary>
    /// The DbContext attribute binds this migration to VelrilinDbContext, so only that context's
    /// migration tooling picks it up, and the Migration id sets its place in the apply order.
    /// </summary>
    [DbContext(typeof(VelrilinDbContext))]
    [Migration("20221009141348_DataObjectKeyLocator")]
    public class DataObjectKeyLocator : Migration
    {
        /// <summary>
        /// Both columns are nullable, so existing Actions rows simply get NULL and no default value
        /// or data backfill is needed for the ALTER to succeed.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable int; the model below maps it to DataObjectAction.DataObjectKeyLocation as
            // int?, so NULL reads back as null rather than 0.
            migrationBuilder.AddColumn<int>(
                name: "DataObjectKeyLocation",
                table: "Actions",
                schema: "InterfaceApi",
                nullable: true);

            // No max length is given, so the column takes the provider's default string mapping,
            // which matches the unbounded DataObjectKeyPath property in the target model.
            migrationBuilder.AddColumn<string>(
                name: "DataObjectKeyPath",
                table: "Actions",
                schema: "InterfaceApi",
                nullable: true);
        }

        /// <summary>
        /// Drops the two columns added by Up, in the same order; any values stored in them are lost
        /// when this migration is reverted.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The name, table and schema must match Up exactly, or SQL Server reports that the
            // column does not exist.
            migrationBuilder.DropColumn(
                name: "DataObjectKeyLocation",
                table: "Actions",
                schema: "InterfaceApi");

            migrationBuilder.DropColumn(
                name: "DataObjectKeyPath",
                table: "Actions",
                schema: "InterfaceApi");
        }

        /// <summary>
        /// Target model snapshot: each Entity call names the CLR type by string, so the model does
        /// not depend on the current entity classes compiling the same way.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Sets identity columns as the default key generation and caps identifiers at 128
            // characters, the SQL Server identifier limit.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            // Connector references two systems; the two foreign keys are configured near the end
            // of this method, and each gets its own index here.
            modelBuilder.Entity("Velrilin.Core.Connector", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Description");

                    b.Property<string>("JsonConfig");

                    b.Property<string>("Name");

                    b.Property<int>("SystemAId");

                    b.Property<int>("SystemBId");

                    b.HasKey("Id");

                    b.HasIndex("SystemAId");

                    b.HasIndex("SystemBId");

                    // Table and schema are given as a pair; entities that pass no schema land in
                    // the database's default schema.
                    b.ToTable("Connectors","dbo");
                });

            // One row per execution of a DataObjectAction for a subscriber, holding input, output
            // and context as JSON text plus a Status integer.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.ActionInstance", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<Guid>("ActionInstanceId");

                    b.Property<string>("ContextJson");

                    b.Property<DateTime>("CreatedUtc");

                    b.Property<int>("DataObjectActionId");

                    b.Property<string>("InputJson");

                    b.Property<DateTime>("ModifiedUtc");

                    b.Property<string>("OutputJson");

                    b.Property<int>("Status");

                    b.Property<int>("SubscriberId");

                    b.HasKey("Id");

                    // The unique index on the Guid lets callers address an instance by
                    // ActionInstanceId while Id stays the clustered identity key.
                    b.HasIndex("ActionInstanceId")
                        .IsUnique()
                        .HasName("AK_ActionInstances_ActionInstanceId");

                    b.HasIndex("DataObjectActionId");

                    // Composite index ordered SubscriberId first, so queries on subscriber alone,
                    // or on subscriber and status together, can both seek on it.
                    b.HasIndex("SubscriberId", "Status")
                        .HasName("IX_ActionInstances_SubscriberId_Status");

                    b.ToTable("ActionInstances");
                });

            // CacheWriterServiceId is a nullable int with no relationship configured in this
            // model, so nothing enforces that it points at an existing row.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObject", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<int?>("CacheWriterServiceId");

                    b.Property<bool>("Cached");

                    // ValueGeneratedOnAdd with the sysdatetimeoffset() default means that when the
                    // property holds default(DateTimeOffset) on insert, EF omits it and reads back
                    // the server time.
                    b.Property<DateTimeOffset>("CreatedDate")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("sysdatetimeoffset()");

                    b.Property<string>("Description");

                    b.Property<string>("FilterParametersSchema");

                    b.Property<string>("Key");

                    b.Property<string>("Name");

                    b.Property<string>("SchemaJson");

                    b.Property<int>("SystemInterfaceId");

                    // UrlPart is limited to 20 characters, which lets it sit in the unique index
                    // below.
                    b.Property<string>("UrlPart")
                        .HasMaxLength(20);

                    b.HasKey("Id");

                    // The filter makes uniqueness apply only to non-NULL UrlPart values: within
                    // SystemInterface 3, two data objects with NULL UrlPart are allowed, but two
                    // with "orders" are rejected.
                    b.HasIndex("SystemInterfaceId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("DataObjects","InterfaceApi");
                });

            // This is the entity whose table is Actions; its property list is the only place in
            // the snapshot where this migration's change shows.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectAction", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<DateTimeOffset>("CreatedDate")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("sysdatetimeoffset()");

                    b.Property<int>("DataObjectId");

                    // Corresponds to the int column added by Up; nullable, so actions that predate
                    // it need no value.
                    b.Property<int?>("DataObjectKeyLocation");

                    // Corresponds to the string column added by Up.
                    b.Property<string>("DataObjectKeyPath");

                    b.Property<string>("Description");

                    b.Property<string>("FailedJsonSchema");

                    b.Property<string>("InputJsonSchema");

                    b.Property<string>("Name");

                    b.Property<string>("SuccessfulJsonSchema");

                    b.Property<string>("UrlPart")
                        .HasMaxLength(20);

                    b.HasKey("Id");

                    // Same filtered pattern as DataObject: action UrlParts are unique per
                    // DataObjectId only when not NULL.
                    b.HasIndex("DataObjectId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("Actions","InterfaceApi");
                });

            // Registrations are keyed by ActionPath; the filtered unique index allows many NULL
            // paths but at most one row per non-NULL path.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectActionHandlerRegistration", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("ActionPath");

                    b.Property<string>("ConfigJson");

                    b.Property<bool>("Deregister");

                    b.Property<int>("Type");

                    b.HasKey("Id");

                    b.HasIndex("ActionPath")
                        .IsUnique()
                        .HasFilter("[ActionPath] IS NOT NULL");

                    b.ToTable("ActionHandlerRegistrations","InterfaceApi");
                });

            // Per-organization overrides of a registration, with their own Deregister flag and
            // override JSON; both foreign keys cascade, as configured further down.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectActionHandlerRegistrationOverrides", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("ConfigOverrideJson");

                    b.Property<int>("DataObjectActionHandlerRegistrationId");

                    b.Property<bool>("Deregister");

                    b.Property<int>("OrganizationId");

                    b.HasKey("Id");

                    b.HasIndex("DataObjectActionHandlerRegistrationId");

                    b.HasIndex("OrganizationId");

                    b.ToTable("ActionHandlerRegistrationOverrides","InterfaceApi");
                });

            // Keys is stored as a single string column and IsPrimary as a bool; nothing in this
            // model limits a DataObject to one row with IsPrimary set.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectKey", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<int>("DataObjectId");

                    b.Property<bool>("IsPrimary");

                    b.Property<string>("Keys");

                    b.Property<string>("UrlPart")
                        .HasMaxLength(20);

                    b.HasKey("Id");

                    // Key UrlParts follow the same rule as actions: unique per DataObjectId when
                    // not NULL.
                    b.HasIndex("DataObjectId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("DataObjectKeys","InterfaceApi");
                });

            // Logs an incoming request with its content, verb and URI; every link to other
            // entities is a nullable int, so a request can be stored before or without resolving
            // them.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.InterfaceRequest", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Content");

                    b.Property<string>("ContentType");

                    // Same server-side default as the other CreatedDate columns; CreatedOn is also
                    // indexed below for time-range queries.
                    b.Property<DateTimeOffset>("CreatedOn")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("sysdatetimeoffset()");

                    b.Property<int?>("DataObjectActionId");

                    b.Property<int?>("DataObjectId");

                    b.Property<int?>("DataObjectKeyId");

                    b.Property<string>("HttpVerb");

                    b.Property<int?>("PartnerSystemId");

                    b.Property<int?>("SubscriberId");

                    b.Property<int?>("SystemId");

                    b.Property<int?>("SystemInterfaceId");

                    b.Property<string>("Uri");

                    b.HasKey("Id");

                    // One single-column index per foreign key plus CreatedOn; SystemId has no
                    // index and no relationship in this model.
                    b.HasIndex("CreatedOn");

                    b.HasIndex("DataObjectActionId");

                    b.HasIndex("DataObjectId");

                    b.HasIndex("DataObjectKeyId");

                    b.HasIndex("PartnerSystemId");

                    b.HasIndex("SubscriberId");

                    b.HasIndex("SystemInterfaceId");

                    b.ToTable("Requests","InterfaceApi");
                });

            // Neither foreign key here has a relationship configured in this model, so only the
            // unique index constrains these values.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.RealTimeActionProcessingOptOut", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<int>("PartnerSystemId");

                    b.Property<int>("SubscriberId");

                    b.HasKey("Id");

                    // No filter is needed because both columns are non-nullable ints; a subscriber
                    // can opt out of a given partner system at most once.
                    b.HasIndex("SubscriberId", "PartnerSystemId")
                        .IsUnique();

                    b.ToTable("RealTimeActionProcessingOptOuts","InterfaceApi");
                });

            // Events live in the Platform schema; DataObjectId and SubscriberId are optional
            // links, and TargetObjectId is a nullable Guid with no relationship.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEvent", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("AfterEventData");

                    b.Property<string>("BeforeEventData");

                    b.Property<DateTime>("CreatedUtc");

                    b.Property<int?>("DataObjectId");

                    b.Property<string>("EventData");

                    b.Property<int>("EventType");

                    b.Property<int?>("SubscriberId");

                    b.Property<Guid?>("TargetObjectId");

                    b.HasKey("Id");

                    b.HasIndex("DataObjectId");

                    b.HasIndex("SubscriberId");

                    b.ToTable("Events","Platform");
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventCheckpoint", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    // Key is required and capped at 100 characters, which is why the unique index
                    // below needs no NULL filter.
                    b.Property<string>("Key")
                        .IsRequired()
                        .HasMaxLength(100);

                    // VelrilinEventId has no relationship configured here, so the checkpoint
                    // stores an event id without a foreign key to Events.
                    b.Property<int>("VelrilinEventId");

                    b.Property<int>("SubscriberId");

                    b.HasKey("Id");

                    // One checkpoint per subscriber and key: saving a second row for SubscriberId
                    // 7 and key "sync" fails instead of creating a duplicate.
                    b.HasIndex("SubscriberId", "Key")
                        .IsUnique()
                        .HasName("AK_VelrilinEventCheckpoint_SubscriberId_Key");

                    b.ToTable("EventCheckpoint","Platform");
                });

            // Unlike the checkpoint, Key is optional here, so the unique index on
            // (VelrilinEventId, Key) is filtered to non-NULL keys.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventConsumer", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Key")
                        .HasMaxLength(100);

                    b.Property<int>("VelrilinEventId");

                    b.HasKey("Id");

                    b.HasIndex("VelrilinEventId", "Key")
                        .IsUnique()
                        .HasFilter("[Key] IS NOT NULL");

                    b.ToTable("EventConsumer","Platform");
                });

            // PartnerSystemId is required and points at Organization; SystemId is optional and
            // points at VelrilinSystem, as configured further down.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.SystemInterface", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Code")
                        .HasMaxLength(20);

                    b.Property<string>("Description");

                    b.Property<string>("Name");

                    b.Property<int>("PartnerSystemId");

                    b.Property<int?>("SystemId");

                    b.Property<int>("Version");

                    b.HasKey("Id");

                    b.HasIndex("SystemId");

                    // An interface is unique per partner, Code and Version, so the same Code can
                    // exist as versions 1 and 2 for one partner; rows with NULL Code are exempt.
                    b.HasIndex("PartnerSystemId", "Code", "Version")
                        .IsUnique()
                        .HasFilter("[Code] IS NOT NULL");

                    b.ToTable("SystemInterfaces","Platform");
                });

            // Organization maps two properties to differently named columns, so SQL filters must
            // use the column names, not the property names.
            modelBuilder.Entity("Velrilin.Core.Organization", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    // Code is stored in the UrlPart column; the index filter below therefore tests
                    // [UrlPart].
                    b.Property<string>("Code")
                        .HasColumnName("UrlPart")
                        .HasMaxLength(20);

                    b.Property<Guid>("CosmosDbPartitionKey");

                    b.Property<string>("DisplayName")
                        .HasMaxLength(150);

                    b.Property<int?>("ManagedBy");

                    b.Property<string>("Name")
                        .HasColumnName("OrganizationName");

                    b.Property<Guid>("OrganizationKey");

                    b.Property<int?>("Type");

                    b.HasKey("Id");

                    b.HasIndex("Code")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    // ManagedBy is indexed but has no relationship configured in this model.
                    b.HasIndex("ManagedBy");

                    // OrganizationName must be unique among non-NULL names; the filter again uses
                    // the column name.
                    b.HasIndex("Name")
                        .IsUnique()
                        .HasFilter("[OrganizationName] IS NOT NULL");

                    b.ToTable("Organizations","dbo");
                });

            // The foreign key column keeps the underscore in Organization_Id, and the relationship
            // below refers to it by that exact name.
            modelBuilder.Entity("Velrilin.Core.OrganizationApiKey", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    // ApiKey is capped at 100 characters, while ApiSecret has no length limit.
                    b.Property<string>("ApiKey")
                        .HasMaxLength(100);

                    b.Property<string>("ApiSecret");

                    b.Property<DateTime>("CreatedUtc");

                    b.Property<string>("Name");

                    b.Property<int>("Organization_Id");

                    b.Property<string>("Scope");

                    b.HasKey("Id");

                    b.HasIndex("Organization_Id");

                    b.ToTable("OrganizationApiKeys","dbo");
                });

            // No schema is passed for this table, the same as ActionInstances.
            modelBuilder.Entity("Velrilin.Core.OrganizationConnector", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Config");

                    b.Property<int>("ConnectorId");

                    b.Property<string>("Name");

                    b.Property<int>("OrganizationId");

                    b.HasKey("Id");

                    b.HasIndex("ConnectorId");

                    b.HasIndex("OrganizationId");

                    b.ToTable("OrganizationConnectors");
                });

            // VelrilinSystem has only a Name; connectors and interfaces refer to it through the
            // relationships below.
            modelBuilder.Entity("Velrilin.Core.VelrilinSystem", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Name");

                    b.HasKey("Id");

                    b.ToTable("Systems","dbo");
                });

            // Relationships are declared in a second pass, after every entity's properties and
            // keys exist in the builder.
            modelBuilder.Entity("Velrilin.Core.Connector", b =>
                {
                    // Both links use Restrict, so a system referenced as SystemA or SystemB cannot
                    // be deleted while a connector uses it; SQL Server would also refuse two
                    // cascade paths from one table to the same parent.
                    b.HasOne("Velrilin.Core.VelrilinSystem", "SystemA")
                        .WithMany("ConnectorsA")
                        .HasForeignKey("SystemAId")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("Velrilin.Core.VelrilinSystem", "SystemB")
                        .WithMany("ConnectorsB")
                        .HasForeignKey("SystemBId")
                        .OnDelete(DeleteBehavior.Restrict);
                });

            // Deleting the DataObjectAction or the subscribing Organization deletes the matching
            // action instances.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.ActionInstance", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectAction", "DataObjectAction")
                        .WithMany()
                        .HasForeignKey("DataObjectActionId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("Velrilin.Core.Organization", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Cascade chain: deleting a SystemInterface deletes its DataObjects, which in turn
            // delete their Actions and Keys through the cascades below.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObject", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.SystemInterface", "SystemInterface")
                        .WithMany()
                        .HasForeignKey("SystemInterfaceId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // WithMany("Actions") pairs this with DataObject's Actions collection, so the
            // navigation and the foreign key describe one relationship.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectAction", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany("Actions")
                        .HasForeignKey("DataObjectId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Both links cascade, so an override disappears when either its registration or its
            // organization is deleted.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectActionHandlerRegistrationOverrides", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectActionHandlerRegistration", "DataObjectActionHandlerRegistration")
                        .WithMany()
                        .HasForeignKey("DataObjectActionHandlerRegistrationId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("Velrilin.Core.Organization", "Organization")
                        .WithMany()
                        .HasForeignKey("OrganizationId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // WithMany("Keys") pairs this with DataObject's Keys collection; deleting the data
            // object removes its keys.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectKey", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany("Keys")
                        .HasForeignKey("DataObjectId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // No OnDelete is set on these optional links, so deleting a referenced row does not
            // cascade to stored requests.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.InterfaceRequest", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectAction", "DataObjectAction")
                        .WithMany()
                        .HasForeignKey("DataObjectActionId");

                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany()
                        .HasForeignKey("DataObjectId");

                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectKey", "DataObjectKey")
                        .WithMany()
                        .HasForeignKey("DataObjectKeyId");

                    // PartnerSystem and Subscriber both point at Organization through separate
                    // foreign keys, so one request can name two different organizations.
                    b.HasOne("Velrilin.Core.Organization", "PartnerSystem")
                        .WithMany()
                        .HasForeignKey("PartnerSystemId");

                    b.HasOne("Velrilin.Core.Organization", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId");

                    b.HasOne("Velrilin.Core.InterfaceSystem.SystemInterface", "SystemInterface")
                        .WithMany()
                        .HasForeignKey("SystemInterfaceId");
                });

            // Both links are optional and set no delete behavior, so events are not removed along
            // with their data object or subscriber.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEvent", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany()
                        .HasForeignKey("DataObjectId");

                    b.HasOne("Velrilin.Core.Organization", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId");
                });

            // Deleting the subscribing Organization deletes its checkpoints.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventCheckpoint", b =>
                {
                    b.HasOne("Velrilin.Core.Organization", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Consumer rows are deleted together with their VelrilinEvent.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventConsumer", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.VelrilinEvent", "VelrilinEvent")
                        .WithMany()
                        .HasForeignKey("VelrilinEventId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // The relationship to VelrilinSystem has no navigation property, and because it is
            // Restrict, a system that any interface uses cannot be deleted.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.SystemInterface", b =>
                {
                    // Deleting the partner Organization cascades to its interfaces and, through
                    // the chain above, to their data objects, actions and keys.
                    b.HasOne("Velrilin.Core.Organization", "PartnerSystem")
                        .WithMany()
                        .HasForeignKey("PartnerSystemId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("Velrilin.Core.VelrilinSystem")
                        .WithMany()
                        .HasForeignKey("SystemId")
                        .OnDelete(DeleteBehavior.Restrict);
                });

            // API keys are deleted together with their organization.
            modelBuilder.Entity("Velrilin.Core.OrganizationApiKey", b =>
                {
                    b.HasOne("Velrilin.Core.Organization", "Organization")
                        .WithMany()
                        .HasForeignKey("Organization_Id")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Deleting either the Connector or the Organization deletes the OrganizationConnector
            // rows that link them.
            modelBuilder.Entity("Velrilin.Core.OrganizationConnector", b =>
                {
                    b.HasOne("Velrilin.Core.Connector", "Connector")
                        .WithMany()
                        .HasForeignKey("ConnectorId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("Velrilin.Core.Organization", "Organization")
                        .WithMany()
                        .HasForeignKey("OrganizationId")
                        .OnDelete(DeleteBehavior.Cascade);
                });
        }
    }
}
