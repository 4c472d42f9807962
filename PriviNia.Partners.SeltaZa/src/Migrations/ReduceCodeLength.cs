/*
 * Migration that caps CrContacts.CustomerCode at 50 characters. Down lifts the limit again.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ReduceCodeLength : DbMigration
    {
        public override void Up()
        {
            // Any existing code longer than 50 characters makes this alter fail.
            AlterColumn("dbo.CrContacts", "CustomerCode", c => c.String(maxLength: 50));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.CrContacts", "CustomerCode", c => c.String());
        }
    }
}
