/*
 * Up adds the RealTimeActionProcessingOptOuts table in the InterfaceApi schema, with an identity
 * key and a unique index over each subscriber and partner system pair. Down reverses it by
 * dropping the table.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Velrilin.Core.Migrations
{
    public partial class AddRealTimeActionProcessingOptOuts : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "RealTimeActionProcessingOptOuts",
                schema: "InterfaceApi",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn),
                    SubscriberId = table.Column<int>(nullable: false),
                    PartnerSystemId = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_RealTimeActionProcessingOptOuts", x => x.Id);
                });

            // This runs after CreateTable because it indexes that table. Being unique, it allows
            // each SubscriberId and PartnerSystemId pair only once, so inserting a second row
            // with, say, subscriber 5 and partner 9 fails.
            migrationBuilder.CreateIndex(
                name: "IX_RealTimeActionProcessingOptOuts_SubscriberId_PartnerSystemId",
                schema: "InterfaceApi",
                table: "RealTimeActionProcessingOptOuts",
                columns: new[] { "SubscriberId", "PartnerSystemId" },
                unique: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its primary key and index, so no separate DropIndex
            // is needed.
            migrationBuilder.DropTable(
                name: "RealTimeActionProcessingOptOuts",
                schema: "InterfaceApi");
        }
    }
}
