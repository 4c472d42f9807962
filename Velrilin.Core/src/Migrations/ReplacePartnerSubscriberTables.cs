/*
 * Merges the separate subscriber and partner-system tables into one Organizations table and
 * repoints every foreign key that referenced either of them. Up runs in a fixed order: drop the
 * old constraints, create the new tables and indexes, copy names into Organizations, rewrite the
 * stored ids by matching names, drop the old tables, then add constraints to Organizations. Down
 * reverses the schema steps only and has no data-copy step, so the recreated subscriber and
 * partner tables start empty. Being a partial class, it shares its migration id and model snapshot
 * with the BuildTargetModel half.
 */
using System;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Velrilin.Core.Migrations
{
    public partial class ReplacePartnerSubscriberTables : Migration
    {
        /// <summary>
        /// Converts existing data in place: each SubscriberId or PartnerSystemId column keeps its
        /// name but ends up holding an Organizations Id instead of the old table's Id.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The old foreign keys have to go first, because the updates below write Organization
            // ids into columns still constrained to Subscribers and PartnerSystems, which those
            // constraints would reject wherever no old row happens to have that id.
            migrationBuilder.DropForeignKey(
                name: "FK_ActionInstances_Subscribers_SubscriberId",
                table: "ActionInstances");

            migrationBuilder.DropForeignKey(
                name: "FK_Requests_PartnerSystems_PartnerSystemId",
                schema: "InterfaceApi",
                table: "Requests");

            migrationBuilder.DropForeignKey(
                name: "FK_Requests_Subscribers_SubscriberId",
                schema: "InterfaceApi",
                table: "Requests");

            migrationBuilder.DropForeignKey(
                name: "FK_Events_Subscribers_SubscriberId",
                schema: "Platform",
                table: "Events");

            migrationBuilder.DropForeignKey(
                name: "FK_SystemInterfaces_PartnerSystems_PartnerSystemId",
                schema: "Platform",
                table: "SystemInterfaces");

            // Organizations and OrganizationApiKeys live in dbo; EnsureSchema creates that schema
            // only when it is absent, so the CreateTable calls cannot fail for a missing schema.
            migrationBuilder.EnsureSchema(
                name: "dbo");

            // Id is an identity column, so the insert below never supplies it; UrlPart stays null
            // for every migrated row because only OrganizationName is copied.
            migrationBuilder.CreateTable(
                name: "Organizations",
                schema: "dbo",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn),
                    OrganizationName = table.Column<string>(nullable: true),
                    UrlPart = table.Column<string>(maxLength: 20, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Organizations", x => x.Id);
                });

            // Each API key row belongs to one organization through Organization_Id. Up copies no
            // rows into this table.
            migrationBuilder.CreateTable(
                name: "OrganizationApiKeys",
                schema: "dbo",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn),
                    Organization_Id = table.Column<int>(nullable: false),
                    ApiKey = table.Column<string>(maxLength: 100, nullable: true),
                    ApiSecret = table.Column<string>(nullable: true),
                    CreatedUtc = table.Column<DateTime>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OrganizationApiKeys", x => x.Id);
                    // With cascade, deleting an organization also deletes all of its API key rows.
                    table.ForeignKey(
                        name: "FK_OrganizationApiKeys_Organizations_Organization_Id",
                        column: x => x.Organization_Id,
                        principalSchema: "dbo",
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateIndex(
                name: "IX_OrganizationApiKeys_Organization_Id",
                schema: "dbo",
                table: "OrganizationApiKeys",
                column: "Organization_Id");

            // Filtered unique indexes allow any number of NULLs while rejecting duplicate non-null
            // values, which matters here because every migrated organization has a null UrlPart.
            migrationBuilder.CreateIndex(
                name: "IX_Organizations_UrlPart",
                schema: "dbo",
                table: "Organizations",
                column: "UrlPart",
                unique: true,
                filter: "[UrlPart] IS NOT NULL");

            // This index exists before the insert, so the duplicate removal done by union is what
            // keeps the insert within it. Example: a subscriber named "A" and a partner system
            // named "A" yield a single organization row.
            migrationBuilder.CreateIndex(
                name: "IX_Organizations_OrganizationName",
                schema: "dbo",
                table: "Organizations",
                column: "OrganizationName",
                unique: true,
                filter: "[OrganizationName] IS NOT NULL");

            // One organization is created for each distinct subscriber or partner name.
            migrationBuilder.Sql(@"

insert into dbo.Organizations (OrganizationName)
select Name from Platform.Subscribers where Name is not null
union
select Name from Platform.PartnerSystems where Name is not null

");

            // Rewrites ActionInstances.SubscriberId by joining old subscriber id to name and name
            // to new organization id. Example: subscriber 3 is named "A" and organization "A" was
            // given Id 1, so every row with SubscriberId 3 becomes 1. Inner joins mean rows whose
            // subscriber has no name, or no matching organization, are left unchanged.
            migrationBuilder.Sql(@"

update ai
set subscriberid = o.id
from ActionInstances ai
inner join Platform.Subscribers ps on ps.id = ai.SubscriberId
inner join Organizations o on o.Organizationname = ps.Name

");
            // Same name-based remapping for subscriber ids on Requests; the alias ai is reused and
            // here refers to Requests, not ActionInstances.
            migrationBuilder.Sql(@"

update ai
set subscriberid = o.id
from interfaceapi.Requests ai
inner join Platform.Subscribers ps on ps.id = ai.SubscriberId
inner join Organizations o on o.Organizationname = ps.Name


");

            // Same remapping for Events.SubscriberId; a null SubscriberId matches no join and
            // stays null.
            migrationBuilder.Sql(@"

update ai
set subscriberid = o.id
from platform.events ai
inner join Platform.Subscribers ps on ps.id = ai.SubscriberId
inner join Organizations o on o.Organizationname = ps.Name



");

            // Partner ids are remapped through PartnerSystems, not Subscribers, so a name shared
            // by both old tables makes SubscriberId and PartnerSystemId on the same request point
            // at the same organization.
            migrationBuilder.Sql(@"

update ai
set PartnerSystemId = o.id
from interfaceapi.Requests ai
inner join Platform.PartnerSystems ps on ps.id = ai.PartnerSystemId
inner join Organizations o on o.Organizationname = ps.Name


");
            // Last remap, covering SystemInterfaces; every row whose partner system has a name
            // gets that organization's id.
            migrationBuilder.Sql(@"

update ai
set partnersystemid = o.id
from platform.SystemInterfaces ai
inner join Platform.PartnerSystems ps on ps.id = ai.PartnerSystemId
inner join Organizations o on o.Organizationname = ps.Name
");


            // Dropping the old tables has to wait until all five updates have run, because each
            // update reads names from them.
            migrationBuilder.DropTable(
                name: "PartnerSystems",
                schema: "Platform");

            migrationBuilder.DropTable(
                name: "Subscribers",
                schema: "Platform");

            // The new constraints come last, after the stored values have been converted; all five
            // use Restrict, so an organization still referenced by these rows cannot be deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_ActionInstances_Organizations_SubscriberId",
                table: "ActionInstances",
                column: "SubscriberId",
                principalSchema: "dbo",
                principalTable: "Organizations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Requests_Organizations_PartnerSystemId",
                schema: "InterfaceApi",
                table: "Requests",
                column: "PartnerSystemId",
                principalSchema: "dbo",
                principalTable: "Organizations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Requests_Organizations_SubscriberId",
                schema: "InterfaceApi",
                table: "Requests",
                column: "SubscriberId",
                principalSchema: "dbo",
                principalTable: "Organizations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Events_Organizations_SubscriberId",
                schema: "Platform",
                table: "Events",
                column: "SubscriberId",
                principalSchema: "dbo",
                principalTable: "Organizations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_SystemInterfaces_Organizations_PartnerSystemId",
                schema: "Platform",
                table: "SystemInterfaces",
                column: "PartnerSystemId",
                principalSchema: "dbo",
                principalTable: "Organizations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        /// <summary>
        /// Restores the old schema: constraints to Organizations are removed, both dbo tables
        /// dropped, and the subscriber and partner tables recreated with their indexes and foreign
        /// keys.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // These constraints reference Organizations and must be dropped before that table is.
            migrationBuilder.DropForeignKey(
                name: "FK_ActionInstances_Organizations_SubscriberId",
                table: "ActionInstances");

            migrationBuilder.DropForeignKey(
                name: "FK_Requests_Organizations_PartnerSystemId",
                schema: "InterfaceApi",
                table: "Requests");

            migrationBuilder.DropForeignKey(
                name: "FK_Requests_Organizations_SubscriberId",
                schema: "InterfaceApi",
                table: "Requests");

            migrationBuilder.DropForeignKey(
                name: "FK_Events_Organizations_SubscriberId",
                schema: "Platform",
                table: "Events");

            migrationBuilder.DropForeignKey(
                name: "FK_SystemInterfaces_Organizations_PartnerSystemId",
                schema: "Platform",
                table: "SystemInterfaces");

            // OrganizationApiKeys references Organizations, so it is dropped first.
            migrationBuilder.DropTable(
                name: "OrganizationApiKeys",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "Organizations",
                schema: "dbo");

            // ApiKey here is not nullable, unlike Code and Name, and its unique index below is
            // unfiltered.
            migrationBuilder.CreateTable(
                name: "PartnerSystems",
                schema: "Platform",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn),
                    ApiKey = table.Column<string>(maxLength: 100, nullable: false),
                    Code = table.Column<string>(maxLength: 20, nullable: true),
                    Name = table.Column<string>(maxLength: 128, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PartnerSystems", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "Subscribers",
                schema: "Platform",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn),
                    Code = table.Column<string>(maxLength: 20, nullable: true),
                    Name = table.Column<string>(maxLength: 128, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Subscribers", x => x.Id);
                });

            // The old tables must exist before these indexes and the foreign keys that follow can
            // be created on them.
            migrationBuilder.CreateIndex(
                name: "IX_PartnerSystems_ApiKey",
                schema: "Platform",
                table: "PartnerSystems",
                column: "ApiKey",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_PartnerSystems_Code",
                schema: "Platform",
                table: "PartnerSystems",
                column: "Code",
                unique: true,
                filter: "[Code] IS NOT NULL");

            migrationBuilder.CreateIndex(
                name: "IX_PartnerSystems_Name",
                schema: "Platform",
                table: "PartnerSystems",
                column: "Name",
                unique: true,
                filter: "[Name] IS NOT NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Subscribers_Code",
                schema: "Platform",
                table: "Subscribers",
                column: "Code",
                unique: true,
                filter: "[Code] IS NOT NULL");

            migrationBuilder.CreateIndex(
                name: "IX_Subscribers_Name",
                schema: "Platform",
                table: "Subscribers",
                column: "Name",
                unique: true,
                filter: "[Name] IS NOT NULL");

            // ActionInstances and SystemInterfaces get cascading deletes back, while Requests and
            // Events use Restrict.
            migrationBuilder.AddForeignKey(
                name: "FK_ActionInstances_Subscribers_SubscriberId",
                table: "ActionInstances",
                column: "SubscriberId",
                principalSchema: "Platform",
                principalTable: "Subscribers",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Requests_PartnerSystems_PartnerSystemId",
                schema: "InterfaceApi",
                table: "Requests",
                column: "PartnerSystemId",
                principalSchema: "Platform",
                principalTable: "PartnerSystems",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Requests_Subscribers_SubscriberId",
                schema: "InterfaceApi",
                table: "Requests",
                column: "SubscriberId",
                principalSchema: "Platform",
                principalTable: "Subscribers",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Events_Subscribers_SubscriberId",
                schema: "Platform",
                table: "Events",
                column: "SubscriberId",
                principalSchema: "Platform",
                principalTable: "Subscribers",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_SystemInterfaces_PartnerSystems_PartnerSystemId",
                schema: "Platform",
                table: "SystemInterfaces",
                column: "PartnerSystemId",
                principalSchema: "Platform",
                principalTable: "PartnerSystems",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
