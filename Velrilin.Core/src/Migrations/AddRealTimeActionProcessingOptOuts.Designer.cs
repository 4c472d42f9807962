using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Velrilin.Core.Migrations
{
    [DbContext(typeof(VelrilinDbContext))]
    [Migration("20201124172920_AddRealTimeActionProcessingOptOuts")]
    partial class AddRealTimeActionProcessingOptOuts
    {
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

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

                    b.HasIndex("ActionInstanceId")
                        .IsUnique()
                        .HasName("AK_ActionInstances_ActionInstanceId");

                    b.HasIndex("DataObjectActionId");

                    b.HasIndex("InterfaceRequestId");

                    b.HasIndex("SubscriberId", "Status")
                        .HasName("IX_ActionInstances_SubscriberId_Status");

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

            modelBuilder.Entity("Velrilin.Core.OrganizationApiKey", b =>
                {
                    b.HasOne("Velrilin.Core.Organization", "Organization")
                        .WithMany()
                        .HasForeignKey("Organization_Id")
                        .OnDelete(DeleteBehavior.Cascade);
                });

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
