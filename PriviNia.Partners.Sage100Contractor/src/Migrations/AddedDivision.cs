/*
 * Adds a Divisions table keyed by an auto-numbered ServiceDbId, holding division codes, names,
 * status fields and two text settings; Down removes it again.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedDivision : DbMigration
    {
        public override void Up()
        {
            // Strings with no maxLength become unbounded nullable columns; only StatusDescription
            // is capped at 128 characters, and ConnectionStatus is the only nullable number.
            CreateTable(
                "dbo.Divisions",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Division = c.String(),
                        Name = c.String(),
                        IsDeleted = c.Int(nullable: false),
                        CreateDate = c.DateTime(nullable: false),
                        ModifyDate = c.DateTime(nullable: false),
                        ConnectionStatus = c.Int(),
                        StatusDescription = c.String(maxLength: 128),
                        IsActive = c.Boolean(nullable: false),
                        GlAccountNumbersFormat = c.String(),
                        JcLaborCostCodeLastUsed = c.String(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
        }
        
        public override void Down()
        {
            // Rows are lost, and foreign keys pointing here, such as the one from CostCodes, must
            // already be gone.
            DropTable("dbo.Divisions");
        }
    }
}
