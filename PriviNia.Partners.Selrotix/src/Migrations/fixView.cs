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
	public sealed partial class fixView : DbMigration, IMigrationMetadata
	{
		public override void Up()
		{
			// DROP VIEW fails if the view is absent, so the view must exist before Up runs. The
			// LEFT JOIN keeps every SdbModels row, and a row with no match shows ReplacementCost
			// 0. Each column matches when both values are equal or both are null. EquipmentModels
			// has one row per group, holding the highest cost. Its Make is never null because null
			// makes become '(none)', so the null branch of the Make test never matches.
			Sql(@"USE [SelrotixSdb]
GO

/****** Object:  View [dbo].[SdbModelViews]    Script Date: 3/8/2017 4:07:37 PM ******/
DROP VIEW[dbo].[SdbModelViews]
GO

/****** Object:  View [dbo].[SdbModelViews]    Script Date: 3/8/2017 4:07:37 PM ******/
SET ANSI_NULLS ON
GO

SET QUOTED_IDENTIFIER ON
GO


/****** Script for SelectTopNRows command from SSMS  ******/
                CREATE VIEW[dbo].[SdbModelViews]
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
		                ISNULL(EquipmentModels.ReplacementCost, 0) ReplacementCost,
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

                                OR(SdbModels.[Year] IS NULL AND EquipmentModels.[Year] IS NULL))

                            AND
                            (SdbModels.[EquipmentModel] = EquipmentModels.[Model]

                                OR(SdbModels.[EquipmentModel] IS NULL AND EquipmentModels.[Model] IS NULL))

                            AND
                            (SdbModels.[EquipmentMake] = EquipmentModels.[Make]

                                OR(SdbModels.[EquipmentMake] IS NULL AND EquipmentModels.[Make] IS NULL))

                            AND
                            (SdbModels.[CategoryKeyID] = EquipmentModels.[CategoryKeyID]

                                OR(SdbModels.[CategoryKeyID] IS NULL AND EquipmentModels.[CategoryKeyID] IS NULL))

                            AND
                            (SdbModels.[EquipmentDescription] = EquipmentModels.[Description]

                                OR(SdbModels.[EquipmentDescription] IS NULL AND EquipmentModels.[Description] IS NULL))

                            AND
                            (SdbModels.[Company] = EquipmentModels.[Company]

                                OR(SdbModels.[Company] IS NULL AND EquipmentModels.[Company] IS NULL))

                            AND

                            SdbModels.OrganizationId = EquipmentModels.OrganizationId


GO


");
		}
		
		/// <summary>
		/// Down is empty, so reverting leaves the rebuilt view in place.
		/// </summary>
		public override void Down()
		{
		}
	}
}
