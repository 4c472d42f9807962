/*
 * Adds integer key-id columns to the SubcontractItems and Subcontracts tables in Up and removes
 * exactly those columns in Down, so the schema returns to its prior shape when this migration is
 * rolled back.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddKeyIdsToSubcontractModels : DbMigration
    {
        public override void Up()
        {
            // JobKeyId is required on both tables, while the other three SubcontractItems key ids
            // allow null.
            AddColumn("dbo.SubcontractItems", "JobKeyId", c => c.Int(nullable: false));
            AddColumn("dbo.SubcontractItems", "JobPhaseKeyId", c => c.Int());
            AddColumn("dbo.SubcontractItems", "PhaseMasterKeyId", c => c.Int());
            AddColumn("dbo.SubcontractItems", "SubcontractKeyId", c => c.Int());
            AddColumn("dbo.Subcontracts", "JobKeyId", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            // Drops run in reverse order of the adds in Up.
            DropColumn("dbo.Subcontracts", "JobKeyId");
            DropColumn("dbo.SubcontractItems", "SubcontractKeyId");
            DropColumn("dbo.SubcontractItems", "PhaseMasterKeyId");
            DropColumn("dbo.SubcontractItems", "JobPhaseKeyId");
            DropColumn("dbo.SubcontractItems", "JobKeyId");
        }
    }
}
