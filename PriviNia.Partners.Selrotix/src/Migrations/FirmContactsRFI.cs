namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class FirmContactsRFI : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(FirmContactsRFI));
        
        string IMigrationMetadata.Id
        {
            get { return "201702130105520_FirmContactsRFI"; }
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
                "dbo.PmRequestForInfoes",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Number = c.Int(nullable: false),
                        SsNumber = c.String(),
                        MessageType = c.String(),
                        LastMessageKey = c.String(),
                        CreateDateTime = c.DateTime(nullable: false),
                        JobServer = c.Int(nullable: false),
                        JobId = c.Int(nullable: false),
                        Job_Section = c.Int(nullable: false),
                        Job_SubSection = c.Int(nullable: false),
                        Job_Discipline = c.String(),
                        Job_AddOn = c.Int(nullable: false),
                        Job_ServiceDbId = c.Int(nullable: false),
                        OwningFirmServerId = c.Int(nullable: false),
                        OwningFirmKey = c.String(),
                        OwningFirmServiceDbId = c.Int(nullable: false),
                        ReqFirmServerId = c.Int(nullable: false),
                        ReqFirmKey = c.String(),
                        ReqFirmServiceDbId = c.Int(nullable: false),
                        ReqFirmName = c.String(),
                        ReqContactServerId = c.Int(nullable: false),
                        ReqContactKey = c.String(),
                        ReqContactServiceDbId = c.Int(nullable: false),
                        ReqContactName = c.String(),
                        IsSent = c.Boolean(nullable: false),
                        IsBackCharge = c.Boolean(nullable: false),
                        IsConstruction = c.Boolean(nullable: false),
                        NotSendReason = c.String(),
                        Message = c.String(),
                        Notes = c.String(),
                        Priority = c.Int(nullable: false),
                        Status = c.Int(nullable: false),
                        SentBy = c.String(),
                        Sequence = c.Int(nullable: false),
                        DueDate = c.DateTime(nullable: false),
                        RfiAttachmentFilename = c.String(),
                        AssignedContactServerId = c.Int(nullable: false),
                        AssignedContactKey = c.String(),
                        AssignedContactServiceDbId = c.Int(nullable: false),
                        AssignedContactDesc = c.String(),
                        AssignedFirmName = c.String(),
                        AssignedFirmAddress = c.String(),
                        AssignedFirmCity = c.String(),
                        AssignedFirmState = c.String(),
                        AssignedFirmZip = c.String(),
                        AssignedFirmCountry = c.String(),
                        AssignedContactNumber = c.String(),
                        AssignedContactFax = c.String(),
                        AssignedContactEmail = c.String(),
                        AssignedRepliesIncludeCc = c.Boolean(nullable: false),
                        ClosedDate = c.DateTime(nullable: false),
                        ProbCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ProbTime = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Cost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CostAuthBy = c.DateTime(nullable: false),
                        Time = c.DateTime(nullable: false),
                        TimeAuthBy = c.DateTime(nullable: false),
                        BackCharge = c.String(),
                        Attachments = c.String(),
                        BulletinMarkup = c.Boolean(nullable: false),
                        RejectReasons = c.Int(nullable: false),
                        CustomTagKey = c.Int(nullable: false),
                        CustomTagServiceDbId = c.Int(nullable: false),
                        RespondingFirmServerId = c.Int(nullable: false),
                        RespondingFirmKey = c.String(),
                        RespondingFirmServiceDbId = c.Int(nullable: false),
                        RespondingFirmName = c.String(),
                        ResponseContactServerId = c.Int(nullable: false),
                        ResponseContactKey = c.String(),
                        ResponseContactServiceDbId = c.Int(nullable: false),
                        ResponseContactName = c.String(),
                        IsSelfNoDatabaseChange1 = c.Boolean(nullable: false),
                        IsSelfNoDatabaseChange2 = c.Boolean(nullable: false),
                        Batch = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.PmFirmContacts", t => t.AssignedContactServiceDbId)
                .ForeignKey("dbo.Jobs", t => t.Job_ServiceDbId, cascadeDelete: true)
                .ForeignKey("dbo.Firms", t => t.OwningFirmServiceDbId)
                .ForeignKey("dbo.Firms", t => t.ReqFirmServiceDbId)
                .ForeignKey("dbo.PmFirmContacts", t => t.ReqContactServiceDbId)
                .ForeignKey("dbo.PmFirmContacts", t => t.ResponseContactServiceDbId)
                .ForeignKey("dbo.Firms", t => t.RespondingFirmServiceDbId)
                .Index(t => t.Job_ServiceDbId)
                .Index(t => t.OwningFirmServiceDbId)
                .Index(t => t.ReqFirmServiceDbId)
                .Index(t => t.ReqContactServiceDbId)
                .Index(t => t.AssignedContactServiceDbId)
                .Index(t => t.ResponseContactServiceDbId)
                .Index(t => t.RespondingFirmServiceDbId);
            
            CreateTable(
                "dbo.PmRfiResponses",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        SdbRespondContactId = c.Int(nullable: false),
                        SdbRespondFirmId = c.Int(nullable: false),
                        SdbRecievingContactId = c.Int(nullable: false),
                        SdbRecievingFirmId = c.Int(nullable: false),
                        IsBackCharge = c.Boolean(nullable: false),
                        IsConstruction = c.Boolean(nullable: false),
                        IsSent = c.Boolean(nullable: false),
                        Sequence = c.Int(nullable: false),
                        ProbCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ProbTime = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Cost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CostAuthBy = c.DateTime(nullable: false),
                        Message = c.String(),
                        Notes = c.String(),
                        NotSendReason = c.String(),
                        Number = c.Int(nullable: false),
                        SentBy = c.String(nullable: false, maxLength: 128),
                        MessageType = c.String(),
                        SsNumber = c.String(),
                        LastMessageKey = c.String(),
                        CreateDateTime = c.DateTime(nullable: false),
                        SentDate = c.DateTime(nullable: false),
                        Time = c.DateTime(nullable: false),
                        TimeAuthBy = c.DateTime(nullable: false),
                        BackCharge = c.String(),
                        Attachments = c.String(),
                        SdbRfiId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.PmRequestForInfoes", t => t.SdbRfiId, cascadeDelete: true)
                .ForeignKey("dbo.PmFirmContacts", t => t.SdbRespondContactId)
                .ForeignKey("dbo.Firms", t => t.SdbRespondFirmId)
                .ForeignKey("dbo.PmFirmContacts", t => t.SdbRecievingContactId)
                .ForeignKey("dbo.Firms", t => t.SdbRecievingFirmId)
                .Index(t => t.SdbRespondContactId)
                .Index(t => t.SdbRespondFirmId)
                .Index(t => t.SdbRecievingContactId)
                .Index(t => t.SdbRecievingFirmId)
                .Index(t => t.SdbRfiId);
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.PmRfiResponses", "SdbRespondFirmId", "dbo.Firms");
            DropForeignKey("dbo.PmRfiResponses", "SdbRespondContactId", "dbo.PmFirmContacts");
            DropForeignKey("dbo.PmRfiResponses", "SdbRecievingFirmId", "dbo.Firms");
            DropForeignKey("dbo.PmRfiResponses", "SdbRecievingContactId", "dbo.PmFirmContacts");
            DropForeignKey("dbo.PmRfiResponses", "SdbRfiId", "dbo.PmRequestForInfoes");
            DropForeignKey("dbo.PmRequestForInfoes", "RespondingFirmServiceDbId", "dbo.Firms");
            DropForeignKey("dbo.PmRequestForInfoes", "ResponseContactServiceDbId", "dbo.PmFirmContacts");
            DropForeignKey("dbo.PmRequestForInfoes", "ReqContactServiceDbId", "dbo.PmFirmContacts");
            DropForeignKey("dbo.PmRequestForInfoes", "ReqFirmServiceDbId", "dbo.Firms");
            DropForeignKey("dbo.PmRequestForInfoes", "OwningFirmServiceDbId", "dbo.Firms");
            DropForeignKey("dbo.PmRequestForInfoes", "Job_ServiceDbId", "dbo.Jobs");
            DropForeignKey("dbo.PmRequestForInfoes", "AssignedContactServiceDbId", "dbo.PmFirmContacts");
            DropIndex("dbo.PmRfiResponses", new[] { "SdbRfiId" });
            DropIndex("dbo.PmRfiResponses", new[] { "SdbRespondContactId" });
            DropIndex("dbo.PmRfiResponses", new[] { "SdbRespondFirmId" });
            DropIndex("dbo.PmRfiResponses", new[] { "SdbRecievingContactId" });
            DropIndex("dbo.PmRfiResponses", new[] { "SdbRecievingFirmId" });
            DropIndex("dbo.PmRequestForInfoes", new[] { "ReqContactServiceDbId" });
            DropIndex("dbo.PmRequestForInfoes", new[] { "ReqFirmServiceDbId" });
            DropIndex("dbo.PmRequestForInfoes", new[] { "AssignedContactServiceDbId" });
            DropIndex("dbo.PmRequestForInfoes", new[] { "OwningFirmServiceDbId" });
            DropIndex("dbo.PmRequestForInfoes", new[] { "ResponseContactServiceDbId" });
            DropIndex("dbo.PmRequestForInfoes", new[] { "RespondingFirmServiceDbId" });
            DropIndex("dbo.PmRequestForInfoes", new[] { "Job_ServiceDbId" });
            DropTable("dbo.PmRfiResponses");
            DropTable("dbo.PmRequestForInfoes");
        }
    }
}
