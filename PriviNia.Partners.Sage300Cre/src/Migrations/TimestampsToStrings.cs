/*
 * Up changes the Time_Stamp column of four master tables from dates to strings with no set length.
 * Down changes them back to nullable dates, in the reverse table order.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class TimestampsToStrings : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.JcmMasterCostCodeTms", "Time_Stamp", c => c.String());
            AlterColumn("dbo.JcmMasterExtraTms", "Time_Stamp", c => c.String());
            AlterColumn("dbo.JcmMasterJobTms", "Time_Stamp", c => c.String());
            AlterColumn("dbo.PrmMasterEmployeeTms", "Time_Stamp", c => c.String());
        }
        
        public override void Down()
        {
            // Going back works only if every stored Time_Stamp text can still be converted to a
            // date by the database.
            AlterColumn("dbo.PrmMasterEmployeeTms", "Time_Stamp", c => c.DateTime());
            AlterColumn("dbo.JcmMasterJobTms", "Time_Stamp", c => c.DateTime());
            AlterColumn("dbo.JcmMasterExtraTms", "Time_Stamp", c => c.DateTime());
            AlterColumn("dbo.JcmMasterCostCodeTms", "Time_Stamp", c => c.DateTime());
        }
    }
}
