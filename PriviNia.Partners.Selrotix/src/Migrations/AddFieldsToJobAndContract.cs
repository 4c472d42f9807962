/*
 * Adds three nullable integer columns to master contracts, two of which become indexed foreign
 * keys to customers and job master departments. Down undoes this in reverse: constraints first,
 * then indexes, then columns.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddFieldsToJobAndContract : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.MasterContracts", "JobMasterDepartment_ServiceDbId", c => c.Int());
            AddColumn("dbo.MasterContracts", "Customer_ServiceDbId", c => c.Int());
            // Unlike the two columns above, this one is a plain value: no index or foreign key is
            // created for it.
            AddColumn("dbo.MasterContracts", "CustomerKeyId", c => c.Int());
            CreateIndex("dbo.MasterContracts", "JobMasterDepartment_ServiceDbId");
            CreateIndex("dbo.MasterContracts", "Customer_ServiceDbId");
            // These constraints come after the columns and indexes they depend on, so the
            // statements must run in this order.
            AddForeignKey("dbo.MasterContracts", "Customer_ServiceDbId", "dbo.Customers", "ServiceDbId");
            AddForeignKey("dbo.MasterContracts", "JobMasterDepartment_ServiceDbId", "dbo.JobMasterDepartments", "ServiceDbId");
        }
        
        public override void Down()
        {
            // The foreign keys go before the indexes and columns, since a column still referenced
            // by a constraint cannot be dropped.
            DropForeignKey("dbo.MasterContracts", "JobMasterDepartment_ServiceDbId", "dbo.JobMasterDepartments");
            DropForeignKey("dbo.MasterContracts", "Customer_ServiceDbId", "dbo.Customers");
            DropIndex("dbo.MasterContracts", new[] { "Customer_ServiceDbId" });
            DropIndex("dbo.MasterContracts", new[] { "JobMasterDepartment_ServiceDbId" });
            DropColumn("dbo.MasterContracts", "CustomerKeyId");
            DropColumn("dbo.MasterContracts", "Customer_ServiceDbId");
            DropColumn("dbo.MasterContracts", "JobMasterDepartment_ServiceDbId");
        }
    }
}
