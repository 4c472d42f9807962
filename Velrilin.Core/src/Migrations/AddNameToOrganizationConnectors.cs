/*
 * Adds a required Name column to the OrganizationConnectors table and records the full entity
 * model as it stands after that change. The Entity Framework Core migrations runner calls Up when
 * migrating forward and Down when rolling back, so Down must undo exactly what Up does.
 * BuildTargetModel does not touch the database. It rebuilds the model in memory so the tooling can
 * compare it with the current entity classes when the next migration is generated. Entities are
 * named by string rather than by type, and each entity is declared once for its columns and keys,
 * then again for its relationships.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace Velrilin.Core.Migrations
{
    /// <summary>
    /// The DbContext attribute ties this migration to VelrilinDbContext, and the Migration
    /// attribute's identifier orders it among that context's other migrations; changing either
    /// makes the tooling treat it as a different migration.
    /// </summary>
    [DbContext(typeof(VelrilinDbContext))]
    [Migration("20181109195251_AddNameToOrganizationConnectors")]
    public class AddNameToOrganizationConnectors : Migration
    {
        /// <summary>
        /// Applies the schema change when migrating forward.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows need a value when a non-nullable column is added, so defaultValue
            // supplies an empty string; each connector already in the table ends up with Name
            // equal to "" instead of the statement failing.
            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "OrganizationConnectors",
                nullable: false,
                defaultValue: "");
        }

        /// <summary>
        /// Reverses Up when rolling back past this migration.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored connector name; migrating forward again
            // restores the column with empty strings only, not the old values.
            migrationBuilder.DropColumn(
                name: "Name",
                table: "OrganizationConnectors");
        }

        /// <summary>
        /// Properties, keys and indexes for every entity come first, and the relationships between
        /// them are declared in the later blocks.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // IdentityColumn as the model-wide strategy means integer keys marked
            // ValueGeneratedOnAdd are filled by SQL Server identity columns rather than by the
            // application.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.1.2-rtm-30932")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            // Connector links two systems; its two foreign keys to the same Systems table are
            // wired up further down with Restrict.
            modelBuilder.Entity("Velrilin.Core.Connector", b =>
                {
                    // The same Id pattern repeats on every entity: an int primary key that the
                    // database assigns on insert.
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Description");

                    b.Property<string>("JsonConfig");

                    b.Property<string>("Name");

                    b.Property<int>("SystemAId");

                    b.Property<int>("SystemBId");

                    b.HasKey("Id");

                    // Each foreign key column gets its own index, so looking up connectors by
                    // either system does not scan the table.
                    b.HasIndex("SystemAId");

                    b.HasIndex("SystemBId");

                    // The explicit "dbo" schema pins this table; entities mapped without a schema,
                    // such as ActionInstances, go to the database's default schema.
                    b.ToTable("Connectors","dbo");
                });

            // ActionInstance records one execution of a data object action for a subscriber and a
            // request; its three required foreign keys all cascade on delete.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.ActionInstance", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    // ActionInstanceId is a Guid separate from the int key Id; nothing in this
                    // model indexes it or marks it unique.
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

                    b.HasIndex("DataObjectActionId");

                    b.HasIndex("InterfaceRequestId");

                    b.HasIndex("SubscriberId");

                    b.ToTable("ActionInstances");
                });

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

                    // HasMaxLength(20) makes UrlPart a bounded nvarchar(20) column, while
                    // unbounded strings such as SchemaJson map to nvarchar(max), which SQL Server
                    // cannot use as an index key column.
                    b.Property<string>("UrlPart")
                        .HasMaxLength(20);

                    b.HasKey("Id");

                    // UrlPart may appear only once per SystemInterfaceId: two data objects under
                    // interface 5 cannot both use "orders", while the same value under interface 6
                    // is allowed. The filter leaves out rows whose UrlPart is null, so any number
                    // of data objects may leave it empty.
                    b.HasIndex("SystemInterfaceId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    // DataObjects and the other interface entities live in the InterfaceApi
                    // schema.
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

                    // This uses the same filtered unique rule as data objects, scoped to the
                    // parent DataObjectId, so an action's UrlPart is unique among the actions of
                    // one data object.
                    b.HasIndex("DataObjectId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("Actions", "InterfaceApi");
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

                    // Keys follow the same rule in their own index, so a key and an action of the
                    // same data object may share a UrlPart value.
                    b.HasIndex("DataObjectId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("DataObjectKeys", "InterfaceApi");
                });

            // InterfaceRequest stores an incoming HTTP request. Every reference it holds is a
            // nullable int, so a request can be saved without knowing which organization,
            // interface, object, key or action it targets.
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

                    // SystemId is a plain nullable column: unlike the other ids, it has no index
                    // and no relationship below.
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

                    b.ToTable("Requests", "InterfaceApi");
                });

            // The Events table in the Platform schema holds before and after data as strings.
            // DataObjectId, SubscriberId and TargetObjectId are nullable, so an event need not
            // refer to any of them.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEvent", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("AfterEventData");

                    b.Property<string>("BeforeEventData");

                    b.Property<DateTime>("CreatedUtc");

                    b.Property<int?>("DataObjectId");

                    b.Property<int>("EventType");

                    b.Property<int?>("SubscriberId");

                    b.Property<Guid?>("TargetObjectId");

                    b.HasKey("Id");

                    b.HasIndex("DataObjectId");

                    b.HasIndex("SubscriberId");

                    b.ToTable("Events","Platform");
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventConsumer", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    // Key is capped at 100 characters, which keeps it usable as a column of the
                    // unique index below.
                    b.Property<string>("Key")
                        .HasMaxLength(100);

                    b.Property<int>("VelrilinEventId");

                    b.HasKey("Id");

                    // Each Key is allowed only once per event, so the database rejects a second
                    // row with the same consumer key for the same event; rows with a null Key are
                    // exempt through the filter.
                    b.HasIndex("VelrilinEventId", "Key")
                        .IsUnique()
                        .HasFilter("[Key] IS NOT NULL");

                    b.ToTable("EventConsumer", "Platform");
                });

            // SystemInterface belongs to an Organization through PartnerSystemId, as the
            // relationship further down shows.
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

                    // Uniqueness covers all three columns together: partner 3 may have code "INV"
                    // at version 1 and at version 2, but a second "INV" version 1 for partner 3
                    // fails. Rows with a null Code are left out of the index.
                    b.HasIndex("PartnerSystemId", "Code", "Version")
                        .IsUnique()
                        .HasFilter("[Code] IS NOT NULL");

                    b.ToTable("SystemInterfaces", "Platform");
                });

            // Organization maps two properties to columns with different names, which matters when
            // reading the index filters below.
            modelBuilder.Entity("Velrilin.Core.Organization", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    // Code is stored in a column named UrlPart, capped at 20 characters.
                    b.Property<string>("Code")
                        .HasColumnName("UrlPart")
                        .HasMaxLength(20);

                    b.Property<string>("Name")
                        .HasColumnName("OrganizationName");

                    b.HasKey("Id");

                    // The index is declared on the property Code, but the filter is raw SQL and
                    // therefore names the column, UrlPart.
                    b.HasIndex("Code")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    // Organization names are unique as well, again ignoring nulls through a filter
                    // written against the column name OrganizationName.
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

                    // The foreign key column keeps the underscore name Organization_Id, and the
                    // relationship further down refers to it by that exact name.
                    b.Property<int>("Organization_Id");

                    b.HasKey("Id");

                    b.HasIndex("Organization_Id");

                    b.ToTable("OrganizationApiKeys","dbo");
                });

            // OrganizationConnector ties one organization to one connector, with its own Config
            // string and, from this migration on, a Name.
            modelBuilder.Entity("Velrilin.Core.OrganizationConnector", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Config");

                    b.Property<int>("ConnectorId");

                    // Name is the property this migration adds; the snapshot must list it so the
                    // next generated migration does not try to add it again.
                    b.Property<string>("Name");

                    b.Property<int>("OrganizationId");

                    b.HasKey("Id");

                    b.HasIndex("ConnectorId");

                    b.HasIndex("OrganizationId");

                    // No schema is given, so the table sits in the database's default schema,
                    // which is where AddColumn and DropColumn above act, since they pass no schema
                    // either.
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

            // Restrict on both system links means a system referenced by any connector through
            // SystemAId or SystemBId cannot be deleted until those connectors are removed or
            // repointed.
            modelBuilder.Entity("Velrilin.Core.Connector", b =>
                {
                    // WithMany names the collections on VelrilinSystem, ConnectorsA and
                    // ConnectorsB, so a system sees the connectors where it is side A separately
                    // from those where it is side B.
                    b.HasOne("Velrilin.Core.VelrilinSystem", "SystemA")
                        .WithMany("ConnectorsA")
                        .HasForeignKey("SystemAId")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("Velrilin.Core.VelrilinSystem", "SystemB")
                        .WithMany("ConnectorsB")
                        .HasForeignKey("SystemBId")
                        .OnDelete(DeleteBehavior.Restrict);
                });

            // Cascade here means deleting an action, a request or the subscribing organization
            // also deletes the action instances that point at it.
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

            // Deleting a SystemInterface removes its data objects, and through the next two blocks
            // their actions and keys. With the cascade from Organization to SystemInterface below,
            // deleting an organization reaches all of them.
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

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.InterfaceRequest", b =>
                {
                    // No OnDelete is given for these optional links, so they take EF Core's
                    // default for optional relationships instead of the cascades used on the
                    // required ones.
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectAction", "DataObjectAction")
                        .WithMany()
                        .HasForeignKey("DataObjectActionId");

                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany()
                        .HasForeignKey("DataObjectId");

                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectKey", "DataObjectKey")
                        .WithMany()
                        .HasForeignKey("DataObjectKeyId");

                    // PartnerSystem and Subscriber both reference Organization, so one request can
                    // name two different organizations through two separate foreign keys.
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

            // Both event links are optional and, like those on InterfaceRequest, carry no explicit
            // delete behaviour.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEvent", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany()
                        .HasForeignKey("DataObjectId");

                    b.HasOne("Velrilin.Core.Organization", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId");
                });

            // Consumers belong to their event, reachable through its EventConsumers collection,
            // and deleting an event deletes its consumer rows.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventConsumer", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.VelrilinEvent", "VelrilinEvent")
                        .WithMany("EventConsumers")
                        .HasForeignKey("VelrilinEventId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Deleting the owning organization deletes its system interfaces, which starts the
            // chain of cascades through data objects, actions and keys described above.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.SystemInterface", b =>
                {
                    b.HasOne("Velrilin.Core.Organization", "PartnerSystem")
                        .WithMany()
                        .HasForeignKey("PartnerSystemId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Removing an organization deletes its API keys through Organization_Id.
            modelBuilder.Entity("Velrilin.Core.OrganizationApiKey", b =>
                {
                    b.HasOne("Velrilin.Core.Organization", "Organization")
                        .WithMany()
                        .HasForeignKey("Organization_Id")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Both links cascade, so deleting either the connector or the organization removes the
            // matching OrganizationConnector rows, including the Name values this migration adds.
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
