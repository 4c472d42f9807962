/*
 * An EF Core migration whose Up removes the link from ActionInstances to the InterfaceApi.Requests
 * table and gives Requests an indexed CreatedOn timestamp. Down rebuilds the old link and removes
 * the timestamp, in reverse order.
 */
using System;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Velrilin.Core.Migrations
{
    public partial class RemoveInterfaceApiReference : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The foreign key and then its index are dropped first, because the column cannot be
            // dropped while either still depends on it.
            migrationBuilder.DropForeignKey(
                name: "FK_ActionInstances_Requests_InterfaceRequestId",
                table: "ActionInstances");

            migrationBuilder.DropIndex(
                name: "IX_ActionInstances_InterfaceRequestId",
                table: "ActionInstances");

            migrationBuilder.DropColumn(
                name: "InterfaceRequestId",
                table: "ActionInstances");

            // The server default fills existing rows with the database's current time, so the
            // non-null column can be added to a table that already has data.
            migrationBuilder.AddColumn<DateTimeOffset>(
                name: "CreatedOn",
                schema: "InterfaceApi",
                table: "Requests",
                nullable: false,
                defaultValueSql: "sysdatetimeoffset()");

            migrationBuilder.CreateIndex(
                name: "IX_Requests_CreatedOn",
                schema: "InterfaceApi",
                table: "Requests",
                column: "CreatedOn");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_Requests_CreatedOn",
                schema: "InterfaceApi",
                table: "Requests");

            migrationBuilder.DropColumn(
                name: "CreatedOn",
                schema: "InterfaceApi",
                table: "Requests");

            // Existing rows receive 0, so the foreign key below can only be created if
            // ActionInstances is empty or Requests holds a row whose Id is 0.
            migrationBuilder.AddColumn<int>(
                name: "InterfaceRequestId",
                table: "ActionInstances",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.CreateIndex(
                name: "IX_ActionInstances_InterfaceRequestId",
                table: "ActionInstances",
                column: "InterfaceRequestId");

            // With Cascade, deleting a request also deletes the action instances that reference
            // it.
            migrationBuilder.AddForeignKey(
                name: "FK_ActionInstances_Requests_InterfaceRequestId",
                table: "ActionInstances",
                column: "InterfaceRequestId",
                principalSchema: "InterfaceApi",
                principalTable: "Requests",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
