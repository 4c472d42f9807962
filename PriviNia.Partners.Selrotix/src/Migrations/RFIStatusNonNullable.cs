using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Design;
using System.CodeDom.Compiler;
using System.Resources;

// ReSharper disable InconsistentNaming
// ReSharper disable RedundantOverriddenMember

namespace PriviNia.Partners.Selrotix.Migrations
{
	public sealed partial class RFIStatusNonNullable : DbMigration, IMigrationMetadata
	{
		public override void Up()
		{
			// SQL Server rejects this change while any row holds a null Status, so such rows must
			// be filled before Up runs.
			AlterColumn("dbo.PmRequestForInfoes", "Status", c => c.Int(nullable: false));
		}
		
		public override void Down()
		{
			AlterColumn("dbo.PmRequestForInfoes", "Status", c => c.Int());
		}
	}
}
