/*
 * Entity Framework 6 migration that creates five new tables and reshapes the ProcessCaches table,
 * with Down undoing each step in reverse order. Every new table shares one column set: a
 * database-generated ServiceDbId primary key, a free-form string Id, Company, a three-character
 * Name, a Description of up to 300 characters, created and modified dates, a nullable RecordFk and
 * an IsDeleted flag. The other half of this partial class supplies the migration's Id and its
 * stored target model, which the migration history uses to tell whether this step has been
 * applied.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddWorkOrders : DbMigration
    {
        /// <summary>
        /// No foreign keys or indexes are declared between these tables, so the order of the
        /// CreateTable calls does not matter. The string Id column carries no uniqueness rule, so
        /// only ServiceDbId identifies a row.
        /// </summary>
        public override void Up()
        {
            // Name allows at most three characters in this table and every other one. Saving a
            // longer value fails at the database rather than being cut short.
            CreateTable(
                "dbo.GlDepartments",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Id = c.String(),
                        Company = c.Int(nullable: false),
                        Name = c.String(maxLength: 3),
                        Description = c.String(maxLength: 300),
                        ModifiedDate = c.DateTime(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        RecordFk = c.Int(),
                        IsDeleted = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            CreateTable(
                "dbo.PrDepartments",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Id = c.String(),
                        Company = c.Int(nullable: false),
                        Name = c.String(maxLength: 3),
                        Description = c.String(maxLength: 300),
                        ModifiedDate = c.DateTime(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        RecordFk = c.Int(),
                        IsDeleted = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // Besides the shared columns, the address fields are nullable strings with no length
            // limit.
            CreateTable(
                "dbo.WorkOrderAddresses",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Id = c.String(),
                        Code = c.String(),
                        Contact = c.String(),
                        Address = c.String(),
                        City = c.String(),
                        State = c.String(),
                        PostalCode = c.String(),
                        Country = c.String(),
                        Company = c.Int(nullable: false),
                        Name = c.String(maxLength: 3),
                        Description = c.String(maxLength: 300),
                        ModifiedDate = c.DateTime(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        RecordFk = c.Int(),
                        IsDeleted = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // This table matches the department tables except for an extra unbounded Code string.
            CreateTable(
                "dbo.WorkOrderGlDepartments",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Id = c.String(),
                        Code = c.String(),
                        Company = c.Int(nullable: false),
                        Name = c.String(maxLength: 3),
                        Description = c.String(maxLength: 300),
                        ModifiedDate = c.DateTime(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        RecordFk = c.Int(),
                        IsDeleted = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // Department and step-template details are copied in as plain strings rather than
            // linked to PrDepartments, so nothing here keeps the two tables consistent.
            CreateTable(
                "dbo.WorkOrders",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        BinLocation = c.String(),
                        BinNumber = c.String(),
                        ProductionStepTemplateID = c.String(),
                        ProductionStepTemplateDescription = c.String(),
                        PrDepartmentNumber = c.String(),
                        PrDepartmentDescription = c.String(),
                        Company = c.Int(nullable: false),
                        Name = c.String(maxLength: 3),
                        Description = c.String(maxLength: 300),
                        ModifiedDate = c.DateTime(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        RecordFk = c.Int(),
                        IsDeleted = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // The new columns are added before TypeName is dropped. Its values are never copied
            // into ObjectName, so existing rows end up with nulls in both new columns.
            AddColumn("dbo.ProcessCaches", "ObjectName", c => c.String());
            AddColumn("dbo.ProcessCaches", "ObjectSchemaFieldsJson", c => c.String());
            DropColumn("dbo.ProcessCaches", "TypeName");
        }
        
        /// <summary>
        /// Down runs the steps of Up in exactly the opposite order.
        /// </summary>
        public override void Down()
        {
            // TypeName comes back as an empty nullable column, and the values dropped in Up are
            // not restored.
            AddColumn("dbo.ProcessCaches", "TypeName", c => c.String());
            DropColumn("dbo.ProcessCaches", "ObjectSchemaFieldsJson");
            DropColumn("dbo.ProcessCaches", "ObjectName");
            // Dropping these tables removes every row they hold, and Up recreates them empty.
            DropTable("dbo.WorkOrders");
            DropTable("dbo.WorkOrderGlDepartments");
            DropTable("dbo.WorkOrderAddresses");
            DropTable("dbo.PrDepartments");
            DropTable("dbo.GlDepartments");
        }
    }
}
