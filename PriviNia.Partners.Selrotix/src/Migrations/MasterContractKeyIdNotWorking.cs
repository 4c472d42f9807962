/*
 * Turns Jobs.MasterContractKeyId from long back to int, undoing intToLong, and downgrade restores
 * long.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class MasterContractKeyIdNotWorking : DbMigration
    {
        public override void Up()
        {
            // Any stored value beyond the int range makes this alteration fail.
            AlterColumn("dbo.Jobs", "MasterContractKeyId", c => c.Int());
        }
        
        public override void Down()
        {
            AlterColumn("dbo.Jobs", "MasterContractKeyId", c => c.Long());
        }
    }
}
