using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Velrilin.Core;

namespace Velrilin.Core.Migrations
{
    [DbContext(typeof(VelrilinDbContext))]
    [Migration("20181030150503_AddConnector")]
    partial class AddConnector
    {
        /// <summary>
        /// This snapshot is the model as it stands after AddConnector. The next migration is
        /// computed as the difference from it, so editing it by hand changes what later migrations
        /// generate.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // These annotations record the tooling state the model was built with; they are
            // compared on the next migration and are not applied to the database.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.1.2-rtm-30932")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            // Connector is configured in two places: its columns and indexes here, and its two
            // relationships to VelrilinSystem in a later block. Both must stay in step with the Up
            // migration.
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

                    b.HasIndex("DataObjectActionId");

                    b.HasIndex("InterfaceRequestId");

                    b.HasIndex("SubscriberId");

                    // No schema is given, so this table goes to the connection's default schema,
                    // while the other tables name theirs explicitly.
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

                    b.Property<string>("UrlPart")
                        .HasMaxLength(20);

                    b.HasKey("Id");

                    // SQL Server treats NULLs as equal in a unique index, so the filter lets many
                    // data objects under one interface have no UrlPart while a non-null UrlPart
                    // stays unique within that interface.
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

                    b.Property<string>("Key")
                        .HasMaxLength(100);

                    b.Property<int>("VelrilinEventId");

                    b.HasKey("Id");

                    // Each consumer Key may appear once per event. This gives one row per event
                    // and consumer, and a second insert for the same pair fails.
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

                    b.Property<int>("Version");

                    b.HasKey("Id");

                    // A partner may register the same Code under several Version numbers; only the
                    // triple must be unique, and interfaces without a Code are exempt.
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

                    // The property is Code in the model but the column is UrlPart, so the index
                    // filter below must name the column, not the property.
                    b.Property<string>("Code")
                        .HasColumnName("UrlPart")
                        .HasMaxLength(20);

                    // The same split applies here: property Name, column OrganizationName, and the
                    // filter uses the column name.
                    b.Property<string>("Name")
                        .HasColumnName("OrganizationName");

                    b.HasKey("Id");

                    b.HasIndex("Code")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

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

                    // The underscore name is the actual foreign-key column; the relationship below
                    // refers to it by this exact string.
                    b.Property<int>("Organization_Id");

                    b.HasKey("Id");

                    // Not unique, so an organization may hold several API keys.
                    b.HasIndex("Organization_Id");

                    b.ToTable("OrganizationApiKeys","dbo");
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

            modelBuilder.Entity("Velrilin.Core.Connector", b =>
                {
                    // Two separate navigations to the same principal need distinct inverse
                    // collections (ConnectorsA, ConnectorsB); with one shared collection EF Core
                    // could not tell the relationships apart.
                    b.HasOne("Velrilin.Core.VelrilinSystem", "SystemA")
                        .WithMany("ConnectorsA")
                        .HasForeignKey("SystemAId")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("Velrilin.Core.VelrilinSystem", "SystemB")
                        .WithMany("ConnectorsB")
                        .HasForeignKey("SystemBId")
                        .OnDelete(DeleteBehavior.Restrict);
                });

            // All three links cascade, so deleting an action, request or subscribing organization
            // removes its action instances.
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

            // Deleting an interface cascades to its data objects, and from there to their actions,
            // keys and action instances.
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

            // Every relationship from a request is optional (nullable ids) and has no OnDelete, so
            // EF Core defaults it to ClientSetNull. Deleting a referenced row fails in the
            // database while requests still point at it, unless tracked dependents are nulled
            // first.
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

                    // PartnerSystem here points to Organization, not to VelrilinSystem, so it is a
                    // different foreign key from the system ids on Connector.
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

            // Events keep optional links with the same default. An event can exist without a data
            // object or subscriber.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEvent", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany()
                        .HasForeignKey("DataObjectId");

                    b.HasOne("Velrilin.Core.Organization", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId");
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventConsumer", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.VelrilinEvent", "VelrilinEvent")
                        .WithMany("EventConsumers")
                        .HasForeignKey("VelrilinEventId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Deleting an organization cascades to its interfaces, down that whole chain, and to
            // its API keys.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.SystemInterface", b =>
                {
                    b.HasOne("Velrilin.Core.Organization", "PartnerSystem")
                        .WithMany()
                        .HasForeignKey("PartnerSystemId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Velrilin.Core.OrganizationApiKey", b =>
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
