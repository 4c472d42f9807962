/*
 * Adds a required, unique ApiKey column to Platform.PartnerSystems and fills it in for rows that
 * already exist. Up adds the column with an empty-string default, then overwrites each empty key
 * with text built from NEWID() values. Only after that does it create the unique index, because
 * the index cannot be built while several rows share the empty default. Down drops the index
 * before the column. BuildTargetModel describes the full model once Up has run, and at that point
 * Actions still has its Input and Output columns.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Velrilin.Core.Migrations
{
    /// <summary>
    /// Binds this migration to VelrilinDbContext. Its Migration id sorts before
    /// AddDataObjectActionJsonSchemaColumns, so it runs first, and its target model comes before
    /// the renaming of the Actions columns.
    /// </summary>
    [DbContext(typeof(VelrilinDbContext))]
    [Migration("20180529070318_AddPartnerSystemApiKey")]
    public class AddPartnerSystemApiKey : Migration
    {
        /// <summary>
        /// The three steps have to run in this order: add the column, fill it, then index it.
        /// Creating the index any earlier fails on the duplicate empty keys.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A non-null column added to a table that may already hold rows needs a value for
            // those rows. defaultValue "" supplies one, and the UPDATE below replaces it.
            migrationBuilder.AddColumn<string>(
                name: "ApiKey",
                schema: "Platform",
                table: "PartnerSystems",
                maxLength: 100,
                nullable: false,
                defaultValue: "");

            // Concatenates four NEWID() strings, 4 × 36 = 144 characters, and strips the hyphens,
            // 4 per GUID, which leaves 128 hex characters. SUBSTRING then starts at 0, and because
            // SQL Server positions start at 1, a start of 0 with length 100 returns 99 characters,
            // within the 100-character limit. The WHERE clause touches only rows that still hold
            // the empty default.
            migrationBuilder.Sql(@"
                Update [Platform].[PartnerSystems]
                SET[ApiKey] = (SELECT SUBSTRING(LTRIM(RTRIM(replace(cast(newid() AS varchar(36)) + cast(newid() AS varchar(36)) + cast(newid() AS varchar(36)) + cast(newid() AS varchar(36)), '-', ''))), 0, 100))
                WHERE [ApiKey]=''");

            // Built after the UPDATE, because while two or more rows still held "" the unique
            // index could not be created. From here on, each inserted row needs a key that no
            // other row already has.
            migrationBuilder.CreateIndex(
                name: "IX_PartnerSystems_ApiKey",
                schema: "Platform",
                table: "PartnerSystems",
                column: "ApiKey",
                unique: true);
        }

        /// <summary>
        /// Undoes Up in reverse. The index goes first because SQL Server will not drop a column
        /// that an index still uses; every stored key is lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_PartnerSystems_ApiKey",
                schema: "Platform",
                table: "PartnerSystems");

            migrationBuilder.DropColumn(
                name: "ApiKey",
                schema: "Platform",
                table: "PartnerSystems");
        }

        /// <summary>
        /// Model as it stands right after this migration: PartnerSystem carries ApiKey as required,
        /// at most 100 characters and uniquely indexed, while DataObjectAction still uses Input and
        /// Output.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // On SQL Server, int keys marked ValueGeneratedOnAdd become identity columns, so the
            // database assigns them on insert.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.0.2-rtm-10011")
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            // ActionInstance links a request, an action and a subscriber through non-nullable int
            // keys, so each row must reference all three. Its table name carries no schema, so the
            // table is created in the default one.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.ActionInstance", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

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

            // UrlPart is this entity's only length-limited property; Cached, Key and SchemaJson
            // have no constraints here beyond their types.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObject", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<bool>("Cached");

                    b.Property<string>("Description");

                    b.Property<string>("Key");

                    b.Property<string>("Name");

                    b.Property<string>("SchemaJson");

                    b.Property<int>("SystemInterfaceId");

                    b.Property<string>("UrlPart")
                        .HasMaxLength(20);

                    b.HasKey("Id");

                    // Filtered unique index: within one SystemInterfaceId, non-null UrlPart values
                    // must differ, while any number of rows may leave it null.
                    b.HasIndex("SystemInterfaceId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("DataObjects","InterfaceApi");
                });

            // Shape of InterfaceApi.Actions before the rename. Input and Output are the columns
            // that AddDataObjectActionJsonSchemaColumns turns into InputJsonSchema and
            // SuccessfulJsonSchema.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectAction", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<int>("DataObjectId");

                    b.Property<string>("Description");

                    b.Property<string>("Input");

                    b.Property<string>("Name");

                    b.Property<string>("Output");

                    b.Property<string>("UrlPart")
                        .HasMaxLength(20);

                    b.HasKey("Id");

                    // For example, data object 7 may have actions with UrlPart "read" and "write",
                    // but not two with "read"; null UrlParts are not checked.
                    b.HasIndex("DataObjectId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("Actions","InterfaceApi");
                });

            // Request rows store verb, URI, content and content type as strings, and the nullable
            // keys below make each link optional.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.InterfaceRequest", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("Content");

                    b.Property<string>("ContentType");

                    b.Property<int?>("DataObjectActionId");

                    b.Property<int?>("DataObjectId");

                    b.Property<string>("HttpVerb");

                    b.Property<int?>("PartnerSystemId");

                    b.Property<int?>("SubscriberId");

                    b.Property<int?>("SystemId");

                    b.Property<int?>("SystemInterfaceId");

                    b.Property<string>("Uri");

                    b.HasKey("Id");

                    b.HasIndex("DataObjectActionId");

                    b.HasIndex("DataObjectId");

                    b.HasIndex("PartnerSystemId");

                    b.HasIndex("SubscriberId");

                    b.HasIndex("SystemInterfaceId");

                    b.ToTable("Requests","InterfaceApi");
                });

            // Events sit in the Platform schema. DataObjectId, SubscriberId and TargetObjectId are
            // all nullable, so an event need not refer to any of them.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEvent", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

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

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.SystemInterface", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("Code")
                        .HasMaxLength(20);

                    b.Property<string>("Description");

                    b.Property<string>("Name");

                    b.Property<int>("PartnerSystemId");

                    b.Property<int>("Version");

                    b.HasKey("Id");

                    // Version is part of the unique key, so one partner can register the same
                    // interface code once per version.
                    b.HasIndex("PartnerSystemId", "Code", "Version")
                        .IsUnique()
                        .HasFilter("[Code] IS NOT NULL");

                    b.ToTable("SystemInterfaces","Platform");
                });

            // ApiKey here matches the column Up adds: required and at most 100 characters.
            modelBuilder.Entity("Velrilin.Core.PartnerSystem", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("ApiKey")
                        .IsRequired()
                        .HasMaxLength(100);

                    b.Property<string>("Code")
                        .HasMaxLength(20);

                    b.Property<string>("Name")
                        .HasMaxLength(128);

                    b.HasKey("Id");

                    // There is no HasFilter here, unlike on Code and Name below. The key is never
                    // null, so every row takes part in the uniqueness check.
                    b.HasIndex("ApiKey")
                        .IsUnique();

                    b.HasIndex("Code")
                        .IsUnique()
                        .HasFilter("[Code] IS NOT NULL");

                    b.HasIndex("Name")
                        .IsUnique()
                        .HasFilter("[Name] IS NOT NULL");

                    b.ToTable("PartnerSystems", "Platform");
                });

            modelBuilder.Entity("Velrilin.Core.Subscriber", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("Code")
                        .HasMaxLength(20);

                    b.Property<string>("Name")
                        .HasMaxLength(128);

                    b.HasKey("Id");

                    b.HasIndex("Code")
                        .IsUnique()
                        .HasFilter("[Code] IS NOT NULL");

                    b.HasIndex("Name")
                        .IsUnique()
                        .HasFilter("[Name] IS NOT NULL");

                    b.ToTable("Subscribers","Platform");
                });

            // Restrict on all three links: deleting a DataObjectAction, InterfaceRequest or
            // Subscriber fails while an ActionInstance refers to it.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.ActionInstance", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectAction", "DataObjectAction")
                        .WithMany()
                        .HasForeignKey("DataObjectActionId")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("Velrilin.Core.InterfaceSystem.InterfaceRequest", "InterfaceRequest")
                        .WithMany()
                        .HasForeignKey("InterfaceRequestId")
                        .OnDelete(DeleteBehavior.Restrict);

                    b.HasOne("Velrilin.Core.Subscriber", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId")
                        .OnDelete(DeleteBehavior.Restrict);
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObject", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.SystemInterface", "SystemInterface")
                        .WithMany()
                        .HasForeignKey("SystemInterfaceId")
                        .OnDelete(DeleteBehavior.Restrict);
                });

            // The one relationship that names an inverse collection, DataObject.Actions; every
            // other relationship uses a bare WithMany().
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectAction", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany("Actions")
                        .HasForeignKey("DataObjectId")
                        .OnDelete(DeleteBehavior.Restrict);
                });

            // No OnDelete is set on these optional links, so they keep the default for nullable
            // foreign keys rather than Restrict.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.InterfaceRequest", b =>
                {
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectAction", "DataObjectAction")
                        .WithMany()
                        .HasForeignKey("DataObjectActionId");

                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany()
                        .HasForeignKey("DataObjectId");

                    b.HasOne("Velrilin.Core.PartnerSystem", "PartnerSystem")
                        .WithMany()
                        .HasForeignKey("PartnerSystemId");

                    b.HasOne("Velrilin.Core.Subscriber", "Subscriber")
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

                    b.HasOne("Velrilin.Core.Subscriber", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId");
                });

            // Restrict here means a PartnerSystem that still has SystemInterfaces attached cannot
            // be deleted.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.SystemInterface", b =>
                {
                    b.HasOne("Velrilin.Core.PartnerSystem", "PartnerSystem")
                        .WithMany()
                        .HasForeignKey("PartnerSystemId")
                        .OnDelete(DeleteBehavior.Restrict);
                });
#pragma warning restore 612, 618
        }
    }
}
