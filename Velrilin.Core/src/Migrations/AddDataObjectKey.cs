/*
 * Adds a DataObjectKeys table to the InterfaceApi schema and links Requests to it through a new
 * nullable column. Up then fills the table with one row for each existing DataObjects row. Down
 * removes these pieces again, dropping the foreign key before the table it points to.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Velrilin.Core.Migrations
{
    public partial class AddDataObjectKey : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable so existing Requests rows stay valid without a key; the seed
            // copy below leaves it null on those rows.
            migrationBuilder.AddColumn<int>(
                name: "DataObjectKeyId",
                schema: "InterfaceApi",
                table: "Requests",
                nullable: true);

            migrationBuilder.CreateTable(
                name: "DataObjectKeys",
                schema: "InterfaceApi",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn),
                    UrlPart = table.Column<string>(maxLength: 20, nullable: true),
                    Keys = table.Column<string>(nullable: true),
                    DataObjectId = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    // Id is an identity column, so the seed insert omits it and SQL Server assigns
                    // the values.
                    table.PrimaryKey("PK_DataObjectKeys", x => x.Id);
                    table.ForeignKey(
                        name: "FK_DataObjectKeys_DataObjects_DataObjectId",
                        column: x => x.DataObjectId,
                        principalSchema: "InterfaceApi",
                        principalTable: "DataObjects",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Indexes the new Requests foreign-key column so lookups and the Restrict check on
            // DataObjectKeys deletes do not scan Requests.
            migrationBuilder.CreateIndex(
                name: "IX_Requests_DataObjectKeyId",
                schema: "InterfaceApi",
                table: "Requests",
                column: "DataObjectKeyId");

            // The filter lets many rows with a null UrlPart share a DataObjectId, while non-null
            // UrlParts must be unique per DataObjectId.
            migrationBuilder.CreateIndex(
                name: "IX_DataObjectKeys_DataObjectId_UrlPart",
                schema: "InterfaceApi",
                table: "DataObjectKeys",
                columns: new[] { "DataObjectId", "UrlPart" },
                unique: true,
                filter: "[UrlPart] IS NOT NULL");

            // Restrict makes deleting a DataObjectKeys row fail while any request still references
            // it.
            migrationBuilder.AddForeignKey(
                name: "FK_Requests_DataObjectKeys_DataObjectKeyId",
                schema: "InterfaceApi",
                table: "Requests",
                column: "DataObjectKeyId",
                principalSchema: "InterfaceApi",
                principalTable: "DataObjectKeys",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            // Runs after the table exists, so each DataObjects row yields exactly one key row and
            // cannot break the unique index; Key is bracketed because it is a reserved word in
            // T-SQL.
            migrationBuilder.Sql("Insert into [InterfaceApi].[DataObjectKeys] (DataObjectId, UrlPart, Keys) (Select Id, UrlPart, [Key] from [InterfaceApi].[DataObjects])");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Must precede DropTable, since SQL Server refuses to drop a table that a foreign key
            // still references.
            migrationBuilder.DropForeignKey(
                name: "FK_Requests_DataObjectKeys_DataObjectKeyId",
                schema: "InterfaceApi",
                table: "Requests");

            migrationBuilder.DropTable(
                name: "DataObjectKeys",
                schema: "InterfaceApi");

            migrationBuilder.DropIndex(
                name: "IX_Requests_DataObjectKeyId",
                schema: "InterfaceApi",
                table: "Requests");

            migrationBuilder.DropColumn(
                name: "DataObjectKeyId",
                schema: "InterfaceApi",
                table: "Requests");
        }
    }
}
