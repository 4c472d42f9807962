namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class SlItemsPoItemsAndChangeOrderUpdates : DbMigration
    {
        public override void Up()
        {
            // Seq is assigned by the database. A Description longer than 250 characters is
            // rejected, and OrgUnitCost keeps only two decimal places.
            CreateTable(
                "dbo.SubcontractLineItems",
                c => new
                    {
                        Seq = c.Int(nullable: false, identity: true),
                        SlItemType = c.Int(),
                        Description = c.String(maxLength: 250),
                        Remaining = c.Int(nullable: false),
                        Unit = c.String(),
                        OrgUnitCost = c.Decimal(precision: 18, scale: 2),
                        DateCreated = c.DateTime(),
                        VMSCO = c.Int(nullable: false),
                        VMSIN = c.Int(nullable: false),
                        VMSTC = c.Int(),
                        VMSTH = c.Int(),
                        VMSICO = c.Int(nullable: false),
                        CreatedDateTime = c.DateTime(nullable: false),
                        ModifiedDateTime = c.DateTime(nullable: false),
                        OriginalSeq = c.Int(),
                    })
                .PrimaryKey(t => t.Seq);
        }
        
        public override void Down()
        {
            // Dropping the table discards all its line items.
            DropTable("dbo.SubcontractLineItems");
        }
    }
}
