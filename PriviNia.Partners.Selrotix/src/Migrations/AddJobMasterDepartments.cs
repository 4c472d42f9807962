/*
 * Renames the existing Departments table to ServiceManagementDepartments, creates a separate
 * JobMasterDepartments table, and gives Jobs a Department text column; Down reverses each step in
 * the opposite order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddJobMasterDepartments : DbMigration
    {
        public override void Up()
        {
            // Renaming rather than dropping keeps the existing department rows, now under the new
            // table name.
            RenameTable(name: "dbo.Departments", newName: "ServiceManagementDepartments");
            // ServiceDbId is the identity primary key, so the database assigns it; the two
            // template ids and both date stamps are required.
            CreateTable(
                "dbo.JobMasterDepartments",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Number = c.String(),
                        Description = c.String(),
                        FunctionalMgr = c.String(),
                        SecondaryFunctMgr = c.String(),
                        GroupCode = c.String(),
                        NaceCode = c.String(),
                        HumanResTemplateId = c.Int(nullable: false),
                        ControllingOfficeTemplateId = c.Int(nullable: false),
                        ChkUpd = c.DateTime(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        WageOvhdCreditAcct = c.Int(),
                        OvhdCreditAcct = c.Int(),
                        ModifiedDate = c.DateTime(),
                        RecordId = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // Department is a plain string column with no foreign key to JobMasterDepartments, so
            // the database does not check its values.
            AddColumn("dbo.Jobs", "Department", c => c.String());
        }
        
        /// <summary>
        /// The new table is dropped before the rename is undone, restoring the original Departments
        /// name.
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.Jobs", "Department");
            DropTable("dbo.JobMasterDepartments");
            RenameTable(name: "dbo.ServiceManagementDepartments", newName: "Departments");
        }
    }
}
