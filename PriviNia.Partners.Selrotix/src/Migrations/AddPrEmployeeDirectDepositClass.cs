/*
 * An Entity Framework 6 migration that adds and removes a table of employee direct-deposit
 * records, each linked to a row in dbo.PrEmployees. Up creates the table with its identity key,
 * the foreign key, a unique clustered index on OrganizationId plus the key, and an index on the
 * employee column. Down takes these apart in the opposite order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddPrEmployeeDirectDepositClass : DbMigration
    {
        public override void Up()
        {
            // TenantId, AppId and PdpyvACBankAcctType are fixed-length one-character non-Unicode
            // columns. The two decimals use precision 18 and scale 2, so they hold up to 16 digits
            // before the point and two after.
            CreateTable(
                "dbo.PrEmployeeDirectDeposits",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        OrganizationId = c.Int(nullable: false),
                        PrEmployeeSdbId = c.Int(nullable: false),
                        ChangeReason = c.String(),
                        ResultReason = c.String(),
                        TenantId = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        AppId = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        PdpyvName = c.String(),
                        PdpyvACBankAcctType = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        PdpyDC = c.Decimal(precision: 18, scale: 2),
                        PdpyDC2 = c.Decimal(precision: 18, scale: 2),
                        PdpyvTransCode = c.Int(),
                        PdpyInBnkAcct = c.Int(nullable: false),
                        PdpyOutBnkAcct = c.Int(nullable: false),
                        AddDate = c.DateTime(nullable: false),
                        ChgDate = c.DateTime(nullable: false),
                        PdpyInColon = c.Int(),
                        PdpyOutColon = c.Int(),
                        PdpyOutDefltDestColon = c.Boolean(nullable: false),
                        PdpyvACRtngNo = c.String(),
                        PdpyvACBankAcct = c.String(),
                        PdpyInMCCOrg = c.DateTime(),
                        PdpyInDefltDestColon = c.Int(),
                        PdpyDefltDestColon = c.Boolean(nullable: false),
                        LinkedDate = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.PrEmployees", t => t.PrEmployeeSdbId)
                .Index(t => new { t.OrganizationId, t.ServiceDbId }, unique: true, clustered: true, name: "AK_OrganizationId_PrimaryKey")
                .Index(t => t.PrEmployeeSdbId);
        }
        
        public override void Down()
        {
            // The foreign key is dropped before the index on its column, and both indexes are
            // dropped before the table, mirroring Up in reverse.
            DropForeignKey("dbo.PrEmployeeDirectDeposits", "PrEmployeeSdbId", "dbo.PrEmployees");
            DropIndex("dbo.PrEmployeeDirectDeposits", new[] { "PrEmployeeSdbId" });
            // This index is dropped by the explicit name Up gave it. The index above had no name,
            // so it is found by its column list.
            DropIndex("dbo.PrEmployeeDirectDeposits", "AK_OrganizationId_PrimaryKey");
            DropTable("dbo.PrEmployeeDirectDeposits");
        }
    }
}
