/*
 * Adds a string SdbToSdbKey column to PreTimeCards, leaving length and nullability to provider
 * defaults, and Down drops it with its data.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class SdbToSdbKeyPreTimeCard : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.PreTimeCards", "SdbToSdbKey", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.PreTimeCards", "SdbToSdbKey");
        }
    }
}
