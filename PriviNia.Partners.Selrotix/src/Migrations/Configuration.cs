/*
 * Sets up Entity Framework migrations for the Viewpoint context, with a SQL generator that adds
 * column defaults and adjusts table creation. Seed adds a filtered unique index per record table,
 * creates key-delete triggers for tables but not views, and rewrites each Selrotix system
 * configuration through its typed model. The generator sets defaults for CreatedUtc,
 * OrganizationKey and Deleted on new columns and tables. It makes primary keys nonclustered on
 * tables with ServiceDbId and emits no SQL for SdbModelViews.
 */
using PriviNia.Core;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Migrations;
using System.Data.Entity.SqlServer;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Linq;
using PriviNia.Core.Extensions;
using EntityFramework.Metadata;
using EntityFramework.Metadata.Extensions;
using System.Data.Entity;
using System.Linq.Expressions;

namespace PriviNia.Partners.Selrotix.Migrations
{
	internal sealed class Configuration : DbMigrationsConfiguration<ViewpointContext>
	{
		public Configuration()
		{
			AutomaticMigrationsEnabled = false;
			SetSqlGenerator("System.Data.SqlClient", new CustomSqlServerMigrationSqlGenerator());
		}

		protected override void Seed(ViewpointContext context)
		{
			AddUniqueIndexes(context);

			var systemKeyDeleteTriggers = ((SdbContextBase)context).GetSystemKeyDeleteTriggers().ToList();
			foreach (var trigger in systemKeyDeleteTriggers)
			{
				if (!trigger.Contains("dbo.SdbModelViews")
					&& !trigger.Contains("[dbo].[SdbModelViews]")
					&& !trigger.Contains("dbo.JcOriginalEstimatesCostTypesView")
					&& !trigger.Contains("[dbo].[JcOriginalEstimatesCostTypesView]"))
				{
					// only create triggers for regular tables, not views
					context.Database.ExecuteSqlCommand(trigger);
				}
			}

			// Deserializing and reserializing each configuration through
			// ConnectionAndStandardConfigs rewrites the stored JSON in that model's shape, so
			// members the model lacks are not written back.
			var priviNiaContext = new AccountDbContext();
			var viewpointRows =
				priviNiaContext.SystemConfigurations.Where(s => s.System.Name == "Selrotix").ToArray();
			foreach (var systemConfiguration in viewpointRows)
			{
				if (systemConfiguration.Configuration != null)
				{
					systemConfiguration.Configuration = JsonConvert.SerializeObject(
						JsonConvert.DeserializeObject<ConnectionAndStandardConfigs>(systemConfiguration.Configuration));
				}
			}

			priviNiaContext.SaveChanges();
		}

		private void AddUniqueIndexes(ViewpointContext context)
		{
			// Only DbSet types derived from ViewpointRecordBase get an index. SdbModelView is
			// skipped because it is backed by a view.
			var dbSetTypes = context.GetType().GetDbSetTypes();
			foreach (var dbSet in dbSetTypes)
			{
				if (dbSet == typeof(SdbModelView) || !dbSet.Is<Models.RecordBases.ViewpointRecordBase>())
				{
					continue;
				}

				var tableModel = context.Db(dbSet);

				// A table named ApInvoices gets IX_UniqueKeyIdOrganization_ApInvoices. The
				// existence check on that name lets Seed run again without error.
				var indexName = "IX_UniqueKeyIdOrganization_" + tableModel.TableName;

				// The WHERE filter lets many rows in an organization have a null KeyId, while any
				// non-null KeyId must be unique within its organization.
				var sqlFragment = $@"
IF NOT EXISTS (SELECT NULL FROM sys.indexes WHERE name='{indexName}')
BEGIN
    CREATE UNIQUE NONCLUSTERED INDEX {indexName}
    ON {tableModel.TableName} (OrganizationId, KeyId)
    WHERE KeyId IS NOT NULL
END";

				context.Database.ExecuteSqlCommand(sqlFragment);
			}
		}
	}

	public class CustomSqlServerMigrationSqlGenerator : SqlServerMigrationSqlGenerator
	{
		/// <summary>
		/// Public wrappers so the protected Generate overrides can be called directly.
		/// </summary>
		public void GenerateTester(AddColumnOperation addColumnOperation)
		{
			Generate(addColumnOperation);
		}

		protected override void Generate(AddColumnOperation addColumnOperation)
		{
			SetCreatedUtcColumn(new[] { addColumnOperation.Column });
			base.Generate(addColumnOperation);
		}

		public void GenerateTester(CreateTableOperation createTableOperation)
		{
			Generate(createTableOperation);
		}

		protected override void Generate(CreateTableOperation createTableOperation)
		{
			// Tables carrying ServiceDbId get a nonclustered primary key, which leaves the
			// clustered index free.
			if (createTableOperation.Columns.Any(x => x.Name == "ServiceDbId") && createTableOperation.PrimaryKey != null)
			{
				createTableOperation.PrimaryKey.IsClustered = false;
			}

			if (createTableOperation.Name.Contains("SdbModelViews"))
			{
				// Don't create any of the columns on our "VIEW derived table"
				return;
			}

			SetCreatedUtcColumn(createTableOperation.Columns);
			base.Generate(createTableOperation);
		}

		/// <summary>
		/// Besides CreatedUtc, this also gives OrganizationKey a NEWID() default and Deleted a
		/// default of false, for both added columns and created tables.
		/// </summary>
		private static void SetCreatedUtcColumn(IEnumerable<ColumnModel> columns)
		{
			foreach (var column in columns)
			{
				SetCreatedUtcColumn(column);
				SetGuidKeyColumn(column);

				if (column.Name == "Deleted")
				{
					column.DefaultValue = false;
				}
			}
		}

		private static void SetCreatedUtcColumn(PropertyModel column)
		{
			if (column.Name == "CreatedUtc")
			{
				column.DefaultValueSql = "GETUTCDATE()";
			}
		}
		private static void SetGuidKeyColumn(PropertyModel column)
		{
			if (column.Name == "OrganizationKey")
			{
				column.DefaultValueSql = "NEWID()";
			}
		}
	}
}
