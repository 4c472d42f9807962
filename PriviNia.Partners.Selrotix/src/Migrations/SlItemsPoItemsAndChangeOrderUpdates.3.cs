/*
 * Adds five tables to the selrotix schema with Entity Framework 6 code-based migrations: PO
 * headers, PO items, subcontract headers, subcontract items and PO change order journal rows. Up
 * builds each table from a column-builder lambda and sets its identity integer column as the
 * primary key. Down drops the same five tables in the reverse order of creation, which returns the
 * schema to its earlier state. The migrations runner calls Up when moving forward past this
 * migration and Down when targeting an earlier one, so the two lists of table names must stay in
 * step.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class SlItemsPoItemsAndChangeOrderUpdates : DbMigration
    {
        /// <summary>
        /// Up only creates new, empty tables in the selrotix schema. It declares no foreign keys,
        /// indexes or seed data, so the tables do not depend on each other or on existing data.
        /// Non-nullable columns need no defaults here because no rows exist yet.
        /// </summary>
        public override void Up()
        {
            // Each row in the change order journal is keyed only by the identity ID. PO and Item
            // are plain columns here, not references, so nothing at the database level ties a
            // journal row to an existing PO or item. String columns declared with c.String() and
            // no maxLength become nvarchar(max) on SQL Server. They therefore cannot be index keys
            // without a later column change. UniqueAttchID is a non-nullable Guid with no default
            // value, so every insert must supply it.
            CreateTable(
                "selrotix.ViewpointPoChangeOrderJournals",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        COCo = c.Int(nullable: false),
                        Mth = c.String(),
                        BatchId = c.String(),
                        BatchSeq = c.Int(nullable: false),
                        PO = c.String(),
                        Item = c.Int(),
                        POCONum = c.String(),
                        POCOItem = c.Int(),
                        CO = c.String(),
                        Notes = c.String(),
                        DateCreated = c.DateTime(nullable: false),
                        UniqueAttchID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // A decimal with precision 18 and scale 2 holds 16 digits before the point and 2
            // after, so the largest magnitude is 9,999,999,999,999,999.99. A value such as 12.345
            // cannot keep its third decimal place. GSTTaxAmt uses c.Decimal() with no precision,
            // and on SQL Server EF6 maps this to decimal(18,2). CreatedBy and CreatedBy1 are two
            // separate string columns. PrimaryKeyIntervalId is a required plain int, not part of
            // the key; only PrimaryKeyId is the identity primary key. The required dates
            // InvoiceDate, StatusChangeDate, DateCreated and DateModified have no defaults, so
            // inserts must set them.
            CreateTable(
                "selrotix.ViewpointPODetails",
                c => new
                    {
                        PrimaryKeyId = c.Int(nullable: false, identity: true),
                        POCo = c.Int(nullable: false),
                        VendorGroup = c.Int(),
                        PO = c.String(),
                        POTotal = c.Decimal(nullable: false, precision: 18, scale: 2),
                        VendorNumber = c.Int(),
                        PODescription = c.String(),
                        OrderedByName = c.String(),
                        POStatus = c.Byte(),
                        Address = c.String(),
                        Address2 = c.String(),
                        City = c.String(),
                        State = c.String(),
                        Zip = c.String(),
                        RequstedBy = c.String(),
                        OrderDate = c.DateTime(),
                        ShipLocation = c.String(),
                        Notes = c.String(),
                        inUseBatchID = c.Int(),
                        CreatedBy = c.String(),
                        Country = c.String(),
                        Employee = c.Int(),
                        HoldCode = c.Int(),
                        Phone = c.String(),
                        Fax = c.String(),
                        ReqDate = c.DateTime(),
                        ChangeOrderReq = c.Boolean(),
                        ExpDate = c.DateTime(),
                        ShipInsCode = c.Int(),
                        Buyer = c.Int(),
                        ShipVia = c.String(),
                        FOB = c.String(),
                        Terms = c.Int(),
                        GSTRateOverride = c.Decimal(nullable: false, precision: 18, scale: 2),
                        GSTTaxAmt = c.Decimal(),
                        InvoiceDate = c.DateTime(nullable: false),
                        OKPrint = c.Boolean(nullable: false),
                        TaxRateOverride = c.Decimal(nullable: false, precision: 18, scale: 2),
                        PrintState = c.String(),
                        PrintedDate = c.DateTime(),
                        ReqBy = c.Boolean(),
                        ICTotal = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Purge = c.Boolean(nullable: false),
                        StatusChangeDate = c.DateTime(nullable: false),
                        UniqueAttchID = c.Guid(nullable: false),
                        PST = c.Decimal(nullable: false, precision: 18, scale: 2),
                        PSTRateOverride = c.Decimal(nullable: false, precision: 18, scale: 2),
                        VendorContact = c.String(),
                        VendorContactCode = c.Int(),
                        AddonTaxRate = c.Decimal(nullable: false, precision: 18, scale: 2),
                        PrimaryKeyIntervalId = c.Int(nullable: false),
                        DateCreated = c.DateTime(nullable: false),
                        DateModified = c.DateTime(nullable: false),
                        CreatedBy1 = c.String(),
                        ModifiedBy = c.String(),
                    })
                .PrimaryKey(t => t.PrimaryKeyId);
            
            // Rows are keyed by PrimaryKeyId alone, and no unique constraint exists on PO plus
            // POItem. Two rows with the same PO number and item number are therefore accepted by
            // the database. OrigCost is required, while OrigUnits, OrigUnitCost, CurUnits and
            // CurCost may be null. Code that reads or sums the nullable ones has to handle missing
            // values. KeyID is a nullable bigint (c.Long), so it can hold values beyond the int
            // range used by the other identifier columns.
            CreateTable(
                "selrotix.ViewpointPOItems",
                c => new
                    {
                        PrimaryKeyId = c.Int(nullable: false, identity: true),
                        PO = c.String(),
                        ItemType = c.String(),
                        POCo = c.Int(nullable: false),
                        MatlGroup = c.Int(),
                        Material = c.String(),
                        VendMatId = c.String(),
                        Description = c.String(),
                        POItem = c.Int(nullable: false),
                        UM = c.String(),
                        RecvYN = c.String(),
                        PostToCo = c.Int(nullable: false),
                        JCCo = c.Int(),
                        PostTo = c.Int(nullable: false),
                        Job = c.String(),
                        PhaseGroup = c.Int(),
                        Phase = c.String(),
                        JCCType = c.Int(nullable: false),
                        OrigCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        GLAcct = c.String(),
                        OrigUnits = c.Decimal(precision: 18, scale: 2),
                        OrigUnitCost = c.Decimal(precision: 18, scale: 2),
                        OrigECM = c.String(),
                        TaxGroup = c.Int(),
                        TaxCode = c.String(),
                        Loc = c.String(),
                        Equip = c.String(),
                        CostCode = c.String(),
                        Component = c.String(),
                        TaxType = c.Int(),
                        OrigTax = c.Decimal(precision: 18, scale: 2),
                        EMGroup = c.Int(),
                        CurUnits = c.Decimal(precision: 18, scale: 2),
                        CurCost = c.Decimal(precision: 18, scale: 2),
                        EMCType = c.Int(),
                        ReqDate = c.DateTime(),
                        TaxExempt = c.Boolean(),
                        ExpDate = c.DateTime(),
                        WOItem = c.Int(),
                        Invoiced = c.Boolean(),
                        VendorGroup = c.Int(nullable: false),
                        Notes = c.String(),
                        Vendor = c.Int(),
                        Closed = c.Boolean(),
                        GLCo = c.Int(nullable: false),
                        WO = c.Int(),
                        INCo = c.Int(),
                        EMCo = c.Int(),
                        SMCo = c.Int(),
                        SMWorkOrder = c.Int(),
                        SMScope = c.Int(),
                        SMPhaseGroup = c.Int(),
                        InUseBatchId = c.Int(),
                        SourceBatchId = c.Int(),
                        PrimaryKeyIntervalId = c.Int(nullable: false),
                        ItemStatus = c.Int(nullable: false),
                        DateCreated = c.DateTime(nullable: false),
                        DateModified = c.DateTime(nullable: false),
                        AddedBatchId = c.Int(),
                        ChangeBatchId = c.Int(),
                        Purge = c.Boolean(nullable: false),
                        KeyID = c.Long(),
                    })
                .PrimaryKey(t => t.PrimaryKeyId);
            
            // The subcontract header uses ID as its identity key, matching the change order
            // journal rather than the PrimaryKeyId naming of the PO tables. SLStatus and
            // FormStatus are free-form strings, and the migration puts no set of allowed values on
            // them. APMth is a nullable datetime, unlike the string Mth column in the journal
            // table. SendForForm and Purge are required bits, and SLAmount is a required
            // decimal(18,2). All three need explicit values on insert.
            CreateTable(
                "selrotix.ViewpointSLHeaders",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        SLCo = c.Int(nullable: false),
                        SL = c.String(),
                        Vendor = c.Int(),
                        VendorGroup = c.Int(),
                        Address = c.String(),
                        Address2 = c.String(),
                        City = c.String(),
                        State = c.String(),
                        Zip = c.String(),
                        SLStatus = c.String(),
                        SLAmount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        FormStatus = c.String(),
                        FormDate = c.DateTime(),
                        FormBy = c.String(),
                        OnHoldReasons = c.String(),
                        Description = c.String(),
                        JCCo = c.Int(),
                        Job = c.String(),
                        Phase = c.String(),
                        InUseBatchID = c.Int(),
                        SourceBatchID = c.Int(),
                        SendForForm = c.Boolean(nullable: false),
                        APVoucher = c.String(),
                        APMth = c.DateTime(),
                        Purge = c.Boolean(nullable: false),
                        PrintedDate = c.DateTime(),
                        EnteredBy = c.String(),
                        DateEntered = c.DateTime(),
                        DateModified = c.DateTime(),
                        ModifiedBy = c.String(),
                        UniqueAttchID = c.Guid(nullable: false),
                        TaxCountryCode = c.String(),
                        UpdateType = c.String(),
                        LastDateQueued = c.DateTime(),
                        PrimaryKeyIntervalId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // The key column is spelled PrimaryKeyID with a capital D. This differs from
            // PrimaryKeyId in the PO tables, so the entity property mapped to it must use the same
            // spelling. Units and UnitPrice use c.Decimal() with no precision, which gives
            // decimal(18,2) on SQL Server. TaxGroup and TaxType are tinyint, so they only take
            // values 0 to 255. PhaseGroup, JCCType and MatlGroup are strings here, while the same
            // names are ints in the PO items table. InterfaceDate is required with no default
            // value.
            CreateTable(
                "selrotix.ViewpointSLItems",
                c => new
                    {
                        PrimaryKeyID = c.Int(nullable: false, identity: true),
                        SLCo = c.Int(nullable: false),
                        SL = c.String(),
                        SLItem = c.Int(nullable: false),
                        ItemType = c.String(),
                        Description = c.String(),
                        WCRetPct = c.Decimal(precision: 18, scale: 2),
                        SMRetPct = c.Decimal(precision: 18, scale: 2),
                        JCCo = c.Int(),
                        Job = c.String(),
                        PhaseGroup = c.String(),
                        Phase = c.String(),
                        JCCType = c.String(),
                        MatlGroup = c.String(),
                        Material = c.String(),
                        INCo = c.Int(),
                        Loc = c.String(),
                        Units = c.Decimal(),
                        UnitPrice = c.Decimal(),
                        ECM = c.String(),
                        RetainItem = c.Boolean(nullable: false),
                        UseTax = c.Boolean(nullable: false),
                        TaxGroup = c.Byte(),
                        TaxType = c.Byte(),
                        TaxCode = c.String(),
                        InUseBatchId = c.Int(),
                        SourceBatchId = c.Int(),
                        Notes = c.String(),
                        UniqueAttchID = c.Guid(nullable: false),
                        DateCreated = c.DateTime(),
                        DateModified = c.DateTime(),
                        CreatedBy = c.String(),
                        ModifiedBy = c.String(),
                        InterfaceDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.PrimaryKeyID);
            
        }
        
        /// <summary>
        /// Down is the inverse of Up and runs when the database is migrated to a target before this
        /// migration. Dropping the tables deletes every row stored in them, and running Up again
        /// does not bring that data back.
        /// </summary>
        public override void Down()
        {
            // The drops run in the reverse order of the CreateTable calls. Because Up sets up no
            // constraints between these tables, the order is not forced by dependencies. It only
            // mirrors Up so that a later added relation would still drop cleanly.
            DropTable("selrotix.ViewpointSLItems");
            DropTable("selrotix.ViewpointSLHeaders");
            DropTable("selrotix.ViewpointPOItems");
            DropTable("selrotix.ViewpointPODetails");
            DropTable("selrotix.ViewpointPoChangeOrderJournals");
        }
    }
}
