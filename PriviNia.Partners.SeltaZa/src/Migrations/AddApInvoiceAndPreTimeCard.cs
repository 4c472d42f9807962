namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddApInvoiceAndPreTimeCard : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.ApInvoiceDetails",
                c => new
                    {
                        DatabaseId = c.Int(nullable: false, identity: true),
                        ServiceDbId = c.String(nullable: false, maxLength: 3),
                        InvoiceYear = c.String(maxLength: 4),
                        InvoiceMonth = c.String(maxLength: 2),
                        InvoicePeriod = c.String(maxLength: 6),
                        InvoiceNumber = c.String(nullable: false, maxLength: 20),
                        InvoiceDate = c.String(maxLength: 10),
                        ReceiverFirstName = c.String(maxLength: 25),
                        ReceiverLastName = c.String(maxLength: 25),
                        ReceiverNationalCode = c.String(maxLength: 10),
                        UserFirstName = c.String(maxLength: 50),
                        UserLastName = c.String(maxLength: 50),
                        CallDate = c.String(maxLength: 10),
                        CallTime = c.String(maxLength: 8),
                        CallDuration = c.String(maxLength: 8),
                        CallKnownDuration = c.String(maxLength: 8),
                        OriginCountryCode = c.String(maxLength: 3),
                        OriginAreaCode = c.String(maxLength: 190),
                        OriginSubAreaCode = c.String(maxLength: 190),
                        OriginNumber = c.String(maxLength: 10),
                        DestinationCountryCode = c.String(maxLength: 3),
                        DestinationAreaCode = c.String(maxLength: 190),
                        DestinationSubAreaCode = c.String(maxLength: 190),
                        DestinationNumber = c.String(maxLength: 10),
                        DialingCode = c.String(maxLength: 300),
                        CallType = c.String(maxLength: 50),
                        CallStatus = c.String(maxLength: 50),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        TryCounter = c.Int(nullable: false),
                        IsSucceed = c.String(maxLength: 300),
                        SucceedDate = c.DateTime(nullable: false),
                        FailedDate = c.DateTime(nullable: false),
                        IsWageCalculated = c.Int(nullable: false),
                        IsSent = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            CreateTable(
                "dbo.ApInvoiceHeaders",
                c => new
                    {
                        DatabaseId = c.Int(nullable: false, identity: true),
                        ServiceDbId = c.String(nullable: false, maxLength: 3),
                        SimCardNumber = c.String(maxLength: 20),
                        Person = c.String(maxLength: 100),
                        NationalCardNumber = c.String(maxLength: 10),
                        BirthDate = c.String(maxLength: 10),
                        BirthCityId = c.String(maxLength: 20),
                        FatherName = c.String(maxLength: 25),
                        BirthCertificateNumber = c.String(maxLength: 20),
                        IssCityId = c.String(maxLength: 20),
                        Education = c.String(maxLength: 20),
                        InvoiceDate = c.String(maxLength: 10),
                        InvoiceNumber = c.String(maxLength: 20),
                        ReceiverFirstName = c.String(maxLength: 25),
                        ReceiverLastName = c.String(maxLength: 25),
                        OriginCountryCode = c.String(maxLength: 3),
                        OriginAreaCode = c.String(maxLength: 190),
                        OriginSubAreaCode = c.String(maxLength: 190),
                        OriginNumber = c.String(maxLength: 10),
                        InvoiceYear = c.String(maxLength: 4),
                        InvoiceMonth = c.String(maxLength: 2),
                        InvoicePeriod = c.String(maxLength: 6),
                        IsSucceed = c.Boolean(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        TryCounter = c.Int(nullable: false),
                        InvoiceDetailSent = c.String(maxLength: 300),
                        SucceedDate = c.DateTime(nullable: false),
                        FailedDate = c.DateTime(nullable: false),
                        IsDetailSent = c.Int(nullable: false),
                        IsSent = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            CreateTable(
                "dbo.ApInvoices",
                c => new
                    {
                        DatabaseId = c.Int(nullable: false, identity: true),
                        ServiceDbId = c.String(nullable: false, maxLength: 3),
                        InvoiceYear = c.String(maxLength: 4),
                        InvoiceMonth = c.String(maxLength: 2),
                        InvoicePeriod = c.String(maxLength: 6),
                        InvoiceNumber = c.String(nullable: false, maxLength: 20),
                        InvoiceDate = c.String(maxLength: 10),
                        ReceiverFirstName = c.String(maxLength: 25),
                        ReceiverLastName = c.String(maxLength: 25),
                        ReceiverNationalCode = c.String(maxLength: 10),
                        UserFirstName = c.String(maxLength: 50),
                        UserLastName = c.String(maxLength: 50),
                        UserCaseOfficeCode = c.String(maxLength: 20),
                        CallDate = c.String(maxLength: 20),
                        CallTime = c.String(maxLength: 20),
                        CallDuration = c.Int(nullable: false),
                        CallKnownDuration = c.String(maxLength: 20),
                        OriginCountryCode = c.String(maxLength: 3),
                        OriginAreaCode = c.String(maxLength: 190),
                        OriginSubAreaCode = c.String(maxLength: 190),
                        OriginNumber = c.String(maxLength: 10),
                        DestinationCountryCode = c.String(maxLength: 3),
                        DestinationAreaCode = c.String(maxLength: 190),
                        DestinationSubAreaCode = c.String(maxLength: 190),
                        DestinationNumber = c.String(maxLength: 10),
                        DialingCode = c.String(maxLength: 300),
                        CallType = c.String(maxLength: 50),
                        CallStatus = c.String(maxLength: 50),
                        LineSpeedPrice = c.Double(nullable: false),
                        LineSpeedPriceCode = c.String(maxLength: 10),
                        ServicePrice = c.Double(nullable: false),
                        BundlePrice = c.Double(nullable: false),
                        TariffPrice = c.Double(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        TryCounter = c.Int(nullable: false),
                        IsSucceed = c.String(maxLength: 300),
                        SucceedDate = c.DateTime(nullable: false),
                        FailedDate = c.DateTime(nullable: false),
                        IsWageCalculated = c.Int(nullable: false),
                        IsSent = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            CreateTable(
                "dbo.PreTimeCards",
                c => new
                    {
                        DatabaseId = c.Int(nullable: false, identity: true),
                        ServiceDbId = c.String(nullable: false, maxLength: 3),
                        SimCardNumber = c.String(maxLength: 20),
                        Person = c.String(maxLength: 100),
                        NationalCardNumber = c.String(maxLength: 10),
                        BirthDate = c.String(maxLength: 10),
                        BirthCityId = c.String(maxLength: 20),
                        FatherName = c.String(maxLength: 25),
                        BirthCertificateNumber = c.String(maxLength: 20),
                        IssCityId = c.String(maxLength: 20),
                        Education = c.String(maxLength: 20),
                        InvoiceDate = c.String(maxLength: 10),
                        InvoiceNumber = c.String(maxLength: 20),
                        ReceiverFirstName = c.String(maxLength: 25),
                        ReceiverLastName = c.String(maxLength: 25),
                        OriginCountryCode = c.String(maxLength: 3),
                        OriginAreaCode = c.String(maxLength: 190),
                        OriginSubAreaCode = c.String(maxLength: 190),
                        OriginNumber = c.String(maxLength: 10),
                        InvoiceYear = c.String(maxLength: 4),
                        InvoiceMonth = c.String(maxLength: 2),
                        InvoicePeriod = c.String(maxLength: 6),
                        Amount = c.Double(nullable: false),
                        UnitPrice = c.Double(nullable: false),
                        HumanResourcesCode = c.String(maxLength: 20),
                        AccountingYear = c.String(maxLength: 4),
                        AccountingMonth = c.String(maxLength: 2),
                        AccountingPeriod = c.String(maxLength: 6),
                        IsActionInDb = c.Int(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        TryCounter = c.Int(nullable: false),
                        InvoiceResult = c.String(maxLength: 300),
                        SucceedDate = c.DateTime(nullable: false),
                        FailedDate = c.DateTime(nullable: false),
                        TimeCardStatus = c.Decimal(nullable: false, precision: 18, scale: 2, storeType: "decimal"),
                        IsInsuranceCalculated = c.Int(nullable: false),
                        IsSent = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
        }
    }
}
