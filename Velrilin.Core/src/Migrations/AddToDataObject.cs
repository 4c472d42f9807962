/*
 * Extends the schema so a stored request can point at an action, and adds a table that records
 * runs of an action for a request and a subscriber. Up adds a nullable action link to
 * InterfaceApi.Requests, creates ActionInstances in the default schema with its keys and indexes,
 * then ties the new column to Actions. Down undoes these steps in reverse dependency order, so no
 * constraint or index is left pointing at a removed column or table.
 */
using System;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Velrilin.Core.Migrations
{
    public partial class AddToDataObject : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in Requests take NULL without needing a default, and a
            // request with no action stays valid.
            migrationBuilder.AddColumn<int>(
                name: "DataObjectActionId",
                schema: "InterfaceApi",
                table: "Requests",
                nullable: true);

            // No schema is given, so this table lands in the default schema while the tables it
            // references sit in InterfaceApi and Platform.
            migrationBuilder.CreateTable(
                name: "ActionInstances",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn),
                    ActionInstanceId = table.Column<Guid>(nullable: false),
                    CreatedUtc = table.Column<DateTime>(nullable: false),
                    DataObjectActionId = table.Column<int>(nullable: false),
                    InputJson = table.Column<string>(nullable: true),
                    InterfaceRequestId = table.Column<int>(nullable: false),
                    ModifiedUtc = table.Column<DateTime>(nullable: false),
                    OutputJson = table.Column<string>(nullable: true),
                    Status = table.Column<int>(nullable: false),
                    SubscriberId = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ActionInstances", x => x.Id);
                    // All three links cascade: deleting an Action, a Request or a Subscriber also
                    // deletes every ActionInstances row that refers to it.
                    table.ForeignKey(
                        name: "FK_ActionInstances_Actions_DataObjectActionId",
                        column: x => x.DataObjectActionId,
                        principalSchema: "InterfaceApi",
                        principalTable: "Actions",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_ActionInstances_Requests_InterfaceRequestId",
                        column: x => x.InterfaceRequestId,
                        principalSchema: "InterfaceApi",
                        principalTable: "Requests",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_ActionInstances_Subscribers_SubscriberId",
                        column: x => x.SubscriberId,
                        principalSchema: "Platform",
                        principalTable: "Subscribers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Indexes the new Requests column; the next three index each ActionInstances foreign
            // key so lookups by them need no table scan.
            migrationBuilder.CreateIndex(
                name: "IX_Requests_DataObjectActionId",
                schema: "InterfaceApi",
                table: "Requests",
                column: "DataObjectActionId");

            migrationBuilder.CreateIndex(
                name: "IX_ActionInstances_DataObjectActionId",
                table: "ActionInstances",
                column: "DataObjectActionId");

            migrationBuilder.CreateIndex(
                name: "IX_ActionInstances_InterfaceRequestId",
                table: "ActionInstances",
                column: "InterfaceRequestId");

            migrationBuilder.CreateIndex(
                name: "IX_ActionInstances_SubscriberId",
                table: "ActionInstances",
                column: "SubscriberId");

            // Added last, once the column and its index exist. Restrict makes the database reject
            // deleting an Action while any Request still points at it, unlike the cascading links
            // above.
            migrationBuilder.AddForeignKey(
                name: "FK_Requests_Actions_DataObjectActionId",
                schema: "InterfaceApi",
                table: "Requests",
                column: "DataObjectActionId",
                principalSchema: "InterfaceApi",
                principalTable: "Actions",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropped first, because the column it covers cannot be removed while this constraint
            // still refers to it.
            migrationBuilder.DropForeignKey(
                name: "FK_Requests_Actions_DataObjectActionId",
                schema: "InterfaceApi",
                table: "Requests");

            // Dropping the table also removes its own keys and indexes, so they need no separate
            // steps.
            migrationBuilder.DropTable(
                name: "ActionInstances");

            // The index goes before the column, since SQL Server will not drop a column an index
            // still uses.
            migrationBuilder.DropIndex(
                name: "IX_Requests_DataObjectActionId",
                schema: "InterfaceApi",
                table: "Requests");

            migrationBuilder.DropColumn(
                name: "DataObjectActionId",
                schema: "InterfaceApi",
                table: "Requests");
        }
    }
}
