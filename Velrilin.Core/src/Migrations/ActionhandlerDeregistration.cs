/*
 * Adds a required Deregister flag, defaulting to false, to the action handler registration table
 * and to its per-organization override table in the InterfaceApi schema. Rolling back removes both
 * columns again. EF Core runs Up when migrating forward and Down when reverting past this
 * migration, and both touch only those two columns. BuildTargetModel records the whole model as it
 * stands after this step, including tables, keys, indexes and foreign keys, without issuing any
 * SQL. The rest of the file therefore describes the schema rather than changing it.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Velrilin.Core.Migrations
{
    /// <summary>
    /// The DbContext attribute binds this migration to VelrilinDbContext. The Migration attribute
    /// supplies the ID that orders it among the other migrations, and EF writes that ID to the
    /// migrations history table once the migration is applied. Changing the ID makes EF treat this
    /// as a new, unapplied migration.
    /// </summary>
    [DbContext(typeof(VelrilinDbContext))]
    [Migration("20200603185132_ActionhandlerDeregistration")]
    public class ActionhandlerDeregistration : Migration
    {
        /// <summary>
        /// Both columns are non-nullable with a default of false. Every row already in either table
        /// receives false when the column is added, and inserts that do not supply a value also get
        /// false.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<bool>(
                name: "Deregister",
                schema: "InterfaceApi",
                table: "ActionHandlerRegistrations",
                nullable: false,
                defaultValue: false);

            // The override table gets a column with the same name, type and default, so an
            // override row can carry its own Deregister value next to the one on its registration.
            migrationBuilder.AddColumn<bool>(
                name: "Deregister",
                schema: "InterfaceApi",
                table: "ActionHandlerRegistrationOverrides",
                nullable: false,
                defaultValue: false);
        }

        /// <summary>
        /// Reverting drops both columns and discards any Deregister values stored in them. Running
        /// Up again brings the columns back, but every row starts at false.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Deregister",
                schema: "InterfaceApi",
                table: "ActionHandlerRegistrations");

            migrationBuilder.DropColumn(
                name: "Deregister",
                schema: "InterfaceApi",
                table: "ActionHandlerRegistrationOverrides");
        }

        /// <summary>
        /// Builds the model this migration targets. EF uses it only as metadata, so editing it
        /// changes no table. It reflects what Up produces: Deregister appears on both registration
        /// entities below.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Model-wide annotations set identifiers to at most 128 characters and make integer
            // keys SQL Server identity columns. Each entity below repeats the identity setting on
            // its own Id.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

            // Connectors live in dbo and link two systems through SystemAId and SystemBId. Each
            // foreign key column gets its own index, so lookups and delete checks from either
            // system can use it.
            modelBuilder.Entity("Velrilin.Core.Connector", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Description");

                    b.Property<string>("JsonConfig");

                    b.Property<string>("Name");

                    b.Property<int>("SystemAId");

                    b.Property<int>("SystemBId");

                    b.HasKey("Id");

                    b.HasIndex("SystemAId");

                    b.HasIndex("SystemBId");

                    b.ToTable("Connectors","dbo");
                });

            // ActionInstances names no schema in ToTable, so it is created in the context's
            // default schema, unlike most tables here.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.ActionInstance", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<Guid>("ActionInstanceId");

                    b.Property<string>("ContextJson");

                    b.Property<DateTime>("CreatedUtc");

                    b.Property<int>("DataObjectActionId");

                    b.Property<string>("InputJson");

                    b.Property<int>("InterfaceRequestId");

                    b.Property<DateTime>("ModifiedUtc");

                    b.Property<string>("OutputJson");

                    b.Property<int>("Status");

                    b.Property<int>("SubscriberId");

                    b.HasKey("Id");

                    // A unique index on the Guid ActionInstanceId makes that value act as an
                    // alternate key. No two rows can share the same Guid, while Id remains the
                    // identity primary key.
                    b.HasIndex("ActionInstanceId")
                        .IsUnique()
                        .HasName("AK_ActionInstances_ActionInstanceId");

                    b.HasIndex("DataObjectActionId");

                    b.HasIndex("InterfaceRequestId");

                    // The composite index is ordered SubscriberId, then Status. A query filtering
                    // on SubscriberId alone, or on both columns, can seek it, but one filtering on
                    // Status alone cannot.
                    b.HasIndex("SubscriberId", "Status")
                        .HasName("IX_ActionInstances_SubscriberId_Status");

                    b.ToTable("ActionInstances");
                });

            // DataObjects belong to a SystemInterface and sit in the InterfaceApi schema. Cached
            // is a plain flag with no index.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObject", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<bool>("Cached");

                    b.Property<string>("Description");

                    b.Property<string>("Key");

                    b.Property<string>("Name");

                    b.Property<string>("SchemaJson");

                    b.Property<int>("SystemInterfaceId");

                    // UrlPart is capped at 20 characters, and the database column rejects longer
                    // values.
                    b.Property<string>("UrlPart")
                        .HasMaxLength(20);

                    b.HasKey("Id");

                    // UrlPart must be unique within a SystemInterface, but only among non-null
                    // values. Two data objects in interface 3 that both have UrlPart "orders" are
                    // refused, while any number of them with a null UrlPart are allowed.
                    b.HasIndex("SystemInterfaceId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("DataObjects","InterfaceApi");
                });

            // Actions are stored in the Actions table under InterfaceApi. The three JSON schema
            // strings are unbounded text, and the database places no constraint on their content.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectAction", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<int>("DataObjectId");

                    b.Property<string>("Description");

                    b.Property<string>("FailedJsonSchema");

                    b.Property<string>("InputJsonSchema");

                    b.Property<string>("Name");

                    b.Property<string>("SuccessfulJsonSchema");

                    b.Property<string>("UrlPart")
                        .HasMaxLength(20);

                    b.HasKey("Id");

                    // This uses the same filtered pattern as data objects, one level down. A
                    // UrlPart must be unique within its DataObject, so two actions can share a
                    // UrlPart only if they belong to different data objects.
                    b.HasIndex("DataObjectId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("Actions","InterfaceApi");
                });

            // Handler registrations carry an ActionPath, a ConfigJson string and a Type stored as
            // an int.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectActionHandlerRegistration", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("ActionPath");

                    b.Property<string>("ConfigJson");

                    // This is the column added by Up, mirrored here so the model matches the
                    // database after this migration.
                    b.Property<bool>("Deregister");

                    b.Property<int>("Type");

                    b.HasKey("Id");

                    // The filtered unique index allows at most one registration per non-null
                    // ActionPath. Rows without a path are not limited.
                    b.HasIndex("ActionPath")
                        .IsUnique()
                        .HasFilter("[ActionPath] IS NOT NULL");

                    b.ToTable("ActionHandlerRegistrations","InterfaceApi");
                });

            // Each override links one registration to one organization. No unique index covers
            // that pair, so the schema allows several overrides for the same organization and
            // registration.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectActionHandlerRegistrationOverrides", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("ConfigOverrideJson");

                    b.Property<int>("DataObjectActionHandlerRegistrationId");

                    // This is the override-level Deregister column added by Up.
                    b.Property<bool>("Deregister");

                    b.Property<int>("OrganizationId");

                    b.HasKey("Id");

                    // Separate single-column indexes on both foreign keys serve lookups by
                    // registration or by organization, and the cascade deletes configured further
                    // down.
                    b.HasIndex("DataObjectActionHandlerRegistrationId");

                    b.HasIndex("OrganizationId");

                    b.ToTable("ActionHandlerRegistrationOverrides","InterfaceApi");
                });

            // DataObjectKeys hold a Keys string per DataObject, with the same per-parent filtered
            // UrlPart uniqueness as actions.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectKey", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<int>("DataObjectId");

                    b.Property<string>("Keys");

                    b.Property<string>("UrlPart")
                        .HasMaxLength(20);

                    b.HasKey("Id");

                    b.HasIndex("DataObjectId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("DataObjectKeys","InterfaceApi");
                });

            // Requests in InterfaceApi reference up to six other rows, all through nullable keys.
            // A request row can therefore exist without any data object, action, key, interface or
            // organization set.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.InterfaceRequest", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Content");

                    b.Property<string>("ContentType");

                    b.Property<int?>("DataObjectActionId");

                    b.Property<int?>("DataObjectId");

                    b.Property<int?>("DataObjectKeyId");

                    b.Property<string>("HttpVerb");

                    b.Property<int?>("PartnerSystemId");

                    b.Property<int?>("SubscriberId");

                    // SystemId has neither an index nor a relationship in this model, so the
                    // database does not check it against any table.
                    b.Property<int?>("SystemId");

                    b.Property<int?>("SystemInterfaceId");

                    b.Property<string>("Uri");

                    b.HasKey("Id");

                    b.HasIndex("DataObjectActionId");

                    b.HasIndex("DataObjectId");

                    b.HasIndex("DataObjectKeyId");

                    b.HasIndex("PartnerSystemId");

                    b.HasIndex("SubscriberId");

                    b.HasIndex("SystemInterfaceId");

                    b.ToTable("Requests","InterfaceApi");
                });

            // Events live in the Platform schema. DataObjectId and SubscriberId are optional
            // links, and the event payload is kept as three unbounded strings.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEvent", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("AfterEventData");

                    b.Property<string>("BeforeEventData");

                    b.Property<DateTime>("CreatedUtc");

                    b.Property<int?>("DataObjectId");

                    b.Property<string>("EventData");

                    b.Property<int>("EventType");

                    b.Property<int?>("SubscriberId");

                    // TargetObjectId is a nullable Guid with no relationship, so the database does
                    // not tie it to any table.
                    b.Property<Guid?>("TargetObjectId");

                    b.HasKey("Id");

                    b.HasIndex("DataObjectId");

                    b.HasIndex("SubscriberId");

                    b.ToTable("Events","Platform");
                });

            // Each checkpoint row ties a subscriber and a key to a VelrilinEventId, in the
            // Platform schema.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventCheckpoint", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                    // Key is required and capped at 100 characters. Because it can never be null,
                    // the unique index below needs no filter.
                    b.Property<string>("Key")
                        .IsRequired()
                        .HasMaxLength(100);

                    // VelrilinEventId has no relationship configured, so deleting an event leaves
                    // checkpoints that point at it.
                    b.Property<int>("VelrilinEventId");

                    b.Property<int>("SubscriberId");

                    b.HasKey("Id");

                    // The unique index on (SubscriberId, Key) allows a subscriber at most one
                    // checkpoint per key. A second insert for subscriber 5 and key "sync" fails,
                    // so the existing row has to be updated instead.
                    b.HasIndex("SubscriberId", "Key")
                        .IsUnique()
                        .HasName("AK_VelrilinEventCheckpoint_SubscriberId_Key");

                    b.ToTable("EventCheckpoint","Platform");
                });

            // Consumer rows pair an event with a Key of up to 100 characters. Here Key is
            // optional, unlike on checkpoints.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventConsumer", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Key")
                        .HasMaxLength(100);

                    b.Property<int>("VelrilinEventId");

                    b.HasKey("Id");

                    // The index is unique per event and non-null Key, allowing one consumer row
                    // per key for each event. Rows whose Key is null are not limited.
                    b.HasIndex("VelrilinEventId", "Key")
                        .IsUnique()
                        .HasFilter("[Key] IS NOT NULL");

                    b.ToTable("EventConsumer","Platform");
                });

            // System interfaces in Platform carry a partner, a Code and a Version, and those three
            // together form their unique index.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.SystemInterface", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Code")
                        .HasMaxLength(20);

                    b.Property<string>("Description");

                    b.Property<string>("Name");

                    b.Property<int>("PartnerSystemId");

                    b.Property<int>("Version");

                    b.HasKey("Id");

                    // The triple is unique only when Code is set. Partner 2 may hold Code "ORD" at
                    // Version 1 and at Version 2, but a second Version 1 row with that code is
                    // refused.
                    b.HasIndex("PartnerSystemId", "Code", "Version")
                        .IsUnique()
                        .HasFilter("[Code] IS NOT NULL");

                    b.ToTable("SystemInterfaces","Platform");
                });

            // Organizations live in dbo. Two of their properties are stored under different column
            // names, which matters when writing SQL or index filters.
            modelBuilder.Entity("Velrilin.Core.Organization", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                    // Property Code is stored in column UrlPart, so the filter on the index below
                    // names the column, not the property. A filter written as [Code] would refer
                    // to no existing column.
                    b.Property<string>("Code")
                        .HasColumnName("UrlPart")
                        .HasMaxLength(20);

                    b.Property<Guid>("CosmosDbPartitionKey");

                    b.Property<string>("Name")
                        .HasColumnName("OrganizationName");

                    b.Property<Guid>("OrganizationKey");

                    b.HasKey("Id");

                    b.HasIndex("Code")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    // Organization names are unique when present. The filter uses the column name
                    // OrganizationName, not the property name.
                    b.HasIndex("Name")
                        .IsUnique()
                        .HasFilter("[OrganizationName] IS NOT NULL");

                    b.ToTable("Organizations","dbo");
                });

            // API keys in dbo belong to one organization through the Organization_Id column.
            // ApiKey is limited to 100 characters and has no unique index.
            modelBuilder.Entity("Velrilin.Core.OrganizationApiKey", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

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

            // Organization connectors join an organization to a connector and store their own
            // Config text. Like ActionInstances, this table names no schema in ToTable.
            modelBuilder.Entity("Velrilin.Core.OrganizationConnector", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Config");

                    b.Property<int>("ConnectorId");

                    b.Property<string>("Name");

                    b.Property<int>("OrganizationId");

                    b.HasKey("Id");

                    b.HasIndex("ConnectorId");

                    b.HasIndex("OrganizationId");

                    b.ToTable("OrganizationConnectors");
                });

            // Systems carry only a Name. Connectors reference them from two sides.
            modelBuilder.Entity("Velrilin.Core.VelrilinSystem", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Name");

                    b.HasKey("Id");

                    b.ToTable("Systems","dbo");
                });

            // Relationships are declared in a second pass over the entities, after every property,
            // key and index above.
            modelBuilder.Entity("Velrilin.Core.Connector", b =>
                {
                    // Both links to Systems use Restrict, so deleting a system that any connector
                    // still references fails instead of removing those connectors. SQL Server also
                    // rejects two cascading foreign keys from one table to the same parent,
                    // because they form multiple cascade paths.
                    b.HasOne("Velrilin.Core.VelrilinSystem", "SystemA")
                        .WithMany("ConnectorsA")
                        .HasForeignKey("SystemAId")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("Velrilin.Core.VelrilinSystem", "SystemB")
                        .WithMany("ConnectorsB")
                        .HasForeignKey("SystemBId")
                        .OnDelete(DeleteBehavior.Restrict);
                });

            // An action instance is deleted along with its action, its request or its subscribing
            // organization, since all three links cascade.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.ActionInstance", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectAction", "DataObjectAction")
                        .WithMany()
                        .HasForeignKey("DataObjectActionId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("Velrilin.Core.InterfaceSystem.InterfaceRequest", "InterfaceRequest")
                        .WithMany()
                        .HasForeignKey("InterfaceRequestId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("Velrilin.Core.Organization", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Deleting a SystemInterface removes its data objects, which in turn cascade to their
            // actions and keys below.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObject", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.SystemInterface", "SystemInterface")
                        .WithMany()
                        .HasForeignKey("SystemInterfaceId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // WithMany("Actions") exposes the actions as a collection navigation on DataObject.
            // Most relationships here use WithMany() with no inverse collection.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectAction", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany("Actions")
                        .HasForeignKey("DataObjectId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Overrides are deleted when either their registration or their organization is
            // deleted.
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

            // WithMany("Keys") is the collection on the DataObject side. It is separate from the
            // Keys string column on DataObjectKey itself.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectKey", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany("Keys")
                        .HasForeignKey("DataObjectId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // These six optional relationships set no OnDelete, so EF's default for optional links
            // applies and the database constraint does not cascade. Deleting a referenced row
            // fails while requests still point at it, unless EF has loaded those requests and
            // cleared their keys first.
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

                    // PartnerSystem and Subscriber both point at Organization, so one organization
                    // can appear in either role on a request.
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

            // Like the request links, the event links to a data object and a subscriber are
            // optional and set no OnDelete, so deleting either one does not remove the events.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEvent", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany()
                        .HasForeignKey("DataObjectId");

                    b.HasOne("Velrilin.Core.Organization", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId");
                });

            // Checkpoints cascade only from their subscriber organization.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventCheckpoint", b =>
                {
                    b.HasOne("Velrilin.Core.Organization", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Consumer rows cascade from their event, so deleting an event removes its consumers.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventConsumer", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.VelrilinEvent", "VelrilinEvent")
                        .WithMany()
                        .HasForeignKey("VelrilinEventId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // SystemInterface rows cascade from their partner organization, and from there on to
            // data objects, actions and keys.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.SystemInterface", b =>
                {
                    b.HasOne("Velrilin.Core.Organization", "PartnerSystem")
                        .WithMany()
                        .HasForeignKey("PartnerSystemId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // The foreign key uses the Organization_Id column declared above, and deleting the
            // organization deletes its API keys.
            modelBuilder.Entity("Velrilin.Core.OrganizationApiKey", b =>
                {
                    b.HasOne("Velrilin.Core.Organization", "Organization")
                        .WithMany()
                        .HasForeignKey("Organization_Id")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Organization connectors are deleted when either the connector or the organization is
            // deleted.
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
#pragma warning restore 612, 618
        }
    }
}
