namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    using ColumnModel = System.Data.Entity.Migrations.Model.ColumnModel;

    public sealed partial class Commitments : DbMigration, IMigrationMetadata
    {
        private sealed partial class ColumnDefinitions
        {
            internal bx<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel> CommitmentColumns(ColumnBuilder columns)
            {
                return new bx<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel>(
                    columns.Int(nullable: false, identity: true),
                    columns.Int(nullable: false),
                    columns.String(),
                    columns.Decimal(nullable: false, precision: 18, scale: 2),
                    columns.Decimal(nullable: false, precision: 18, scale: 2),
                    columns.Decimal(nullable: false, precision: 18, scale: 2),
                    columns.Decimal(nullable: false, precision: 18, scale: 2),
                    columns.Decimal(nullable: false, precision: 18, scale: 2),
                    columns.String(),
                    columns.String(),
                    columns.Int(),
                    columns.Int(),
                    columns.Int(),
                    columns.String(),
                    columns.Int(nullable: false),
                    columns.DateTime(nullable: false),
                    columns.DateTime(nullable: false),
                    columns.Int(),
                    columns.String(maxLength: 128),
                    columns.Boolean(nullable: false),
                    columns.String(),
                    columns.String());
            }
        }
    }
}
