using System;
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
	public sealed partial class PhaseDivisions : DbMigration, IMigrationMetadata
	{
		public override void Up()
		{
			// Here ServiceDbId is the database-assigned identity key. OrganizationId is an
			// ordinary required int, unlike the identity OrganizationId in ComplianceGroups.
			CreateTable(
				"dbo.PhaseDivisions",
				c => new
					{
						ServiceDbId = c.Int(nullable: false, identity: true),
						Code = c.String(),
						Name = c.String(),
						OrganizationId = c.Int(nullable: false),
						ConformedSourceId = c.Int(nullable: false),
						CreatedUtc = c.DateTime(nullable: false),
						ModifiedUtc = c.DateTime(nullable: false),
						OriginalSourceServiceId = c.Int(),
						OriginalConformedObjectId = c.Int(),
						Download = c.Boolean(nullable: false),
						KeyId = c.Long(),
					})
				.PrimaryKey(t => t.ServiceDbId);
			
		}
		
		public override void Down()
		{
			// Dropping the table discards its rows, and Up seeds none back.
			DropTable("dbo.PhaseDivisions");
		}
	}
}
