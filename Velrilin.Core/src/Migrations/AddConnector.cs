/*
 * Creates the dbo.Connectors table, where each row links two rows of dbo.Systems through SystemAId
 * and SystemBId, and drops it again on rollback. Up creates the table with its key and both
 * foreign keys, then indexes each foreign key column. Down drops the table. The columns and
 * indexes must match the Connector entity in this migration's target model.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Velrilin.Core.Migrations
{
    public partial class AddConnector : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "Connectors",
                schema: "dbo",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn),
                    Name = table.Column<string>(nullable: true),
                    Description = table.Column<string>(nullable: true),
                    SystemAId = table.Column<int>(nullable: false),
                    SystemBId = table.Column<int>(nullable: false),
                    JsonConfig = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Connectors", x => x.Id);
                    // Restrict blocks deleting a Systems row while any connector still points to
                    // it through this column.
                    table.ForeignKey(
                        name: "FK_Connectors_Systems_SystemAId",
                        column: x => x.SystemAId,
                        principalSchema: "dbo",
                        principalTable: "Systems",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Kept as Restrict like SystemAId, because SQL Server rejects two cascade
                    // paths from Systems into one table.
                    table.ForeignKey(
                        name: "FK_Connectors_Systems_SystemBId",
                        column: x => x.SystemBId,
                        principalSchema: "dbo",
                        principalTable: "Systems",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Each foreign key column gets its own index, so connectors can be found from either
            // system without a table scan.
            migrationBuilder.CreateIndex(
                name: "IX_Connectors_SystemAId",
                schema: "dbo",
                table: "Connectors",
                column: "SystemAId");

            migrationBuilder.CreateIndex(
                name: "IX_Connectors_SystemBId",
                schema: "dbo",
                table: "Connectors",
                column: "SystemBId");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its indexes and foreign keys.
            migrationBuilder.DropTable(
                name: "Connectors",
                schema: "dbo");
        }
    }
}
