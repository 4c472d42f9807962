/*
 * Adds a non-nullable DateTimeOffset column named CreatedDate to the InterfaceApi.DataObjects and
 * InterfaceApi.Actions tables, with the SQL Server function sysdatetimeoffset() as its default,
 * and drops both columns again on rollback. Up and Down are the only methods that change the
 * database, and Down undoes exactly the two additions Up makes. BuildTargetModel records the whole
 * entity model as it stands once Up has run. It first declares every entity's columns, keys and
 * indexes, then declares the foreign keys between them in a second pass. That model agrees with
 * Up: both CreatedDate properties appear in it with the same default SQL.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using System;

namespace Velrilin.Core.Migrations
{
    /// <summary>
    /// The migration id in this attribute sorts by its timestamp prefix, and that order decides
    /// when this migration runs relative to the others. The DbContext attribute ties it to
    /// VelrilinDbContext, so it only applies to databases managed by that context.
    /// </summary>
    [DbContext(typeof(VelrilinDbContext))]
    [Migration("20220331194729_Add CreatedDate to DataObjects and Actions")]
    public class AddCreatedDatetoDataObjectsandActions : Migration
    {
        /// <summary>
        /// Both columns are NOT NULL, so SQL Server needs a value for every row already in the
        /// tables, and the default expression supplies it. Rows that exist when this runs therefore
        /// all get the time of the migration run, not the time they were actually created.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Once the column exists, an insert that leaves CreatedDate out gets the server's
            // current date, time and offset. Neither column refers to the other, so the two
            // additions could run in either order.
            migrationBuilder.AddColumn<DateTimeOffset>(
                name: "CreatedDate",
                schema: "InterfaceApi",
                table: "DataObjects",
                nullable: false,
                defaultValueSql: "sysdatetimeoffset()");

            migrationBuilder.AddColumn<DateTimeOffset>(
                name: "CreatedDate",
                schema: "InterfaceApi",
                table: "Actions",
                nullable: false,
                defaultValueSql: "sysdatetimeoffset()");
        }

        /// <summary>
        /// Dropping the columns discards every stored CreatedDate value. Running Up again
        /// afterwards fills all rows with the new run's time; it does not bring back the old
        /// values.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The two drops touch separate tables and share no constraint, so their order is free.
            migrationBuilder.DropColumn(
                name: "CreatedDate",
                schema: "InterfaceApi",
                table: "DataObjects");

            migrationBuilder.DropColumn(
                name: "CreatedDate",
                schema: "InterfaceApi",
                table: "Actions");
        }

        /// <summary>
        /// Describes the model after this migration as EF Core metadata. Every entity is named by a
        /// string rather than a CLR type, so this method does not depend on those classes as they
        /// exist in code. Nothing here touches the database; EF uses it as this migration's target
        /// model.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // A MaxIdentifierLength of 128 matches SQL Server's identifier limit, so EF shortens
            // any generated key, index or constraint name that would be longer. The IdentityColumn
            // strategy turns each int key generated on add into an IDENTITY column, so the
            // database picks Id values.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079")
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            // A connector links two systems through SystemAId and SystemBId. Each of those keys
            // gets its own non-unique index, so a lookup from either side of the link can use one.
            modelBuilder.Entity("Velrilin.Core.Connector", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    // With no HasMaxLength, string properties like these map to nvarchar(max) on
                    // SQL Server.
                    b.Property<string>("Description");

                    b.Property<string>("JsonConfig");

                    b.Property<string>("Name");

                    b.Property<int>("SystemAId");

                    b.Property<int>("SystemBId");

                    b.HasKey("Id");

                    b.HasIndex("SystemAId");

                    b.HasIndex("SystemBId");

                    // The schema is given explicitly here. Tables in this model are spread over
                    // the dbo, InterfaceApi and Platform schemas.
                    b.ToTable("Connectors","dbo");
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.ActionInstance", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    // ActionInstanceId is a Guid kept apart from the int key. The unique index
                    // below ensures no two rows share one, so it can identify a row on its own.
                    b.Property<Guid>("ActionInstanceId");

                    b.Property<string>("ContextJson");

                    // CreatedUtc and ModifiedUtc have no database default, so whatever the
                    // application sets is stored. A property never set would be saved as
                    // default(DateTime).
                    b.Property<DateTime>("CreatedUtc");

                    b.Property<int>("DataObjectActionId");

                    b.Property<string>("InputJson");

                    b.Property<DateTime>("ModifiedUtc");

                    b.Property<string>("OutputJson");

                    // Status is stored as a plain int.
                    b.Property<int>("Status");

                    b.Property<int>("SubscriberId");

                    b.HasKey("Id");

                    b.HasIndex("ActionInstanceId")
                        .IsUnique()
                        .HasName("AK_ActionInstances_ActionInstanceId");

                    b.HasIndex("DataObjectActionId");

                    // Column order matters in this composite index. It serves queries that filter
                    // on SubscriberId alone, or on SubscriberId and Status together, but not
                    // queries that filter on Status alone.
                    b.HasIndex("SubscriberId", "Status")
                        .HasName("IX_ActionInstances_SubscriberId_Status");

                    // No schema is given, so this table goes to the model's default schema rather
                    // than one named explicitly like its neighbours.
                    b.ToTable("ActionInstances");
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObject", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<bool>("Cached");

                    // ValueGeneratedOnAdd combined with a default SQL makes EF leave CreatedDate
                    // out of the INSERT while the property still holds default(DateTimeOffset); EF
                    // then reads the server-assigned value back. If the property holds any other
                    // value, EF sends that value instead of letting the server time be used.
                    b.Property<DateTimeOffset>("CreatedDate")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("sysdatetimeoffset()");

                    b.Property<string>("Description");

                    b.Property<string>("Key");

                    b.Property<string>("Name");

                    b.Property<string>("SchemaJson");

                    b.Property<int>("SystemInterfaceId");

                    // The 20-character limit makes this column nvarchar(20), which can serve as an
                    // index key in the composite unique index below.
                    b.Property<string>("UrlPart")
                        .HasMaxLength(20);

                    b.HasKey("Id");

                    // The filter keeps rows whose UrlPart is NULL out of the unique index.
                    // Example: two DataObjects under SystemInterfaceId 5 may both have a NULL
                    // UrlPart. A second row with UrlPart 'orders' under 5 is rejected, while
                    // 'orders' under SystemInterfaceId 6 is accepted. Without the filter, SQL
                    // Server would treat the two NULLs as duplicates.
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

                    // This has the same default and generation setting as DataObject.CreatedDate.
                    // Up adds the matching column to the Actions table this entity maps to.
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

                    // UrlPart must be unique among the actions of one DataObject, with NULLs
                    // exempt as above. The same UrlPart may repeat under different DataObjects.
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

                    // Deregister is a plain flag; nothing in this model ties it to other rows.
                    b.Property<bool>("Deregister");

                    b.Property<int>("Type");

                    b.HasKey("Id");

                    // ActionPath is unique across all registrations whenever it is set. Rows with
                    // a NULL ActionPath fall outside the index, so any number of them may exist.
                    b.HasIndex("ActionPath")
                        .IsUnique()
                        .HasFilter("[ActionPath] IS NOT NULL");

                    b.ToTable("ActionHandlerRegistrations","InterfaceApi");
                });

            // An override pairs a registration with an organization and carries its own config
            // JSON and Deregister flag. No unique index covers that pair, so one organization may
            // hold several overrides for the same registration.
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

                    // This follows the same filtered uniqueness as DataObject: a non-NULL UrlPart
                    // appears at most once per DataObjectId.
                    b.HasIndex("DataObjectId", "UrlPart")
                        .IsUnique()
                        .HasFilter("[UrlPart] IS NOT NULL");

                    b.ToTable("DataObjectKeys","InterfaceApi");
                });

            // Every foreign key on a request is nullable. A request row may therefore reference
            // any subset of system interface, data object, action, key, partner and subscriber, or
            // none of them.
            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.InterfaceRequest", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Content");

                    b.Property<string>("ContentType");

                    // The server fills CreatedOn on insert in the same way as CreatedDate, and the
                    // CreatedOn index below lets queries over a time range seek on it.
                    b.Property<DateTimeOffset>("CreatedOn")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("sysdatetimeoffset()");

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

                    // Each nullable foreign key below also gets its own single-column index.
                    // SystemId does not: it has neither an index nor a relationship in this model.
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

                    // Both columns are non-nullable ints, so this unique pair needs no filter.
                    // Each combination of subscriber and partner system can appear at most once.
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

                    // CreatedUtc has no database default here, unlike the DateTimeOffset columns,
                    // so the application must set it.
                    b.Property<DateTime>("CreatedUtc");

                    b.Property<int?>("DataObjectId");

                    b.Property<string>("EventData");

                    b.Property<int>("EventType");

                    b.Property<int?>("SubscriberId");

                    // TargetObjectId is not a foreign key anywhere in this model, so the database
                    // does not check what it points to.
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

                    // IsRequired makes Key NOT NULL. That is why the unique index on SubscriberId
                    // and Key below needs no IS NOT NULL filter.
                    b.Property<string>("Key")
                        .IsRequired()
                        .HasMaxLength(100);

                    // VelrilinEventId has no relationship configured in this model, so the
                    // database does not check it against the Events table.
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

                    // Key is optional here, unlike on the checkpoint. The unique index below
                    // therefore filters out NULLs, which may repeat for the same event.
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

                    // Uniqueness covers all three columns. Example: under one partner, Code 'abc'
                    // with Version 1 and Code 'abc' with Version 2 are two valid rows, but a
                    // second 'abc' with Version 1 is rejected.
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

                    // The property Code is stored in a column named UrlPart, and Name in
                    // OrganizationName. Index filters are raw SQL, so the two filters below use
                    // these column names, not the property names.
                    b.Property<string>("Code")
                        .HasColumnName("UrlPart")
                        .HasMaxLength(20);

                    b.Property<Guid>("CosmosDbPartitionKey");

                    b.Property<string>("DisplayName")
                        .HasMaxLength(150);

                    // ManagedBy is indexed, but no relationship is configured for it in this
                    // model, so the database does not check the value it holds.
                    b.Property<int?>("ManagedBy");

                    b.Property<string>("Name")
                        .HasColumnName("OrganizationName");

                    b.Property<Guid>("OrganizationKey");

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

                    // ApiKey is limited to 100 characters but has no index, so looking up a row by
                    // key scans the table.
                    b.Property<string>("ApiKey")
                        .HasMaxLength(100);

                    b.Property<string>("ApiSecret");

                    b.Property<DateTime>("CreatedUtc");

                    b.Property<string>("Name");

                    // The foreign key column keeps its underscore name Organization_Id, and the
                    // relationship below refers to it by that exact string.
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

                    // Like ActionInstances, this table has no explicit schema and lands in the
                    // model's default one.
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

            // Relationships are declared in this second pass, after every entity above, so each
            // HasOne names a type whose key and foreign key properties are already declared.
            modelBuilder.Entity("Velrilin.Core.Connector", b =>
                {
                    // Restrict refuses to delete a system that any connector still references, as
                    // either SystemA or SystemB, instead of removing the connector. ConnectorsA
                    // and ConnectorsB are separate collections on the system, one inverse
                    // navigation per side of the link.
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
                    // Deleting a DataObjectAction, or the Organization acting as subscriber,
                    // deletes its action instances. WithMany() with no argument means the
                    // principal has no collection navigation back to them.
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
                    b.HasOne("Velrilin.Core.InterfaceSystem.SystemInterface", "SystemInterface")
                        .WithMany()
                        .HasForeignKey("SystemInterfaceId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.DataObjectAction", b =>
                {
                    // The collections Actions and Keys on DataObject are the inverse navigations
                    // of this relationship and the DataObjectKey one below.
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
                    // None of these relationships sets OnDelete. For optional relationships, EF
                    // then uses ClientSetNull: it clears the foreign key on requests it is
                    // tracking, but the database constraint takes no action. Deleting a referenced
                    // row while untracked requests still point at it is therefore rejected by the
                    // database.
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectAction", "DataObjectAction")
                        .WithMany()
                        .HasForeignKey("DataObjectActionId");

                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany()
                        .HasForeignKey("DataObjectId");

                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObjectKey", "DataObjectKey")
                        .WithMany()
                        .HasForeignKey("DataObjectKeyId");

                    // PartnerSystem and Subscriber both point at Organization, through two
                    // different foreign keys.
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
                    // Events follow the same default as requests. A DataObject or Organization
                    // that events still reference cannot be deleted in the database until those
                    // keys are cleared.
                    b.HasOne("Velrilin.Core.InterfaceSystem.DataObject", "DataObject")
                        .WithMany()
                        .HasForeignKey("DataObjectId");

                    b.HasOne("Velrilin.Core.Organization", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId");
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventCheckpoint", b =>
                {
                    // Deleting a subscribing Organization removes its checkpoints.
                    b.HasOne("Velrilin.Core.Organization", "Subscriber")
                        .WithMany()
                        .HasForeignKey("SubscriberId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.VelrilinEventConsumer", b =>
                {
                    // Deleting an event removes all of its consumer rows.
                    b.HasOne("Velrilin.Core.InterfaceSystem.VelrilinEvent", "VelrilinEvent")
                        .WithMany()
                        .HasForeignKey("VelrilinEventId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Velrilin.Core.InterfaceSystem.SystemInterface", b =>
                {
                    // Together with the cascades above, this builds a delete chain in the model.
                    // Removing an Organization removes the SystemInterfaces it is partner for,
                    // then their DataObjects, then those objects' Actions and Keys, and then the
                    // ActionInstances of those actions.
                    b.HasOne("Velrilin.Core.Organization", "PartnerSystem")
                        .WithMany()
                        .HasForeignKey("PartnerSystemId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Velrilin.Core.OrganizationApiKey", b =>
                {
                    // Deleting an Organization also removes its API keys.
                    b.HasOne("Velrilin.Core.Organization", "Organization")
                        .WithMany()
                        .HasForeignKey("Organization_Id")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Velrilin.Core.OrganizationConnector", b =>
                {
                    // Deleting either the Connector or the Organization removes the
                    // OrganizationConnector row linking them. A Connector itself can still be
                    // deleted, because only its links to systems are restricted.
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
