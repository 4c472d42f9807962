/*
 * Extends dbo.JcmMasterCostCodeTmLites with fifteen optional columns in an Entity Framework 6
 * code-based migration: Up adds them and Down removes them. The other half of this partial class
 * supplies the migration Id and the Target model snapshot, which it reads from resources.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class callapsedMigrationsLastHope : DbMigration
    {
        /// <summary>
        /// Every column is created nullable because no column builder here sets nullable: false, so
        /// existing rows get NULL and the table needs no default values.
        /// </summary>
        public override void Up()
        {
            // String columns with no maxLength map to nvarchar(max) on SQL Server.
            AddColumn("dbo.JcmMasterCostCodeTmLites", "Accumulate_As", c => c.String());
            // The two estimate columns are nullable doubles, which map to float on SQL Server.
            AddColumn("dbo.JcmMasterCostCodeTmLites", "Revised_Prodctn_Units_Est", c => c.Double());
            AddColumn("dbo.JcmMasterCostCodeTmLites", "Total_Labor_Units_Est", c => c.Double());
            // Category_1 to Category_12 are twelve separate text columns, so changing their count
            // means editing both Up and Down.
            AddColumn("dbo.JcmMasterCostCodeTmLites", "Category_1", c => c.String());
            AddColumn("dbo.JcmMasterCostCodeTmLites", "Category_2", c => c.String());
            AddColumn("dbo.JcmMasterCostCodeTmLites", "Category_3", c => c.String());
            AddColumn("dbo.JcmMasterCostCodeTmLites", "Category_4", c => c.String());
            AddColumn("dbo.JcmMasterCostCodeTmLites", "Category_5", c => c.String());
            AddColumn("dbo.JcmMasterCostCodeTmLites", "Category_6", c => c.String());
            AddColumn("dbo.JcmMasterCostCodeTmLites", "Category_7", c => c.String());
            AddColumn("dbo.JcmMasterCostCodeTmLites", "Category_8", c => c.String());
            AddColumn("dbo.JcmMasterCostCodeTmLites", "Category_9", c => c.String());
            AddColumn("dbo.JcmMasterCostCodeTmLites", "Category_10", c => c.String());
            AddColumn("dbo.JcmMasterCostCodeTmLites", "Category_11", c => c.String());
            AddColumn("dbo.JcmMasterCostCodeTmLites", "Category_12", c => c.String());
        }
        
        /// <summary>
        /// Reverses Up, and any data stored in these fifteen columns is lost when they are dropped.
        /// </summary>
        public override void Down()
        {
            // Drops run in the reverse of the add order, so Down mirrors Up step for step.
            DropColumn("dbo.JcmMasterCostCodeTmLites", "Category_12");
            DropColumn("dbo.JcmMasterCostCodeTmLites", "Category_11");
            DropColumn("dbo.JcmMasterCostCodeTmLites", "Category_10");
            DropColumn("dbo.JcmMasterCostCodeTmLites", "Category_9");
            DropColumn("dbo.JcmMasterCostCodeTmLites", "Category_8");
            DropColumn("dbo.JcmMasterCostCodeTmLites", "Category_7");
            DropColumn("dbo.JcmMasterCostCodeTmLites", "Category_6");
            DropColumn("dbo.JcmMasterCostCodeTmLites", "Category_5");
            DropColumn("dbo.JcmMasterCostCodeTmLites", "Category_4");
            DropColumn("dbo.JcmMasterCostCodeTmLites", "Category_3");
            DropColumn("dbo.JcmMasterCostCodeTmLites", "Category_2");
            DropColumn("dbo.JcmMasterCostCodeTmLites", "Category_1");
            DropColumn("dbo.JcmMasterCostCodeTmLites", "Total_Labor_Units_Est");
            DropColumn("dbo.JcmMasterCostCodeTmLites", "Revised_Prodctn_Units_Est");
            DropColumn("dbo.JcmMasterCostCodeTmLites", "Accumulate_As");
        }
    }
}
