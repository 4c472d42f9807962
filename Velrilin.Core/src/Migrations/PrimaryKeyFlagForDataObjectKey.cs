/*
 * Adds a boolean IsPrimary flag to InterfaceApi.DataObjectKeys and has the database allow at most
 * one flagged key per data object. It then records the whole entity model as it stands after that
 * change. Up adds the column with false for every existing row, and only after that builds a
 * filtered unique index over DataObjectId limited to flagged rows. Down drops that index before
 * the column its filter names. BuildTargetModel first declares each entity's columns, keys,
 * indexes and tables, then in a second pass wires foreign keys and delete rules by entity name
 * strings. The index is raw SQL, so it appears only in Up and Down and not in that model.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Velrilin.Core.Migrations
{
    /// <summary>
    /// Binds this migration to VelrilinDbContext. The id in the Migration attribute orders it among
    /// the other migrations and is the value written to the migrations history table.
    /// </summary>
    [DbContext(typeof(VelrilinDbContext))]
    [Migration("20220912170213_PrimaryKeyFlagForDataObjectKey")]
    public class PrimaryKeyFlagForDataObjectKey : Migration
    {
        /// <summary>
        /// Applies the change in two steps whose order matters: the column first, then the index
        /// that filters on it.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Non-nullable with a default of false, so SQL Server fills every existing key row
            // with false as the column is added. No data object starts out with a primary key, so
            // the unique index built next cannot meet a duplicate among existing rows.
            migrationBuilder.AddColumn<bool>(
                name: "IsPrimary",
                schema: "InterfaceApi",
                table: "DataObjectKeys",
                nullable: false,
                defaultValue: false);
            
            // Filtered unique index: only rows with IsPrimary = 1 enter it, so each DataObjectId
            // may appear once among flagged rows, while unflagged rows are unlimited. Example:
            // data object 7 has keys 10, 11 and 12; flagging 10 succeeds, and flagging 11 as well
            // fails with a duplicate key error until 10 is cleared. It is not declared in
            // BuildTargetModel, so model diffing for later migrations neither creates nor drops
            // it.
            migrationBuilder.Sql(@"CREATE UNIQUE NONCLUSTERED INDEX [IX_DataObjectKeys_DataObjectId_IsPrimary] ON [InterfaceApi].[DataObjectKeys] ([DataObjectId] ASC) WHERE [IsPrimary] = 1");
        }

        /// <summary>
        /// Undoes Up in reverse order, removing the index before the column.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Must run before DropColumn: SQL Server refuses to drop a column that an index still
            // depends on, and this index's filter uses IsPrimary.
            migrationBuilder.Sql(@"DROP INDEX [IX_DataObjectKeys_DataObjectId_IsPrimary] ON [InterfaceApi].[DataObjectKeys]");

            // Drops the flag and with it the record of which key was primary; if Up runs again,
            // every row restarts at false.
            migrationBuilder.DropColumn(
                name: "IsPrimary",
                schema: "InterfaceApi",
                table: "DataObjectKeys");
        }

        /// <summary>
        /// Describes the model as it is once Up has run, naming entities and properties by strings
        /// rather than by CLR types, so it does not depend on how the entity classes look later.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Model-wide settings: identity columns are the default key generation strategy, and
            // names are capped at 128 characters, the SQL Server identifier limit that EF applies
            // when it builds key and index names.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            // A connector links two systems through SystemAId and SystemBId; each foreign key
            // column gets its own non-unique index.
            modelBuilder.Entity("Velrilin.Core.Connector", b =>
                {
                    // Identity column: the database assigns the value on insert, and EF reads it
                    // back after saving.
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

                    // The second argument is the schema; entities declared with no schema, such as
                    // ActionInstances and OrganizationConnectors, fall to the default schema.
                    b.ToTable("Connectors","dbo");
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.ActionInstance", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    // A Guid kept apart from the identity Id; the unique index below makes it a
                    // second way to find exactly one instance.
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

                    // Unique under its own AK_ name and with no filter, since a non-nullable Guid
                    // column holds no NULLs; inserting a second row with the same Guid fails.
                    b.HasIndex("ActionInstanceId")
                        .IsUnique()
                        .HasName("AK_ActionInstances_ActionInstanceId");

                    b.HasIndex("DataObjectActionId");

                    // SubscriberId comes first in this composite index, so it serves lookups by
                    // subscriber alone or by subscriber and Status together, but not by Status
                    // alone.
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

                    // ValueGeneratedOnAdd with a sysdatetimeoffset() default: when an insert
                    // leaves the column out, SQL Server stamps the server's current time with its
                    // offset.
                    b.Property<DateTimeOffset>("CreatedDate")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("sysdatetimeoffset()");

                    b.Property<string>("Description");

                    b.Property<string>("FilterParametersSchema");

                    b.Property<string>("Key");

                    b.Property<string>("Name");

                    b.Property<string>("SchemaJson");

                    b.Property<int>("SystemInterfaceId");

                    // The 20-character cap makes this a bounded string column instead of an
                    // unbounded one, which is what lets it serve as a key column of the index
                    // below.
                    b.Property<string>("UrlPart")
                        .HasMaxLength(20);

                    b.HasKey("Id");

                    // Unique per interface and UrlPart, filtered to non-null UrlPart. Without the
                    // filter, SQL Server would allow only one NULL per interface. Example:
                    // interface 3 can hold 'orders' once, plus any number of data objects with no
                    // UrlPart.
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

                    // The same null-filtered uniqueness rule, scoped to the parent data object
                    // instead of the interface.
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

                    // At most one registration per ActionPath; rows without a path fall outside
                    // the filter, so any number of them may exist.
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

                    // Both indexes on this table are non-unique, so nothing here prevents two
                    // override rows for the same registration and organization.
                    b.Property<int>("DataObjectActionHandlerRegistrationId");

                    b.Property<bool>("Deregister");

                    b.Property<int>("OrganizationId");

                    b.HasKey("Id");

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

                    // The column Up adds, declared as a plain bool; the
                    // one-primary-per-data-object rule lives only in the raw SQL index.
                    b.Property<bool>("IsPrimary");

                    b.Property<string>("Keys");

                    b.Property<string>("UrlPart")
                        .HasMaxLength(20);

                    b.HasKey("Id");

                    // This index and the IsPrimary index both start with DataObjectId but enforce
                    // separate rules: unique UrlPart per data object, and a single primary per
                    // data object.
                    b.HasIndex("DataObjectId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("DataObjectKeys","InterfaceApi");
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.InterfaceRequest", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Content");

                    b.Property<string>("ContentType");

                    b.Property<DateTimeOffset>("CreatedOn")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("sysdatetimeoffset()");

                    // Every link on a request is a nullable int, so a request row may be stored
                    // with any of them unset.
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

                    // A plain index on creation time, which supports filtering or ordering
                    // requests by when they were stored.
                    b.HasIndex("CreatedOn");

                    b.HasIndex("DataObjectActionId");

                    b.HasIndex("DataObjectId");

                    b.HasIndex("DataObjectKeyId");

                    b.HasIndex("PartnerSystemId");

                    b.HasIndex("SubscriberId");

                    b.HasIndex("SystemInterfaceId");

                    b.ToTable("Requests","InterfaceApi");
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.RealTimeActionProcessingOptOut", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<int>("PartnerSystemId");

                    b.Property<int>("SubscriberId");

                    b.HasKey("Id");

                    // Both columns are non-nullable, so this unique pair needs no filter: a
                    // subscriber can hold only one row per partner system, and a second identical
                    // row fails.
                    b.HasIndex("SubscriberId", "PartnerSystemId")
                        .IsUnique();

                    b.ToTable("RealTimeActionProcessingOptOuts","InterfaceApi");
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEvent", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("AfterEventData");

                    b.Property<string>("BeforeEventData");

                    b.Property<DateTime>("CreatedUtc");

                    // Both the data object and subscriber links are nullable, so an event can
                    // exist without either.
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

                    // Required and capped at 100 characters, so the unique index below needs no
                    // null filter; each subscriber has exactly one checkpoint row per Key.
                    b.Property<string>("Key")
                        .IsRequired()
                        .HasMaxLength(100);

                    // No relationship is declared for this column in the model, so the database
                    // holds no foreign key from a checkpoint to an event.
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

                    // Unlike the checkpoint Key, this one is nullable, so the unique index below
                    // filters it to non-null values.
                    b.Property<string>("Key")
                        .HasMaxLength(100);

                    b.Property<int>("VelrilinEventId");

                    b.HasKey("Id");

                    // One consumer row per event and Key; rows without a Key are unlimited.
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

                    // Nullable, so an interface need not belong to a system; the link is set up in
                    // the relationships pass.
                    b.Property<int?>("SystemId");

                    b.Property<int>("Version");

                    b.HasKey("Id");

                    b.HasIndex("SystemId");

                    // Code and Version are unique per partner. Example: partner 5 may hold Code
                    // 'crm' at versions 1 and 2, but not two rows at version 1. Rows with no Code
                    // fall outside the filter.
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

                    // The property Code maps to column UrlPart and Name maps to OrganizationName.
                    // The index filters below use the column names because they are SQL passed
                    // straight to SQL Server.
                    b.Property<string>("Code")
                        .HasColumnName("UrlPart")
                        .HasMaxLength(20);

                    b.Property<Guid>("CosmosDbPartitionKey");

                    b.Property<string>("DisplayName")
                        .HasMaxLength(150);

                    // Indexed, but no relationship in this model gives it a foreign key.
                    b.Property<int?>("ManagedBy");

                    b.Property<string>("Name")
                        .HasColumnName("OrganizationName");

                    b.Property<Guid>("OrganizationKey");

                    b.Property<int?>("Type");

                    b.HasKey("Id");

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

                    // The foreign key column is Organization_Id, not OrganizationId as elsewhere;
                    // the relationship below names it explicitly.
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

                    b.ToTable("OrganizationConnectors");
                });

            modelBuilder.Entity("Velrilin.Core.VelrilinSystem", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Name");

                    b.HasKey("Id");

                    b.ToTable("Systems","dbo");
                });

            // Second pass: relationships, configured after every entity above has its properties
            // and keys.
            modelBuilder.Entity("Velrilin.Core.Connector", b =>
                {
                    // Both system links use Restrict, so deleting a system that any connector
                    // names as A or B fails instead of removing the connector. Cascading both
                    // would also give SQL Server two cascade paths from Systems to Connectors,
                    // which it rejects.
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
                    // Deleting an action removes its instances, and so does deleting the
                    // subscribing organization.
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
                    // Cascades form a chain: deleting an organization removes the interfaces where
                    // it is the partner, which removes their data objects, which removes their
                    // actions and keys, and then the actions' instances.
                    b.HasOne("Velrilin.Core.InterfaceSystem.SystemInterface", "SystemInterface")
                        .WithMany()
                        .HasForeignKey("SystemInterfaceId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectAction", b =>
                {
                    // Names the Actions collection on DataObject; most links in this model have no
                    // navigation back to the principal.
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
                    // Deleting a data object deletes all its keys, primary or not, so no flagged
                    // row outlives its data object.
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany("Keys")
                        .HasForeignKey("DataObjectId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.InterfaceRequest", b =>
                {
                    // None of the request links set OnDelete, so the optional-relationship default
                    // applies: the database does not cascade, and deleting a referenced row fails
                    // while requests still point at it, unless EF has those requests loaded and
                    // nulls their links first.
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectAction", "DataObjectAction")
                        .WithMany()
                        .HasForeignKey("DataObjectActionId");

                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany()
                        .HasForeignKey("DataObjectId");

                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectKey", "DataObjectKey")
                        .WithMany()
                        .HasForeignKey("DataObjectKeyId");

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
                    // Optional links with the same default delete rule as the request links above.
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany()
                        .HasForeignKey("DataObjectId");

                    b.HasOne("Velrilin.Core.Organization", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId");
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventCheckpoint", b =>
                {
                    // Deleting the organization deletes its checkpoints.
                    b.HasOne("Velrilin.Core.Organization", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventConsumer", b =>
                {
                    // Deleting an event deletes its consumer rows.
                    b.HasOne("Velrilin.Core.InterfaceSystem.VelrilinEvent", "VelrilinEvent")
                        .WithMany()
                        .HasForeignKey("VelrilinEventId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.SystemInterface", b =>
                {
                    // Ties each interface to the organization acting as its partner; this is the
                    // start of the cascade chain described above.
                    b.HasOne("Velrilin.Core.Organization", "PartnerSystem")
                        .WithMany()
                        .HasForeignKey("PartnerSystemId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // No navigation name on either side, so the link exists only through SystemId.
                    // Restrict means a system still referenced by an interface cannot be deleted.
                    b.HasOne("Velrilin.Core.VelrilinSystem")
                        .WithMany()
                        .HasForeignKey("SystemId")
                        .OnDelete(DeleteBehavior.Restrict);
                });

            modelBuilder.Entity("Velrilin.Core.OrganizationApiKey", b =>
                {
                    // An organization's API keys go with it when it is deleted.
                    b.HasOne("Velrilin.Core.Organization", "Organization")
                        .WithMany()
                        .HasForeignKey("Organization_Id")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Velrilin.Core.OrganizationConnector", b =>
                {
                    // Deleting a connector or an organization removes the matching
                    // organization-connector rows. Because Connector restricts deletes from
                    // Systems, a system delete never reaches these rows.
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
