/*
 * Builds the column definitions for the contract change order table as one positional tuple of
 * Entity Framework column models, one element per column, all produced from the column builder
 * passed in.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Data.Entity.Migrations.Model;
    
    public sealed partial class ContractChangeOrder : DbMigration, IMigrationMetadata
    {
        [Serializable]
        private sealed partial class ColumnLambdas
        {
            /// <summary>
            /// Returns 29 ColumnModel values in a fixed order that callers read by position, so
            /// inserting, removing or reordering an element shifts every later column, and the
            /// tuple type must change in step.
            /// </summary>
            internal (ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel) ContractChangeOrderColumns(ColumnBuilder c)
            {
                // Only the first element is an identity key. Calls without nullable: false leave
                // nullability unset, which Entity Framework treats as nullable. String calls
                // without maxLength get the provider's unbounded length, while maxLength 1 limits
                // that column to one character.
                return (
                    c.Int(nullable: false, identity: true),
                    c.String(maxLength: 10),
                    c.Int(nullable: false),
                    c.String(maxLength: 10),
                    c.Int(nullable: false),
                    c.String(maxLength: 10),
                    c.Int(nullable: false),
                    c.String(maxLength: 60),
                    c.String(maxLength: 30),
                    c.DateTime(nullable: false),
                    c.Int(),
                    c.DateTime(),
                    c.String(maxLength: 20),
                    c.String(),
                    c.String(maxLength: 1),
                    c.String(),
                    c.Int(nullable: false),
                    c.Int(nullable: false),
                    c.DateTime(nullable: false),
                    c.DateTime(nullable: false),
                    c.Int(),
                    c.Int(),
                    c.Boolean(nullable: false),
                    c.String(),
                    c.String(),
                    c.DateTime(),
                    c.Int(),
                    c.Boolean(nullable: false),
                    c.Long());
            }
        }
    }
}
