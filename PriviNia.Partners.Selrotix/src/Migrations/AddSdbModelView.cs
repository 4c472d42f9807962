/*
 * Entity Framework 6 migration that replaces a stored ReplacementCost column on dbo.SdbModels with
 * a derived value served by the dbo.SdbModelViews view. Up runs raw SQL to drop any existing view
 * and create it, then drops the column. Down drops the view and adds the column back.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddSdbModelView : DbMigration
    {
        public override void Up()
        {
            // The view groups dbo.Equipments by year, model, make, category, description, company
            // and organization, keeping MAX(ReplacementCost) per group; for example, two matching
            // equipment rows costing 1200 and 1500 yield 1500. A LEFT JOIN keeps every SdbModels
            // row, comparing the nullable columns so two NULLs count as equal, and gives a NULL
            // cost when no group matches. CREATE VIEW must begin its own batch, which is why GO
            // separates it from the conditional drop.
            var viewSql = @"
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
            ";

            // The view is created before the column is dropped; it reads its cost only from
            // Equipments, so it does not depend on SdbModels.ReplacementCost.
            Sql(viewSql);
            DropColumn("dbo.SdbModels", "ReplacementCost");
        }
        
        public override void Down()
        {
            // Only the view is dropped here; the conditional check lets Down run even if the view
            // is already gone.
            var viewSql = @"
                IF OBJECT_ID('dbo.SdbModelViews', 'V') IS NOT NULL
                    DROP VIEW [dbo].[SdbModelViews];
                GO
            ";

            Sql(viewSql);
            // The column is re-created as non-nullable decimal(18,2), but the values dropped by Up
            // are not brought back.
            AddColumn("dbo.SdbModels", "ReplacementCost", c => c.Decimal(nullable: false, precision: 18, scale: 2));
        }
    }
}
