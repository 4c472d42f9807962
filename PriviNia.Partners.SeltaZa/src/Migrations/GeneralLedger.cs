namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class GeneralLedger : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(GeneralLedger));

        string IMigrationMetadata.Id
        {
            get { return "201702032349423_GeneralLedger"; }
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
            CreateTable(
                "dbo.GLTrans",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Description = c.String(),
                        Comments = c.String(),
                        AcctNo = c.String(),
                        DeptNo = c.String(),
                        InvPrefix = c.String(),
                        InvNum = c.String(),
                        TransDate = c.String(),
                        PostDate = c.String(),
                        PayableDate = c.String(),
                        TransType = c.String(),
                        SrcADBK = c.String(),
                        IRSCode = c.String(),
                        Supply = c.String(),
                        ExpType = c.String(),
                        GlareaNo = c.String(),
                        TransAmount = c.String(),
                        AllocNo = c.String(),
                        VatType = c.String(),
                        VatTotal = c.String(),
                        Hours = c.String(),
                        Qty = c.String(),
                        AmountPaid = c.String(),
                        DetailUsed = c.String(),
                        GLTransId = c.Int(nullable: false),
                        VATIncl = c.String(maxLength: 3),
                        BatchId = c.String(maxLength: 300),
                        Unposted = c.DateTime(nullable: false),
                        Posted = c.DateTime(nullable: false),
                        Master = c.Int(),
                        Sold = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.GLTrans");
        }
    }
}
