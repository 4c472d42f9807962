/*
 * Adds an event checkpoint table and reshapes the indexes on ActionInstances as an Entity
 * Framework Core migration against SQL Server. Up drops the single-column SubscriberId index on
 * ActionInstances. It then creates Platform.EventCheckpoint with a foreign key to
 * dbo.Organizations, and adds three indexes: a unique one on ActionInstanceId, a composite one on
 * SubscriberId and Status, and a unique one on the checkpoint's SubscriberId and Key. Down undoes
 * these steps in reverse and puts the single-column index back. BuildTargetModel records the whole
 * entity model as it stands once Up has run, and its index names match the ones Up and Down create
 * and drop.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;

namespace Velrilin.Core.Migrations
{
    /// <summary>
    /// These attributes bind the migration to VelrilinDbContext and give it the identifier that the
    /// migrations history table records. The timestamp prefix sets the order in which it is
    /// applied.
    /// </summary>
    [DbContext(typeof(VelrilinDbContext))]
    [Migration("20190403200337_AddVelrilinEventCheckpointAndIndexes")]
    public class AddVelrilinEventCheckpointAndIndexes : Migration
    {
        /// <summary>
        /// Applies the schema change in an order where the single-column SubscriberId index is
        /// dropped first. The composite index created below leads with SubscriberId, so SQL Server
        /// can still use it for lookups on SubscriberId alone, including those behind the
        /// ActionInstances foreign key to Organizations.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Between this drop and the composite index creation further down, ActionInstances has
            // no index that starts with SubscriberId, so queries filtered by subscriber scan until
            // the migration finishes.
            migrationBuilder.DropIndex(
                name: "IX_ActionInstances_SubscriberId",
                table: "ActionInstances");

            // VelrilinEventId has no foreign key here, so the database does not check that it
            // points to an existing event. Keep that in mind if events are ever deleted or
            // renumbered.
            migrationBuilder.CreateTable(
                name: "EventCheckpoint",
                schema: "Platform",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn),
                    VelrilinEventId = table.Column<int>(nullable: false),
                    Key = table.Column<string>(maxLength: 100, nullable: false),
                    SubscriberId = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    // Id is an identity column, so inserts leave it out and SQL Server assigns it.
                    table.PrimaryKey("PK_EventCheckpoint", x => x.Id);
                    // With Restrict, deleting an Organization that still has checkpoint rows fails
                    // at the database. Those rows have to be removed before the organization can
                    // go.
                    table.ForeignKey(
                        name: "FK_EventCheckpoint_Organizations_SubscriberId",
                        column: x => x.SubscriberId,
                        principalSchema: "dbo",
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // ActionInstanceId is a non-nullable Guid, so the unique index needs no NULL filter.
            // Creating it fails if rows already in the table share a value, and that failure stops
            // the rest of Up.
            migrationBuilder.CreateIndex(
                name: "AK_ActionInstances_ActionInstanceId",
                table: "ActionInstances",
                column: "ActionInstanceId",
                unique: true);

            // Serves queries that filter on a subscriber and a status, and also queries on the
            // subscriber alone, because SubscriberId is the leading column. This is what lets Up
            // drop the old single-column index.
            migrationBuilder.CreateIndex(
                name: "IX_ActionInstances_SubscriberId_Status",
                table: "ActionInstances",
                columns: new[] { "SubscriberId", "Status" });

            // This unique index allows only one checkpoint row per subscriber and key. A second
            // insert for the same pair fails, so moving a checkpoint forward means updating
            // VelrilinEventId on the existing row. Key is required, so every row takes part in the
            // constraint and no filter is needed.
            migrationBuilder.CreateIndex(
                name: "AK_VelrilinEventCheckpoint_SubscriberId_Key",
                schema: "Platform",
                table: "EventCheckpoint",
                columns: new[] { "SubscriberId", "Key" },
                unique: true);
        }

        /// <summary>
        /// Reverses Up. Dropping the table also removes its primary key, its foreign key and its
        /// unique SubscriberId and Key index, so that index needs no separate drop. All checkpoint
        /// rows are lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "EventCheckpoint",
                schema: "Platform");

            migrationBuilder.DropIndex(
                name: "AK_ActionInstances_ActionInstanceId",
                table: "ActionInstances");

            migrationBuilder.DropIndex(
                name: "IX_ActionInstances_SubscriberId_Status",
                table: "ActionInstances");

            // Restores the single-column index so that SubscriberId lookups and the foreign key to
            // Organizations keep an index once the composite index is gone.
            migrationBuilder.CreateIndex(
                name: "IX_ActionInstances_SubscriberId",
                table: "ActionInstances",
                column: "SubscriberId");
        }

        /// <summary>
        /// Describes every entity, column, index and relationship as Entity Framework sees them
        /// after Up. When Up or Down changes, this model has to change with it, or the names and
        /// shapes EF expects will no longer match the database.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // Sets SQL Server's 128-character identifier limit and makes identity the default way
            // int keys get their values.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.1.2-rtm-30932")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            // A connector links two VelrilinSystem rows through SystemAId and SystemBId. Each
            // column gets its own non-unique index, so lookups from either side can seek.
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

                    // Connectors is placed explicitly in the dbo schema.
                    b.ToTable("Connectors","dbo");
                });

            // The ActionInstance model lists the unique ActionInstanceId index and the composite
            // SubscriberId and Status index but no single-column SubscriberId index, which matches
            // the result of Up.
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

                    // HasName keeps this index's name equal to the one used in Up and Down.
                    // Without it EF would expect its own default name for the index.
                    b.HasIndex("ActionInstanceId")
                        .IsUnique()
                        .HasName("AK_ActionInstances_ActionInstanceId");

                    b.HasIndex("DataObjectActionId");

                    b.HasIndex("InterfaceRequestId");

                    // Named to match the index Up creates. Its column order, SubscriberId then
                    // Status, decides which queries can seek on it.
                    b.HasIndex("SubscriberId", "Status")
                        .HasName("IX_ActionInstances_SubscriberId_Status");

                    // No schema is given, so the table lives in the database's default schema
                    // rather than a named one.
                    b.ToTable("ActionInstances");
                });

            // Data objects belong to a SystemInterface, and UrlPart is capped at 20 characters.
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

                    // SQL Server treats NULLs as equal within a unique index, so the filter is
                    // what allows many rows with a NULL UrlPart. For example, two data objects
                    // with SystemInterfaceId 5 and a NULL UrlPart are both accepted, but a second
                    // row with SystemInterfaceId 5 and UrlPart "orders" is rejected.
                    b.HasIndex("SystemInterfaceId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("DataObjects","InterfaceApi");
                });

            // Actions hang off a DataObject. Each one carries its input, success and failure JSON
            // schemas as plain strings.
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

                    // UrlPart is unique within one DataObject only. Two different data objects may
                    // each have an action with the same UrlPart, and actions with a NULL UrlPart
                    // are exempt.
                    b.HasIndex("DataObjectId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("Actions","InterfaceApi");
                });

            // Keys follow the same pattern as actions: each belongs to a DataObject and is unique
            // per DataObject by UrlPart when UrlPart is set.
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

            // Every reference column on a request is a nullable int, so each of these
            // relationships is optional. SystemId is a plain column here, with no index and no
            // relationship.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.InterfaceRequest", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Content");

                    b.Property<string>("ContentType");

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

            // Events store before, after and general payloads as strings. They optionally point to
            // a DataObject and a subscriber Organization, and both of those references are
            // indexed.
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

            // Mirrors the EventCheckpoint table created in Up, in the Platform schema.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventCheckpoint", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    // IsRequired together with the 100-character limit is what produces the
                    // non-nullable nvarchar(100) Key column in Up.
                    b.Property<string>("Key")
                        .IsRequired()
                        .HasMaxLength(100);

                    b.Property<int>("VelrilinEventId");

                    b.Property<int>("SubscriberId");

                    b.HasKey("Id");

                    b.HasIndex("SubscriberId", "Key")
                        .IsUnique()
                        .HasName("AK_VelrilinEventCheckpoint_SubscriberId_Key");

                    b.ToTable("EventCheckpoint","Platform");
                });

            // Unlike the checkpoint, Key is optional here, so the unique index on event and Key
            // needs a NULL filter. For example, two rows for event 7 with Key "billing" are
            // rejected, while any number of rows for event 7 with a NULL Key are allowed.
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

            // Interfaces are owned by a partner Organization and carry a numeric Version next to
            // their Code.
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

                    // Including Version lets one partner keep several versions of the same Code.
                    // For example, (3, "ABC", 1) and (3, "ABC", 2) are both allowed, but a second
                    // (3, "ABC", 1) is rejected; rows with a NULL Code are exempt.
                    b.HasIndex("PartnerSystemId", "Code", "Version")
                        .IsUnique()
                        .HasFilter("[Code] IS NOT NULL");

                    b.ToTable("SystemInterfaces","Platform");
                });

            // Two properties are stored under other column names: Code in column UrlPart and Name
            // in column OrganizationName.
            modelBuilder.Entity("Velrilin.Core.Organization", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Code")
                        .HasColumnName("UrlPart")
                        .HasMaxLength(20);

                    b.Property<Guid>("CosmosDbPartitionKey");

                    b.Property<string>("Name")
                        .HasColumnName("OrganizationName");

                    b.HasKey("Id");

                    // The filter is raw SQL, so it names the column UrlPart rather than the
                    // property Code. Each non-NULL code may appear only once across all
                    // organizations.
                    b.HasIndex("Code")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    // Organization names are unique when present, and the filter again refers to
                    // the stored column name.
                    b.HasIndex("Name")
                        .IsUnique()
                        .HasFilter("[OrganizationName] IS NOT NULL");

                    b.ToTable("Organizations","dbo");
                });

            // The foreign key column is named Organization_Id, with an underscore, unlike
            // OrganizationConnector's OrganizationId. Queries and raw SQL have to use each name as
            // it stands.
            modelBuilder.Entity("Velrilin.Core.OrganizationApiKey", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("ApiKey")
                        .HasMaxLength(100);

                    b.Property<string>("ApiSecret");

                    b.Property<DateTime>("CreatedUtc");

                    b.Property<int>("Organization_Id");

                    b.HasKey("Id");

                    // This index is not unique, so one organization can hold any number of API
                    // keys.
                    b.HasIndex("Organization_Id");

                    b.ToTable("OrganizationApiKeys","dbo");
                });

            // Joins an Organization to a Connector, with a name and a configuration string. No
            // schema is given, so the table lands in the default schema.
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

            // Expiration is nullable, so a credential may have no expiry recorded.
            modelBuilder.Entity("Velrilin.Core.OrganizationVelrilinDirectCredential", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<DateTime?>("Expiration");

                    b.Property<string>("Name");

                    b.Property<int>("Organization_Id");

                    b.Property<string>("Token");

                    b.HasKey("Id");

                    // A non-NULL token can belong to only one credential across all organizations.
                    b.HasIndex("Token")
                        .IsUnique()
                        .HasFilter("[Token] IS NOT NULL");

                    // Names are unique per organization only. Two organizations may each have a
                    // credential with the same name, and unnamed credentials are exempt.
                    b.HasIndex("Organization_Id", "Name")
                        .IsUnique()
                        .HasFilter("[Name] IS NOT NULL");

                    b.ToTable("OrganizationVelrilinDirectCredentials","dbo");
                });

            // Systems holds only an id and a name; connectors refer to it from both sides.
            modelBuilder.Entity("Velrilin.Core.VelrilinSystem", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Name");

                    b.HasKey("Id");

                    b.ToTable("Systems","dbo");
                });

            // Relationships are declared in a second pass, after every entity has been defined.
            // Both connector keys use Restrict, so deleting a system fails while any connector
            // refers to it as SystemA or SystemB. SQL Server also rejects two cascading keys from
            // one table to the same parent table.
            modelBuilder.Entity("Velrilin.Core.Connector", b =>
                {
                    b.HasOne("Velrilin.Core.VelrilinSystem", "SystemA")
                        .WithMany("ConnectorsA")
                        .HasForeignKey("SystemAId")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("Velrilin.Core.VelrilinSystem", "SystemB")
                        .WithMany("ConnectorsB")
                        .HasForeignKey("SystemBId")
                        .OnDelete(DeleteBehavior.Restrict);
                });

            // All three relationships cascade. Deleting the referenced action, request or
            // organization also deletes the matching action instances.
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

            // Deleting a SystemInterface cascades to its DataObjects.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObject", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.SystemInterface", "SystemInterface")
                        .WithMany()
                        .HasForeignKey("SystemInterfaceId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // WithMany("Actions") names the collection on DataObject, so actions can be loaded
            // from a data object. Deleting the data object deletes them.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectAction", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany("Actions")
                        .HasForeignKey("DataObjectId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Keys are reachable through DataObject's Keys collection and are deleted along with
            // their data object.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectKey", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany("Keys")
                        .HasForeignKey("DataObjectId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // No delete behavior is set for these optional references, so the database does not
            // cascade deletes from any of these parents to requests.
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

            // Both event references are optional, and no delete behavior is set for them.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEvent", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany()
                        .HasForeignKey("DataObjectId");

                    b.HasOne("Velrilin.Core.Organization", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId");
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventCheckpoint", b =>
                {
                    b.HasOne("Velrilin.Core.Organization", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Deleting an event deletes its consumer rows, unlike checkpoint rows, whose
            // VelrilinEventId has no database link to events.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventConsumer", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.VelrilinEvent", "VelrilinEvent")
                        .WithMany()
                        .HasForeignKey("VelrilinEventId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Deleting a partner Organization cascades to its SystemInterfaces, and from there to
            // their DataObjects, actions and keys.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.SystemInterface", b =>
                {
                    b.HasOne("Velrilin.Core.Organization", "PartnerSystem")
                        .WithMany()
                        .HasForeignKey("PartnerSystemId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Deleting an organization removes its API keys through the Organization_Id column.
            modelBuilder.Entity("Velrilin.Core.OrganizationApiKey", b =>
                {
                    b.HasOne("Velrilin.Core.Organization", "Organization")
                        .WithMany()
                        .HasForeignKey("Organization_Id")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // An OrganizationConnector row is removed when either its Connector or its
            // Organization is deleted.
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

            // Deleting an organization removes its direct credentials, along with the rows behind
            // their Token and Name indexes.
            modelBuilder.Entity("Velrilin.Core.OrganizationVelrilinDirectCredential", b =>
                {
                    b.HasOne("Velrilin.Core.Organization", "Organization")
                        .WithMany()
                        .HasForeignKey("Organization_Id")
                        .OnDelete(DeleteBehavior.Cascade);
                });
#pragma warning restore 612, 618
        }
    }
}
