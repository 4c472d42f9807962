namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed partial class prod_001_PriviNiaViewpointData : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.Viewpoint_Cdcodes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        TableName = c.String(),
                        Active = c.Boolean(nullable: false),
                        Code = c.String(),
                        Description = c.String(),
                        DaysOld = c.String(),
                        DueDays = c.String(),
                        Instructions = c.String(),
                        Control = c.String(),
                        GLAcct = c.String(),
                        AccountStatus = c.String(),
                        Notes = c.String(),
                        UserId = c.String(),
                        MemoUpdated = c.String(),
                        InActive = c.String(),
                        SortOrder = c.Int(nullable: false),
                        MemoCreate = c.DateTime(),
                        MemoUpdate = c.DateTime(),
                        Company = c.String(),
                        DocManagerQueue = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Viewpoint_Jcdepmrg",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Active = c.Boolean(nullable: false),
                        Timestamp = c.Long(nullable: false),
                        Department = c.String(),
                        Notes = c.String(),
                        GLCo = c.String(),
                        InactiveJE = c.Int(nullable: false),
                        InactiveAP = c.Int(nullable: false),
                        ExpAlertListCode = c.String(),
                        AlertListCode = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Viewpoint_Records",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Active = c.Boolean(nullable: false),
                        Field01 = c.String(),
                        Field02 = c.String(),
                        Field03 = c.String(),
                        Field04 = c.String(),
                        Field05 = c.String(),
                        Field06 = c.String(),
                        Field07 = c.String(),
                        Field08 = c.String(),
                        Field09 = c.String(),
                        Field10 = c.String(),
                        Field11 = c.String(),
                        Field12 = c.String(),
                        Field13 = c.String(),
                        Field14 = c.String(),
                        Field15 = c.String(),
                        Field16 = c.String(),
                        Field17 = c.String(),
                        Field18 = c.String(),
                        Field19 = c.String(),
                        Field20 = c.String(),
                        Field21 = c.String(),
                        Field22 = c.String(),
                        Field23 = c.String(),
                        Field24 = c.String(),
                        Field25 = c.String(),
                        Field26 = c.String(),
                        Field27 = c.String(),
                        Field28 = c.String(),
                        Field29 = c.String(),
                        Field30 = c.String(),
                        Field31 = c.String(),
                        Field32 = c.String(),
                        Field33 = c.String(),
                        Field34 = c.String(),
                        Field35 = c.String(),
                        Field36 = c.String(),
                        Field37 = c.String(),
                        Field38 = c.String(),
                        Field39 = c.String(),
                        Field40 = c.String(),
                        Status = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        SortOrder = c.Int(nullable: false),
                        MemoCreate = c.DateTime(),
                        MemoUpdate = c.DateTime(),
                        Timestamp = c.Long(nullable: false),
                        RecordVersion = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.Viewpoint_Records");
            DropTable("dbo.Viewpoint_Jcdepmrg");
            DropTable("dbo.Viewpoint_Cdcodes");
        }
    }
}
