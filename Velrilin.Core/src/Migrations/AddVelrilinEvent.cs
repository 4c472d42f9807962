/*
 * Adds an Events table to the Platform schema when the migration is applied, and removes it when
 * the migration is rolled back. Up builds the table, its two optional foreign keys and one index
 * per key column. Down reverses this by dropping only the table.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;

namespace Velrilin.Core.Migrations
{
    public partial class AddVelrilinEvent : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Id is an identity column, so the database assigns it. DataObjectId, SubscriberId and
            // TargetObjectId are nullable, so an event need not refer to any of them.
            migrationBuilder.CreateTable(
                name: "Events",
                schema: "Platform",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn),
                    AfterEventData = table.Column<string>(nullable: true),
                    BeforeEventData = table.Column<string>(nullable: true),
                    CreatedUtc = table.Column<DateTime>(nullable: false),
                    DataObjectId = table.Column<int>(nullable: true),
                    EventType = table.Column<int>(nullable: false),
                    SubscriberId = table.Column<int>(nullable: true),
                    TargetObjectId = table.Column<Guid>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Events", x => x.Id);
                    // Restrict means deleting a DataObjects row fails while any event still points
                    // at it, unlike the cascading keys elsewhere in the model. The principal table
                    // is in the InterfaceApi schema, not Platform.
                    table.ForeignKey(
                        name: "FK_Events_DataObjects_DataObjectId",
                        column: x => x.DataObjectId,
                        principalSchema: "InterfaceApi",
                        principalTable: "DataObjects",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // The same rule holds for Subscribers: an event blocks deletion of its
                    // subscriber.
                    table.ForeignKey(
                        name: "FK_Events_Subscribers_SubscriberId",
                        column: x => x.SubscriberId,
                        principalSchema: "Platform",
                        principalTable: "Subscribers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Each foreign key column gets its own index, so looking up events by data object or
            // by subscriber need not scan the table.
            migrationBuilder.CreateIndex(
                name: "IX_Events_DataObjectId",
                schema: "Platform",
                table: "Events",
                column: "DataObjectId");

            migrationBuilder.CreateIndex(
                name: "IX_Events_SubscriberId",
                schema: "Platform",
                table: "Events",
                column: "SubscriberId");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table removes its keys and indexes with it, so Down needs no separate
            // drops.
            migrationBuilder.DropTable(
                name: "Events",
                schema: "Platform");
        }
    }
}
