namespace PriviNia.Partners.Viewpoint.Migrations {
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class prod_004_PriviNiaViewpointData : DbMigration, IMigrationMetadata {
        private sealed partial class TableColumns {
            internal object PaymentTransactionColumns(global::System.Data.Entity.Migrations.Builders.ColumnBuilder c) {
                return new { 
                    ID = c.Int(nullable: false, identity: true),
                    Response = c.Boolean(nullable: false),
                    Message = c.String(),
                    TextMessage = c.String(),
                    TransactionDate = c.String(),
                    TransactionTime = c.String(),
                    GatewayURL = c.String(),
                    Backoffice_Key = c.String(),
                    Portal_Key = c.String(),
                    Gateway_Key = c.String(),
                    Gateway_Position = c.String(),
                    ReasonForSelection = c.String(),
                    Payer_HomePhone = c.String(),
                    Payer_CelPhone = c.String(),
                    Payer_DocNumber = c.String(),
                    Payer_DocType = c.String(),
                    Payer_Email = c.String(),
                    Payer_FullName = c.String(),
                    Payer_Identifier = c.String(),
                    Buyer_HomePhone = c.String(),
                    Buyer_CelPhone = c.String(),
                    Buyer_DocNumber = c.String(),
                    Buyer_DocType = c.String(),
                    Buyer_Email = c.String(),
                    Buyer_FullName = c.String(),
                    Buyer_Identifier = c.String(),
                    Currency = c.String(),
                    OriginalAmount = c.String(),
                    OtherAmount = c.String(),
                    CommerceOTPaymentId = c.String(),
                    TransactionId = c.String(),
                    SecretKey = c.String(),
                    SecureHash = c.String(),
                    AuthorizationCode = c.String(),
                    DatafastReferenceCode = c.String(),
                    CardHolderName = c.String(),
                    ErrorDescription = c.String(),
                    CardType = c.String(),
                    CardBIN = c.String(),
                    CardLastDigits = c.String(),
                    RecurrentPayment = c.String(),
                    RecurrentSerialNumber = c.String(),
                    AcquirerResponseCode = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                    TransactionStatus = c.Int(nullable: false),
                    TransactionCreationDate = c.DateTime(),
                    TransactionFinishDate = c.DateTime(),
                    ApiReferenceNumber = c.Long(nullable: false),
                    transaccionId = c.Int(nullable: false),
                };
            }
            internal object InvoicePaymentRequestColumns(global::System.Data.Entity.Migrations.Builders.ColumnBuilder c) {
                return new { 
                    ID = c.Int(nullable: false, identity: true),
                    InvoiceId = c.String(),
                    PropertyDisplay = c.String(),
                    PaymentChannel = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                    PaymentChannelName = c.Int(nullable: false),
                    AccountNumber = c.String(),
                    InvoiceSum = c.Decimal(nullable: false, precision: 18, scale: 2),
                    UnpaidBalance = c.Decimal(nullable: false, precision: 18, scale: 2),
                    ClientId = c.Int(nullable: false),
                    BillingMonth = c.DateTime(),
                    ExpiredMonth = c.DateTime(),
                    CommitmentId = c.Long(nullable: false),
                    PreinvoiceId = c.Int(nullable: false),
                    ClientInformationId = c.Int(),
                };
            }
        }
    }
}
