/*
 * Adds an optional SystemId column to Platform.SystemInterfaces that references dbo.Systems, and
 * describes the whole EF Core model as it stands afterwards. Up adds the nullable column, then
 * indexes it, then adds a Restrict foreign key. Down removes the same three objects in reverse
 * order. BuildTargetModel first declares every entity's columns, keys and indexes, then declares
 * their relationships in a second pass, and it has to agree with what Up leaves in the database.
 * The class keeps no state and works only through the builder EF passes in.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Velrilin.Core.Migrations
{
    /// <summary>
    /// DbContext ties the migration to VelrilinDbContext, so only that context picks it up. EF
    /// orders migrations by the Migration id and writes that id to the migrations history table
    /// once Up completes. Renaming the id would make the database look as if this step never ran.
    /// </summary>
    [DbContext(typeof(VelrilinDbContext))]
    [Migration("20220725163516_AddSystemIdToSystemInterface")]
    public class AddSystemIdToSystemInterface : Migration
    {
        /// <summary>
        /// The constraint comes last because it needs the column to exist. Each call only queues an
        /// operation on migrationBuilder, and EF turns the queued operations into SQL and runs them
        /// in this order.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // nullable: true lets rows already in SystemInterfaces take NULL. The column can then
            // be added without a default, and the foreign key added below holds for those rows at
            // once. A non-null column would need a default that matches an existing Systems.Id.
            migrationBuilder.AddColumn<int>(
                name: "SystemId",
                schema: "Platform",
                table: "SystemInterfaces",
                nullable: true);

            // Mirrors HasIndex("SystemId") in the target model. Lookups of interfaces by system,
            // and the check SQL Server runs when a Systems row is deleted, can seek on the column
            // instead of scanning the table.
            migrationBuilder.CreateIndex(
                name: "IX_SystemInterfaces_SystemId",
                schema: "Platform",
                table: "SystemInterfaces",
                column: "SystemId");

            // principalSchema is dbo while the dependent table is in Platform, so the constraint
            // crosses schemas. With Restrict, deleting Systems row 3 fails while any interface
            // still has SystemId 3; rows whose SystemId is NULL are not checked.
            migrationBuilder.AddForeignKey(
                name: "FK_SystemInterfaces_Systems_SystemId",
                schema: "Platform",
                table: "SystemInterfaces",
                column: "SystemId",
                principalSchema: "dbo",
                principalTable: "Systems",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        /// <summary>
        /// The foreign key goes first and the index next, because SQL Server refuses to drop a
        /// column that a constraint or index still uses. Dropping the column discards every
        /// SystemId value, so running Down and then Up again leaves every interface with NULL.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_SystemInterfaces_Systems_SystemId",
                schema: "Platform",
                table: "SystemInterfaces");

            migrationBuilder.DropIndex(
                name: "IX_SystemInterfaces_SystemId",
                schema: "Platform",
                table: "SystemInterfaces");

            migrationBuilder.DropColumn(
                name: "SystemId",
                schema: "Platform",
                table: "SystemInterfaces");
        }

        /// <summary>
        /// Records the complete model once Up has run, including every entity Up does not touch. It
        /// sends nothing to the database, so changing it alone alters no table; only Up and Down do
        /// that.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Model-wide defaults. Integer keys become SQL Server identity columns unless an
            // entity says otherwise, and 128 is the SQL Server identifier length limit that EF
            // keeps generated constraint and index names within.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            // Each entity is first declared with only its columns, key and indexes. Relationships
            // come in a second set of Entity blocks further down, by which point every type they
            // name is already in the model. Connector's two system ids get separate indexes, so
            // lookups from either side of a connection can seek.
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

                    b.ToTable("Connectors","dbo");
                });

            // ToTable names no schema here, so the table lands in the default schema rather than
            // in a named one like most tables in this model.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.ActionInstance", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<System.Guid>("ActionInstanceId");

                    b.Property<string>("ContextJson");

                    b.Property<System.DateTime>("CreatedUtc");

                    b.Property<int>("DataObjectActionId");

                    b.Property<string>("InputJson");

                    b.Property<System.DateTime>("ModifiedUtc");

                    b.Property<string>("OutputJson");

                    b.Property<int>("Status");

                    b.Property<int>("SubscriberId");

                    b.HasKey("Id");

                    // The unique index allows one row per ActionInstanceId, so a lookup by that
                    // Guid finds at most one row, and inserting a duplicate Guid fails at the
                    // database.
                    b.HasIndex("ActionInstanceId")
                        .IsUnique()
                        .HasName("AK_ActionInstances_ActionInstanceId");

                    b.HasIndex("DataObjectActionId");

                    // Column order matters. SubscriberId leads, so queries filtering by
                    // subscriber, or by subscriber and status, can seek; a query on Status alone
                    // cannot use this index.
                    b.HasIndex("SubscriberId", "Status")
                        .HasName("IX_ActionInstances_SubscriberId_Status");

                    b.ToTable("ActionInstances");
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObject", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<int?>("CacheWriterServiceId");

                    b.Property<bool>("Cached");

                    // With ValueGeneratedOnAdd and a SQL default, EF leaves CreatedDate out of the
                    // INSERT while the property still holds its CLR default, lets
                    // sysdatetimeoffset() fill it, and reads the value back. A value set in code
                    // is sent as it is.
                    b.Property<DateTimeOffset>("CreatedDate")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("sysdatetimeoffset()");

                    b.Property<string>("Description");

                    b.Property<string>("FilterParametersSchema");

                    b.Property<string>("Key");

                    b.Property<string>("Name");

                    b.Property<string>("SchemaJson");

                    b.Property<int>("SystemInterfaceId");

                    // The column is sized to 20 characters rather than left unbounded like the
                    // other strings on this entity.
                    b.Property<string>("UrlPart")
                        .HasMaxLength(20);

                    b.HasKey("Id");

                    // The filter keeps NULL UrlParts out of the unique index, since SQL Server
                    // otherwise counts NULLs as equal and would allow only one. For example, two
                    // data objects under interface 5 with UrlPart NULL are both accepted, a second
                    // one under interface 5 with UrlPart "orders" is rejected, and "orders" under
                    // interface 6 is fine.
                    b.HasIndex("SystemInterfaceId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("DataObjects","InterfaceApi");
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectAction", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<DateTimeOffset>("CreatedDate")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("sysdatetimeoffset()");

                    b.Property<int>("DataObjectId");

                    b.Property<string>("Description");

                    b.Property<string>("FailedJsonSchema");

                    b.Property<string>("InputJsonSchema");

                    b.Property<string>("Name");

                    b.Property<string>("SuccessfulJsonSchema");

                    b.Property<string>("UrlPart")
                        .HasMaxLength(20);

                    b.HasKey("Id");

                    // The same scheme applies one level down: an action's UrlPart is unique only
                    // among the actions of one data object, and actions without a UrlPart are not
                    // limited.
                    b.HasIndex("DataObjectId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("Actions","InterfaceApi");
                });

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

                    // ActionPath is unique across all registrations whenever it is set. A NULL
                    // ActionPath escapes the check, so several registrations may have none.
                    b.HasIndex("ActionPath")
                        .IsUnique()
                        .HasFilter("[ActionPath] IS NOT NULL");

                    b.ToTable("ActionHandlerRegistrations","InterfaceApi");
                });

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

                    // Separate indexes on the registration and the organization let overrides be
                    // found from either side.
                    b.HasIndex("DataObjectActionHandlerRegistrationId");

                    b.HasIndex("OrganizationId");

                    b.ToTable("ActionHandlerRegistrationOverrides","InterfaceApi");
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectKey", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<int>("DataObjectId");

                    b.Property<string>("Keys");

                    b.Property<string>("UrlPart")
                        .HasMaxLength(20);

                    b.HasKey("Id");

                    // Keys follow the same per-data-object UrlPart rule as actions, so one data
                    // object cannot have two keys with the same non-null UrlPart.
                    b.HasIndex("DataObjectId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("DataObjectKeys","InterfaceApi");
                });

            // Every reference column on a request is nullable, so a request can be stored without
            // saying which interface, data object, action, key, partner or subscriber it concerns.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.InterfaceRequest", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Content");

                    b.Property<string>("ContentType");

                    // Filled by sysdatetimeoffset() when left at its default, the same way as
                    // CreatedDate on data objects.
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

                    // The CreatedOn index lets requests in a time window be read without scanning
                    // the whole table.
                    b.HasIndex("CreatedOn");

                    b.HasIndex("DataObjectActionId");

                    b.HasIndex("DataObjectId");

                    b.HasIndex("DataObjectKeyId");

                    b.HasIndex("PartnerSystemId");

                    b.HasIndex("SubscriberId");

                    b.HasIndex("SystemInterfaceId");

                    b.ToTable("Requests","InterfaceApi");
                });

            // Both ids are non-nullable, so the unique index needs no filter, and each subscriber
            // and partner pair can opt out only once. No relationship is configured for either
            // column in this model, so the database does not check them against Organizations.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.RealTimeActionProcessingOptOut", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<int>("PartnerSystemId");

                    b.Property<int>("SubscriberId");

                    b.HasKey("Id");

                    b.HasIndex("SubscriberId", "PartnerSystemId")
                        .IsUnique();

                    b.ToTable("RealTimeActionProcessingOptOuts","InterfaceApi");
                });

            // Events keep optional links to a data object and a subscriber. The event payloads and
            // TargetObjectId are plain columns that no relationship uses.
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

                    // Key is required and at most 100 characters, so the unique index on
                    // subscriber and key below needs no NULL filter: each subscriber holds one
                    // checkpoint per key.
                    b.Property<string>("Key")
                        .IsRequired()
                        .HasMaxLength(100);

                    // VelrilinEventId is a plain int here, with no relationship to Events
                    // configured in this model.
                    b.Property<int>("VelrilinEventId");

                    b.Property<int>("SubscriberId");

                    b.HasKey("Id");

                    b.HasIndex("SubscriberId", "Key")
                        .IsUnique()
                        .HasName("AK_VelrilinEventCheckpoint_SubscriberId_Key");

                    b.ToTable("EventCheckpoint","Platform");
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventConsumer", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Key")
                        .HasMaxLength(100);

                    b.Property<int>("VelrilinEventId");

                    b.HasKey("Id");

                    // Key may be NULL here, hence the filter. Event 42 can be recorded under key
                    // "billing" only once, while rows with no key are not limited.
                    b.HasIndex("VelrilinEventId", "Key")
                        .IsUnique()
                        .HasFilter("[Key] IS NOT NULL");

                    b.ToTable("EventConsumer","Platform");
                });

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

                    // This property and the SystemId index below are the model side of the column
                    // and index that Up creates.
                    b.Property<int?>("SystemId");

                    b.Property<int>("Version");

                    b.HasKey("Id");

                    b.HasIndex("SystemId");

                    // Partner 7 can have code "crm" at versions 1 and 2, but a second row for
                    // partner 7, "crm", version 1 fails. Interfaces with no Code are exempt from
                    // the check.
                    b.HasIndex("PartnerSystemId", "Code", "Version")
                        .IsUnique()
                        .HasFilter("[Code] IS NOT NULL");

                    b.ToTable("SystemInterfaces","Platform");
                });

            modelBuilder.Entity("Velrilin.Core.Organization", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    // Property and column names differ on this entity: Code is stored in UrlPart
                    // and Name in OrganizationName.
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

                    b.HasKey("Id");

                    // HasFilter is raw SQL, so it names the columns UrlPart and OrganizationName,
                    // not the properties Code and Name. A filter written with a property name
                    // would refer to a column that does not exist.
                    b.HasIndex("Code")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.HasIndex("ManagedBy");

                    b.HasIndex("Name")
                        .IsUnique()
                        .HasFilter("[OrganizationName] IS NOT NULL");

                    b.ToTable("Organizations","dbo");
                });

            modelBuilder.Entity("Velrilin.Core.OrganizationApiKey", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("ApiKey")
                        .HasMaxLength(100);

                    b.Property<string>("ApiSecret");

                    b.Property<DateTime>("CreatedUtc");

                    b.Property<string>("Name");

                    // The foreign key column keeps the underscore name Organization_Id, and the
                    // relationship further down refers to it by that exact name.
                    b.Property<int>("Organization_Id");

                    b.Property<string>("Scope");

                    b.HasKey("Id");

                    b.HasIndex("Organization_Id");

                    b.ToTable("OrganizationApiKeys","dbo");
                });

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

                    // As with ActionInstances, no schema is given, so the default schema applies.
                    b.ToTable("OrganizationConnectors");
                });

            // Systems is the principal table for both connector sides and for
            // SystemInterface.SystemId. All three references use Restrict, so a system can be
            // deleted only after no such row points at it.
            modelBuilder.Entity("Velrilin.Core.VelrilinSystem", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Name");

                    b.HasKey("Id");

                    b.ToTable("Systems","dbo");
                });

            modelBuilder.Entity("Velrilin.Core.Connector", b =>
                {
                    // Two relationships to the same entity are told apart by their navigations,
                    // SystemA with ConnectorsA and SystemB with ConnectorsB, each on its own key
                    // column. Deleting a system referenced on either side fails.
                    b.HasOne("Velrilin.Core.VelrilinSystem", "SystemA")
                        .WithMany("ConnectorsA")
                        .HasForeignKey("SystemAId")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("Velrilin.Core.VelrilinSystem", "SystemB")
                        .WithMany("ConnectorsB")
                        .HasForeignKey("SystemBId")
                        .OnDelete(DeleteBehavior.Restrict);
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.ActionInstance", b =>
                {
                    // Action instances cascade from both their action and their subscriber, so
                    // deleting either one removes the instances.
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectAction", "DataObjectAction")
                        .WithMany()
                        .HasForeignKey("DataObjectActionId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("Velrilin.Core.Organization", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObject", b =>
                {
                    // This cascade joins the ones from data objects to actions and keys, and from
                    // actions to action instances, so deleting one interface removes that whole
                    // tree of rows.
                    b.HasOne("Velrilin.Core.InterfaceSystem.SystemInterface", "SystemInterface")
                        .WithMany()
                        .HasForeignKey("SystemInterfaceId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectAction", b =>
                {
                    // Actions here and Keys below are the only collections on DataObject. The
                    // other relationships here leave WithMany empty, so their principals get no
                    // collection back.
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany("Actions")
                        .HasForeignKey("DataObjectId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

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

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectKey", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany("Keys")
                        .HasForeignKey("DataObjectId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.InterfaceRequest", b =>
                {
                    // None of these relationships calls OnDelete, and every key is nullable, so
                    // EF's default for optional relationships applies. The database constraint
                    // takes no action, and EF sets the key to NULL on tracked requests when their
                    // principal is deleted. If untracked requests still point at the principal,
                    // the database refuses the delete.
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectAction", "DataObjectAction")
                        .WithMany()
                        .HasForeignKey("DataObjectActionId");

                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany()
                        .HasForeignKey("DataObjectId");

                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectKey", "DataObjectKey")
                        .WithMany()
                        .HasForeignKey("DataObjectKeyId");

                    // PartnerSystem and Subscriber both refer to Organization and are told apart
                    // by navigation name and key column.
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

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEvent", b =>
                {
                    // Same optional pattern as requests, with no cascade from the data object or
                    // the subscriber.
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany()
                        .HasForeignKey("DataObjectId");

                    b.HasOne("Velrilin.Core.Organization", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId");
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventCheckpoint", b =>
                {
                    // Deleting an organization also removes its checkpoints.
                    b.HasOne("Velrilin.Core.Organization", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventConsumer", b =>
                {
                    // Consumer rows are removed together with their event.
                    b.HasOne("Velrilin.Core.InterfaceSystem.VelrilinEvent", "VelrilinEvent")
                        .WithMany()
                        .HasForeignKey("VelrilinEventId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Deleting a partner Organization removes its interfaces, and that cascades further to
            // data objects. Deleting a VelrilinSystem is blocked while interfaces reference it.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.SystemInterface", b =>
                {
                    b.HasOne("Velrilin.Core.Organization", "PartnerSystem")
                        .WithMany()
                        .HasForeignKey("PartnerSystemId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // No navigation property is named, so SystemInterface has only the SystemId
                    // foreign key to VelrilinSystem and no reference object. The Restrict here
                    // matches the constraint created in Up.
                    b.HasOne("Velrilin.Core.VelrilinSystem")
                        .WithMany()
                        .HasForeignKey("SystemId")
                        .OnDelete(DeleteBehavior.Restrict);
                });

            modelBuilder.Entity("Velrilin.Core.OrganizationApiKey", b =>
                {
                    // API key rows are removed together with their organization.
                    b.HasOne("Velrilin.Core.Organization", "Organization")
                        .WithMany()
                        .HasForeignKey("Organization_Id")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Velrilin.Core.OrganizationConnector", b =>
                {
                    // An organization connector is removed when either its connector or its
                    // organization is deleted.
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
