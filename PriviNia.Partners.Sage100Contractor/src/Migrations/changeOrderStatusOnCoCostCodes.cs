/*
 * Adds a required integer ChangeOrderStatus column to both change-order cost-code detail tables in
 * Up, and Down drops them again in the reverse order.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class changeOrderStatusOnCoCostCodes : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(changeOrderStatusOnCoCostCodes));
        
        /// <summary>
        /// EF stores this Id in its migration history and sorts migrations by it, so it must not
        /// change after the migration has run.
        /// </summary>
        string IMigrationMetadata.Id
        {
            get { return "201806120353361_changeOrderStatusOnCoCostCodes"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            // The column is non-nullable with no default given; EF's SQL Server generator then
            // adds it with the int default, so rows already present read 0.
            AddColumn("dbo.ChangeOrderDetailCostCodes", "ChangeOrderStatus", c => c.Int(nullable: false));
            AddColumn("dbo.ChangeOrderPrimeDetailCostCodes", "ChangeOrderStatus", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.ChangeOrderPrimeDetailCostCodes", "ChangeOrderStatus");
            DropColumn("dbo.ChangeOrderDetailCostCodes", "ChangeOrderStatus");
        }
    }
}
