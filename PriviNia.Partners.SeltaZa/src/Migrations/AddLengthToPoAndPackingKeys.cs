namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddLengthToPoAndPackingKeys : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddLengthToPoAndPackingKeys));
        
        string IMigrationMetadata.Id
        {
            get { return "201905071554096_AddLengthToPoAndPackingKeys"; }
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
            AlterColumn("dbo.PackingListDetails", "PoNumber", c => c.String(maxLength: 10));
            AlterColumn("dbo.PackingListDetails", "ReceiptNumber", c => c.String(maxLength: 3));
            AlterColumn("dbo.PackingListDetails", "Sequence", c => c.String(maxLength: 14));
            AlterColumn("dbo.PackingListHeaders", "PoNumber", c => c.String(maxLength: 10));
            AlterColumn("dbo.PackingListHeaders", "ReceiptNumber", c => c.String(maxLength: 3));
            AlterColumn("dbo.PoDetails", "PoNumber", c => c.String(maxLength: 10));
            AlterColumn("dbo.PoDetails", "LineNumber", c => c.String(maxLength: 3));
            AlterColumn("dbo.PoHeaders", "PoNumber", c => c.String(maxLength: 10));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.PoHeaders", "PoNumber", c => c.String());
            AlterColumn("dbo.PoDetails", "LineNumber", c => c.String());
            AlterColumn("dbo.PoDetails", "PoNumber", c => c.String());
            AlterColumn("dbo.PackingListHeaders", "ReceiptNumber", c => c.String());
            AlterColumn("dbo.PackingListHeaders", "PoNumber", c => c.String());
            AlterColumn("dbo.PackingListDetails", "Sequence", c => c.String());
            AlterColumn("dbo.PackingListDetails", "ReceiptNumber", c => c.String());
            AlterColumn("dbo.PackingListDetails", "PoNumber", c => c.String());
        }
    }
}
