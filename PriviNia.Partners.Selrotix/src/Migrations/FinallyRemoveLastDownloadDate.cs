namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class FinallyRemoveLastDownloadDate : DbMigration, IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(FinallyRemoveLastDownloadDate));

        public override void Up()
        {
            AddColumn("dbo.ApInvoiceLineVps", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.ApInvoiceVps", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Vendors", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Jobs", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.JobPhases", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.ArInvoiceLineVps", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.ArInvoiceVps", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Customers", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Contacts", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.ContractItems", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Employees", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Equipments", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.EquipmentCategories", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.EquipmentUsages", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Phases", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Firms", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.JobMasterDepartments", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.SdbManufacturers", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.MaterialCategories", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Materials", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.MaterialUsages", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.SdbModels", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PendingChangeOrders", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PmDrawingLogRevisions", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PmDrawingLogs", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PmFirmContacts", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PmProjectFirms", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PmProjectIssues", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PmRequestForInfoes", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.ProjectItems", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.ServiceManagementDepartments", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.SubcontractExclusions", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.SubcontractInclusions", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.SubcontractItems", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Subcontracts", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.TimeEntries", "Download", c => c.Boolean(nullable: false, defaultValue: false));
            DropColumn("dbo.ApInvoiceLineVps", "LastDownloadDateUtc");
            DropColumn("dbo.ApInvoiceVps", "LastDownloadDateUtc");
            DropColumn("dbo.Vendors", "LastDownloadDateUtc");
            DropColumn("dbo.Jobs", "LastDownloadDateUtc");
            DropColumn("dbo.JobPhases", "LastDownloadDateUtc");
            DropColumn("dbo.ArInvoiceLineVps", "LastDownloadDateUtc");
            DropColumn("dbo.ArInvoiceVps", "LastDownloadDateUtc");
            DropColumn("dbo.Customers", "LastDownloadDateUtc");
            DropColumn("dbo.Contacts", "LastDownloadDateUtc");
            DropColumn("dbo.ContractItems", "LastDownloadDateUtc");
            DropColumn("dbo.Employees", "LastDownloadDateUtc");
            DropColumn("dbo.Equipments", "LastDownloadDateUtc");
            DropColumn("dbo.EquipmentCategories", "LastDownloadDateUtc");
            DropColumn("dbo.EquipmentUsages", "LastDownloadDateUtc");
            DropColumn("dbo.Phases", "LastDownloadDateUtc");
            DropColumn("dbo.Firms", "LastDownloadDateUtc");
            DropColumn("dbo.JobMasterDepartments", "LastDownloadDateUtc");
            DropColumn("dbo.SdbManufacturers", "LastDownloadDateUtc");
            DropColumn("dbo.MaterialCategories", "LastDownloadDateUtc");
            DropColumn("dbo.Materials", "LastDownloadDateUtc");
            DropColumn("dbo.MaterialUsages", "LastDownloadDateUtc");
            DropColumn("dbo.SdbModels", "LastDownloadDateUtc");
            DropColumn("dbo.PendingChangeOrders", "LastDownloadDateUtc");
            DropColumn("dbo.PmDrawingLogRevisions", "LastDownloadDateUtc");
            DropColumn("dbo.PmDrawingLogs", "LastDownloadDateUtc");
            DropColumn("dbo.PmFirmContacts", "LastDownloadDateUtc");
            DropColumn("dbo.PmProjectFirms", "LastDownloadDateUtc");
            DropColumn("dbo.PmProjectIssues", "LastDownloadDateUtc");
            DropColumn("dbo.PmRequestForInfoes", "LastDownloadDateUtc");
            DropColumn("dbo.ProjectItems", "LastDownloadDateUtc");
            DropColumn("dbo.ServiceManagementDepartments", "LastDownloadDateUtc");
            DropColumn("dbo.SubcontractExclusions", "LastDownloadDateUtc");
            DropColumn("dbo.SubcontractInclusions", "LastDownloadDateUtc");
            DropColumn("dbo.SubcontractItems", "LastDownloadDateUtc");
            DropColumn("dbo.Subcontracts", "LastDownloadDateUtc");
            DropColumn("dbo.TimeEntries", "LastDownloadDateUtc");

            Sql(@"
                IF OBJECT_ID('dbo.SdbModelViews', 'V') IS NOT NULL
                    DROP VIEW [dbo].[SdbModelViews];
                GO
                /****** Script for SelectTopNRows command from SSMS  ******/
                CREATE VIEW [dbo].[SdbModelViews]
                AS
	                WITH EquipmentModels AS
	                (
		                SELECT
				            [Year],
				            [Model],
				            [Make] = COALESCE([Make], '(none)'),
				            [CategoryKeyID],
				            [Description],
				            [Company],
				            OrganizationId,
				            ReplacementCost = MAX(ReplacementCost)
		                FROM dbo.Equipments
		                GROUP BY
			                [Year],
			                [Model],
			                [Make],
			                [CategoryKeyID],
			                [Description],
			                [Company],
			                OrganizationId
	                )

	                SELECT
		                SdbModels.ServiceDbId,
		                SdbModels.[Year],
		                SdbModels.EquipmentModel,
		                SdbModels.EquipmentMake,
		                SdbModels.EquipmentDescription,
		                EquipmentModels.ReplacementCost,
		                SdbModels.Company,
		                SdbModels.CategoryKeyId,
		                SdbModels.OrganizationId,
		                SdbModels.CreatedUtc,
		                SdbModels.ModifiedUtc,
		                SdbModels.OriginalConformedObjectId,
		                SdbModels.OriginalSourceServiceId,
		                SdbModels.Download,
		                SdbModels.KeyId
	                FROM
		                dbo.SdbModels
	                LEFT JOIN EquipmentModels
		                ON
			                (SdbModels.[Year] = EquipmentModels.[Year] 
				                OR (SdbModels.[Year] IS NULL AND EquipmentModels.[Year] IS NULL))
			                AND
			                (SdbModels.[EquipmentModel] = EquipmentModels.[Model] 
				                OR (SdbModels.[EquipmentModel] IS NULL AND EquipmentModels.[Model] IS NULL))
			                AND
			                (SdbModels.[EquipmentMake] = EquipmentModels.[Make] 
				                OR (SdbModels.[EquipmentMake] IS NULL AND EquipmentModels.[Make] IS NULL))
			                AND
			                (SdbModels.[CategoryKeyID] = EquipmentModels.[CategoryKeyID] 
				                OR (SdbModels.[CategoryKeyID] IS NULL AND EquipmentModels.[CategoryKeyID] IS NULL))
			                AND
			                (SdbModels.[EquipmentDescription] = EquipmentModels.[Description] 
				                OR (SdbModels.[EquipmentDescription] IS NULL AND EquipmentModels.[Description] IS NULL))
			                AND
			                (SdbModels.[Company] = EquipmentModels.[Company] 
				                OR (SdbModels.[Company] IS NULL AND EquipmentModels.[Company] IS NULL))
			                AND
			                SdbModels.OrganizationId = EquipmentModels.OrganizationId
                GO
            ");
        }
        
        public override void Down()
        {
            AddColumn("dbo.TimeEntries", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.Subcontracts", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.SubcontractItems", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.SubcontractInclusions", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.SubcontractExclusions", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.ServiceManagementDepartments", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.ProjectItems", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.PmRequestForInfoes", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.PmProjectIssues", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.PmProjectFirms", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.PmFirmContacts", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.PmDrawingLogs", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.PmDrawingLogRevisions", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.PendingChangeOrders", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.SdbModels", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.MaterialUsages", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.Materials", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.MaterialCategories", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.SdbManufacturers", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.JobMasterDepartments", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.Firms", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.Phases", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.EquipmentUsages", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.EquipmentCategories", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.Equipments", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.Employees", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.ContractItems", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.Contacts", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.Customers", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.ArInvoiceVps", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.ArInvoiceLineVps", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.JobPhases", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.Jobs", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.Vendors", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.ApInvoiceVps", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.ApInvoiceLineVps", "LastDownloadDateUtc", c => c.DateTime());
            DropColumn("dbo.TimeEntries", "Download");
            DropColumn("dbo.Subcontracts", "Download");
            DropColumn("dbo.SubcontractItems", "Download");
            DropColumn("dbo.SubcontractInclusions", "Download");
            DropColumn("dbo.SubcontractExclusions", "Download");
            DropColumn("dbo.ServiceManagementDepartments", "Download");
            DropColumn("dbo.ProjectItems", "Download");
            DropColumn("dbo.PmRequestForInfoes", "Download");
            DropColumn("dbo.PmProjectIssues", "Download");
            DropColumn("dbo.PmProjectFirms", "Download");
            DropColumn("dbo.PmFirmContacts", "Download");
            DropColumn("dbo.PmDrawingLogs", "Download");
            DropColumn("dbo.PmDrawingLogRevisions", "Download");
            DropColumn("dbo.PendingChangeOrders", "Download");
            DropColumn("dbo.SdbModels", "Download");
            DropColumn("dbo.MaterialUsages", "Download");
            DropColumn("dbo.Materials", "Download");
            DropColumn("dbo.MaterialCategories", "Download");
            DropColumn("dbo.SdbManufacturers", "Download");
            DropColumn("dbo.JobMasterDepartments", "Download");
            DropColumn("dbo.Firms", "Download");
            DropColumn("dbo.Phases", "Download");
            DropColumn("dbo.EquipmentUsages", "Download");
            DropColumn("dbo.EquipmentCategories", "Download");
            DropColumn("dbo.Equipments", "Download");
            DropColumn("dbo.Employees", "Download");
            DropColumn("dbo.ContractItems", "Download");
            DropColumn("dbo.Contacts", "Download");
            DropColumn("dbo.Customers", "Download");
            DropColumn("dbo.ArInvoiceVps", "Download");
            DropColumn("dbo.ArInvoiceLineVps", "Download");
            DropColumn("dbo.JobPhases", "Download");
            DropColumn("dbo.Jobs", "Download");
            DropColumn("dbo.Vendors", "Download");
            DropColumn("dbo.ApInvoiceVps", "Download");
            DropColumn("dbo.ApInvoiceLineVps", "Download");
            
            Sql(@"
                IF OBJECT_ID('dbo.SdbModelViews', 'V') IS NOT NULL
                    DROP VIEW [dbo].[SdbModelViews];
                GO
                /****** Script for SelectTopNRows command from SSMS  ******/
                CREATE VIEW [dbo].[SdbModelViews]
                AS
	                WITH EquipmentModels AS
	                (
		                SELECT
				            [Year],
				            [Model],
				            [Make] = COALESCE([Make], '(none)'),
				            [CategoryKeyID],
				            [Description],
				            [Company],
				            OrganizationId,
				            ReplacementCost = MAX(ReplacementCost)
		                FROM dbo.Equipments
		                GROUP BY
			                [Year],
			                [Model],
			                [Make],
			                [CategoryKeyID],
			                [Description],
			                [Company],
			                OrganizationId
	                )

	                SELECT
		                SdbModels.ServiceDbId,
		                SdbModels.[Year],
		                SdbModels.EquipmentModel,
		                SdbModels.EquipmentMake,
		                SdbModels.EquipmentDescription,
		                EquipmentModels.ReplacementCost,
		                SdbModels.Company,
		                SdbModels.CategoryKeyId,
		                SdbModels.OrganizationId,
		                SdbModels.CreatedUtc,
		                SdbModels.ModifiedUtc,
		                SdbModels.OriginalConformedObjectId,
		                SdbModels.OriginalSourceServiceId,
		                SdbModels.LastDownloadDateUtc,
		                SdbModels.KeyId
	                FROM
		                dbo.SdbModels
	                LEFT JOIN EquipmentModels
		                ON
			                (SdbModels.[Year] = EquipmentModels.[Year] 
				                OR (SdbModels.[Year] IS NULL AND EquipmentModels.[Year] IS NULL))
			                AND
			                (SdbModels.[EquipmentModel] = EquipmentModels.[Model] 
				                OR (SdbModels.[EquipmentModel] IS NULL AND EquipmentModels.[Model] IS NULL))
			                AND
			                (SdbModels.[EquipmentMake] = EquipmentModels.[Make] 
				                OR (SdbModels.[EquipmentMake] IS NULL AND EquipmentModels.[Make] IS NULL))
			                AND
			                (SdbModels.[CategoryKeyID] = EquipmentModels.[CategoryKeyID] 
				                OR (SdbModels.[CategoryKeyID] IS NULL AND EquipmentModels.[CategoryKeyID] IS NULL))
			                AND
			                (SdbModels.[EquipmentDescription] = EquipmentModels.[Description] 
				                OR (SdbModels.[EquipmentDescription] IS NULL AND EquipmentModels.[Description] IS NULL))
			                AND
			                (SdbModels.[Company] = EquipmentModels.[Company] 
				                OR (SdbModels.[Company] IS NULL AND EquipmentModels.[Company] IS NULL))
			                AND
			                SdbModels.OrganizationId = EquipmentModels.OrganizationId
                GO
            ");
        }

        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "201701042000391_FinallyRemoveLastDownloadDate"; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
