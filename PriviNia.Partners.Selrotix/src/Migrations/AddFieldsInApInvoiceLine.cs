/*
 * Extends dbo.ApInvoiceLineVps with thirteen columns on Up, and Down drops the same thirteen in
 * reverse order. Integer columns are declared non-nullable while string columns are left nullable.
 * The partial metadata half of the class supplies the Id that orders this migration among the
 * others.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddFieldsInApInvoiceLine : DbMigration
    {
        public override void Up()
        {
            // Each c.Int(nullable: false) column must hold a value in every existing row, while
            // each c.String() sets no length or nullability and so allows null.
            AddColumn("dbo.ApInvoiceLineVps", "EMCType", c => c.Int(nullable: false));
            AddColumn("dbo.ApInvoiceLineVps", "Equip", c => c.String());
            AddColumn("dbo.ApInvoiceLineVps", "JCCo", c => c.Int(nullable: false));
            AddColumn("dbo.ApInvoiceLineVps", "JCCType", c => c.Int(nullable: false));
            AddColumn("dbo.ApInvoiceLineVps", "Loc", c => c.String());
            AddColumn("dbo.ApInvoiceLineVps", "Material", c => c.String());
            AddColumn("dbo.ApInvoiceLineVps", "Notes", c => c.String());
            AddColumn("dbo.ApInvoiceLineVps", "Scope", c => c.Int(nullable: false));
            AddColumn("dbo.ApInvoiceLineVps", "SMCostType", c => c.Int(nullable: false));
            AddColumn("dbo.ApInvoiceLineVps", "SMWorkOrder", c => c.Int(nullable: false));
            AddColumn("dbo.ApInvoiceLineVps", "WO", c => c.String());
            AddColumn("dbo.ApInvoiceLineVps", "WOItem", c => c.Int(nullable: false));
            AddColumn("dbo.ApInvoiceLineVps", "UM", c => c.String());
        }
        
        /// <summary>
        /// Drops run in the reverse of the Up order, and any data written to these thirteen columns
        /// is lost on rollback.
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.ApInvoiceLineVps", "UM");
            DropColumn("dbo.ApInvoiceLineVps", "WOItem");
            DropColumn("dbo.ApInvoiceLineVps", "WO");
            DropColumn("dbo.ApInvoiceLineVps", "SMWorkOrder");
            DropColumn("dbo.ApInvoiceLineVps", "SMCostType");
            DropColumn("dbo.ApInvoiceLineVps", "Scope");
            DropColumn("dbo.ApInvoiceLineVps", "Notes");
            DropColumn("dbo.ApInvoiceLineVps", "Material");
            DropColumn("dbo.ApInvoiceLineVps", "Loc");
            DropColumn("dbo.ApInvoiceLineVps", "JCCType");
            DropColumn("dbo.ApInvoiceLineVps", "JCCo");
            DropColumn("dbo.ApInvoiceLineVps", "Equip");
            DropColumn("dbo.ApInvoiceLineVps", "EMCType");
        }
    }
}
