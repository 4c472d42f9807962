/*
 * Adds a nullable DataObjectId column to InterfaceApi.Requests, indexes it and ties it by foreign
 * key to DataObjects.Id. Down undoes these steps in reverse order.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Velrilin.Core;

namespace Velrilin.Core.Migrations
{
    public partial class AddDataObjectId : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column comes first so that the index and key below have something to reference.
            // It is nullable, so existing request rows get null and need no matching data object.
            migrationBuilder.AddColumn<int>(
                name: "DataObjectId",
                schema: "InterfaceApi",
                table: "Requests",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_Requests_DataObjectId",
                schema: "InterfaceApi",
                table: "Requests",
                column: "DataObjectId");

            // Restrict makes deleting a data object that a request still references fail rather
            // than cascade to the request.
            migrationBuilder.AddForeignKey(
                name: "FK_Requests_DataObjects_DataObjectId",
                schema: "InterfaceApi",
                table: "Requests",
                column: "DataObjectId",
                principalSchema: "InterfaceApi",
                principalTable: "DataObjects",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key is dropped first because the column it constrains cannot be removed
            // while the key exists.
            migrationBuilder.DropForeignKey(
                name: "FK_Requests_DataObjects_DataObjectId",
                schema: "InterfaceApi",
                table: "Requests");

            migrationBuilder.DropIndex(
                name: "IX_Requests_DataObjectId",
                schema: "InterfaceApi",
                table: "Requests");

            migrationBuilder.DropColumn(
                name: "DataObjectId",
                schema: "InterfaceApi",
                table: "Requests");
        }
    }
}
