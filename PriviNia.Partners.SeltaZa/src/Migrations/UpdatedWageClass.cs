/*
 * Replaces the WageClasses Union_Code column with a Union_Code_Number text column and a nullable
 * UnionSdbId foreign key to Unions.ServiceDbId.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdatedWageClass : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.WageClasses", "Union_Code_Number", c => c.String(maxLength: 10));
            AddColumn("dbo.WageClasses", "UnionSdbId", c => c.Int());
            CreateIndex("dbo.WageClasses", "UnionSdbId");
            // Once the key exists, each non-null UnionSdbId must match a Unions.ServiceDbId.
            AddForeignKey("dbo.WageClasses", "UnionSdbId", "dbo.Unions", "ServiceDbId");
            // Union_Code is dropped last, after its replacements exist; its values are not copied
            // into them.
            DropColumn("dbo.WageClasses", "Union_Code");
        }
        
        public override void Down()
        {
            AddColumn("dbo.WageClasses", "Union_Code", c => c.String(maxLength: 10));
            DropForeignKey("dbo.WageClasses", "UnionSdbId", "dbo.Unions");
            DropIndex("dbo.WageClasses", new[] { "UnionSdbId" });
            DropColumn("dbo.WageClasses", "UnionSdbId");
            DropColumn("dbo.WageClasses", "Union_Code_Number");
        }
    }
}
