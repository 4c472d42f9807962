/*
 * Switches the commitment date and time stamp columns to strings and adds a nullable
 * DateTime_Stamp column; Down restores the datetime and time(7) types.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class FixedCommitmentTimeSpan : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.JcmMasterCommitmentTms", "DateTime_Stamp", c => c.DateTime());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Date_Stamp", c => c.String());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Time_Stamp", c => c.String());
        }
        
        public override void Down()
        {
            // Converting back fails if any stored string cannot be read as the target type.
            AlterColumn("dbo.JcmMasterCommitmentTms", "Time_Stamp", c => c.Time(precision: 7));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Date_Stamp", c => c.DateTime());
            DropColumn("dbo.JcmMasterCommitmentTms", "DateTime_Stamp");
        }
    }
}
