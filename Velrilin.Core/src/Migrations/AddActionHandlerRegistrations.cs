/*
 * Creates two tables in the InterfaceApi schema. ActionHandlerRegistrations rows each point at a
 * row in Actions and may also point at an organization. ActionHandlerRegistrationMetadata rows
 * each point at one registration and at a required organization. Up builds the parent table before
 * the child so the child's foreign key has a target, then indexes every foreign key column. Down
 * removes the tables in the reverse order.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Velrilin.Core.Migrations
{
    public partial class AddActionHandlerRegistrations : Migration
    {
        /// <summary>
        /// The order of steps matters: the metadata table's foreign key references
        /// ActionHandlerRegistrations, so that table has to be created first.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Id is a SQL Server identity column, so the database assigns its values.
            // OrganizationId and ConfigJson are nullable, so a registration can be stored without
            // an organization or a configuration.
            migrationBuilder.CreateTable(
                name: "ActionHandlerRegistrations",
                schema: "InterfaceApi",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn),
                    DataObjectActionId = table.Column<int>(nullable: false),
                    Type = table.Column<int>(nullable: false),
                    ConfigJson = table.Column<string>(nullable: true),
                    OrganizationId = table.Column<int>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ActionHandlerRegistrations", x => x.Id);
                    // With Cascade, deleting an Actions row deletes its registrations. Through the
                    // metadata foreign key below, it also deletes their metadata rows.
                    table.ForeignKey(
                        name: "FK_ActionHandlerRegistrations_Actions_DataObjectActionId",
                        column: x => x.DataObjectActionId,
                        principalSchema: "InterfaceApi",
                        principalTable: "Actions",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // With Restrict, deleting an organization fails while any registration still
                    // references it. Registrations whose OrganizationId is null are unaffected.
                    table.ForeignKey(
                        name: "FK_ActionHandlerRegistrations_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalSchema: "dbo",
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "ActionHandlerRegistrationMetadata",
                schema: "InterfaceApi",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn),
                    DataObjectActionHandlerRegistrationId = table.Column<int>(nullable: false),
                    OrganizationId = table.Column<int>(nullable: false),
                    MetadataConfigJson = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ActionHandlerRegistrationMetadata", x => x.Id);
                    // Deleting a registration deletes all of its metadata rows in the database, so
                    // no metadata row can outlive its registration.
                    table.ForeignKey(
                        name: "FK_ActionHandlerRegistrationMetadata_ActionHandlerRegistrations_DataObjectActionHandlerRegistrationId",
                        column: x => x.DataObjectActionHandlerRegistrationId,
                        principalSchema: "InterfaceApi",
                        principalTable: "ActionHandlerRegistrations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Here OrganizationId is non-nullable and uses Cascade, unlike in the parent
                    // table. Deleting an organization removes its metadata rows, but the Restrict
                    // key on registrations can still block the delete.
                    table.ForeignKey(
                        name: "FK_ActionHandlerRegistrationMetadata_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalSchema: "dbo",
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Each foreign key column gets its own non-unique index. This supports joins and lets
            // cascade and restrict checks find dependent rows without a table scan.
            migrationBuilder.CreateIndex(
                name: "IX_ActionHandlerRegistrationMetadata_DataObjectActionHandlerRegistrationId",
                schema: "InterfaceApi",
                table: "ActionHandlerRegistrationMetadata",
                column: "DataObjectActionHandlerRegistrationId");

            migrationBuilder.CreateIndex(
                name: "IX_ActionHandlerRegistrationMetadata_OrganizationId",
                schema: "InterfaceApi",
                table: "ActionHandlerRegistrationMetadata",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_ActionHandlerRegistrations_DataObjectActionId",
                schema: "InterfaceApi",
                table: "ActionHandlerRegistrations",
                column: "DataObjectActionId");

            migrationBuilder.CreateIndex(
                name: "IX_ActionHandlerRegistrations_OrganizationId",
                schema: "InterfaceApi",
                table: "ActionHandlerRegistrations",
                column: "OrganizationId");
        }

        /// <summary>
        /// The metadata table is dropped first because its foreign key depends on
        /// ActionHandlerRegistrations. Dropping a table also removes its indexes and its foreign
        /// keys.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "ActionHandlerRegistrationMetadata",
                schema: "InterfaceApi");

            migrationBuilder.DropTable(
                name: "ActionHandlerRegistrations",
                schema: "InterfaceApi");
        }
    }
}
