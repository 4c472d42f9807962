/*
 * Removes two tables from the database and can put them back. Up drops the table that references
 * the other before the table it references, and Down rebuilds them in the reverse order, so no
 * foreign key ever points at a missing table. Down restores structure only; rows dropped by Up are
 * not brought back.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Velrilin.Core.Migrations
{
    public partial class RemovingConnectorTables : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropped first because its ConnectorId foreign key points at Connectors. Dropping
            // Connectors first would fail while that constraint exists. No schema is named here,
            // unlike the next drop.
            migrationBuilder.DropTable(
                name: "OrganizationConnectors");

            migrationBuilder.DropTable(
                name: "Connectors",
                schema: "dbo");
        }

        /// <summary>
        /// Recreates the dropped tables as empty tables, with their keys, constraints and indexes.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Created before OrganizationConnectors because that table's foreign key needs
            // Connectors to already exist.
            migrationBuilder.CreateTable(
                name: "Connectors",
                schema: "dbo",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn),
                    CallbackPath = table.Column<string>(nullable: true),
                    RootPath = table.Column<string>(nullable: true),
                    Base = table.Column<string>(nullable: true),
                    SystemAId = table.Column<int>(nullable: false),
                    SystemBId = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Connectors", x => x.Id);
                    // With Restrict, deleting a Systems row fails while any connector still
                    // references it as SystemAId.
                    table.ForeignKey(
                        name: "FK_Connectors_Systems_SystemAId",
                        column: x => x.SystemAId,
                        principalSchema: "dbo",
                        principalTable: "Systems",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // SystemBId is guarded the same way, so each connector links two Systems rows
                    // and neither can be deleted while it exists.
                    table.ForeignKey(
                        name: "FK_Connectors_Systems_SystemBId",
                        column: x => x.SystemBId,
                        principalSchema: "dbo",
                        principalTable: "Systems",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "OrganizationConnectors",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn),
                    ApiKey = table.Column<string>(nullable: true),
                    ConnectorId = table.Column<int>(nullable: false),
                    LocalConsumerId = table.Column<string>(nullable: true),
                    OrganizationId = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OrganizationConnectors", x => x.Id);
                    // With Cascade, deleting a connector also deletes its organization links.
                    table.ForeignKey(
                        name: "FK_OrganizationConnectors_Connectors_ConnectorId",
                        column: x => x.ConnectorId,
                        principalSchema: "dbo",
                        principalTable: "Connectors",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting an organization likewise removes its connector links through this
                    // cascade.
                    table.ForeignKey(
                        name: "FK_OrganizationConnectors_Organizations_OrganizationId",
                        column: x => x.OrganizationId,
                        principalSchema: "dbo",
                        principalTable: "Organizations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // These indexes cover the two foreign key columns, so the cascade deletes above can
            // find matching rows by index.
            migrationBuilder.CreateIndex(
                name: "IX_OrganizationConnectors_ConnectorId",
                table: "OrganizationConnectors",
                column: "ConnectorId");

            migrationBuilder.CreateIndex(
                name: "IX_OrganizationConnectors_OrganizationId",
                table: "OrganizationConnectors",
                column: "OrganizationId");

            // The SystemAId and SystemBId indexes are created after the tables in Down, so they
            // have their table to attach to.
            migrationBuilder.CreateIndex(
                name: "IX_Connectors_SystemAId",
                table: "Connectors",
                column: "SystemAId",
                schema: "dbo");

            migrationBuilder.CreateIndex(
                name: "IX_Connectors_SystemBId",
                table: "Connectors",
                column: "SystemBId",
                schema: "dbo");
        }
    }
}
