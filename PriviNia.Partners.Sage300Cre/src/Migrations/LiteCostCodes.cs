/*
 * Creates the JcmMasterCostCodeTmLites table for cost code records, keyed by a database-generated
 * ServiceDbId, and drops it on rollback. Most budget, status and flag fields are stored as text
 * rather than numbers or booleans.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class LiteCostCodes : DbMigration
    {
        public override void Up()
        {
            // ServiceDbId is the identity primary key, so Record_No is only a required integer
            // with no uniqueness constraint. Only Cost_Code_Tree is capped, at 128 characters.
            // Price_Update and Time_Stamp are required dates that every insert must supply.
            CreateTable(
                "dbo.JcmMasterCostCodeTmLites",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Record_No = c.Int(nullable: false),
                        Cost_Code = c.String(),
                        Cost_Type = c.String(),
                        Description = c.String(),
                        Is_Task = c.String(),
                        Active = c.String(),
                        Original_Budget = c.String(),
                        Current_Budget = c.String(),
                        Total_Committed = c.String(),
                        Total_Invoiced = c.String(),
                        Status = c.String(),
                        Analysis_Type = c.Int(nullable: false),
                        Price_Update = c.DateTime(nullable: false),
                        Time_Stamp = c.DateTime(nullable: false),
                        Sequence = c.Int(nullable: false),
                        Cost_Code_Tree = c.String(maxLength: 128),
                        Status_Code_1099 = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
        }
        
        /// <summary>
        /// Dropping the table discards all its rows, and running Up again recreates it empty.
        /// </summary>
        public override void Down()
        {
            DropTable("dbo.JcmMasterCostCodeTmLites");
        }
    }
}
