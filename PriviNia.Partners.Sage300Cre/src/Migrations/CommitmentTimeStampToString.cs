/*
 * Changes Time_Stamp on JcmMasterCommitmentTms from a time column to a string column, and restores
 * the time type on rollback.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CommitmentTimeStampToString : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.JcmMasterCommitmentTms", "Time_Stamp", c => c.String());
        }
        
        public override void Down()
        {
            // Reverting needs every stored string to convert to time(7), or the alter fails.
            AlterColumn("dbo.JcmMasterCommitmentTms", "Time_Stamp", c => c.Time(precision: 7));
        }
    }
}
