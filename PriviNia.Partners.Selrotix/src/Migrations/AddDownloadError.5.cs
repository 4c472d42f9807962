/*
 * Adds ten tables under the Partner.Selrotix prefix and takes them away again. Up creates each
 * table with its columns, primary key, foreign keys and indexes. Down removes the same set in
 * three passes: all eleven foreign keys, then all eleven indexes, then all ten tables. Four of the
 * foreign keys cascade on delete and form one chain, AuthenticationCredential to Authentication to
 * FileAuthorization to DownloadReport to DownloadError, so deleting one credential row deletes
 * every row below it in that chain. The links into the Config tables do not cascade, and each
 * change made in Up needs its counterpart in Down.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity.Infrastructure.Annotations;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AddDownloadError : DbMigration
    {
        /// <summary>
        /// Builds the schema forward. Every table with a string key gets a 64-character nvarchar
        /// primary key. That key carries a PrimaryKey annotation going from null to "True" and an
        /// IDPattern annotation whose value is stored as a plain string. The two *_site tables use
        /// a database-generated long identity instead. Foreign keys point at Config.Operation,
        /// Config.AuthenticationType and Config.DownloadReportStatus, which are not created in this
        /// method, so those tables must already exist when Up runs or adding the constraint fails.
        /// </summary>
        public override void Up()
        {
            // Holds a login for one Config.AuthenticationType entry. Username and Password are
            // both required and capped at 64 characters. The type link does not cascade, so an
            // AuthenticationType row that is still referenced here cannot be deleted. Unlike the
            // other string-keyed tables, its IDPattern value has no {Identity} placeholder.
            // Deleting a row here deletes its Authentication rows through the cascade and
            // continues down the chain.
            CreateTable(
                "Partner.Selrotix.AuthenticationCredential",
                c => new
                    {
                        _def_Partner_Selrotix_AuthenticationCredential_Id = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        AuthenticationType_Id = c.Int(nullable: false),
                        Username = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        Password = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        Created = c.DateTime(),
                        Updated = c.DateTime(),
                    })
                .Annotation("IDPattern", "AC-Autogen")
                .AnnotationKind("Source", "Add")
                .PrimaryKey(t => t._def_Partner_Selrotix_AuthenticationCredential_Id,
                    annotations: new Dictionary<string, AnnotationValues>
                    {
                        { 
                            "PrimaryKey",
                            new AnnotationValues(oldValue: null, newValue: "True")
                        },
                    })
                .ForeignKey("Config.AuthenticationType", t => t.AuthenticationType_Id)
                .Index(t => t.AuthenticationType_Id);
            
            // Ties one Config.Operation to one AuthenticationCredential. AccessToken, UUID, TTL,
            // Expiration and OverrideInterval are nullable, so a row can be stored with only its
            // operation and credential set. AccessToken and UUID fit at most 32 characters, and
            // OverrideInterval is a 12-character string rather than a time type. Deleting the
            // credential removes the row by cascade, but deleting a referenced Operation is
            // rejected.
            CreateTable(
                "Partner.Selrotix.Authentication",
                c => new
                    {
                        _def_Partner_Selrotix_Authentication_Id = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        Operation_Id = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        AuthenticationCredential_Id = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        AccessToken = c.String(maxLength: 32, storeType: "nvarchar"),
                        UUID = c.String(maxLength: 32, storeType: "nvarchar"),
                        TTL = c.Int(),
                        Expiration = c.DateTime(),
                        OverrideInterval = c.String(maxLength: 12, storeType: "nvarchar"),
                        Created = c.DateTime(),
                        Updated = c.DateTime(),
                    })
                .Annotation("IDPattern", "Auth-{Identity:05}")
                .AnnotationKind("Source", "Add")
                .PrimaryKey(t => t._def_Partner_Selrotix_Authentication_Id,
                    annotations: new Dictionary<string, AnnotationValues>
                    {
                        { 
                            "PrimaryKey",
                            new AnnotationValues(oldValue: null, newValue: "True")
                        },
                    })
                .ForeignKey("Partner.Selrotix.AuthenticationCredential", t => t.AuthenticationCredential_Id, cascadeDelete: true)
                .ForeignKey("Config.Operation", t => t.Operation_Id)
                .Index(t => t.Operation_Id)
                .Index(t => t.AuthenticationCredential_Id);
            
            // Holds one row per error line belonging to a DownloadReport, and it is removed with
            // that report by cascade. Its columns after DownloadReport_Id match download_site and
            // test_site name for name. Here, though, TransactionSet, MessageRefNum, MessageType
            // and ACKCode are required, and the two dates carry no explicit precision. For
            // example, a row copied from download_site with a null ACKCode fails the NOT NULL
            // check on this table.
            CreateTable(
                "Partner.Selrotix.DownloadError",
                c => new
                    {
                        _def_Partner_Selrotix_DownloadError_Id = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        DownloadReport_Id = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        FileSeqNum = c.Int(nullable: false),
                        TransactionSet = c.String(nullable: false),
                        SegmentCount = c.Int(nullable: false),
                        ElementCount = c.Int(nullable: false),
                        MessageRefNum = c.String(nullable: false),
                        MessageType = c.String(nullable: false),
                        MessageNumber = c.Int(nullable: false),
                        ControlGroupSeqNum = c.Int(nullable: false),
                        TransactionDate = c.DateTime(),
                        DateOfProcessing = c.DateTime(),
                        GroupNumber = c.Int(nullable: false),
                        ACKCode = c.String(nullable: false),
                        AcknowledgmentCodeValue = c.String(),
                        BatchID = c.String(),
                        TransactID = c.String(),
                        SourceEntity = c.String(),
                        DestinationEntity = c.String(),
                        ApplicationSenderCode = c.String(),
                        SenderId = c.String(),
                        ReceiverID = c.String(),
                        GSAckCode = c.String(),
                        SyntaxCode = c.String(),
                        SyntaxCode1 = c.String(),
                        SyntaxCode2 = c.String(),
                        SyntaxCode3 = c.String(),
                        SyntaxCode4 = c.String(),
                        SyntaxCode5 = c.String(),
                        SyntaxCode6 = c.String(),
                        InterchangeVersionId = c.String(),
                        ELine = c.String(),
                    })
                .Annotation("IDPattern", "DLER-{Identity:05}")
                .AnnotationKind("Source", "Add")
                .PrimaryKey(t => t._def_Partner_Selrotix_DownloadError_Id,
                    annotations: new Dictionary<string, AnnotationValues>
                    {
                        { 
                            "PrimaryKey",
                            new AnnotationValues(oldValue: null, newValue: "True")
                        },
                    })
                .ForeignKey("Partner.Selrotix.DownloadReport", t => t.DownloadReport_Id, cascadeDelete: true)
                .Index(t => t.DownloadReport_Id);
            
            // Despite its name, the _def_DDF_TableData_Id column holds the foreign key to
            // FileAuthorization, and that key cascades. Deleting a FileAuthorization row therefore
            // deletes its reports and, one step further, their DownloadError rows. DownloadStart
            // is the only required date; DownloadEnd and StatusChange are nullable. The Status and
            // Operation links do not cascade, so referenced Config rows cannot be deleted.
            CreateTable(
                "Partner.Selrotix.DownloadReport",
                c => new
                    {
                        _def_Partner_Selrotix_DownloadReport_Id = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        DownloadReportStatus_Id = c.Int(nullable: false),
                        Operation_Id = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        _def_DDF_TableData_Id = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        DownloadStart = c.DateTime(nullable: false),
                        DownloadEnd = c.DateTime(),
                        StatusChange = c.DateTime(),
                    })
                .Annotation("IDPattern", "RH52-{Identity:05}")
                .AnnotationKind("Source", "Add")
                .PrimaryKey(t => t._def_Partner_Selrotix_DownloadReport_Id,
                    annotations: new Dictionary<string, AnnotationValues>
                    {
                        { 
                            "PrimaryKey",
                            new AnnotationValues(oldValue: null, newValue: "True")
                        },
                    })
                .ForeignKey("Config.DownloadReportStatus", t => t.DownloadReportStatus_Id)
                .ForeignKey("Partner.Selrotix.FileAuthorization", t => t._def_DDF_TableData_Id, cascadeDelete: true)
                .ForeignKey("Config.Operation", t => t.Operation_Id)
                .Index(t => t.DownloadReportStatus_Id)
                .Index(t => t.Operation_Id)
                .Index(t => t._def_DDF_TableData_Id);
            
            // Has no foreign keys, indexes or annotations, so its rows are independent of every
            // other table here. The long _def_id is an identity column, so the database supplies
            // its values. Every string column is nullable, which lets this table store rows that
            // DownloadError would reject. Its two dates are declared with precision 7, unlike the
            // dates in DownloadError.
            CreateTable(
                "Partner.Selrotix.download_site",
                c => new
                    {
                        _def_id = c.Long(nullable: false, identity: true),
                        FileSeqNum = c.Int(nullable: false),
                        TransactionSet = c.String(),
                        SegmentCount = c.Int(nullable: false),
                        ElementCount = c.Int(nullable: false),
                        MessageRefNum = c.String(),
                        MessageType = c.String(),
                        MessageNumber = c.Int(nullable: false),
                        ControlGroupSeqNum = c.Int(nullable: false),
                        TransactionDate = c.DateTime(precision: 7),
                        DateOfProcessing = c.DateTime(precision: 7),
                        GroupNumber = c.Int(nullable: false),
                        ACKCode = c.String(),
                        AcknowledgmentCodeValue = c.String(),
                        BatchID = c.String(),
                        TransactID = c.String(),
                        SourceEntity = c.String(),
                        DestinationEntity = c.String(),
                        ApplicationSenderCode = c.String(),
                        SenderId = c.String(),
                        ReceiverID = c.String(),
                        GSAckCode = c.String(),
                        SyntaxCode = c.String(),
                        SyntaxCode1 = c.String(),
                        SyntaxCode2 = c.String(),
                        SyntaxCode3 = c.String(),
                        SyntaxCode4 = c.String(),
                        SyntaxCode5 = c.String(),
                        SyntaxCode6 = c.String(),
                        InterchangeVersionId = c.String(),
                        ELine = c.String(),
                    })
                .PrimaryKey(t => t._def_id);
            
            // Each row belongs to one Authentication and is deleted with it by cascade, and the
            // DownloadReport rows that reference it cascade in turn. TableName and CompanyID are
            // required, while CompanyName and SourceCode are optional; all four are capped at 64
            // characters. URL allows up to 256 characters. NumRecordsX12 and NumRecordsEncompassed
            // are nullable counts.
            CreateTable(
                "Partner.Selrotix.FileAuthorization",
                c => new
                    {
                        _def_Partner_Selrotix_FileAuthorization_Id = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        Authentication_Id = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        TableName = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        CompanyName = c.String(maxLength: 64, storeType: "nvarchar"),
                        CompanyID = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        SourceCode = c.String(maxLength: 64, storeType: "nvarchar"),
                        URL = c.String(maxLength: 256, storeType: "nvarchar"),
                        NumRecordsX12 = c.Int(),
                        NumRecordsEncompassed = c.Int(),
                        StartDate = c.DateTime(),
                        EndDate = c.DateTime(),
                        Created = c.DateTime(),
                        Updated = c.DateTime(),
                    })
                .Annotation("IDPattern", "FA-{Identity:05}")
                .AnnotationKind("Source", "Add")
                .PrimaryKey(t => t._def_Partner_Selrotix_FileAuthorization_Id,
                    annotations: new Dictionary<string, AnnotationValues>
                    {
                        { 
                            "PrimaryKey",
                            new AnnotationValues(oldValue: null, newValue: "True")
                        },
                    })
                .ForeignKey("Partner.Selrotix.Authentication", t => t.Authentication_Id, cascadeDelete: true)
                .Index(t => t.Authentication_Id);
            
            // Describes a file tied to a Config.Operation, and no foreign key links it to
            // DownloadReport or FileAuthorization. APIUrl and LocalFile are required and capped at
            // 128 characters. FileType fits at most 5 characters and ContainerStructure at most 3.
            // DateOfInterchange and DueDate are DateTime values, while TimeOfInterchange and
            // DueTime are separate 12-character strings beside them.
            CreateTable(
                "Partner.Selrotix.FileDownloadMetaGeneric",
                c => new
                    {
                        _def_Partner_Selrotix_FileDownloadMetaGeneric_Id = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        Operation_Id = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        SourceEntity = c.String(maxLength: 32, storeType: "nvarchar"),
                        APIUrl = c.String(nullable: false, maxLength: 128, storeType: "nvarchar"),
                        LocalFile = c.String(nullable: false, maxLength: 128, storeType: "nvarchar"),
                        FileType = c.String(maxLength: 5, storeType: "nvarchar"),
                        FileCount = c.Int(),
                        DocumentCount = c.Int(),
                        ProcessingCount = c.Int(),
                        FileDeliveryStart = c.DateTime(),
                        FileDeliveryEnd = c.DateTime(),
                        ProcessedDate = c.DateTime(),
                        DateOfInterchange = c.DateTime(),
                        TimeOfInterchange = c.String(maxLength: 12, storeType: "nvarchar"),
                        DueDate = c.DateTime(),
                        DueTime = c.String(maxLength: 12, storeType: "nvarchar"),
                        FileID = c.Int(),
                        FileIDSuffix = c.String(maxLength: 12, storeType: "nvarchar"),
                        ContainerStructure = c.String(maxLength: 3, storeType: "nvarchar"),
                    })
                .Annotation("IDPattern", "FDMG-{Identity:05}")
                .AnnotationKind("Source", "Add")
                .PrimaryKey(t => t._def_Partner_Selrotix_FileDownloadMetaGeneric_Id,
                    annotations: new Dictionary<string, AnnotationValues>
                    {
                        { 
                            "PrimaryKey",
                            new AnnotationValues(oldValue: null, newValue: "True")
                        },
                    })
                .ForeignKey("Config.Operation", t => t.Operation_Id)
                .Index(t => t.Operation_Id);
            
            // Has no foreign keys, so log rows survive the deletion of rows in any other table.
            // Only LogMessage is required, and it is nvarchar with no length given. The other text
            // columns are non-Unicode varchar, so characters outside the database code page are
            // not kept exactly. SourceFilePath takes up to 256 characters and the rest up to 128
            // or 64.
            CreateTable(
                "Partner.Selrotix.Log",
                c => new
                    {
                        _def_Partner_Selrotix_Log_Id = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        LogMessage = c.String(nullable: false),
                        Circumstances = c.String(maxLength: 128, unicode: false, storeType: "varchar"),
                        CallerName = c.String(maxLength: 128, unicode: false, storeType: "varchar"),
                        SourceFilePath = c.String(maxLength: 256, unicode: false, storeType: "varchar"),
                        SourceLineNumber = c.Int(),
                        Reference = c.String(maxLength: 128, unicode: false, storeType: "varchar"),
                        InternalCode = c.String(maxLength: 64, unicode: false, storeType: "varchar"),
                        Created = c.DateTime(),
                    })
                .Annotation("IDPattern", "LOG-{Identity:05}")
                .AnnotationKind("Source", "Add")
                .PrimaryKey(t => t._def_Partner_Selrotix_Log_Id,
                    annotations: new Dictionary<string, AnnotationValues>
                    {
                        { 
                            "PrimaryKey",
                            new AnnotationValues(oldValue: null, newValue: "True")
                        },
                    });
            
            // Records processing against a Config.Operation, with a status from
            // Config.DownloadReportStatus, the same status table that DownloadReport uses; neither
            // link cascades. Archive_Id is required but has no foreign key or index, so the
            // database does not check its value against any table. The PR-prefixed text columns
            // are non-Unicode varchar, unlike the nvarchar report columns elsewhere.
            CreateTable(
                "Partner.Selrotix.ProcessReport",
                c => new
                    {
                        _def_Partner_Selrotix_ProcessReport_Id = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        Operation_Id = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        Archive_Id = c.String(nullable: false, maxLength: 64, storeType: "nvarchar"),
                        PRLocalFile = c.String(maxLength: 128, unicode: false, storeType: "varchar"),
                        PRDownloadStart = c.DateTime(),
                        PRDownloadEnd = c.DateTime(),
                        PRFileID = c.Int(),
                        PRFileIDSuffix = c.String(maxLength: 12, unicode: false, storeType: "varchar"),
                        PRContainerStructure = c.String(maxLength: 3, unicode: false, storeType: "varchar"),
                        DownloadReportStatus_Id = c.Int(nullable: false),
                        ProcessStart = c.DateTime(),
                        ProcessEnd = c.DateTime(),
                        StatusChange = c.DateTime(),
                    })
                .Annotation("IDPattern", "RPRT-{Identity:05}")
                .AnnotationKind("Source", "Add")
                .PrimaryKey(t => t._def_Partner_Selrotix_ProcessReport_Id,
                    annotations: new Dictionary<string, AnnotationValues>
                    {
                        { 
                            "PrimaryKey",
                            new AnnotationValues(oldValue: null, newValue: "True")
                        },
                    })
                .ForeignKey("Config.DownloadReportStatus", t => t.DownloadReportStatus_Id)
                .ForeignKey("Config.Operation", t => t.Operation_Id)
                .Index(t => t.Operation_Id)
                .Index(t => t.DownloadReportStatus_Id);
            
            // Matches download_site column for column, including the identity key, the nullable
            // strings and the precision-7 dates. The two tables differ only in name, and adding a
            // column to one does not add it to the other.
            CreateTable(
                "Partner.Selrotix.test_site",
                c => new
                    {
                        _def_id = c.Long(nullable: false, identity: true),
                        FileSeqNum = c.Int(nullable: false),
                        TransactionSet = c.String(),
                        SegmentCount = c.Int(nullable: false),
                        ElementCount = c.Int(nullable: false),
                        MessageRefNum = c.String(),
                        MessageType = c.String(),
                        MessageNumber = c.Int(nullable: false),
                        ControlGroupSeqNum = c.Int(nullable: false),
                        TransactionDate = c.DateTime(precision: 7),
                        DateOfProcessing = c.DateTime(precision: 7),
                        GroupNumber = c.Int(nullable: false),
                        ACKCode = c.String(),
                        AcknowledgmentCodeValue = c.String(),
                        BatchID = c.String(),
                        TransactID = c.String(),
                        SourceEntity = c.String(),
                        DestinationEntity = c.String(),
                        ApplicationSenderCode = c.String(),
                        SenderId = c.String(),
                        ReceiverID = c.String(),
                        GSAckCode = c.String(),
                        SyntaxCode = c.String(),
                        SyntaxCode1 = c.String(),
                        SyntaxCode2 = c.String(),
                        SyntaxCode3 = c.String(),
                        SyntaxCode4 = c.String(),
                        SyntaxCode5 = c.String(),
                        SyntaxCode6 = c.String(),
                        InterchangeVersionId = c.String(),
                        ELine = c.String(),
                    })
                .PrimaryKey(t => t._def_id);
            
        }
        
        /// <summary>
        /// Reverses Up in three phases. Foreign keys come first, because a table that another
        /// table's constraint references cannot be dropped. Indexes come next, then tables. Since
        /// every constraint is gone before the first DropTable, the table order does not have to
        /// follow the dependency chain. Down keeps no copy of the data, so every row in these ten
        /// tables is lost.
        /// </summary>
        public override void Down()
        {
            // Each call names the dependent table, its column and the principal table. These must
            // match what Up declared, because the constraint name is derived from those three
            // values. This call and the next two remove three of the four cascading links.
            DropForeignKey("Partner.Selrotix.DownloadReport", "_def_DDF_TableData_Id", "Partner.Selrotix.FileAuthorization");
            DropForeignKey("Partner.Selrotix.FileAuthorization", "Authentication_Id", "Partner.Selrotix.Authentication");
            DropForeignKey("Partner.Selrotix.DownloadError", "DownloadReport_Id", "Partner.Selrotix.DownloadReport");
            DropForeignKey("Partner.Selrotix.ProcessReport", "Operation_Id", "Config.Operation");
            DropForeignKey("Partner.Selrotix.ProcessReport", "DownloadReportStatus_Id", "Config.DownloadReportStatus");
            DropForeignKey("Partner.Selrotix.FileDownloadMetaGeneric", "Operation_Id", "Config.Operation");
            DropForeignKey("Partner.Selrotix.DownloadReport", "Operation_Id", "Config.Operation");
            DropForeignKey("Partner.Selrotix.DownloadReport", "DownloadReportStatus_Id", "Config.DownloadReportStatus");
            DropForeignKey("Partner.Selrotix.Authentication", "Operation_Id", "Config.Operation");
            // This is the fourth cascading link and the top of the chain, from Authentication to
            // AuthenticationCredential.
            DropForeignKey("Partner.Selrotix.Authentication", "AuthenticationCredential_Id", "Partner.Selrotix.AuthenticationCredential");
            DropForeignKey("Partner.Selrotix.AuthenticationCredential", "AuthenticationType_Id", "Config.AuthenticationType");
            // Each index is identified by its table and column array, which must equal what Up
            // indexed, since the index name is derived from the column list.
            DropIndex("Partner.Selrotix.ProcessReport", new[] { "DownloadReportStatus_Id" });
            DropIndex("Partner.Selrotix.ProcessReport", new[] { "Operation_Id" });
            DropIndex("Partner.Selrotix.FileDownloadMetaGeneric", new[] { "Operation_Id" });
            DropIndex("Partner.Selrotix.DownloadReport", new[] { "_def_DDF_TableData_Id" });
            DropIndex("Partner.Selrotix.FileAuthorization", new[] { "Authentication_Id" });
            DropIndex("Partner.Selrotix.DownloadError", new[] { "DownloadReport_Id" });
            DropIndex("Partner.Selrotix.DownloadReport", new[] { "Operation_Id" });
            DropIndex("Partner.Selrotix.DownloadReport", new[] { "DownloadReportStatus_Id" });
            DropIndex("Partner.Selrotix.Authentication", new[] { "AuthenticationCredential_Id" });
            DropIndex("Partner.Selrotix.Authentication", new[] { "Operation_Id" });
            DropIndex("Partner.Selrotix.AuthenticationCredential", new[] { "AuthenticationType_Id" });
            // Tables are dropped in exactly the reverse of the order Up created them.
            DropTable("Partner.Selrotix.test_site");
            DropTable("Partner.Selrotix.ProcessReport");
            DropTable("Partner.Selrotix.Log");
            DropTable("Partner.Selrotix.FileDownloadMetaGeneric");
            DropTable("Partner.Selrotix.FileAuthorization");
            DropTable("Partner.Selrotix.download_site");
            DropTable("Partner.Selrotix.DownloadReport");
            DropTable("Partner.Selrotix.DownloadError");
            DropTable("Partner.Selrotix.Authentication");
            // Dropped last, mirroring its creation first in Up. By this point no constraint from
            // this migration refers to it.
            DropTable("Partner.Selrotix.AuthenticationCredential");
        }
    }
}
