/*
 * Widens Jobs.MasterContractKeyId from int to long, and downgrade narrows it back to int.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class intToLong : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.Jobs", "MasterContractKeyId", c => c.Long());
        }
        
        public override void Down()
        {
            // Any value beyond the int range makes the narrowing fail.
            AlterColumn("dbo.Jobs", "MasterContractKeyId", c => c.Int());
        }
    }
}
