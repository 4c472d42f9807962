/*
 * Adds database-enforced uniqueness to the codes, names and URL parts of partner systems,
 * subscribers, system interfaces, data objects and their actions, and can take it away again. Up
 * drops three plain foreign-key indexes, gives the affected string columns fixed lengths, and then
 * builds unique filtered indexes over them. Down undoes the same three kinds of step in the
 * opposite order. BuildTargetModel describes the whole entity model as it stands after Up, with
 * the same lengths and indexes, so it and Up must be kept in agreement when either changes.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Velrilin.Core.Migrations
{
    /// <summary>
    /// Binds the migration to VelrilinDbContext and gives it the id that orders it among that
    /// context's migrations and marks it as applied.
    /// </summary>
    [DbContext(typeof(VelrilinDbContext))]
    [Migration("20180503210100_AddUniqueness")]
    public class AddUniqueness : Migration
    {
        /// <summary>
        /// Column lengths are set before any index is created because SQL Server rejects an
        /// nvarchar(max) column as an index key. If a stored value is longer than its new limit,
        /// the ALTER fails. If rows already share a value that a new unique index covers, the
        /// CREATE INDEX fails.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The composite index created further down begins with PartnerSystemId. Its filter
            // leaves out rows whose Code is null, so those rows are not in it.
            migrationBuilder.DropIndex(
                name: "IX_SystemInterfaces_PartnerSystemId",
                table: "SystemInterfaces",
                schema: "Platform");

            // Same pattern as above: the new DataObjects index leads with SystemInterfaceId but
            // only holds rows with a non-null UrlPart.
            migrationBuilder.DropIndex(
                name: "IX_DataObjects_SystemInterfaceId",
                table: "DataObjects",
                schema: "InterfaceApi");

            // The new Actions index leads with DataObjectId and likewise skips rows whose UrlPart
            // is null.
            migrationBuilder.DropIndex(
                name: "IX_Actions_DataObjectId",
                table: "Actions",
                schema: "InterfaceApi");

            // oldClrType and oldNullable describe the column before the change. No old length is
            // given, so the column was unbounded; only the length changes here, and null stays
            // allowed.
            migrationBuilder.AlterColumn<string>(
                name: "Code",
                table: "SystemInterfaces",
                maxLength: 20,
                schema: "Platform",
                nullable: true,
                oldClrType: typeof(string),
                oldNullable: true);

            // Names are limited to 128 characters, codes and URL parts to 20. These match the
            // HasMaxLength values declared in BuildTargetModel.
            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "Subscribers",
                maxLength: 128,
                schema: "Platform",
                nullable: true,
                oldClrType: typeof(string),
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Code",
                table: "Subscribers",
                maxLength: 20,
                schema: "Platform",
                nullable: true,
                oldClrType: typeof(string),
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "PartnerSystems",
                maxLength: 128,
                schema: "Platform",
                nullable: true,
                oldClrType: typeof(string),
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Code",
                table: "PartnerSystems",
                maxLength: 20,
                schema: "Platform",
                nullable: true,
                oldClrType: typeof(string),
                oldNullable: true);

            // UrlPart has to be bounded here because it becomes the second key column of a unique
            // index below.
            migrationBuilder.AlterColumn<string>(
                name: "UrlPart",
                table: "DataObjects",
                maxLength: 20,
                schema: "InterfaceApi",
                nullable: true,
                oldClrType: typeof(string),
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "UrlPart",
                table: "Actions",
                maxLength: 20,
                schema: "InterfaceApi",
                nullable: true,
                oldClrType: typeof(string),
                oldNullable: true);

            // Uniqueness covers the triple, not Code alone. For partner 1, code "X" may exist at
            // version 1 and at version 2, and under partner 2 as well. A second row (1, "X", 1) is
            // rejected.
            migrationBuilder.CreateIndex(
                name: "IX_SystemInterfaces_PartnerSystemId_Code_Version",
                table: "SystemInterfaces",
                columns: new[] { "PartnerSystemId", "Code", "Version" },
                unique: true,
                filter: "[Code] IS NOT NULL",
                schema: "Platform");

            // Without the filter, a SQL Server unique index would allow only one row with a null
            // Code. With it, any number of null codes may coexist, while two rows with the same
            // non-null code conflict.
            migrationBuilder.CreateIndex(
                name: "IX_Subscribers_Code",
                table: "Subscribers",
                column: "Code",
                unique: true,
                filter: "[Code] IS NOT NULL",
                schema: "Platform");

            // Name is guarded separately from Code, so a subscriber must be distinct on each of
            // the two columns on its own, not only on the pair.
            migrationBuilder.CreateIndex(
                name: "IX_Subscribers_Name",
                table: "Subscribers",
                column: "Name",
                unique: true,
                filter: "[Name] IS NOT NULL",
                schema: "Platform");

            // PartnerSystems get the same pair of independent filtered unique indexes as
            // Subscribers, one on Code and one on Name.
            migrationBuilder.CreateIndex(
                name: "IX_PartnerSystems_Code",
                table: "PartnerSystems",
                column: "Code",
                unique: true,
                filter: "[Code] IS NOT NULL",
                schema: "Platform");

            migrationBuilder.CreateIndex(
                name: "IX_PartnerSystems_Name",
                table: "PartnerSystems",
                column: "Name",
                unique: true,
                filter: "[Name] IS NOT NULL",
                schema: "Platform");

            // A UrlPart only has to be unique within its system interface. Two interfaces may each
            // own a data object with the same UrlPart, and null UrlParts are never compared.
            migrationBuilder.CreateIndex(
                name: "IX_DataObjects_SystemInterfaceId_UrlPart",
                table: "DataObjects",
                columns: new[] { "SystemInterfaceId", "UrlPart" },
                unique: true,
                filter: "[UrlPart] IS NOT NULL",
                schema: "InterfaceApi");

            // Action URL parts are unique per data object under the same rule, so two data objects
            // can each have an action with the same UrlPart.
            migrationBuilder.CreateIndex(
                name: "IX_Actions_DataObjectId_UrlPart",
                table: "Actions",
                columns: new[] { "DataObjectId", "UrlPart" },
                unique: true,
                filter: "[UrlPart] IS NOT NULL",
                schema: "InterfaceApi");
        }

        /// <summary>
        /// The unique indexes are dropped before the columns are widened, since SQL Server will not
        /// alter a column that an index depends on. The plain foreign-key indexes are restored
        /// last.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This index includes Code, so it has to go before Code's length can be removed below.
            migrationBuilder.DropIndex(
                name: "IX_SystemInterfaces_PartnerSystemId_Code_Version",
                table: "SystemInterfaces",
                schema: "Platform");

            migrationBuilder.DropIndex(
                name: "IX_Subscribers_Code",
                table: "Subscribers",
                schema: "Platform");

            migrationBuilder.DropIndex(
                name: "IX_Subscribers_Name",
                table: "Subscribers",
                schema: "Platform");

            migrationBuilder.DropIndex(
                name: "IX_PartnerSystems_Code",
                table: "PartnerSystems",
                schema: "Platform");

            migrationBuilder.DropIndex(
                name: "IX_PartnerSystems_Name",
                table: "PartnerSystems",
                schema: "Platform");

            migrationBuilder.DropIndex(
                name: "IX_DataObjects_SystemInterfaceId_UrlPart",
                table: "DataObjects",
                schema: "InterfaceApi");

            migrationBuilder.DropIndex(
                name: "IX_Actions_DataObjectId_UrlPart",
                table: "Actions",
                schema: "InterfaceApi");

            // Giving no maxLength turns the column back into an unbounded string. oldMaxLength
            // records the 20-character state being replaced.
            migrationBuilder.AlterColumn<string>(
                name: "Code",
                table: "SystemInterfaces",
                schema: "Platform",
                nullable: true,
                oldClrType: typeof(string),
                oldMaxLength: 20,
                oldNullable: true);

            // Name goes back from 128 characters to unbounded, mirroring the Up step in reverse.
            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "Subscribers",
                schema: "Platform",
                nullable: true,
                oldClrType: typeof(string),
                oldMaxLength: 128,
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Code",
                table: "Subscribers",
                schema: "Platform",
                nullable: true,
                oldClrType: typeof(string),
                oldMaxLength: 20,
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Name",
                table: "PartnerSystems",
                schema: "Platform",
                nullable: true,
                oldClrType: typeof(string),
                oldMaxLength: 128,
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "Code",
                table: "PartnerSystems",
                schema: "Platform",
                nullable: true,
                oldClrType: typeof(string),
                oldMaxLength: 20,
                oldNullable: true);

            // UrlPart columns become unbounded again, which is only possible once the composite
            // indexes above are gone.
            migrationBuilder.AlterColumn<string>(
                name: "UrlPart",
                table: "DataObjects",
                schema: "InterfaceApi",
                nullable: true,
                oldClrType: typeof(string),
                oldMaxLength: 20,
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "UrlPart",
                table: "Actions",
                schema: "InterfaceApi",
                nullable: true,
                oldClrType: typeof(string),
                oldMaxLength: 20,
                oldNullable: true);

            // Restores the plain, non-unique, unfiltered index on the foreign key, so it again
            // covers every row.
            migrationBuilder.CreateIndex(
                name: "IX_SystemInterfaces_PartnerSystemId",
                table: "SystemInterfaces",
                column: "PartnerSystemId",
                schema: "Platform");

            migrationBuilder.CreateIndex(
                name: "IX_DataObjects_SystemInterfaceId",
                table: "DataObjects",
                column: "SystemInterfaceId",
                schema: "InterfaceApi");

            migrationBuilder.CreateIndex(
                name: "IX_Actions_DataObjectId",
                table: "Actions",
                column: "DataObjectId",
                schema: "InterfaceApi");
        }

        /// <summary>
        /// Declares the complete model after Up: keys, lengths, indexes, tables, schemas and
        /// relationships. It is kept separate from the operations above, so a length or index
        /// change made here must also appear in Up and Down.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Integer keys marked ValueGeneratedOnAdd get their values from SQL Server identity
            // columns rather than from the application.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.0.2-rtm-10011")
                .HasAnnotation("SqlServer:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.SqlServerValueGenerationStrategy.IdentityColumn);

            // No schema is passed to ToTable, so ActionInstances sits in the default schema. The
            // other tables are placed explicitly in Platform or InterfaceApi.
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

                    // One index per foreign-key column, matching the three relationships declared
                    // for this entity further down.
                    b.HasIndex("DataObjectActionId");

                    b.HasIndex("InterfaceRequestId");

                    b.HasIndex("SubscriberId");

                    b.ToTable("ActionInstances");
                });

            // The lengths and unique filtered index here must match what Up creates for
            // DataObjects.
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

                    // Bounded to 20 so it can serve as a key column of the unique index below.
                    b.Property<string>("UrlPart")
                        .HasMaxLength(20);

                    b.HasKey("Id");

                    b.HasIndex("SystemInterfaceId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("DataObjects", "InterfaceApi");
                });

            // The entity is named DataObjectAction but is stored in the Actions table. Migration
            // operations must use the table name.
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

                    // Only the composite index is declared here; the single-column DataObjectId
                    // index removed by Up no longer exists in the model.
                    b.HasIndex("DataObjectId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("Actions", "InterfaceApi");
                });

            // Every foreign key here is a nullable int, so a request row can exist without a
            // partner, subscriber, interface, data object or action.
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

                    b.ToTable("Requests", "InterfaceApi");
                });

            // Version is a non-null int and part of the unique index, which is why the same Code
            // can be stored once per version.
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

                    b.HasIndex("PartnerSystemId", "Code", "Version")
                        .IsUnique()
                        .HasFilter("[Code] IS NOT NULL");

                    b.ToTable("SystemInterfaces", "Platform");
                });

            // Code and Name each carry their own filtered unique index. A partner system is
            // therefore rejected if either value repeats, and null values are excluded from both
            // checks.
            modelBuilder.Entity("Velrilin.Core.PartnerSystem", b =>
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

                    b.ToTable("PartnerSystems", "Platform");
                });

            // Subscribers follow the same length and uniqueness rules as PartnerSystems.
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

                    b.ToTable("Subscribers", "Platform");
                });

            // Relationships are declared in a second block per entity, after all keys and
            // properties. Each block here adds only foreign keys.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.ActionInstance", b =>
                {
                    // All three keys are non-nullable and cascade. Deleting a data object action,
                    // a request or a subscriber also deletes its action instances.
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectAction", "DataObjectAction")
                        .WithMany()
                        .HasForeignKey("DataObjectActionId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("Velrilin.Core.InterfaceSystem.InterfaceRequest", "InterfaceRequest")
                        .WithMany()
                        .HasForeignKey("InterfaceRequestId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("Velrilin.Core.Subscriber", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObject", b =>
                {
                    // Deleting a system interface removes its data objects. Together with the
                    // cascades below, that runs down through their actions to the matching action
                    // instances.
                    b.HasOne("Velrilin.Core.InterfaceSystem.SystemInterface", "SystemInterface")
                        .WithMany()
                        .HasForeignKey("SystemInterfaceId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectAction", b =>
                {
                    // Unlike the other relationships, this one names an inverse collection,
                    // Actions, so a DataObject exposes its actions as a navigation property.
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany("Actions")
                        .HasForeignKey("DataObjectId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.InterfaceRequest", b =>
                {
                    // No OnDelete is given and the keys are nullable, so these relationships are
                    // optional. Deleting a referenced row is not configured to cascade into
                    // requests.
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

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.SystemInterface", b =>
                {
                    // This is the top of the cascade chain. Deleting a partner system removes its
                    // system interfaces, then their data objects, actions and action instances.
                    b.HasOne("Velrilin.Core.PartnerSystem", "PartnerSystem")
                        .WithMany()
                        .HasForeignKey("PartnerSystemId")
                        .OnDelete(DeleteBehavior.Cascade);
                });
        }
    }
}
