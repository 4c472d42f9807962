namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Infrastructure.Annotations;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;

    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class prod_004_PriviNiaViewpointData : DbMigration, IMigrationMetadata
    {
        string IMigrationMetadata.Id
        {
            get { return "201807130630358_prod_004_PriviNiaViewpointData"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public override void Up()
        {
            CreateTable(
                "dbo.viewpoint_vendor",
                c => new
                    {
                        id = c.Int(nullable: false, identity: true),
                        vendor_guid = c.String(),
                        module_guid = c.String(),
                        api_url = c.String(),
                        client_secret = c.String(),
                        is_dirty = c.Boolean(nullable: false),
                        code = c.String(),
                        name = c.String(),
                        display_name = c.String(),
                        is_disabled = c.Boolean(nullable: false),
                        is_deleted = c.Boolean(nullable: false),
                        identity_sign = c.Boolean(nullable: false),
                        sort_order = c.Decimal(nullable: false, precision: 18, scale: 2),
                        record_status = c.Int(nullable: false),
                        time_created = c.DateTime(),
                        time_updated = c.DateTime(),
                        version_id = c.Long(nullable: false),
                        note = c.String(),
                        external_id = c.Int(),
                        parties_id = c.Int(),
                        jobs_id = c.Int(),
                    })
                .PrimaryKey(t => t.id);
        }
        
        public override void Down()
        {
        }
    }
}
