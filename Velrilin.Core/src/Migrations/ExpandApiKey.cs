/*
 * Applies an EF Core schema change that removes the OrganizationVelrilinDirectCredentials table,
 * adds nullable Name and Scope columns to OrganizationApiKeys, and stamps every existing key with
 * Scope 'APP_NETWORK'. Up performs these steps, and Down reverses them by dropping the two columns
 * and rebuilding the old table with its key, foreign key and filtered unique indexes. Down brings
 * back only the structure: rows deleted from the credentials table and values written to Name and
 * Scope are not restored. BuildTargetModel records the whole entity model as it stands after this
 * migration, and EF Core compares that snapshot against the entity classes when it generates the
 * next migration.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

namespace Velrilin.Core.Migrations
{
    /// <summary>
    /// The attributes tie this migration to VelrilinDbContext and give it the identifier EF Core
    /// stores in its migrations history table; migrations are applied in identifier order, so
    /// renaming it changes where it runs in the sequence.
    /// </summary>
    [DbContext(typeof(VelrilinDbContext))]
    [Migration("20190419194008_ExpandApiKey")]
    public class ExpandApiKey : Migration
    {
        /// <summary>
        /// Dropping the credentials table comes first and does not depend on the column changes,
        /// but the UPDATE at the end must run after Scope has been added, or SQL Server would
        /// reject the unknown column.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the table deletes every credential row it holds, and the foreign key to
            // Organizations goes with it; nothing in Up copies those rows into
            // OrganizationApiKeys.
            migrationBuilder.DropTable(
                name: "OrganizationVelrilinDirectCredentials",
                schema: "dbo");

            // Name is added as nullable, so existing key rows get NULL and no default value has to
            // be supplied.
            migrationBuilder.AddColumn<string>(
                name: "Name",
                schema: "dbo",
                table: "OrganizationApiKeys",
                nullable: true);

            // Scope is also nullable, which lets the column be created on a table that already has
            // rows before any value is written into it.
            migrationBuilder.AddColumn<string>(
                name: "Scope",
                schema: "dbo",
                table: "OrganizationApiKeys",
                nullable: true);
            // Runs after the column exists and has no WHERE clause, so every key row present at
            // migration time, e.g. three existing keys, ends up with Scope = 'APP_NETWORK'; rows
            // inserted later get whatever the application writes, or NULL.
            migrationBuilder.Sql("UPDATE dbo.OrganizationApiKeys SET Scope = 'APP_NETWORK'");
        }

        /// <summary>
        /// Undoes Up in reverse order: the new columns go first and the old table is rebuilt
        /// afterwards, empty, because its rows were deleted in Up.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping Name and Scope discards every value stored in them, including the
            // 'APP_NETWORK' stamp set by Up.
            migrationBuilder.DropColumn(
                name: "Name",
                schema: "dbo",
                table: "OrganizationApiKeys");

            migrationBuilder.DropColumn(
                name: "Scope",
                schema: "dbo",
                table: "OrganizationApiKeys");

            // The rebuilt table gets an identity Id, a required Organization_Id and nullable
            // CreatedUtc, Name and Token, so only Id and Organization_Id must be supplied on
            // insert.
            migrationBuilder.CreateTable(
                name: "OrganizationVelrilinDirectCredentials",
                schema: "dbo",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn),
                    CreatedUtc = table.Column<DateTime>(nullable: true),
                    Name = table.Column<string>(nullable: true),
                    Organization_Id = table.Column<int>(nullable: false),
                    Token = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    // The primary key name here matches the name EF Core would produce by its own
                    // convention for this table.
                    table.PrimaryKey("PK_OrganizationVelrilinDirectCredentials", x => x.Id);
                    // Cascade means deleting an Organizations row also deletes its credential rows
                    // in the recreated table.
                    table.ForeignKey(
                        name: "FK_OrganizationVelrilinDirectCredentials_Organizations_Organization_Id",
                        column: x => x.Organization_Id,
                        principalSchema: "dbo",
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The filter excludes NULL tokens from the unique index, so any number of rows may
            // have no Token, while two rows with the same non-null Token value are rejected.
            migrationBuilder.CreateIndex(
                name: "IX_OrganizationVelrilinDirectCredentials_Token",
                schema: "dbo",
                table: "OrganizationVelrilinDirectCredentials",
                column: "Token",
                unique: true,
                filter: "[Token] IS NOT NULL");

            // Names are unique per organization only when set: organization 5 may hold two rows
            // with Name NULL, but a second row for organization 5 with a Name already used there
            // fails; the same Name under organization 6 is allowed.
            migrationBuilder.CreateIndex(
                name: "IX_OrganizationVelrilinDirectCredentials_Organization_Id_Name",
                schema: "dbo",
                table: "OrganizationVelrilinDirectCredentials",
                columns: new[] { "Organization_Id", "Name" },
                unique: true,
                filter: "[Name] IS NOT NULL");
        }

        /// <summary>
        /// Holds the model snapshot for this migration; it must describe the entities exactly as
        /// the context maps them after Up, or the next generated migration would include spurious
        /// changes.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // MaxIdentifierLength 128 is the SQL Server limit on identifier length, and the
            // identity strategy makes integer keys identity columns unless an entity overrides it.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.1.2-rtm-30932")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);
#pragma warning disable 612, 618
            // Each entity is declared here with properties, keys, indexes and table, and all
            // relationships are added in a second pass further down, once every entity type exists
            // in the builder.
            modelBuilder.Entity("Velrilin.Core.Connector", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                b.Property<string>("Description");

                b.Property<string>("JsonConfig");

                b.Property<string>("Name");

                // SystemAId and SystemBId both point at Systems; their delete rules are set in the
                // relationship section below.
                b.Property<int>("SystemAId");

                b.Property<int>("SystemBId");

                b.HasKey("Id");

                b.HasIndex("SystemAId");

                b.HasIndex("SystemBId");

                b.ToTable("Connectors","dbo");
            });

            // ActionInstances is mapped without a schema, so it uses the model's default schema
            // rather than InterfaceApi or Platform.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.ActionInstance", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                b.Property<Guid>("ActionInstanceId");

                b.Property<DateTime>("CreatedUtc");

                b.Property<int>("DataObjectActionId");

                b.Property<string>("InputJson");

                b.Property<int>("InterfaceRequestId");

                b.Property<DateTime>("ModifiedUtc");

                b.Property<string>("OutputJson");

                b.Property<int>("Status");

                b.Property<int>("SubscriberId");

                b.HasKey("Id");

                // ActionInstanceId is a Guid kept unique on its own, in addition to the integer
                // identity Id that serves as the primary key.
                b.HasIndex("ActionInstanceId")
                    .IsUnique()
                    .HasName("AK_ActionInstances_ActionInstanceId");

                b.HasIndex("DataObjectActionId");

                b.HasIndex("InterfaceRequestId");

                // A composite index on SubscriberId then Status helps lookups by subscriber, and
                // by subscriber and status together; a lookup by Status alone cannot use its
                // leading column.
                b.HasIndex("SubscriberId", "Status")
                    .HasName("IX_ActionInstances_SubscriberId_Status");

                b.ToTable("ActionInstances");
            });

            // UrlPart is capped at 20 characters and, together with the parent id, must be unique
            // when set; the same pattern repeats for actions and keys below.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObject", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                b.Property<bool>("Cached");

                b.Property<string>("Description");

                b.Property<string>("Key");

                b.Property<string>("Name");

                b.Property<string>("SchemaJson");

                b.Property<int>("SystemInterfaceId");

                b.Property<string>("UrlPart")
                    .HasMaxLength(20);

                b.HasKey("Id");

                // With the NULL filter, one system interface may hold several data objects without
                // a UrlPart, but two objects under the same interface cannot share UrlPart
                // "orders".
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

                b.Property<int>("DataObjectId");

                b.Property<string>("Description");

                b.Property<string>("FailedJsonSchema");

                b.Property<string>("InputJsonSchema");

                b.Property<string>("Name");

                b.Property<string>("SuccessfulJsonSchema");

                b.Property<string>("UrlPart")
                    .HasMaxLength(20);

                b.HasKey("Id");

                b.HasIndex("DataObjectId", "UrlPart")
                    .IsUnique()
                    .HasFilter("[UrlPart] IS NOT NULL");

                b.ToTable("Actions","InterfaceApi");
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

                b.HasIndex("DataObjectId", "UrlPart")
                    .IsUnique()
                    .HasFilter("[UrlPart] IS NOT NULL");

                b.ToTable("DataObjectKeys","InterfaceApi");
            });

            // Every foreign key on Requests is a nullable int, so a request row can exist without
            // being linked to an action, object, key, system or subscriber.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.InterfaceRequest", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                b.Property<string>("Content");

                b.Property<string>("ContentType");

                // Nullable ints here make each relationship optional; the matching HasOne calls
                // below set no delete behavior, so EF Core's default for optional relationships
                // applies instead of cascade.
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

                b.HasIndex("DataObjectActionId");

                b.HasIndex("DataObjectId");

                b.HasIndex("DataObjectKeyId");

                b.HasIndex("PartnerSystemId");

                b.HasIndex("SubscriberId");

                b.HasIndex("SystemInterfaceId");

                b.ToTable("Requests","InterfaceApi");
            });

            // Events live in the Platform schema; DataObjectId, SubscriberId and TargetObjectId
            // are nullable, so an event may carry none of these references.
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

            // A checkpoint pairs a subscriber with a Key and an event id.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventCheckpoint", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                // Key is required, so the unique index on SubscriberId and Key below needs no NULL
                // filter, unlike the optional UrlPart and Key indexes elsewhere.
                b.Property<string>("Key")
                    .IsRequired()
                    .HasMaxLength(100);

                b.Property<int>("VelrilinEventId");

                b.Property<int>("SubscriberId");

                b.HasKey("Id");

                // Subscriber 7 may have checkpoints under several keys, but only one row per key;
                // a second row with the same SubscriberId and Key is rejected.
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

                // Key is optional here, so the filter lets several consumers of one event have no
                // Key, while a non-null Key can appear only once per event.
                b.HasIndex("VelrilinEventId", "Key")
                    .IsUnique()
                    .HasFilter("[Key] IS NOT NULL");

                b.ToTable("EventConsumer","Platform");
            });

            // A system interface belongs to one partner organization and is identified by Code and
            // Version together.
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

                b.Property<int>("Version");

                b.HasKey("Id");

                // The same Code can exist in several versions, e.g. Code "CRM" at versions 1 and 2
                // for one partner, but not twice at the same version; rows without a Code are not
                // checked.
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

                // Code and Name map to columns with different names, UrlPart and OrganizationName,
                // so the index filters below must use the column names, not the property names.
                b.Property<string>("Code")
                    .HasColumnName("UrlPart")
                    .HasMaxLength(20);

                b.Property<Guid>("CosmosDbPartitionKey");

                b.Property<string>("Name")
                    .HasColumnName("OrganizationName");

                b.HasKey("Id");

                // Filtering on NULL lets many organizations have no UrlPart, while a UrlPart in
                // use cannot be given to a second organization; Name works the same way through
                // OrganizationName.
                b.HasIndex("Code")
                    .IsUnique()
                    .HasFilter("[UrlPart] IS NOT NULL");

                b.HasIndex("Name")
                    .IsUnique()
                    .HasFilter("[OrganizationName] IS NOT NULL");

                b.ToTable("Organizations","dbo");
            });

            // OrganizationApiKey now carries the Name and Scope strings added in Up, both
            // unconstrained in length and nullable, which matches how the columns were created.
            modelBuilder.Entity("Velrilin.Core.OrganizationApiKey", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                // ApiKey is limited to 100 characters but has no unique index here; only
                // Organization_Id is indexed.
                b.Property<string>("ApiKey")
                    .HasMaxLength(100);

                b.Property<string>("ApiSecret");

                b.Property<DateTime>("CreatedUtc");

                b.Property<string>("Name");

                b.Property<int>("Organization_Id");

                b.Property<string>("Scope");

                b.HasKey("Id");

                b.HasIndex("Organization_Id");

                // The table and dbo schema must match the names used in Up and Down, or the
                // snapshot and the real database would disagree.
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

                // OrganizationConnectors has no schema given, so like ActionInstances it uses the
                // model's default schema.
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

            // Second pass: each block adds the foreign keys of an entity declared above, and the
            // delete behaviors here decide what the database does when a parent row is removed.
            modelBuilder.Entity("Velrilin.Core.Connector", b =>
            {
                // Restrict on both links means a system that is still referenced by a connector as
                // SystemA or SystemB cannot be deleted until those connectors are removed.
                b.HasOne("Velrilin.Core.VelrilinSystem", "SystemA")
                    .WithMany("ConnectorsA")
                    .HasForeignKey("SystemAId")
                    .OnDelete(DeleteBehavior.Restrict);

                b.HasOne("Velrilin.Core.VelrilinSystem", "SystemB")
                    .WithMany("ConnectorsB")
                    .HasForeignKey("SystemBId")
                    .OnDelete(DeleteBehavior.Restrict);
            });

            // All three links on ActionInstance cascade, so deleting the action, the request or
            // the subscribing organization also deletes the matching action instances.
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

                // Subscriber points at Organization, so the subscriber id stored in these tables
                // is an organization id.
                b.HasOne("Velrilin.Core.Organization", "Subscriber")
                    .WithMany()
                    .HasForeignKey("SubscriberId")
                    .OnDelete(DeleteBehavior.Cascade);
            });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObject", b =>
            {
                b.HasOne("Velrilin.Core.InterfaceSystem.SystemInterface", "SystemInterface")
                    .WithMany()
                    .HasForeignKey("SystemInterfaceId")
                    .OnDelete(DeleteBehavior.Cascade);
            });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectAction", b =>
            {
                b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                    .WithMany("Actions")
                    .HasForeignKey("DataObjectId")
                    .OnDelete(DeleteBehavior.Cascade);
            });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectKey", b =>
            {
                b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                    .WithMany("Keys")
                    .HasForeignKey("DataObjectId")
                    .OnDelete(DeleteBehavior.Cascade);
            });

            // None of these links sets OnDelete, and their keys are nullable, so deleting a parent
            // does not cascade to requests.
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
                b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                    .WithMany()
                    .HasForeignKey("DataObjectId");

                b.HasOne("Velrilin.Core.Organization", "Subscriber")
                    .WithMany()
                    .HasForeignKey("SubscriberId");
            });

            // Deleting an organization removes its checkpoints through this cascade.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventCheckpoint", b =>
            {
                b.HasOne("Velrilin.Core.Organization", "Subscriber")
                    .WithMany()
                    .HasForeignKey("SubscriberId")
                    .OnDelete(DeleteBehavior.Cascade);
            });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventConsumer", b =>
            {
                b.HasOne("Velrilin.Core.InterfaceSystem.VelrilinEvent", "VelrilinEvent")
                    .WithMany()
                    .HasForeignKey("VelrilinEventId")
                    .OnDelete(DeleteBehavior.Cascade);
            });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.SystemInterface", b =>
            {
                b.HasOne("Velrilin.Core.Organization", "PartnerSystem")
                    .WithMany()
                    .HasForeignKey("PartnerSystemId")
                    .OnDelete(DeleteBehavior.Cascade);
            });

            // The key rows that received Name and Scope in Up are deleted along with their
            // organization through this cascade.
            modelBuilder.Entity("Velrilin.Core.OrganizationApiKey", b =>
            {
                b.HasOne("Velrilin.Core.Organization", "Organization")
                    .WithMany()
                    .HasForeignKey("Organization_Id")
                    .OnDelete(DeleteBehavior.Cascade);
            });

            // An organization connector is removed when either its connector or its organization
            // is deleted, since both links cascade.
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
