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
	public sealed partial class AddedTaxIdToVendor : DbMigration, IMigrationMetadata
	{
		public override void Up()
		{
			// Nullable with no default, so existing vendor rows get null.
			AddColumn("dbo.Vendors", "TaxId", c => c.String());
		}
		
		public override void Down()
		{
			// Dropping the column discards every stored tax id.
			DropColumn("dbo.Vendors", "TaxId");
		}
	}
}
