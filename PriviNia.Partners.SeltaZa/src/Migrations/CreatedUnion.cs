/*
 * An Entity Framework migration that adds the dbo.Unions table in Up and removes it in Down, so
 * applying it and then reverting it leaves the schema as it was.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CreatedUnion : DbMigration
    {
        public override void Up()
        {
            // ServiceDbId is an identity primary key filled in by the database. String columns
            // with no maxLength are unbounded, while CommandFile holds at most 3 characters and
            // BatchName at most 300.
            CreateTable(
                "dbo.Unions",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        PelrodorId = c.String(),
                        TransferId = c.String(),
                        IntuitiveId = c.String(),
                        ProcessBy = c.String(),
                        RefId = c.String(),
                        Status = c.Int(nullable: false),
                        CommandFile = c.String(maxLength: 3),
                        BatchName = c.String(maxLength: 300),
                        ImportTime = c.DateTime(nullable: false),
                        LastTransaction = c.DateTime(nullable: false),
                        JobId = c.Int(nullable: false),
                        Sourced = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
        }
        
        public override void Down()
        {
            // Dropping the table deletes every row it holds.
            DropTable("dbo.Unions");
        }
    }
}
