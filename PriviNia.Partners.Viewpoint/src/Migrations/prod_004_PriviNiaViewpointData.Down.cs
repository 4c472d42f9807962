/*
 * Reverses an Entity Framework 6 code-first schema migration by putting back an earlier table
 * layout. Down recreates seventeen tables, adds relationship columns back to Vendors, JobPhases,
 * Jobs and Equipments, and drops five columns. It then adds an index and a foreign key for each
 * restored relationship column. Each DbMigration call only records an operation, and the migrator
 * turns the list into SQL in call order. The sequence (tables, then columns, then indexes, then
 * constraints) is what makes every referenced table and column exist before a constraint names it.
 * The recreated tables come back empty and the dropped columns lose their data, because no
 * statement here copies or moves rows.
 */
namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class prod_004_PriviNiaViewpointData : DbMigration
    {
        /// <summary>
        /// Runs when the database is moved back to a migration earlier than this one. Every table
        /// created below has the same frame: an identity int Id set as primary key, plus
        /// LastMaintenanceId (int), LastMaintenanceDate and CreatedDate (nullable datetime),
        /// CreateId (long) and BER_Person_Id (int). All of these except the two dates are non-null.
        /// String columns with no maxLength become nvarchar(max) on SQL Server. Columns ending in
        /// _Id are nullable ints that the AddForeignKey calls at the end bind to another table's
        /// Id. BER_Person_Id is non-null but gets no index or constraint in this method.
        /// </summary>
        public override void Down()
        {
            // Links a revenue code and an equipment row through RevenueCode_Id and Equipment_Id;
            // both are nullable, so a row may carry either, both or neither. The PrimaryKey call
            // on Id matters beyond row identity, because every foreign key added later targets an
            // Id column, and SQL Server only accepts a primary key or unique column as the
            // referenced side. PrimeOvertimeRate is decimal(18,2): two digits after the point and
            // at most sixteen before it, so the largest storable value is 9999999999999999.99.
            CreateTable(
                "dbo.RevRateByEquipments",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RevenueCodeKey = c.String(),
                        IsOvertime = c.Boolean(nullable: false),
                        CodeName = c.String(),
                        StandardRateUnit = c.String(),
                        TransportRate = c.Boolean(nullable: false),
                        AutoApply = c.Boolean(nullable: false),
                        IsActive = c.Boolean(nullable: false),
                        PrimeOvertimeRate = c.Decimal(nullable: false, precision: 18, scale: 2),
                        LastMaintenanceId = c.Int(nullable: false),
                        LastMaintenanceDate = c.DateTime(),
                        CreatedDate = c.DateTime(),
                        CreateId = c.Long(nullable: false),
                        BER_Person_Id = c.Int(nullable: false),
                        RevenueCode_Id = c.Int(),
                        Equipment_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Mirrors the equipment rate table, but Category_Id is later bound to
            // EquipmentCategories. CategoryOvertimeRate takes the place of PrimeOvertimeRate, and
            // there is no IsActive column. IsOvertime, TransportRate and AutoApply are non-null
            // bit columns, so every insert must give each of them a value.
            CreateTable(
                "dbo.RevRateByCategories",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RevenueCodeKey = c.String(),
                        CodeName = c.String(),
                        StandardRateUnit = c.String(),
                        IsOvertime = c.Boolean(nullable: false),
                        TransportRate = c.Boolean(nullable: false),
                        AutoApply = c.Boolean(nullable: false),
                        CategoryOvertimeRate = c.Decimal(nullable: false, precision: 18, scale: 2),
                        LastMaintenanceId = c.Int(nullable: false),
                        LastMaintenanceDate = c.DateTime(),
                        CreatedDate = c.DateTime(),
                        CreateId = c.Long(nullable: false),
                        BER_Person_Id = c.Int(nullable: false),
                        RevenueCode_Id = c.Int(),
                        Category_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Job_Id is later bound to Jobs, which is not created in this method and so must
            // already exist when Down runs. ActiveFlag is declared fixed-length, non-unicode,
            // length 1 and non-null, which maps to char(1) on SQL Server. Every row must supply
            // exactly one character there, and a longer string is rejected.
            CreateTable(
                "dbo.ProjectLocations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        AutoKeyName = c.String(),
                        LocationDescription = c.String(),
                        CompanyName = c.String(),
                        Notes = c.String(),
                        ActiveFlag = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        LastMaintenanceId = c.Int(nullable: false),
                        LastMaintenanceDate = c.DateTime(),
                        CreatedDate = c.DateTime(),
                        CreateId = c.Long(nullable: false),
                        BER_Person_Id = c.Int(nullable: false),
                        Job_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // NonStockedGLAccount_Id points at GLAccounts, which is created further down this
            // method. That is allowed because no constraint exists yet: foreign keys are only
            // added after every CreateTable call has been recorded.
            CreateTable(
                "dbo.MaterialCategories",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        CategoryDescription = c.String(),
                        Company = c.String(),
                        MaterialCategoryKey = c.String(),
                        Notes = c.String(),
                        LastMaintenanceId = c.Int(nullable: false),
                        LastMaintenanceDate = c.DateTime(),
                        CreatedDate = c.DateTime(),
                        CreateId = c.Long(nullable: false),
                        BER_Person_Id = c.Int(nullable: false),
                        NonStockedGLAccount_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Mixes flag styles. IsActive, StandardCostOverridden, BasePriceOverridden and
            // IsMetric are non-null char(1), while IsTaxable, IsStocked and IsSold are non-null
            // bit. Weight is the only nullable decimal, so a material can lack a weight but not a
            // cost, base price or purchase price. Category_Id is later tied to MaterialCategories.
            CreateTable(
                "dbo.Materials",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        MaterialKey = c.String(),
                        MaterialDescription = c.String(),
                        UnitOfMeasureKey = c.String(),
                        IsActive = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        IsTaxable = c.Boolean(nullable: false),
                        IsStocked = c.Boolean(nullable: false),
                        IsSold = c.Boolean(nullable: false),
                        Company = c.String(),
                        StandardCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        StandardCostOverridden = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        BasePrice = c.Decimal(nullable: false, precision: 18, scale: 2),
                        BasePriceOverridden = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        Weight = c.Decimal(precision: 18, scale: 2),
                        PurchaseUnitOfMeasureKey = c.String(),
                        SalesUnitOfMeasureKey = c.String(),
                        VendorMaterialKey = c.String(),
                        IsMetric = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        PurchasePrice = c.Decimal(nullable: false, precision: 18, scale: 2),
                        PriceUnit = c.String(),
                        VendorGroup = c.Int(),
                        Notes = c.String(),
                        PhaseGroup = c.Int(),
                        Phase = c.String(),
                        CostType = c.String(),
                        MaterialType = c.String(),
                        LastMaintenanceId = c.Int(nullable: false),
                        LastMaintenanceDate = c.DateTime(),
                        CreatedDate = c.DateTime(),
                        CreateId = c.Long(nullable: false),
                        BER_Person_Id = c.Int(nullable: false),
                        Category_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Ties a material to an inventory location through Material_Id and
            // InventoryLocation_Id. MaterialKey here is a nullable int, while
            // Materials.MaterialKey is a string, so the database link between the two rows rests
            // only on Material_Id. Nearly every quantity and cost column is a non-null
            // decimal(18,2), and CostOverride, PriceOverride, AutoAllocate and MonthToDateClosing
            // are non-null char(1). An insert therefore has to give values for all of them.
            CreateTable(
                "dbo.LocationMaterials",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Company = c.String(),
                        InventoryLocationKey = c.String(),
                        MaterialKey = c.Int(),
                        MonthToDateBeginOH = c.Decimal(nullable: false, precision: 18, scale: 2),
                        MonthToDateClosing = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        MonthToDateCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        MonthToDateUsage = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Bin = c.String(),
                        Active = c.Boolean(nullable: false),
                        MonthClosed = c.Boolean(nullable: false),
                        IsTaxable = c.Boolean(nullable: false),
                        IsLumped = c.Boolean(nullable: false),
                        MonthToDateReceipts = c.Decimal(nullable: false, precision: 18, scale: 2),
                        MonthToDateTransfers = c.Decimal(nullable: false, precision: 18, scale: 2),
                        MonthToDateAdjustments = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CostOverride = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        PriceOverride = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        AutoAllocate = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        MonthAverageCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        AverageCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        LastCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        StandardCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        UnitsOnHand = c.Decimal(nullable: false, precision: 18, scale: 2),
                        OnOrderUnits = c.Decimal(nullable: false, precision: 18, scale: 2),
                        AllocatedUnits = c.Decimal(nullable: false, precision: 18, scale: 2),
                        BackOrderUnits = c.Decimal(nullable: false, precision: 18, scale: 2),
                        OnHand = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ReorderPoint = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ReorderQuantity = c.Decimal(nullable: false, precision: 18, scale: 2),
                        GLAdjustmentAccount = c.String(),
                        LastMaintenanceId = c.Int(nullable: false),
                        LastMaintenanceDate = c.DateTime(),
                        CreatedDate = c.DateTime(),
                        CreateId = c.Long(nullable: false),
                        BER_Person_Id = c.Int(nullable: false),
                        Material_Id = c.Int(),
                        InventoryLocation_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Almost every column is an unbounded nullable string, including CostTolerancePercent
            // and AllowCostOverride, which hold text rather than numbers. CostMethodFlag is the
            // only non-null string and the only char(1) column. Rows here become the principal
            // side for LocationMaterials.InventoryLocation_Id.
            CreateTable(
                "dbo.InventoryLocations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Active = c.Boolean(nullable: false),
                        Country = c.String(),
                        Company = c.String(),
                        InventoryLocationKey = c.String(),
                        ShortName = c.String(),
                        Description = c.String(),
                        Address = c.String(),
                        Address2 = c.String(),
                        City = c.String(),
                        State = c.String(),
                        Zip = c.String(),
                        PhoneNumber = c.String(),
                        Fax = c.String(),
                        Notes = c.String(),
                        CostTolerancePercent = c.String(),
                        AllowCostOverride = c.String(),
                        Email = c.String(),
                        EmailNotification = c.String(),
                        PartsManager = c.String(),
                        Technician = c.String(),
                        GPSCoords = c.String(),
                        UDDeliveryTicket = c.String(),
                        UDGLAccount = c.String(),
                        UDSampleNumber = c.String(),
                        UDMaxNumberSquares = c.String(),
                        UDSurveyDate = c.String(),
                        UDSurveyor = c.String(),
                        UDOTLocationCode = c.String(),
                        CurrencyCode = c.String(),
                        ShipAddress = c.String(),
                        ShipAddress2 = c.String(),
                        ShipCity = c.String(),
                        ShipState = c.String(),
                        ShipZip = c.String(),
                        ShipCountry = c.String(),
                        Contact = c.String(),
                        TaxCode = c.String(),
                        GLCompany = c.String(),
                        JobCompany = c.String(),
                        Job = c.String(),
                        CostGLAccount = c.String(),
                        CostMethodFlag = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        LastMaintenanceId = c.Int(nullable: false),
                        LastMaintenanceDate = c.DateTime(),
                        CreatedDate = c.DateTime(),
                        CreateId = c.Long(nullable: false),
                        BER_Person_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // MinAllowedPercent and MaxAllowedPercent are separate non-null decimal(18,2) columns
            // with no check constraint relating them. Any ordering between them, such as the
            // minimum not exceeding the maximum, has to be kept by whatever writes the rows.
            // Sequence is a non-null int, and RevenueCode_Id is later bound to RevenueCodes.
            CreateTable(
                "dbo.EquipmentUsageRules",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        UsageRuleKey = c.String(),
                        Description = c.String(),
                        Active = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        Sequence = c.Int(nullable: false),
                        Basis = c.String(),
                        MinAllowedPercent = c.Decimal(nullable: false, precision: 18, scale: 2),
                        MaxAllowedPercent = c.Decimal(nullable: false, precision: 18, scale: 2),
                        LastMaintenanceId = c.Int(nullable: false),
                        LastMaintenanceDate = c.DateTime(),
                        CreatedDate = c.DateTime(),
                        CreateId = c.Long(nullable: false),
                        BER_Person_Id = c.Int(nullable: false),
                        RevenueCode_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Status is a non-null int, while hours, tracking counts, months and both dates are
            // nullable, so a warranty row can be stored with only some of them filled.
            // Equipment_Id is later bound to Equipments, a table that must already exist.
            CreateTable(
                "dbo.EquipmentWarranties",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Item_Name = c.String(),
                        Status = c.Int(nullable: false),
                        Part_Number = c.String(),
                        Description = c.String(),
                        Vendor = c.String(),
                        WarrantyType = c.String(),
                        Notes = c.String(),
                        HourIn = c.Decimal(precision: 18, scale: 2),
                        HourOut = c.Decimal(precision: 18, scale: 2),
                        Units = c.String(),
                        TrackHours = c.Int(),
                        TrackMiles = c.Int(),
                        Months = c.Int(),
                        DateIn = c.DateTime(),
                        DateOut = c.DateTime(),
                        Reference = c.String(),
                        LastMaintenanceId = c.Int(nullable: false),
                        LastMaintenanceDate = c.DateTime(),
                        CreatedDate = c.DateTime(),
                        CreateId = c.Long(nullable: false),
                        BER_Person_Id = c.Int(nullable: false),
                        Equipment_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // The non-null Discriminator column, nvarchar(128), is the name Entity Framework uses
            // by convention for table-per-hierarchy mapping, where each row records which mapped
            // type it belongs to. Basis is a non-null char(1). This table is the principal for
            // four constraints added below: from RevRateByEquipments, RevRateByCategories,
            // EquipmentUsageRules and Equipments.
            CreateTable(
                "dbo.RevenueCodes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RevenueCodeKey = c.String(),
                        Description = c.String(),
                        Basis = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        UnitOfMeasure = c.String(),
                        Company = c.String(),
                        AllowPosting = c.Boolean(nullable: false),
                        Rate = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TransportRate = c.Boolean(nullable: false),
                        AutoApply = c.Boolean(nullable: false),
                        Category = c.String(),
                        LastMaintenanceId = c.Int(nullable: false),
                        LastMaintenanceDate = c.DateTime(),
                        CreatedDate = c.DateTime(),
                        CreateId = c.Long(nullable: false),
                        BER_Person_Id = c.Int(nullable: false),
                        Discriminator = c.String(nullable: false, maxLength: 128),
                    })
                .PrimaryKey(t => t.Id);
            
            // IsShop is a non-null char(1) while Active is a bit, so the two flags use different
            // encodings in the same row. Equipments.Location_Id is later bound to this table's Id.
            CreateTable(
                "dbo.EquipmentLocations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Active = c.Boolean(nullable: false),
                        LocationKey = c.String(),
                        Description = c.String(),
                        Company = c.String(),
                        IsShop = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        LastMaintenanceId = c.Int(nullable: false),
                        LastMaintenanceDate = c.DateTime(),
                        CreatedDate = c.DateTime(),
                        CreateId = c.Long(nullable: false),
                        BER_Person_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Type and SubType are non-null char(1), while Subledger is the same width but
            // nullable. Both MaterialCategories.NonStockedGLAccount_Id and Vendors.GLAccount_Id
            // are later bound here. While either still points at a row, that row cannot be
            // deleted.
            CreateTable(
                "dbo.GLAccounts",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Company = c.String(),
                        GLAccountKey = c.String(),
                        Type = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        Active = c.Boolean(nullable: false),
                        Job = c.Boolean(nullable: false),
                        SubType = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        Subledger = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        Description = c.String(),
                        Bank = c.String(),
                        StandardGLAccount = c.String(),
                        LastMaintenanceId = c.Int(nullable: false),
                        LastMaintenanceDate = c.DateTime(),
                        CreatedDate = c.DateTime(),
                        CreateId = c.Long(nullable: false),
                        BER_Person_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Pairs a job phase with a cost type through JobPhase_Id and CostType_Id. The indexes
            // created on them are non-unique and no unique constraint spans the pair, so the same
            // phase and cost type can appear in more than one row. The Original and Current hours,
            // units and cost are non-null, while ProjectionDate and LastProjectedDate may be null.
            CreateTable(
                "dbo.PhaseCostTypes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Company = c.String(),
                        CostTypeDescription = c.String(),
                        SortOrder = c.Int(nullable: false),
                        UnitOfMeasure = c.String(),
                        IsDefaultCostType = c.Boolean(nullable: false),
                        Active = c.Boolean(nullable: false),
                        BillFlag = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        TrackHours = c.Boolean(nullable: false),
                        ProjectionDate = c.DateTime(),
                        Projected = c.Boolean(nullable: false),
                        OriginalHours = c.Decimal(nullable: false, precision: 18, scale: 2),
                        OriginalUnits = c.Decimal(nullable: false, precision: 18, scale: 2),
                        OriginalCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CurrentHours = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CurrentUnits = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CurrentCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        LastProjectedDate = c.DateTime(),
                        Notes = c.String(),
                        ItemUnitFlag = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        LastMaintenanceId = c.Int(nullable: false),
                        LastMaintenanceDate = c.DateTime(),
                        CreatedDate = c.DateTime(),
                        CreateId = c.Long(nullable: false),
                        BER_Person_Id = c.Int(nullable: false),
                        JobPhase_Id = c.Int(),
                        CostType_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // The four GL account columns are plain strings, not links to GLAccounts, so no
            // constraint checks that they name an existing account. Equipments.Department_Id is
            // later bound to this table.
            CreateTable(
                "dbo.EquipmentDepartments",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        DepartmentKey = c.String(),
                        Description = c.String(),
                        BusinessUnit = c.String(),
                        Company = c.String(),
                        LaborGLAccount = c.String(),
                        EquipmentGLAccount = c.String(),
                        DepreciationGLAccount = c.String(),
                        RevenueGLAccount = c.String(),
                        LastMaintenanceId = c.Int(nullable: false),
                        LastMaintenanceDate = c.DateTime(),
                        CreatedDate = c.DateTime(),
                        CreateId = c.Long(nullable: false),
                        BER_Person_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // CostTypeKey is a non-null int, and UnitHoursFlag is a nullable char(1). Both
            // PhaseCostTypes.CostType_Id and Equipments.UsageCostType_Id are later bound to this
            // table's Id.
            CreateTable(
                "dbo.CostTypes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        CostTypeKey = c.Int(nullable: false),
                        Description = c.String(),
                        Abbreviation = c.String(),
                        PhaseGroup = c.Int(),
                        Active = c.Boolean(nullable: false),
                        UnitHoursFlag = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        Unit = c.String(),
                        LastMaintenanceId = c.Int(nullable: false),
                        LastMaintenanceDate = c.DateTime(),
                        CreatedDate = c.DateTime(),
                        CreateId = c.Long(nullable: false),
                        BER_Person_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Carries many non-null decimal(18,2) price, weight and percent columns, each limited
            // to two decimal places. StartMonth is a non-null datetime, so every item row needs a
            // date. BillType is a nullable char(1). Contract_Id points at Contracts, which is
            // created just after this table; that works only because its constraint is the last
            // operation recorded.
            CreateTable(
                "dbo.ContractItems",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Company = c.String(),
                        ItemKey = c.String(),
                        ItemDescription = c.String(),
                        ItemCodeKey = c.String(),
                        ItemClassKey = c.String(),
                        SalesUnitKey = c.String(),
                        BillGroup = c.String(),
                        ItemUnitPrice = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ItemUnitPriceOT = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ItemUnitPricePR = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ItemUnitPricePROT = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ItemUnitPriceSpecial = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ItemUnitPriceSpecialOT = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ItemUnitPriceReceived = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CreditBackPercent = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ContractWeightReal = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ContractWeightReceived = c.Decimal(nullable: false, precision: 18, scale: 2),
                        OverheadPercent = c.Decimal(nullable: false, precision: 18, scale: 2),
                        UMCertifiedPayrollOrPrevailingWage = c.Decimal(nullable: false, precision: 18, scale: 2),
                        UMRevenueAdjustmentsPercent = c.Decimal(nullable: false, precision: 18, scale: 2),
                        RevRateFactor1 = c.Decimal(nullable: false, precision: 18, scale: 2),
                        RevRateFactor2 = c.Decimal(nullable: false, precision: 18, scale: 2),
                        StartMonth = c.DateTime(nullable: false),
                        RevRateFactor3 = c.Decimal(nullable: false, precision: 18, scale: 2),
                        UDContractWeightRealTotal = c.Decimal(nullable: false, precision: 18, scale: 2),
                        BillType = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        BillDescription = c.String(),
                        Notes = c.String(),
                        TaxCode = c.String(),
                        TaxGroup = c.String(),
                        LastMaintenanceId = c.Int(nullable: false),
                        LastMaintenanceDate = c.DateTime(),
                        CreatedDate = c.DateTime(),
                        CreateId = c.Long(nullable: false),
                        BER_Person_Id = c.Int(nullable: false),
                        Contract_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // AutoKeyName is a nullable int here, while ProjectLocations uses a string of the same
            // name. ActualCloseDate is a non-null datetime, whereas ProjectStartDate and
            // ProjectCompletion may be null. ProcessGroup, CustomerGroup and TaxGroup are non-null
            // ints. This table is the principal for ContractItems, JobPhases and Jobs, and it
            // refers to Customers through Customer_Id.
            CreateTable(
                "dbo.Contracts",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Company = c.String(),
                        Name = c.String(),
                        Description = c.String(),
                        AutoKeyName = c.Int(),
                        ContractTypeKey = c.String(),
                        OriginalContractAmount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        WipGLAccountKey = c.String(),
                        RateTemplate = c.String(),
                        LimitRevenuesToContractAmount = c.Boolean(nullable: false),
                        CurrentContractAmount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CreditBackPercent = c.Decimal(nullable: false, precision: 18, scale: 2),
                        UMCertifiedPayrollOrPrevailingWage = c.Decimal(nullable: false, precision: 18, scale: 2),
                        UMRevenueAdjustmentsPercent = c.Decimal(nullable: false, precision: 18, scale: 2),
                        UDContractWeightPreviousUnits = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ProcessGroup = c.Int(nullable: false),
                        ActualCloseDate = c.DateTime(nullable: false),
                        ProjectStartDate = c.DateTime(),
                        ProjectCompletion = c.DateTime(),
                        CustomerGroup = c.Int(nullable: false),
                        TaxGroup = c.Int(nullable: false),
                        Notes = c.String(),
                        LastMaintenanceId = c.Int(nullable: false),
                        LastMaintenanceDate = c.DateTime(),
                        CreatedDate = c.DateTime(),
                        CreateId = c.Long(nullable: false),
                        BER_Person_Id = c.Int(nullable: false),
                        Customer_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // New nullable int columns start as NULL in every existing row. SQL Server does not
            // check a NULL foreign-key value, so the constraints added below succeed even on
            // tables that already hold data.
            AddColumn("dbo.Vendors", "GLAccount_Id", c => c.Int());
            AddColumn("dbo.JobPhases", "Phase_Id", c => c.Int());
            // JobPhases regains three links (to Phases, ContractItems and Contracts), each indexed
            // and constrained further down.
            AddColumn("dbo.JobPhases", "ContractItem_Id", c => c.Int());
            AddColumn("dbo.JobPhases", "Contract_Id", c => c.Int());
            // MinProjectionPercent is non-null, so existing JobPhases rows must receive a value
            // when it is added. No statement here copies the values of ProjectedMinimumPercentage,
            // which is dropped below.
            AddColumn("dbo.JobPhases", "MinProjectionPercent", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            // With both Jobs.Contract_Id and JobPhases.Contract_Id restored, a phase can name a
            // contract directly as well as through its job. No constraint checks that the two
            // agree.
            AddColumn("dbo.Jobs", "Contract_Id", c => c.Int());
            // Equipments regains four links: UsageCostType_Id to CostTypes, RevenueCode_Id to
            // RevenueCodes, Location_Id to EquipmentLocations and Department_Id to
            // EquipmentDepartments.
            AddColumn("dbo.Equipments", "UsageCostType_Id", c => c.Int());
            AddColumn("dbo.Equipments", "RevenueCode_Id", c => c.Int());
            AddColumn("dbo.Equipments", "Location_Id", c => c.Int());
            AddColumn("dbo.Equipments", "Department_Id", c => c.Int());
            // DropColumn removes the column together with every value in it. Nothing here saves
            // those values first, so after Down they are gone from the database.
            DropColumn("dbo.JobPhases", "ProjectedMinimumPercentage");
            // JCCo is removed from both JobPhases and Equipments, and APCo from Equipments, by the
            // calls that follow.
            DropColumn("dbo.JobPhases", "JCCo");
            // Jobs loses CustomerGroup, while the recreated Contracts table holds its own non-null
            // CustomerGroup.
            DropColumn("dbo.Jobs", "CustomerGroup");
            DropColumn("dbo.Equipments", "APCo");
            DropColumn("dbo.Equipments", "JCCo");
            // Each CreateIndex builds a non-unique, non-clustered index, which Entity Framework
            // names IX_ followed by the column by default, for example IX_RevenueCode_Id. SQL
            // Server scopes index names to their table, so the same name on RevRateByEquipments,
            // RevRateByCategories, EquipmentUsageRules and Equipments does not clash.
            CreateIndex("dbo.RevRateByEquipments", "RevenueCode_Id");
            CreateIndex("dbo.RevRateByEquipments", "Equipment_Id");
            CreateIndex("dbo.RevRateByCategories", "RevenueCode_Id");
            CreateIndex("dbo.RevRateByCategories", "Category_Id");
            CreateIndex("dbo.ProjectLocations", "Job_Id");
            CreateIndex("dbo.MaterialCategories", "NonStockedGLAccount_Id");
            CreateIndex("dbo.Materials", "Category_Id");
            CreateIndex("dbo.LocationMaterials", "Material_Id");
            CreateIndex("dbo.LocationMaterials", "InventoryLocation_Id");
            CreateIndex("dbo.EquipmentUsageRules", "RevenueCode_Id");
            CreateIndex("dbo.EquipmentWarranties", "Equipment_Id");
            // Needs the Vendors.GLAccount_Id column added above. Recording this index before that
            // AddColumn would make the generated SQL fail, because the column would not exist yet.
            CreateIndex("dbo.Vendors", "GLAccount_Id");
            CreateIndex("dbo.PhaseCostTypes", "JobPhase_Id");
            CreateIndex("dbo.PhaseCostTypes", "CostType_Id");
            // The JobPhases indexes rely on the three columns added to JobPhases earlier in this
            // method.
            CreateIndex("dbo.JobPhases", "Phase_Id");
            CreateIndex("dbo.JobPhases", "ContractItem_Id");
            CreateIndex("dbo.JobPhases", "Contract_Id");
            CreateIndex("dbo.Jobs", "Contract_Id");
            // The four Equipments indexes cover the relationship columns restored above, one index
            // per column.
            CreateIndex("dbo.Equipments", "UsageCostType_Id");
            CreateIndex("dbo.Equipments", "RevenueCode_Id");
            CreateIndex("dbo.Equipments", "Location_Id");
            CreateIndex("dbo.Equipments", "Department_Id");
            CreateIndex("dbo.ContractItems", "Contract_Id");
            CreateIndex("dbo.Contracts", "Customer_Id");
            // Each AddForeignKey binds a dependent column to the principal table's Id. The default
            // constraint name follows the pattern
            // FK_dbo.RevRateByEquipments_dbo.RevenueCodes_RevenueCode_Id. Because no cascadeDelete
            // argument is passed, deleting a principal row fails while any dependent row still
            // refers to it.
            AddForeignKey("dbo.RevRateByEquipments", "RevenueCode_Id", "dbo.RevenueCodes", "Id");
            // Equipments must already exist; it is the principal for this constraint, for
            // EquipmentWarranties.Equipment_Id and indirectly for nothing else in this method.
            AddForeignKey("dbo.RevRateByEquipments", "Equipment_Id", "dbo.Equipments", "Id");
            AddForeignKey("dbo.RevRateByCategories", "RevenueCode_Id", "dbo.RevenueCodes", "Id");
            // Category_Id on RevRateByCategories is bound to EquipmentCategories, whereas
            // Materials.Category_Id below is bound to MaterialCategories. The same column name
            // leads to different tables.
            AddForeignKey("dbo.RevRateByCategories", "Category_Id", "dbo.EquipmentCategories", "Id");
            AddForeignKey("dbo.ProjectLocations", "Job_Id", "dbo.Jobs", "Id");
            // Together with the next two constraints, this forms a chain: LocationMaterials to
            // Materials to MaterialCategories to GLAccounts. A GL account used by a category
            // therefore cannot be deleted until the categories, and in turn their materials and
            // location rows, stop pointing at it.
            AddForeignKey("dbo.LocationMaterials", "Material_Id", "dbo.Materials", "Id");
            AddForeignKey("dbo.Materials", "Category_Id", "dbo.MaterialCategories", "Id");
            AddForeignKey("dbo.MaterialCategories", "NonStockedGLAccount_Id", "dbo.GLAccounts", "Id");
            AddForeignKey("dbo.LocationMaterials", "InventoryLocation_Id", "dbo.InventoryLocations", "Id");
            AddForeignKey("dbo.EquipmentUsageRules", "RevenueCode_Id", "dbo.RevenueCodes", "Id");
            AddForeignKey("dbo.EquipmentWarranties", "Equipment_Id", "dbo.Equipments", "Id");
            // Equipments gains four constraints in this block and the Department_Id one further
            // down. All point at tables recreated earlier in this method, so those tables must be
            // created before the constraints are added.
            AddForeignKey("dbo.Equipments", "UsageCostType_Id", "dbo.CostTypes", "Id");
            AddForeignKey("dbo.Equipments", "RevenueCode_Id", "dbo.RevenueCodes", "Id");
            AddForeignKey("dbo.Equipments", "Location_Id", "dbo.EquipmentLocations", "Id");
            // Vendors must already exist; its GLAccount_Id now shares GLAccounts as principal with
            // MaterialCategories.
            AddForeignKey("dbo.Vendors", "GLAccount_Id", "dbo.GLAccounts", "Id");
            AddForeignKey("dbo.PhaseCostTypes", "JobPhase_Id", "dbo.JobPhases", "Id");
            AddForeignKey("dbo.PhaseCostTypes", "CostType_Id", "dbo.CostTypes", "Id");
            // Phases is not created here and must already exist for this constraint to be added.
            AddForeignKey("dbo.JobPhases", "Phase_Id", "dbo.Phases", "Id");
            AddForeignKey("dbo.JobPhases", "ContractItem_Id", "dbo.ContractItems", "Id");
            // After this and the next constraint, Contracts is the principal for JobPhases and
            // Jobs. Deleting a contract is blocked while any job, phase or contract item still
            // refers to it.
            AddForeignKey("dbo.JobPhases", "Contract_Id", "dbo.Contracts", "Id");
            AddForeignKey("dbo.Jobs", "Contract_Id", "dbo.Contracts", "Id");
            AddForeignKey("dbo.Equipments", "Department_Id", "dbo.EquipmentDepartments", "Id");
            // Customers is not created in this method and must exist before Down runs, otherwise
            // this constraint cannot be created.
            AddForeignKey("dbo.Contracts", "Customer_Id", "dbo.Customers", "Id");
            // Recorded last. ContractItems was created before Contracts, so this constraint could
            // only be added once both tables existed.
            AddForeignKey("dbo.ContractItems", "Contract_Id", "dbo.Contracts", "Id");
        }
    }
}
