/*
 * Creates the OrganizationConnectors table, which links rows of dbo.Connectors to rows of
 * dbo.Organizations with an optional Config string per link, and drops it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;

namespace Velrilin.Core.Migrations
{
    public partial class AddOrganizationConnectors : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "OrganizationConnectors",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn),
                    ConnectorId = table.Column<int>(nullable: false),
                    OrganizationId = table.Column<int>(nullable: false),
                    Config = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OrganizationConnectors", x => x.Id);
                    // Cascade means deleting a connector deletes every link row that points at it;
                    // the organization key below behaves the same way.
                    table.ForeignKey(
                        name: "FK_OrganizationConnectors_Connectors_ConnectorId",
                        column: x => x.ConnectorId,
                        principalSchema: "dbo",
                        principalTable: "Connectors",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_OrganizationConnectors_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalSchema: "dbo",
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Each foreign key column gets its own index to support lookups from either side.
            // Neither index is unique, so the same organization and connector pair may be stored
            // more than once.
            migrationBuilder.CreateIndex(
                name: "IX_OrganizationConnectors_ConnectorId",
                table: "OrganizationConnectors",
                column: "ConnectorId");

            migrationBuilder.CreateIndex(
                name: "IX_OrganizationConnectors_OrganizationId",
                table: "OrganizationConnectors",
                column: "OrganizationId");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its keys and indexes, so Down needs no separate
            // DropIndex or DropForeignKey calls.
            migrationBuilder.DropTable(
                name: "OrganizationConnectors");
        }
    }
}
