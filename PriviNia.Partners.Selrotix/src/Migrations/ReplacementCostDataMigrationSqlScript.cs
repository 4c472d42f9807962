/*
 * Runs a SQL script file from the Migrations folder under the application base directory.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
   using System;
   using System.IO;
   using System.Data.Entity.Migrations;

   public partial class ReplacementCostDataMigrationSqlScript : DbMigration
   {
      public override void Up()
      {
         var script = "201609071839278_ReplacementCost_EquipmentsToSdbModels.sql";
         // find file
         var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Migrations",script);
         // Throws if the file is missing, so the migration fails before any SQL runs.
         Sql(File.ReadAllText(path));
      }

      public override void Down()
      {
      }
   }
}
