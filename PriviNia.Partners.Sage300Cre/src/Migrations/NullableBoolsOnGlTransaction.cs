/*
 * Entity Framework migration that lets two intercompany summary flags on the GL transactions table
 * hold nulls, and makes them required booleans again on rollback.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class NullableBoolsOnGlTransaction : DbMigration
    {
        public override void Up()
        {
            // Omitting the nullable argument leaves the column nullable.
            AlterColumn("dbo.GlTransactions", "IntercompanyPayable_Summary", c => c.Boolean());
            AlterColumn("dbo.GlTransactions", "IntercompanyReceivable_Summary", c => c.Boolean());
        }
        
        public override void Down()
        {
            // Rollback fails if either column holds a NULL in any row by then.
            AlterColumn("dbo.GlTransactions", "IntercompanyReceivable_Summary", c => c.Boolean(nullable: false));
            AlterColumn("dbo.GlTransactions", "IntercompanyPayable_Summary", c => c.Boolean(nullable: false));
        }
    }
}
