/*
 * Records an Entity Framework Core migration for VelrilinDbContext together with the full SQL
 * Server model the context should have once the migration is applied. Its Up and Down steps
 * perform no schema operations. BuildTargetModel first declares every entity's columns, keys,
 * indexes and table, then wires the foreign-key relationships between them in a second pass.
 * Request-handling tables sit in the InterfaceApi schema, event and interface tables in Platform,
 * organization, API key and system tables in dbo, and ActionInstances in the default schema.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

namespace Velrilin.Core.Migrations
{
    /// <summary>
    /// The DbContext attribute ties this migration to VelrilinDbContext. The Migration attribute's
    /// ID is what EF records in its history table, and IDs are applied in ordinal sort order, so
    /// the timestamp prefix fixes where this migration runs among the others.
    /// </summary>
    [DbContext(typeof(VelrilinDbContext))]
    [Migration("20181026175918_AddSystem")]
    public class AddSystem : Migration
    {
        /// <summary>
        /// Empty, so applying this migration issues no schema changes; it still gets a row in the
        /// migrations history table, so later migrations run after it.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        /// <summary>
        /// Also empty, so reverting only removes the history entry and leaves every table as it
        /// was.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }

        /// <summary>
        /// Entity types are named by string, so this model is built without binding to the current
        /// CLR classes, and later edits to those classes do not change it.
        /// </summary>
        protected override void BuildTargetModel(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
            // Model-wide settings: identifiers up to 128 characters, which is SQL Server's limit,
            // and IDENTITY as the default way integer keys get their values.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.1.2-rtm-30932")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

            // Each ActionInstance row links one DataObjectAction, one InterfaceRequest and one
            // subscriber Organization through required int foreign keys. ToTable gives no schema,
            // so this table lands in the database's default schema rather than InterfaceApi or
            // Platform.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.ActionInstance", b =>
            {
                // The same Id pattern repeats for every entity: an int primary key that the
                // database fills from an IDENTITY column on insert, so new entities leave it at
                // zero and read it back after saving.
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                // ActionInstanceId is a separate Guid column with no index or unique constraint;
                // the integer Id stays the primary key.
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

                // Each foreign-key column gets its own non-unique index, so lookups from the
                // parent tables can seek rather than scan.
                b.HasIndex("DataObjectActionId");

                b.HasIndex("InterfaceRequestId");

                b.HasIndex("SubscriberId");

                b.ToTable("ActionInstances");
            });

            // A DataObject belongs to one SystemInterface and owns the Actions and Keys
            // collections, which are wired in the relationship pass further down.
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

                // The length makes UrlPart nvarchar(20), while strings without one, such as
                // SchemaJson, map to nvarchar(max). A bounded length is needed for the column to
                // be a key in the unique index below, since SQL Server cannot index nvarchar(max)
                // key columns.
                b.Property<string>("UrlPart")
                    .HasMaxLength(20);

                b.HasKey("Id");

                // UrlPart must be unique within one SystemInterface, but the filter exempts nulls.
                // For example, under SystemInterfaceId 5, two rows with a null UrlPart are
                // accepted, while two rows that both use 'orders' are rejected.
                b.HasIndex("SystemInterfaceId", "UrlPart")
                    .IsUnique()
                    .HasFilter("[UrlPart] IS NOT NULL");

                b.ToTable("DataObjects", "InterfaceApi");
            });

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

                // Follows the same per-parent rule as DataObjects: action UrlParts are unique
                // within one DataObject, nulls excepted, so the same UrlPart may repeat under
                // different DataObjects.
                b.HasIndex("DataObjectId", "UrlPart")
                    .IsUnique()
                    .HasFilter("[UrlPart] IS NOT NULL");

                b.ToTable("Actions", "InterfaceApi");
            });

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

                // Key-set UrlParts are likewise unique per DataObject. Because this index lives on
                // DataObjectKeys, a key set does not collide with an action that has the same
                // UrlPart on the same DataObject.
                b.HasIndex("DataObjectId", "UrlPart")
                    .IsUnique()
                    .HasFilter("[UrlPart] IS NOT NULL");

                b.ToTable("DataObjectKeys", "InterfaceApi");
            });

            // Each request row keeps the HTTP verb, URI, content type and body, alongside optional
            // links to the entities the request refers to.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.InterfaceRequest", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                b.Property<string>("Content");

                b.Property<string>("ContentType");

                // Every link here is a nullable int, so a request row can be saved without
                // pointing at an action, object, key, partner, subscriber or interface.
                b.Property<int?>("DataObjectActionId");

                b.Property<int?>("DataObjectId");

                b.Property<int?>("DataObjectKeyId");

                b.Property<string>("HttpVerb");

                b.Property<int?>("PartnerSystemId");

                b.Property<int?>("SubscriberId");

                // SystemId has no relationship configured below, so it is a plain nullable column
                // with no foreign-key constraint and no index.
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

            // Events live in the Platform schema. DataObjectId and SubscriberId are optional
            // links, and EventType is stored as an int.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEvent", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                b.Property<string>("AfterEventData");

                b.Property<string>("BeforeEventData");

                b.Property<DateTime>("CreatedUtc");

                b.Property<int?>("DataObjectId");

                b.Property<int>("EventType");

                b.Property<int?>("SubscriberId");

                // TargetObjectId is a nullable Guid with no relationship or index, so nothing in
                // the database ties it to another table.
                b.Property<Guid?>("TargetObjectId");

                b.HasKey("Id");

                b.HasIndex("DataObjectId");

                b.HasIndex("SubscriberId");

                b.ToTable("Events", "Platform");
            });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventConsumer", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                // Key is capped at 100 characters so that it can be a key column of the composite
                // unique index below.
                b.Property<string>("Key")
                    .HasMaxLength(100);

                b.Property<int>("VelrilinEventId");

                b.HasKey("Id");

                // Each consumer Key can appear at most once per event, and null keys are exempt.
                // For event 7, rows 'mailer' and 'audit' may coexist, but a second 'mailer' row is
                // rejected.
                b.HasIndex("VelrilinEventId", "Key")
                    .IsUnique()
                    .HasFilter("[Key] IS NOT NULL");

                b.ToTable("EventConsumer", "Platform");
            });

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

                // An interface Code may repeat for one partner only with a different Version, and
                // rows with a null Code are not checked. Partner 3 may hold 'crm' version 1 and
                // 'crm' version 2, but not two 'crm' version 1 rows.
                b.HasIndex("PartnerSystemId", "Code", "Version")
                    .IsUnique()
                    .HasFilter("[Code] IS NOT NULL");

                b.ToTable("SystemInterfaces", "Platform");
            });

            modelBuilder.Entity("Velrilin.Core.Organization", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                // The Code property is stored in a column named UrlPart and Name in
                // OrganizationName, so raw SQL must use the column names.
                b.Property<string>("Code")
                    .HasColumnName("UrlPart")
                    .HasMaxLength(20);

                b.Property<string>("Name")
                    .HasColumnName("OrganizationName");

                b.HasKey("Id");

                // Organization codes and names are each unique across the whole table, with nulls
                // exempt. The filters are SQL text, which is why they quote the column names
                // UrlPart and OrganizationName rather than the property names.
                b.HasIndex("Code")
                    .IsUnique()
                    .HasFilter("[UrlPart] IS NOT NULL");

                b.HasIndex("Name")
                    .IsUnique()
                    .HasFilter("[OrganizationName] IS NOT NULL");

                b.ToTable("Organizations", "dbo");
            });

            modelBuilder.Entity("Velrilin.Core.OrganizationApiKey", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                // ApiKey is limited to 100 characters, while ApiSecret has no length limit;
                // neither has an index or unique constraint in this model.
                b.Property<string>("ApiKey")
                    .HasMaxLength(100);

                b.Property<string>("ApiSecret");

                b.Property<DateTime>("CreatedUtc");

                // This foreign-key column is named Organization_Id, and the relationship at the
                // end of the model refers to it by exactly that name.
                b.Property<int>("Organization_Id");

                b.HasKey("Id");

                b.HasIndex("Organization_Id");

                b.ToTable("OrganizationApiKeys", "dbo");
            });

            // Maps to dbo.Systems with only an Id and a Name; no relationship in this model points
            // to it.
            modelBuilder.Entity("Velrilin.Core.SystemTable", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

                // HasColumnName repeats the property's own name, so the column is called Name
                // either way.
                b.Property<string>("Name")
                    .HasColumnName("Name");

                b.HasKey("Id");

                b.ToTable("Systems", "dbo");
            });

            // In this second pass, relationships are added after every entity above has its keys
            // and foreign-key columns. The required links cascade, so deleting a DataObjectAction,
            // an InterfaceRequest or a subscriber Organization also deletes the matching
            // ActionInstance rows.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.ActionInstance", b =>
            {
                b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectAction", "DataObjectAction")
                    .WithMany()
                    .HasForeignKey("DataObjectActionId")
                    .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade);

                b.HasOne("Velrilin.Core.InterfaceSystem.InterfaceRequest", "InterfaceRequest")
                    .WithMany()
                    .HasForeignKey("InterfaceRequestId")
                    .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade);

                // WithMany() with no name means Organization has no collection navigation back to
                // these rows.
                b.HasOne("Velrilin.Core.Organization", "Subscriber")
                    .WithMany()
                    .HasForeignKey("SubscriberId")
                    .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade);
            });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObject", b =>
            {
                // Deleting a SystemInterface cascades to its DataObjects, and from there to their
                // Actions and Keys through the next two relationships.
                b.HasOne("Velrilin.Core.InterfaceSystem.SystemInterface", "SystemInterface")
                    .WithMany()
                    .HasForeignKey("SystemInterfaceId")
                    .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade);
            });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectAction", b =>
            {
                // WithMany("Actions") pairs this link with the DataObject.Actions collection, so
                // loading a DataObject's actions follows DataObjectId.
                b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                    .WithMany("Actions")
                    .HasForeignKey("DataObjectId")
                    .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade);
            });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectKey", b =>
            {
                b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                    .WithMany("Keys")
                    .HasForeignKey("DataObjectId")
                    .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade);
            });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.InterfaceRequest", b =>
            {
                // These optional links give no OnDelete, so EF's default for optional
                // relationships applies. The database constraint does not cascade, and the
                // database refuses to delete a referenced row while requests still point at it,
                // unless EF has cleared the key on tracked requests first.
                b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectAction", "DataObjectAction")
                    .WithMany()
                    .HasForeignKey("DataObjectActionId");

                b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                    .WithMany()
                    .HasForeignKey("DataObjectId");

                b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectKey", "DataObjectKey")
                    .WithMany()
                    .HasForeignKey("DataObjectKeyId");

                // PartnerSystem and Subscriber both reference Organization, so one organization
                // can appear in either role on different requests.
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
                // As on InterfaceRequest, these optional links do not cascade, so removing a
                // DataObject or an Organization does not delete its events.
                b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                    .WithMany()
                    .HasForeignKey("DataObjectId");

                b.HasOne("Velrilin.Core.Organization", "Subscriber")
                    .WithMany()
                    .HasForeignKey("SubscriberId");
            });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventConsumer", b =>
            {
                // Consumers belong to their event through the EventConsumers collection, and
                // deleting an event deletes its consumer rows.
                b.HasOne("Velrilin.Core.InterfaceSystem.VelrilinEvent", "VelrilinEvent")
                    .WithMany("EventConsumers")
                    .HasForeignKey("VelrilinEventId")
                    .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade);
            });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.SystemInterface", b =>
            {
                // Deleting a partner Organization removes its SystemInterfaces, which in turn
                // cascades through DataObjects to their actions and keys.
                b.HasOne("Velrilin.Core.Organization", "PartnerSystem")
                    .WithMany()
                    .HasForeignKey("PartnerSystemId")
                    .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade);
            });

            modelBuilder.Entity("Velrilin.Core.OrganizationApiKey", b =>
            {
                // Deleting an Organization deletes all of its API key rows through
                // Organization_Id.
                b.HasOne("Velrilin.Core.Organization", "Organization")
                    .WithMany()
                    .HasForeignKey("Organization_Id")
                    .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade);
            });
        }
    }
}
