/*
 * Entity Framework 6 migration whose Up step creates two tables in the Viewpoint schema: a
 * per-tenant settings table and a transactions table. The settings table carries a table
 * annotation holding a tenant filter expression, so it is keyed and filtered per tenant. The
 * transactions table has no tenant column and no annotation.
 */
namespace PriviNia.Partners.Viewpoint.Migrations {
    using System;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    
    public partial class prod_001_PriviNiaViewpointData : DbMigration {
        /// <summary>
        /// Both CreateTable calls run in this order when the migration is applied. Neither table
        /// references the other, so their order carries no dependency.
        /// </summary>
        public override void Up() {
            // The composite key (TenantId, Code) lets each tenant hold one row per Code. Two rows
            // may share a Code only if their tenants differ. The annotation stores a filter as
            // text that reads the logical call-context TenantId. If that value is 5, only rows
            // with TenantId 5 match. If it is -11, every row matches. Convert.ToInt32 of a null
            // value gives 0, so an unset context matches only TenantId 0 rows.
            CreateTable(
                "Viewpoint.Settings",
                c => new {
                    TenantId = c.Int(nullable: false),
                    Code = c.String(),
                    Name = c.String(),
                    Value = c.String(),
                    IsActive = c.Boolean(nullable: false, defaultValue: true),
                    CreatedOn = c.DateTime(precision: 7),
                    CreatedById = c.Int(),
                    ModifiedOn = c.DateTime(precision: 7),
                    ModifiedById = c.Int(),
                    RowVersion = c.Long(nullable: false),
                    ClientId = c.Int(nullable: false),
                },
                    annotations: new Dictionary<string, object> {
                        { "DynamicFilter_TenantFilter_IsTenantFilterEnabled", "(tenantId) => tenantId == Convert.ToInt32(CallContext.LogicalGetData(\"TenantId\")) || Convert.ToInt32(CallContext.LogicalGetData(\"TenantId\")) == -11" },
                    })
                .PrimaryKey(t => new { t.TenantId, t.Code });

            // Id is an identity column, so the database assigns it on insert. The seventeen Amount
            // columns are non-null decimal(18,2) values, so inserts must supply each one. Status
            // holds at most one fixed-width non-Unicode character.
            CreateTable(
                "Viewpoint.Transactions",
                c => new {
                    Id = c.Int(nullable: false, identity: true),
                    Company = c.String(),
                    Job = c.String(),
                    Phase = c.String(),
                    CostType = c.String(),
                    Description = c.String(),
                    Reference = c.String(),
                    Vendor = c.String(),
                    Amount01 = c.Decimal(nullable: false, precision: 18, scale: 2),
                    Amount02 = c.Decimal(nullable: false, precision: 18, scale: 2),
                    Amount03 = c.Decimal(nullable: false, precision: 18, scale: 2),
                    Amount04 = c.Decimal(nullable: false, precision: 18, scale: 2),
                    Amount05 = c.Decimal(nullable: false, precision: 18, scale: 2),
                    Amount06 = c.Decimal(nullable: false, precision: 18, scale: 2),
                    Amount07 = c.Decimal(nullable: false, precision: 18, scale: 2),
                    Amount08 = c.Decimal(nullable: false, precision: 18, scale: 2),
                    Amount09 = c.Decimal(nullable: false, precision: 18, scale: 2),
                    Amount10 = c.Decimal(nullable: false, precision: 18, scale: 2),
                    Amount11 = c.Decimal(nullable: false, precision: 18, scale: 2),
                    Amount12 = c.Decimal(nullable: false, precision: 18, scale: 2),
                    Amount13 = c.Decimal(nullable: false, precision: 18, scale: 2),
                    Amount14 = c.Decimal(nullable: false, precision: 18, scale: 2),
                    Amount15 = c.Decimal(nullable: false, precision: 18, scale: 2),
                    TransactionDate = c.DateTime(nullable: false),
                    Amount16 = c.Decimal(nullable: false, precision: 18, scale: 2),
                    Amount17 = c.Decimal(nullable: false, precision: 18, scale: 2),
                    Status = c.String(maxLength: 1, fixedLength: true, unicode: false),
                    Notes = c.String(),
                    ExternalId = c.String(),
                    BatchId = c.String(),
                    SourceSystem = c.String(),
                    CreatedById = c.Int(nullable: false),
                    CreatedOn = c.DateTime(),
                    ModifiedOn = c.DateTime(),
                    RowVersion = c.Long(nullable: false),
                    ClientId = c.Int(nullable: false),
                    ModifiedById = c.Int(),
                });
        }
    }
}
