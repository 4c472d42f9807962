/*
 * Moves the Actions table in the InterfaceApi schema from Input and Output columns to separate
 * JSON schema columns for input, successful results and failed results. Up renames Output to
 * SuccessfulJsonSchema and Input to InputJsonSchema, so the stored text is kept, and then adds a
 * nullable FailedJsonSchema column. Down undoes these steps in reverse order. BuildTargetModel
 * describes the whole model as it stands once Up has run, so it also covers every other entity and
 * relationship of VelrilinDbContext, not only the changed table.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Velrilin.Core.Migrations
{
    /// <summary>
    /// The DbContext attribute binds this migration to VelrilinDbContext. The Migration id places
    /// it in that context's sequence; ids compare as strings, so this one runs after
    /// AddPartnerSystemApiKey.
    /// </summary>
    [DbContext(typeof(VelrilinDbContext))]
    [Migration("20180719061035_AddDataObjectActionJsonSchemaColumns")]
    public class AddDataObjectActionJsonSchemaColumns : Migration
    {
        /// <summary>
        /// Renaming rather than dropping and re-adding lets each existing action keep its stored
        /// text under the new name. The order of the three steps does not matter, because no two of
        /// them touch the same column name.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.RenameColumn(
                name: "Output",
                schema: "InterfaceApi",
                table: "Actions",
                newName: "SuccessfulJsonSchema");

            migrationBuilder.RenameColumn(
                name: "Input",
                schema: "InterfaceApi",
                table: "Actions",
                newName: "InputJsonSchema");

            // The column is nullable and has no default, so rows that already exist get NULL and
            // no value has to be made up for them.
            migrationBuilder.AddColumn<string>(
                name: "FailedJsonSchema",
                schema: "InterfaceApi",
                table: "Actions",
                nullable: true);
        }

        /// <summary>
        /// Reverses Up. Dropping FailedJsonSchema discards whatever was stored in it, while the two
        /// renames bring back Output and Input with their data intact.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The added column goes first, which mirrors Up step by step in reverse; this is the
            // one step that loses data on rollback.
            migrationBuilder.DropColumn(
                name: "FailedJsonSchema",
                schema: "InterfaceApi",
                table: "Actions");

            migrationBuilder.RenameColumn(
                name: "SuccessfulJsonSchema",
                schema: "InterfaceApi",
                table: "Actions",
                newName: "Output");

            migrationBuilder.RenameColumn(
                name: "InputJsonSchema",
                schema: "InterfaceApi",
                table: "Actions",
                newName: "Input");
        }

        /// <summary>
        /// Rebuilds the full model as it stands after this migration. DataObjectAction below has to
        /// list FailedJsonSchema, InputJsonSchema and SuccessfulJsonSchema, or the model would not
        /// match what Up leaves in the database.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // The IdentityColumn strategy makes each int Id marked ValueGeneratedOnAdd below a SQL
            // Server identity column, so the database assigns the key on insert.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.0.2-rtm-10011")
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            // ToTable below names no schema, so ActionInstances lives in the database's default
            // schema, unlike the other tables, which name InterfaceApi or Platform.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.ActionInstance", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    // A Guid kept beside the int key Id. No index or key covers it here, so this
                    // model does not force it to be unique.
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

                    // One plain index for each foreign key column; the relationships that use them
                    // are declared further down, after all entities are defined.
                    b.HasIndex("DataObjectActionId");

                    b.HasIndex("InterfaceRequestId");

                    b.HasIndex("SubscriberId");

                    b.ToTable("ActionInstances");
                });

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

                    // HasMaxLength(20) caps UrlPart at 20 characters, which also keeps the
                    // composite unique index below small.
                    b.Property<string>("UrlPart")
                        .HasMaxLength(20);

                    b.HasKey("Id");

                    // The filter makes uniqueness apply only where UrlPart is set. Two data
                    // objects under SystemInterfaceId 3 may both have a null UrlPart, but two with
                    // UrlPart "orders" are rejected.
                    b.HasIndex("SystemInterfaceId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("DataObjects","InterfaceApi");
                });

            // This is the entity Up changes: its three JSON schema properties match the renamed
            // and added columns of InterfaceApi.Actions.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectAction", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<int>("DataObjectId");

                    b.Property<string>("Description");

                    b.Property<string>("FailedJsonSchema");

                    b.Property<string>("InputJsonSchema");

                    b.Property<string>("Name");

                    b.Property<string>("SuccessfulJsonSchema");

                    b.Property<string>("UrlPart")
                        .HasMaxLength(20);

                    b.HasKey("Id");

                    // The same filtered rule applies per data object. Actions with DataObjectId 5
                    // may share a null UrlPart, but only one of them may use "create".
                    b.HasIndex("DataObjectId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("Actions","InterfaceApi");
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.InterfaceRequest", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("Content");

                    b.Property<string>("ContentType");

                    // These keys are nullable int?, so a request row can exist without a link to
                    // an action, a data object, a partner system, a subscriber or a system
                    // interface.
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

                    // The unique key spans PartnerSystemId, Code and Version. Partner 1 can hold
                    // code "ORD" at versions 1 and 2, but a second row with partner 1, "ORD" and
                    // version 1 fails; rows with a null Code are not checked.
                    b.HasIndex("PartnerSystemId", "Code", "Version")
                        .IsUnique()
                        .HasFilter("[Code] IS NOT NULL");

                    b.ToTable("SystemInterfaces","Platform");
                });

            modelBuilder.Entity("Velrilin.Core.PartnerSystem", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    // IsRequired makes ApiKey non-null, so its unique index below needs no null
                    // filter, unlike the indexes on Code and Name.
                    b.Property<string>("ApiKey")
                        .IsRequired()
                        .HasMaxLength(100);

                    b.Property<string>("Code")
                        .HasMaxLength(20);

                    b.Property<string>("Name")
                        .HasMaxLength(128);

                    b.HasKey("Id");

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

            // Relationships are declared after all entities, so every principal type is already
            // defined. Restrict means that deleting a DataObjectAction, InterfaceRequest or
            // Subscriber fails while any ActionInstance still points at it.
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

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectAction", b =>
                {
                    // WithMany("Actions") names the collection navigation on DataObject. This is
                    // the only relationship here with an inverse navigation; the others use
                    // WithMany() with no collection on the principal side.
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany("Actions")
                        .HasForeignKey("DataObjectId")
                        .OnDelete(DeleteBehavior.Restrict);
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.InterfaceRequest", b =>
                {
                    // These five relationships set no OnDelete and their keys are nullable, so
                    // they take the default delete behaviour for optional relationships instead of
                    // Restrict.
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

            // Deleting a PartnerSystem fails while any SystemInterface still refers to it.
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
