/*
 * Adds four tables to the ViewpointTimeCard schema as an Entity Framework 6 code-first migration
 * for vendor acknowledgements. The tables are a header, per-line detail rows tied to job detail
 * lines, status change rows per header, and status detail rows that join one status row to one
 * detail row. Up creates each parent before any table whose foreign keys point at it. Down
 * reverses this by removing constraints first, then indexes, then tables from leaf to header.
 */
namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class prod_004_PriviNiaViewpointData : DbMigration
    {
        /// <summary>
        /// Runs when the database migrates forward past this migration. The header table must be
        /// created first because the detail and status tables declare foreign keys to it.
        /// ViewpointTimeCard.JobDetailLine must already exist, or the detail table's foreign key
        /// cannot be created.
        /// </summary>
        public override void Up()
        {
            // The header is keyed by an identity int, so inserts leave VendorAcknowledgementId to
            // the database. IntAckStatusId is a plain non-null int with no foreign key, so the
            // schema does not check its values. WhenAcked is the only nullable date. The six
            // trailing audit columns are non-null varchar or datetime with no defaults, so every
            // insert must supply them, and strings longer than 30 characters are rejected.
            CreateTable(
                "ViewpointTimeCard.VendorAcknowledgement",
                c => new
                    {
                        VendorAcknowledgementId = c.Int(nullable: false, identity: true),
                        IntegrationKey = c.Int(nullable: false),
                        CompanyNumber = c.Int(nullable: false),
                        Mth = c.DateTime(nullable: false),
                        VendorGroup = c.Int(nullable: false),
                        VendorAcknowledgementNumber = c.Int(nullable: false),
                        Vendor = c.Int(nullable: false),
                        WhenAcked = c.DateTime(),
                        IntAckStatusId = c.Int(nullable: false),
                        Notes = c.String(maxLength: 5000, unicode: false),
                        CreatedByApplication = c.String(nullable: false, maxLength: 30, unicode: false),
                        CreatedBy = c.String(nullable: false, maxLength: 30, unicode: false),
                        Created = c.DateTime(nullable: false),
                        ModifiedByApplication = c.String(nullable: false, maxLength: 30, unicode: false),
                        ModifiedBy = c.String(nullable: false, maxLength: 30, unicode: false),
                        Modified = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.VendorAcknowledgementId);
            
            // The key here is decimal(18,2) without identity, so each insert must supply
            // VendorAcknowledgementDetailId itself. Each row belongs to exactly one header and one
            // job detail line; both links are enforced by foreign keys and indexed for joins from
            // the parent side. All four date columns are nullable, so a line can exist before any
            // of them is known.
            CreateTable(
                "ViewpointTimeCard.VendorAcknowledgementDetail",
                c => new
                    {
                        VendorAcknowledgementDetailId = c.Decimal(nullable: false, precision: 18, scale: 2),
                        VendorAcknowledgementId = c.Int(nullable: false),
                        JobDetailLineId = c.Int(nullable: false),
                        VendorAcknowledgementSeq = c.Int(nullable: false),
                        CompanyNumber = c.Int(nullable: false),
                        JCDept = c.Int(nullable: false),
                        JCCostType = c.Int(nullable: false),
                        RequisitionDate = c.DateTime(),
                        RequiredDate = c.DateTime(),
                        PromisedDate = c.DateTime(),
                        UpdatedPromisedDate = c.DateTime(),
                        Notes = c.String(maxLength: 1000, unicode: false),
                        UpdateSource = c.String(nullable: false, maxLength: 15, unicode: false),
                        CreatedByApplication = c.String(nullable: false, maxLength: 30, unicode: false),
                        CreatedBy = c.String(nullable: false, maxLength: 30, unicode: false),
                        Created = c.DateTime(nullable: false),
                        ModifiedByApplication = c.String(nullable: false, maxLength: 30, unicode: false),
                        ModifiedBy = c.String(nullable: false, maxLength: 30, unicode: false),
                        Modified = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.VendorAcknowledgementDetailId)
                .ForeignKey("ViewpointTimeCard.VendorAcknowledgement", t => t.VendorAcknowledgementId)
                .ForeignKey("ViewpointTimeCard.JobDetailLine", t => t.JobDetailLineId)
                .Index(t => t.VendorAcknowledgementId)
                .Index(t => t.JobDetailLineId);
            
            // One header can have many rows here, each holding its own ChangedDate, MaterialQty
            // and IntAckStatusId. MaterialQty is decimal(18,2), which leaves 16 digits before the
            // point and two after, so 9999999999999999.99 is the largest value it can hold.
            CreateTable(
                "ViewpointTimeCard.VendorAcknowledgementStatus",
                c => new
                    {
                        VendorAcknowledgementStatusId = c.Int(nullable: false, identity: true),
                        VendorAcknowledgementId = c.Int(nullable: false),
                        ChangedDate = c.DateTime(nullable: false),
                        MaterialQty = c.Decimal(nullable: false, precision: 18, scale: 2),
                        IntAckStatusId = c.Int(nullable: false),
                        Notes = c.String(maxLength: 1000, unicode: false),
                        UpdateSource = c.String(nullable: false, maxLength: 15, unicode: false),
                        CreatedByApplication = c.String(nullable: false, maxLength: 30, unicode: false),
                        CreatedBy = c.String(nullable: false, maxLength: 30, unicode: false),
                        Created = c.DateTime(nullable: false),
                        ModifiedByApplication = c.String(nullable: false, maxLength: 30, unicode: false),
                        ModifiedBy = c.String(nullable: false, maxLength: 30, unicode: false),
                        Modified = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.VendorAcknowledgementStatusId)
                .ForeignKey("ViewpointTimeCard.VendorAcknowledgement", t => t.VendorAcknowledgementId)
                .Index(t => t.VendorAcknowledgementId);
            
            // This table links one status row to one detail row. VendorAcknowledgementDetailId is
            // declared decimal(18,2) to match the detail table's key type, which the foreign key
            // needs. The key is again a decimal without identity, so callers supply it.
            // MaterialExtended is the only nullable amount, and the schema does not derive it from
            // MaterialUnitCost and MaterialQty. Any such product, such as 2.50 times 4 giving
            // 10.00, must be written by whoever inserts the row.
            CreateTable(
                "ViewpointTimeCard.VendorAcknowledgementStatusDetails",
                c => new
                    {
                        VendorAcknowledgementStatusDetailId = c.Decimal(nullable: false, precision: 18, scale: 2),
                        VendorAcknowledgementStatusId = c.Int(nullable: false),
                        VendorAcknowledgementDetailId = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ChangeSource = c.String(nullable: false, maxLength: 15, unicode: false),
                        ChangedDate = c.DateTime(nullable: false),
                        MaterialUnitCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        MaterialQty = c.Decimal(nullable: false, precision: 18, scale: 2),
                        MaterialExtended = c.Decimal(precision: 18, scale: 2),
                        CreatedByApplication = c.String(nullable: false, maxLength: 30, unicode: false),
                        CreatedBy = c.String(nullable: false, maxLength: 30, unicode: false),
                        Created = c.DateTime(nullable: false),
                        ModifiedByApplication = c.String(nullable: false, maxLength: 30, unicode: false),
                        ModifiedBy = c.String(nullable: false, maxLength: 30, unicode: false),
                        Modified = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.VendorAcknowledgementStatusDetailId)
                .ForeignKey("ViewpointTimeCard.VendorAcknowledgementDetail", t => t.VendorAcknowledgementDetailId)
                .ForeignKey("ViewpointTimeCard.VendorAcknowledgementStatus", t => t.VendorAcknowledgementStatusId)
                .Index(t => t.VendorAcknowledgementStatusId)
                .Index(t => t.VendorAcknowledgementDetailId);
            
        }
        
        /// <summary>
        /// Undoes Up. Foreign keys are dropped first because SQL Server refuses to drop a table
        /// that a constraint still references. The indexes on the foreign-key columns go next, and
        /// the tables last.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("ViewpointTimeCard.VendorAcknowledgementStatusDetails", "VendorAcknowledgementStatusId", "ViewpointTimeCard.VendorAcknowledgementStatus");
            DropForeignKey("ViewpointTimeCard.VendorAcknowledgementStatusDetails", "VendorAcknowledgementDetailId", "ViewpointTimeCard.VendorAcknowledgementDetail");
            DropForeignKey("ViewpointTimeCard.VendorAcknowledgementStatus", "VendorAcknowledgementId", "ViewpointTimeCard.VendorAcknowledgement");
            // Only the constraint pointing at JobDetailLine belongs to this migration, so it is
            // removed here while the JobDetailLine table itself stays in place.
            DropForeignKey("ViewpointTimeCard.VendorAcknowledgementDetail", "JobDetailLineId", "ViewpointTimeCard.JobDetailLine");
            DropForeignKey("ViewpointTimeCard.VendorAcknowledgementDetail", "VendorAcknowledgementId", "ViewpointTimeCard.VendorAcknowledgement");
            // Each index dropped here was created by an Index call in Up, one per foreign-key
            // column, so the two lists match pair for pair.
            DropIndex("ViewpointTimeCard.VendorAcknowledgementStatusDetails", new[] { "VendorAcknowledgementDetailId" });
            DropIndex("ViewpointTimeCard.VendorAcknowledgementStatusDetails", new[] { "VendorAcknowledgementStatusId" });
            DropIndex("ViewpointTimeCard.VendorAcknowledgementStatus", new[] { "VendorAcknowledgementId" });
            DropIndex("ViewpointTimeCard.VendorAcknowledgementDetail", new[] { "JobDetailLineId" });
            DropIndex("ViewpointTimeCard.VendorAcknowledgementDetail", new[] { "VendorAcknowledgementId" });
            // Tables go in the reverse of their creation order, with the leaf table that
            // referenced both status and detail first and the header last.
            DropTable("ViewpointTimeCard.VendorAcknowledgementStatusDetails");
            DropTable("ViewpointTimeCard.VendorAcknowledgementStatus");
            DropTable("ViewpointTimeCard.VendorAcknowledgementDetail");
            DropTable("ViewpointTimeCard.VendorAcknowledgement");
        }
    }
}
