namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class CreatedWageClass : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CreatedWageClass));
        
        string IMigrationMetadata.Id
        {
            get { return "201709202057169_CreatedWageClass"; }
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
                "dbo.WageClasses",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Dept_No = c.String(),
                        Class_Code = c.String(),
                        Class_Desc = c.String(),
                        Class_Type = c.String(),
                        Incentive_Code = c.String(),
                        Incentive_Desc = c.String(),
                        Premium_Code = c.String(),
                        Premium_Desc = c.String(),
                        Location = c.Int(nullable: false),
                        Work_Class = c.String(maxLength: 3),
                        Wage_Text = c.String(maxLength: 300),
                        Last_Modified = c.DateTime(nullable: false),
                        Updated_At = c.DateTime(nullable: false),
                        Std_Hours_Per = c.Int(),
                        Active = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.WageClasses");
        }
    }
}
