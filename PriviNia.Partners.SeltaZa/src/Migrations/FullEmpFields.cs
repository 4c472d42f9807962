namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class FullEmpFields : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(FullEmpFields));
        
        string IMigrationMetadata.Id
        {
            get { return "201612232239034_FullEmpFields"; }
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
            this.CreateTable(
                "dbo.EmployeeDates",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        EmployeeId = c.String(),
                        LODE = c.DateTime(nullable: false),
                        DateTimeChanged = c.String(),
                        SignatureId = c.String(),
                        ConsecutiveScreenAttempt = c.Int(nullable: false),
                        StateCode = c.String(maxLength: 3),
                        Comment = c.String(maxLength: 300),
                        ExportedDate = c.DateTime(nullable: false),
                        ProcessedDate = c.DateTime(nullable: false),
                        DeleteStatus = c.Int(),
                        Failed = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            this.CreateTable(
                "dbo.EmployeeMC3",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        EmployeeID = c.String(),
                        ReportingLOB = c.String(),
                        EmployeeNumber = c.Int(nullable: false),
                        Zip = c.String(maxLength: 3),
                        DateAdded = c.String(maxLength: 300),
                        ExportedDate = c.DateTime(nullable: false),
                        DateTimeChanged = c.DateTime(nullable: false),
                        EmployeeNumberBillable = c.Int(),
                        Failed = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            AddColumn("dbo.Employees", "MiddleName", c => c.String());
            AddColumn("dbo.Employees", "AnnualPayRate", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.Employees", "Sex", c => c.String());
            AddColumn("dbo.Employees", "EffectiveDateTime", c => c.DateTime(nullable: false));
            AddColumn("dbo.Employees", "Title", c => c.String());
            AddColumn("dbo.Employees", "EmploymentStatus", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Employees", "EmploymentStatus");
            DropColumn("dbo.Employees", "Title");
            DropColumn("dbo.Employees", "EffectiveDateTime");
            DropColumn("dbo.Employees", "Sex");
            DropColumn("dbo.Employees", "AnnualPayRate");
            DropColumn("dbo.Employees", "MiddleName");
            DropTable("dbo.EmployeeMC3");
            DropTable("dbo.EmployeeDates");
        }
    }
}
