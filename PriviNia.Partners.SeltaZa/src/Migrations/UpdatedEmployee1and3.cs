namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class UpdatedEmployee1and3 : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(UpdatedEmployee1and3));
        
        string IMigrationMetadata.Id
        {
            get { return "201709202101466_UpdatedEmployee1and3"; }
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
            AddColumn("dbo.EmployeeMC3", "Pref_Shift", c => c.String());
            AddColumn("dbo.Employees", "Department_Code", c => c.String());
            AddColumn("dbo.Employees", "Union_Code", c => c.String());
            AddColumn("dbo.Employees", "Wage_Class", c => c.String());
            AddColumn("dbo.Employees", "Occupation", c => c.String());
            AddColumn("dbo.Employees", "Trade", c => c.String());
            AddColumn("dbo.Employees", "Supervisor_Code", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Employees", "Supervisor_Code");
            DropColumn("dbo.Employees", "Trade");
            DropColumn("dbo.Employees", "Occupation");
            DropColumn("dbo.Employees", "Wage_Class");
            DropColumn("dbo.Employees", "Union_Code");
            DropColumn("dbo.Employees", "Department_Code");
            DropColumn("dbo.EmployeeMC3", "Pref_Shift");
        }
    }
}
