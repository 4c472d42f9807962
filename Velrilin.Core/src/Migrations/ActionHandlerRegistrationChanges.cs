/*
 * Reshapes the InterfaceApi.ActionHandlerRegistrations schema on SQL Server through Entity
 * Framework Core migration operations. Up removes each registration's action and organization key
 * columns, adds a nullable, uniquely indexed ActionPath string, and replaces the per-organization
 * metadata table with an overrides table that has the same keys but a differently named JSON
 * column. Down rebuilds the earlier shape and translates each path back into an action id with raw
 * SQL before the path column is dropped. In both directions, the indexes and constraints on a
 * column are removed before the column itself, and data is read before its source column goes.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Velrilin.Core.Migrations
{
    public partial class ActionHandlerRegistrationChanges : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both foreign keys must be gone before their columns are dropped further down,
            // because SQL Server will not drop a column that a constraint still references.
            migrationBuilder.DropForeignKey(
                name: "FK_ActionHandlerRegistrations_Actions_DataObjectActionId",
                table: "ActionHandlerRegistrations",
                schema: "InterfaceApi");

            migrationBuilder.DropForeignKey(
                name: "FK_ActionHandlerRegistrations_Organizations_OrganizationId",
                table: "ActionHandlerRegistrations",
                schema: "InterfaceApi");

            // The metadata rows are deleted along with the table; none of them are copied into the
            // overrides table created below.
            migrationBuilder.DropTable(
                name: "ActionHandlerRegistrationMetadata",
                schema: "InterfaceApi");

            // SQL Server also refuses to drop a column that an index still covers, so both indexes
            // go before the columns.
            migrationBuilder.DropIndex(
                name: "IX_ActionHandlerRegistrations_DataObjectActionId",
                table: "ActionHandlerRegistrations",
                schema: "InterfaceApi");

            migrationBuilder.DropIndex(
                name: "IX_ActionHandlerRegistrations_OrganizationId",
                table: "ActionHandlerRegistrations",
                schema: "InterfaceApi");

            migrationBuilder.DropColumn(
                name: "DataObjectActionId",
                table: "ActionHandlerRegistrations",
                schema: "InterfaceApi");

            migrationBuilder.DropColumn(
                name: "OrganizationId",
                table: "ActionHandlerRegistrations",
                schema: "InterfaceApi");

            // Because the column is nullable, every row that already exists gets NULL here, and no
            // row gets a path from this migration.
            migrationBuilder.AddColumn<string>(
                name: "ActionPath",
                table: "ActionHandlerRegistrations",
                nullable: true,
                schema: "InterfaceApi");

            // Each override row ties a registration to an organization and carries optional JSON,
            // and the table starts empty.
            migrationBuilder.CreateTable(
                name: "ActionHandlerRegistrationOverrides",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn),
                    DataObjectActionHandlerRegistrationId = table.Column<int>(nullable: false),
                    OrganizationId = table.Column<int>(nullable: false),
                    ConfigOverrideJson = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ActionHandlerRegistrationOverrides", x => x.Id);
                    // Cascade means that deleting a registration also deletes its overrides.
                    table.ForeignKey(
                        name: "FK_ActionHandlerRegistrationOverrides_ActionHandlerRegistrations_DataObjectActionHandlerRegistrationId",
                        column: x => x.DataObjectActionHandlerRegistrationId,
                        principalTable: "ActionHandlerRegistrations",
                        principalColumn: "Id",
                        principalSchema: "InterfaceApi",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting an organization likewise deletes its overrides.
                    table.ForeignKey(
                        name: "FK_ActionHandlerRegistrationOverrides_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Cascade);
                },
                schema: "InterfaceApi");

            // The filter is needed because every existing row holds NULL at this point. Without
            // it, a table with two or more rows would fail the unique check, since a plain SQL
            // Server unique index allows only one NULL. Non-null paths must still be distinct.
            migrationBuilder.CreateIndex(
                name: "IX_ActionHandlerRegistrations_ActionPath",
                table: "ActionHandlerRegistrations",
                column: "ActionPath",
                unique: true,
                filter: "[ActionPath] IS NOT NULL",
                schema: "InterfaceApi");

            migrationBuilder.CreateIndex(
                name: "IX_ActionHandlerRegistrationOverrides_DataObjectActionHandlerRegistrationId",
                table: "ActionHandlerRegistrationOverrides",
                column: "DataObjectActionHandlerRegistrationId",
                schema: "InterfaceApi");

            migrationBuilder.CreateIndex(
                name: "IX_ActionHandlerRegistrationOverrides_OrganizationId",
                table: "ActionHandlerRegistrationOverrides",
                column: "OrganizationId",
                schema: "InterfaceApi");
        }

        /// <summary>
        /// This reverses Up in the opposite order. Overrides and ActionPath values are discarded;
        /// DataObjectActionId is refilled from each ActionPath, and OrganizationId stays empty.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the overrides table first removes its foreign key to
            // ActionHandlerRegistrations before that table is reshaped.
            migrationBuilder.DropTable(
                name: "ActionHandlerRegistrationOverrides",
                schema: "InterfaceApi");

            // A non-nullable column added to a table that already has rows needs a default. Every
            // existing row therefore gets 0 here, and then the action that its ActionPath names.
            migrationBuilder.AddColumn<int>(
                name: "DataObjectActionId",
                table: "ActionHandlerRegistrations",
                nullable: false,
                defaultValue: 0,
                schema: "InterfaceApi");

            // This has to run after DataObjectActionId exists and before ActionPath is dropped,
            // because it writes the one and reads the other. It rebuilds each action's path from
            // organization UrlPart, system interface Code, Version, data object UrlPart and action
            // UrlPart, joined by slashes, for example "org1/sys/3/obj/act". The action it finds is
            // the one whose data object belongs to a system interface whose PartnerSystemId is
            // that organization. nvarchar(11) is long enough for any 32-bit integer, including
            // "-2147483648".
            migrationBuilder.Sql(@"
update r
set DataObjectActionId = a.Id
from InterfaceApi.Actions a
join InterfaceApi.DataObjects d on d.Id = a.DataObjectId
join Platform.SystemInterfaces s on s.Id = d.SystemInterfaceId
join dbo.Organizations o on o.Id = s.PartnerSystemId
join InterfaceApi.ActionHandlerRegistrations r on r.ActionPath = o.UrlPart + '/' + s.Code + '/' + cast(s.Version as nvarchar(11)) + '/' + d.UrlPart + '/' + a.UrlPart
");

            // The filtered unique index must be removed before ActionPath can be dropped.
            migrationBuilder.DropIndex(
                name: "IX_ActionHandlerRegistrations_ActionPath",
                table: "ActionHandlerRegistrations",
                schema: "InterfaceApi");

            migrationBuilder.DropColumn(
                name: "ActionPath",
                table: "ActionHandlerRegistrations",
                schema: "InterfaceApi");

            // This is added as nullable so that existing rows can keep NULL, since no data is
            // written back into it.
            migrationBuilder.AddColumn<int>(
                name: "OrganizationId",
                table: "ActionHandlerRegistrations",
                nullable: true,
                schema: "InterfaceApi");

            // This recreates the old table empty, with ModificationsJson in place of
            // ConfigOverrideJson.
            migrationBuilder.CreateTable(
                name: "ActionHandlerRegistrationMetadata",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn),
                    DataObjectActionHandlerRegistrationId = table.Column<int>(nullable: false),
                    ModificationsJson = table.Column<string>(nullable: true),
                    OrganizationId = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ActionHandlerRegistrationMetadata", x => x.Id);
                    table.ForeignKey(
                        name: "FK_ActionHandlerRegistrationMetadata_ActionHandlerRegistrations_DataObjectActionHandlerRegistrationId",
                        column: x => x.DataObjectActionHandlerRegistrationId,
                        principalTable: "ActionHandlerRegistrations",
                        principalColumn: "Id",
                        principalSchema: "InterfaceApi",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_ActionHandlerRegistrationMetadata_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        principalSchema: "dbo",
                        onDelete: ReferentialAction.Cascade);
                },
                schema: "InterfaceApi");

            // The indexes are restored before the foreign keys that use them, which matches the
            // shape Up removed.
            migrationBuilder.CreateIndex(
                name: "IX_ActionHandlerRegistrations_DataObjectActionId",
                table: "ActionHandlerRegistrations",
                column: "DataObjectActionId",
                schema: "InterfaceApi");

            migrationBuilder.CreateIndex(
                name: "IX_ActionHandlerRegistrations_OrganizationId",
                table: "ActionHandlerRegistrations",
                column: "OrganizationId",
                schema: "InterfaceApi");

            migrationBuilder.CreateIndex(
                name: "IX_ActionHandlerRegistrationMetadata_DataObjectActionHandlerRegistrationId",
                table: "ActionHandlerRegistrationMetadata",
                column: "DataObjectActionHandlerRegistrationId",
                schema: "InterfaceApi");

            migrationBuilder.CreateIndex(
                name: "IX_ActionHandlerRegistrationMetadata_OrganizationId",
                table: "ActionHandlerRegistrationMetadata",
                column: "OrganizationId",
                schema: "InterfaceApi");

            // Cascade means that deleting an action deletes the registrations that point to it.
            // This constraint checks every existing row when it is added, so it relies on the
            // update above.
            migrationBuilder.AddForeignKey(
                name: "FK_ActionHandlerRegistrations_Actions_DataObjectActionId",
                table: "ActionHandlerRegistrations",
                column: "DataObjectActionId",
                principalTable: "Actions",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade,
                principalSchema: "InterfaceApi",
                schema: "InterfaceApi");

            // Restrict blocks deleting an organization while any registration references it, but
            // rows with a NULL OrganizationId are not checked.
            migrationBuilder.AddForeignKey(
                name: "FK_ActionHandlerRegistrations_Organizations_OrganizationId",
                table: "ActionHandlerRegistrations",
                column: "OrganizationId",
                principalTable: "Organizations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict,
                principalSchema: "dbo",
                schema: "InterfaceApi");
        }
    }
}
