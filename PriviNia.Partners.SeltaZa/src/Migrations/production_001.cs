namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class production_001 : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.ArInvoices",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        code = c.String(maxLength: 3),
                        datetime = c.DateTime(nullable: false),
                        name = c.String(),
                        phone = c.String(),
                        email = c.String(),
                        subtotal = c.Decimal(nullable: false, precision: 18, scale: 2),
                        customer_code = c.String(),
                        job_code = c.String(),
                        job_id = c.Int(nullable: false),
                        company = c.String(maxLength: 300),
                        creation_time = c.DateTime(nullable: false),
                        next_status_time = c.DateTime(nullable: false),
                        Timestamp = c.Int(),
                        EntityState = c.DateTime(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            CreateTable(
                "dbo.Categories",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        code = c.String(),
                        is_warehouse = c.Int(nullable: false),
                        status = c.String(maxLength: 3),
                        title = c.String(maxLength: 300),
                        creation_time = c.DateTime(nullable: false),
                        update_time = c.DateTime(nullable: false),
                        Timestamp = c.Int(),
                        EntityState = c.DateTime(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            CreateTable(
                "dbo.Customers",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        code = c.String(),
                        name = c.String(),
                        address = c.String(),
                        address2 = c.String(),
                        contact_title = c.String(),
                        contact_forname = c.String(),
                        contact_surname = c.String(),
                        friendly_name = c.String(),
                        phone = c.String(),
                        email = c.String(),
                        id = c.Int(nullable: false),
                        status = c.String(maxLength: 3),
                        title = c.String(maxLength: 300),
                        creation_time = c.DateTime(nullable: false),
                        update_time = c.DateTime(nullable: false),
                        Timestamp = c.Int(),
                        EntityState = c.DateTime(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            CreateTable(
                "dbo.Employees",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        code = c.String(),
                        name = c.String(),
                        friendly_name = c.String(),
                        first_name = c.String(),
                        last_name = c.String(),
                        title = c.String(),
                        email = c.String(),
                        OutlookAutoDownloadCalendar = c.Int(nullable: false),
                        status = c.String(maxLength: 3),
                        Description = c.String(maxLength: 300),
                        creation_time = c.DateTime(nullable: false),
                        update_time = c.DateTime(nullable: false),
                        Timestamp = c.Int(),
                        EntityState = c.DateTime(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            CreateTable(
                "dbo.Equipments",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        equipment_type = c.String(),
                        code = c.String(),
                        manufacturer = c.String(),
                        model1 = c.String(),
                        model2 = c.String(),
                        vendor1 = c.String(),
                        vendor2 = c.String(),
                        description = c.String(),
                        serial_number = c.String(),
                        purchase_date = c.DateTime(),
                        lease_start = c.DateTime(),
                        sale_value = c.Decimal(nullable: false, precision: 18, scale: 2),
                        current_company = c.String(),
                        current_store = c.String(),
                        current_category = c.String(),
                        id = c.Int(nullable: false),
                        status = c.String(maxLength: 3),
                        title = c.String(maxLength: 300),
                        creation_time = c.DateTime(nullable: false),
                        update_time = c.DateTime(nullable: false),
                        Timestamp = c.Int(),
                        EntityState = c.DateTime(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            CreateTable(
                "dbo.JobPhases",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        code = c.String(),
                        name = c.String(maxLength: 10),
                        desc = c.String(maxLength: 1),
                        type = c.Int(nullable: false),
                        customer_code = c.String(maxLength: 3),
                        echiative_code = c.String(maxLength: 300),
                        creation_time = c.DateTime(nullable: false),
                        update_time = c.DateTime(nullable: false),
                        Timestamp = c.Int(),
                        EntityState = c.DateTime(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            CreateTable(
                "dbo.Jobs",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        code = c.String(),
                        customer_code = c.String(),
                        category_code = c.String(),
                        employee_code = c.String(),
                        phase_code = c.String(),
                        echiative_code = c.String(),
                        echiative_description = c.String(),
                        description = c.String(),
                        technical_summary = c.String(),
                        po_number = c.String(),
                        repair_pct = c.Int(nullable: false),
                        status = c.String(maxLength: 3),
                        title = c.String(maxLength: 300),
                        creation_time = c.DateTime(nullable: false),
                        update_time = c.DateTime(nullable: false),
                        Timestamp = c.Int(),
                        EntityState = c.DateTime(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            CreateTable(
                "dbo.Manufacturers",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        code = c.String(),
                        id = c.Int(nullable: false),
                        status = c.String(maxLength: 3),
                        title = c.String(maxLength: 300),
                        creation_time = c.DateTime(nullable: false),
                        update_time = c.DateTime(nullable: false),
                        Timestamp = c.Int(),
                        EntityState = c.DateTime(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            CreateTable(
                "dbo.Models",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        code = c.String(),
                        manufacturer = c.String(),
                        machine_type = c.String(),
                        category_code = c.String(),
                        dealer_cost = c.Int(nullable: false),
                        status = c.String(maxLength: 3),
                        title = c.String(maxLength: 300),
                        creation_time = c.DateTime(nullable: false),
                        update_time = c.DateTime(nullable: false),
                        Timestamp = c.Int(),
                        EntityState = c.DateTime(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            CreateTable(
                "dbo.Vendors",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        code = c.String(),
                        name = c.String(),
                        address = c.String(),
                        city = c.String(),
                        state = c.String(),
                        zip = c.String(),
                        phone = c.String(),
                        fax = c.String(),
                        email = c.String(),
                        website = c.String(),
                        discount_percent = c.Decimal(nullable: false, precision: 18, scale: 2),
                        contact = c.String(),
                        warranty_percent = c.Decimal(nullable: false, precision: 18, scale: 2),
                        flat_rate = c.Decimal(nullable: false, precision: 18, scale: 2),
                        is_central = c.Int(nullable: false),
                        status = c.String(maxLength: 3),
                        Description = c.String(maxLength: 300),
                        creation_time = c.DateTime(nullable: false),
                        update_time = c.DateTime(nullable: false),
                        Timestamp = c.Int(),
                        EntityState = c.DateTime(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
        }
    }
}
