/*
 * Entity Framework 6 migration that moves the project-management and subcontract tables from their
 * old key columns to "SdbId" columns that link to ServiceDbId keys. Up renames existing columns
 * and their indexes, adds the new columns, changes VendorCode to an integer, indexes the new link
 * columns, constrains them with foreign keys, and finally drops the old key columns. Down undoes
 * these steps in mirror order. The partial half in the designer part gives EF the migration Id and
 * the model snapshot (the "Target" resource) that it uses to order and record this step.
 */
namespace PriviNia.Partners.Selrotix.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class SyncUpdates : DbMigration {
        /// <summary>
        /// Order matters within Up: each column must exist before CreateIndex or AddForeignKey can
        /// refer to it. The old columns are dropped only at the end, once everything else has been
        /// built.
        /// </summary>
        public override void Up() {
            // RenameColumn keeps each column's stored values in place, unlike a drop and re-add.
            // None of the six new names on this table matches an old one, so these renames can run
            // in any order without clashing.
            RenameColumn("dbo.PmRequestForInfoes", "ResponseContactServiceDbId", "RespondingContactSdbId");
            RenameColumn("dbo.PmRequestForInfoes", "RespondingFirmServiceDbId", "RespondingFirmSdbId");
            RenameColumn("dbo.PmRfiResponses", "SdbRfiId", "RfiSdbId");
            RenameColumn("dbo.PmRfiResponses", "SdbRecievingContactId", "RecievingContactSdbId");
            RenameColumn("dbo.PmRfiResponses", "SdbRecievingFirmId", "RecievingFirmSdbId");
            RenameColumn("dbo.PmRfiResponses", "SdbRespondContactId", "RespondContactSdbId");
            RenameColumn("dbo.PmRfiResponses", "SdbRespondFirmId", "RespondFirmSdbId");
            // The meaning changes here, not only the suffix: the Assigned and Owning columns
            // become Requesting, and the Req columns become Responsible. Queries written against
            // the old names must be matched by the role, not by the word.
            RenameColumn("dbo.PmRequestForInfoes", "AssignedContactServiceDbId", "RequestingContactSdbId");
            RenameColumn("dbo.PmRequestForInfoes", "OwningFirmServiceDbId", "RequestingFirmSdbId");
            RenameColumn("dbo.PmRequestForInfoes", "ReqFirmServiceDbId", "ResponsibleFirmSdbId");
            RenameColumn("dbo.PmRequestForInfoes", "ReqContactServiceDbId", "ResponsibleContactSdbId");
            // Renaming a column does not rename its index. EF names indexes IX_ plus the column
            // name, so these renames keep the index names aligned with the new columns. Down's
            // DropIndex calls and later migrations find indexes by that derived name.
            RenameIndex("dbo.PmRequestForInfoes", "IX_RespondingFirmServiceDbId", "IX_RespondingFirmSdbId");
            RenameIndex("dbo.PmRequestForInfoes", "IX_ResponseContactServiceDbId", "IX_RespondingContactSdbId");
            RenameIndex("dbo.PmRequestForInfoes", "IX_ReqFirmServiceDbId", "IX_ResponsibleFirmSdbId");
            RenameIndex("dbo.PmRequestForInfoes", "IX_ReqContactServiceDbId", "IX_ResponsibleContactSdbId");
            RenameIndex("dbo.PmRequestForInfoes", "IX_OwningFirmServiceDbId", "IX_RequestingFirmSdbId");
            RenameIndex("dbo.PmRequestForInfoes", "IX_AssignedContactServiceDbId", "IX_RequestingContactSdbId");
            RenameIndex("dbo.PmRfiResponses", "IX_SdbRecievingFirmId", "IX_RecievingFirmSdbId");
            RenameIndex("dbo.PmRfiResponses", "IX_SdbRecievingContactId", "IX_RecievingContactSdbId");
            RenameIndex("dbo.PmRfiResponses", "IX_SdbRespondFirmId", "IX_RespondFirmSdbId");
            RenameIndex("dbo.PmRfiResponses", "IX_SdbRespondContactId", "IX_RespondContactSdbId");
            RenameIndex("dbo.PmRfiResponses", "IX_SdbRfiId", "IX_RfiSdbId");
            // Project is a nullable string, so existing rows get NULL. Company is non-nullable, so
            // every existing row receives the default of 1.
            AddColumn("dbo.PmDrawingLogRevisions", "Project", c => c.String());
            AddColumn("dbo.PmDrawingLogRevisions", "Company", c => c.Int(nullable: false, defaultValue: 1));
            // Every existing PmFirmContacts row is filled with 8647. The foreign key added below
            // to dbo.Firms.ServiceDbId checks existing rows, so a Firms row with ServiceDbId 8647
            // must already exist whenever this table has rows, or adding the constraint fails.
            AddColumn("dbo.PmFirmContacts", "FirmSdbId", c => c.Int(nullable: false, defaultValue: 8647));
            // Same rule as FirmSdbId: existing PmProjectFirms rows get 8647 here and 1 for
            // SdbJobId. Those values must be present in Firms and Jobs before the foreign keys
            // below are added.
            AddColumn("dbo.PmProjectFirms", "SdbFirmId", c => c.Int(nullable: false, defaultValue: 8647));
            AddColumn("dbo.PmProjectFirms", "SdbJobId", c => c.Int(nullable: false, defaultValue: 1));
            // These nullable integer columns start as NULL on every existing row. Nothing in Up
            // copies values from the Id or KeyId columns dropped at the end, so the new links
            // start empty.
            AddColumn("dbo.PmProjectIssues", "InitiatingEmployeeCode", c => c.Int());
            AddColumn("dbo.PmProjectIssues", "RelatedFirmCode", c => c.Int());
            AddColumn("dbo.PmProjectIssues", "RelatedFirmContactCode", c => c.Int());
            AddColumn("dbo.PmProjectIssues", "InitiatorSdbId", c => c.Int());
            AddColumn("dbo.PmProjectIssues", "RelatedContactSdbId", c => c.Int());
            AddColumn("dbo.PmProjectIssues", "FirmSdbId", c => c.Int());
            AddColumn("dbo.PmProjectIssues", "RelatedFirmSdbId", c => c.Int());
            // These Code columns on PmRequestForInfoes are plain nullable integers. They get no
            // index and no foreign key in this migration.
            AddColumn("dbo.PmRequestForInfoes", "RespondingFirmCode", c => c.Int());
            AddColumn("dbo.PmRequestForInfoes", "RespondingContactCode", c => c.Int());
            AddColumn("dbo.PmRequestForInfoes", "ResponsibleFirmCode", c => c.Int());
            AddColumn("dbo.PmRequestForInfoes", "ResponsibleContactCode", c => c.Int());
            AddColumn("dbo.PmRequestForInfoes", "RequestingFirmCode", c => c.Int());
            AddColumn("dbo.PmRequestForInfoes", "RequestingContactCode", c => c.Int());
            AddColumn("dbo.PmRfiResponses", "RespondFirmCode", c => c.Int());
            AddColumn("dbo.PmRfiResponses", "RespondContactCode", c => c.Int());
            AddColumn("dbo.PmRfiResponses", "ToFirmCode", c => c.Int());
            AddColumn("dbo.PmRfiResponses", "ToContactCode", c => c.Int());
            // The non-nullable JobSdbId on SubcontractItems and Subcontracts, and VendorSdbId on
            // Subcontracts, default to 1. Jobs and Vendors must therefore hold a row with
            // ServiceDbId 1 when these tables have data.
            AddColumn("dbo.SubcontractItems", "JobSdbId", c => c.Int(nullable: false, defaultValue: 1));
            AddColumn("dbo.SubcontractItems", "JobPhaseSdbId", c => c.Int());
            AddColumn("dbo.SubcontractItems", "PhaseMasterSdbId", c => c.Int());
            AddColumn("dbo.SubcontractItems", "SubcontractSdbId", c => c.Int());
            AddColumn("dbo.SubcontractItems", "VendorSdbId", c => c.Int());
            AddColumn("dbo.Subcontracts", "JobSdbId", c => c.Int(nullable: false, defaultValue: 1));
            AddColumn("dbo.Subcontracts", "VendorSdbId", c => c.Int(nullable: false, defaultValue: 1));
            // This changes VendorCode's type from string to int, so SQL Server converts each
            // stored value. Any text that is not a whole number makes the statement, and the
            // migration, fail.
            AlterColumn("dbo.SubcontractItems", "VendorCode", c => c.Int());
            // Each CreateIndex runs after its column exists. The index is named IX_ plus the
            // column, the name Down later derives to drop it.
            CreateIndex("dbo.PmFirmContacts", "FirmSdbId");
            CreateIndex("dbo.PmProjectFirms", "SdbFirmId");
            CreateIndex("dbo.PmProjectFirms", "SdbJobId");
            CreateIndex("dbo.PmProjectIssues", "InitiatorSdbId");
            CreateIndex("dbo.PmProjectIssues", "RelatedContactSdbId");
            CreateIndex("dbo.PmProjectIssues", "FirmSdbId");
            CreateIndex("dbo.PmProjectIssues", "RelatedFirmSdbId");
            CreateIndex("dbo.SubcontractItems", "JobSdbId");
            CreateIndex("dbo.SubcontractItems", "JobPhaseSdbId");
            CreateIndex("dbo.SubcontractItems", "PhaseMasterSdbId");
            CreateIndex("dbo.SubcontractItems", "SubcontractSdbId");
            CreateIndex("dbo.SubcontractItems", "VendorSdbId");
            CreateIndex("dbo.Subcontracts", "JobSdbId");
            CreateIndex("dbo.Subcontracts", "VendorSdbId");
            // With cascadeDelete, deleting a Firms row also deletes the PmFirmContacts rows that
            // refer to it. In this migration only the non-nullable link columns get cascade.
            AddForeignKey("dbo.PmFirmContacts", "FirmSdbId", "dbo.Firms", "ServiceDbId", cascadeDelete: true);
            AddForeignKey("dbo.PmProjectFirms", "SdbFirmId", "dbo.Firms", "ServiceDbId", cascadeDelete: true);
            AddForeignKey("dbo.PmProjectFirms", "SdbJobId", "dbo.Jobs", "ServiceDbId", cascadeDelete: true);
            // The nullable links from here on have no cascade. A Firms row cannot be deleted while
            // a PmProjectIssues row still points at it.
            AddForeignKey("dbo.PmProjectIssues", "FirmSdbId", "dbo.Firms", "ServiceDbId");
            // PmProjectIssues refers to PmFirmContacts twice, through InitiatorSdbId and
            // RelatedContactSdbId. PmFirmContacts.ServiceDbId must be a primary or unique key for
            // SQL Server to accept either constraint.
            AddForeignKey("dbo.PmProjectIssues", "InitiatorSdbId", "dbo.PmFirmContacts", "ServiceDbId");
            AddForeignKey("dbo.PmProjectIssues", "RelatedContactSdbId", "dbo.PmFirmContacts", "ServiceDbId");
            AddForeignKey("dbo.PmProjectIssues", "RelatedFirmSdbId", "dbo.Firms", "ServiceDbId");
            // SubcontractItems gets its only cascading link here, to Jobs. Its links to JobPhases
            // and Phases below have no cascade.
            AddForeignKey("dbo.SubcontractItems", "JobSdbId", "dbo.Jobs", "ServiceDbId", cascadeDelete: true);
            AddForeignKey("dbo.SubcontractItems", "JobPhaseSdbId", "dbo.JobPhases", "ServiceDbId");
            AddForeignKey("dbo.SubcontractItems", "PhaseMasterSdbId", "dbo.Phases", "ServiceDbId");
            AddForeignKey("dbo.Subcontracts", "JobSdbId", "dbo.Jobs", "ServiceDbId", cascadeDelete: true);
            AddForeignKey("dbo.Subcontracts", "VendorSdbId", "dbo.Vendors", "ServiceDbId", cascadeDelete: true);
            // This link has no cascade, so a Subcontracts row cannot be deleted while
            // SubcontractItems rows reference it. Deleting the Job is also affected, even though
            // Subcontracts cascades from Jobs.
            AddForeignKey("dbo.SubcontractItems", "SubcontractSdbId", "dbo.Subcontracts", "ServiceDbId");
            AddForeignKey("dbo.SubcontractItems", "VendorSdbId", "dbo.Vendors", "ServiceDbId");
            // The old columns are dropped last and their values are discarded. Any data they held
            // must already be reflected in the new columns, because Up does not move it.
            DropColumn("dbo.PmProjectIssues", "InitiatingEmployeeId");
            DropColumn("dbo.PmProjectIssues", "RelatedFirmId");
            DropColumn("dbo.PmProjectIssues", "RelatedFirmContactId");
            DropColumn("dbo.PmRequestForInfoes", "RespondingFirmKeyId");
            DropColumn("dbo.PmRequestForInfoes", "ResponseContactKeyId");
            DropColumn("dbo.PmRequestForInfoes", "OwningFirmKeyId");
            DropColumn("dbo.PmRequestForInfoes", "AssignedContactKeyId");
            DropColumn("dbo.PmRequestForInfoes", "RequestingFirmInfoKeyId");
            DropColumn("dbo.PmRequestForInfoes", "RequestingContactKeyId");
            DropColumn("dbo.PmRequestForInfoes", "JobKeyId");
            // On PmRfiResponses, ToFirm, ToContact, RespondFirmId and RespondContactId are
            // removed, while ToFirmCode, ToContactCode, RespondFirmCode and RespondContactCode
            // were added above.
            DropColumn("dbo.PmRfiResponses", "ToFirm");
            DropColumn("dbo.PmRfiResponses", "ToContact");
            DropColumn("dbo.PmRfiResponses", "RespondFirmId");
            DropColumn("dbo.PmRfiResponses", "RespondContactId");
            DropColumn("dbo.PmRfiResponses", "RFIKeyId");
            // The KeyId links on SubcontractItems and Subcontracts go away. JobSdbId and the other
            // Sdb columns added above take over those joins.
            DropColumn("dbo.SubcontractItems", "JobKeyId");
            DropColumn("dbo.SubcontractItems", "JobPhaseKeyId");
            DropColumn("dbo.SubcontractItems", "PhaseMasterKeyId");
            DropColumn("dbo.SubcontractItems", "SubcontractKeyId");
            DropColumn("dbo.Subcontracts", "JobKeyId");
        }
        
        /// <summary>
        /// Down reverses Up step by step: it re-adds the old columns, drops the foreign keys, then
        /// the indexes, then the new columns. It then restores VendorCode's type and finally
        /// renames indexes and columns back. Re-added columns come back without the values Up
        /// dropped.
        /// </summary>
        public override void Down() {
            // Down adds the old key columns back first. They receive no data from the Sdb columns,
            // which Down later drops without copying.
            AddColumn("dbo.Subcontracts", "JobKeyId", c => c.Int(nullable: false));
            AddColumn("dbo.SubcontractItems", "SubcontractKeyId", c => c.Int());
            AddColumn("dbo.SubcontractItems", "PhaseMasterKeyId", c => c.Int());
            AddColumn("dbo.SubcontractItems", "JobPhaseKeyId", c => c.Int());
            AddColumn("dbo.SubcontractItems", "JobKeyId", c => c.Int(nullable: false));
            AddColumn("dbo.PmRfiResponses", "RFIKeyId", c => c.Int(nullable: false));
            AddColumn("dbo.PmRfiResponses", "RespondContactId", c => c.Int());
            AddColumn("dbo.PmRfiResponses", "RespondFirmId", c => c.Int());
            AddColumn("dbo.PmRfiResponses", "ToContact", c => c.Int());
            AddColumn("dbo.PmRfiResponses", "ToFirm", c => c.Int());
            AddColumn("dbo.PmRequestForInfoes", "JobKeyId", c => c.Int(nullable: false));
            AddColumn("dbo.PmRequestForInfoes", "RequestingContactKeyId", c => c.Int());
            AddColumn("dbo.PmRequestForInfoes", "RequestingFirmInfoKeyId", c => c.Int());
            AddColumn("dbo.PmRequestForInfoes", "AssignedContactKeyId", c => c.Int());
            AddColumn("dbo.PmRequestForInfoes", "OwningFirmKeyId", c => c.Int());
            AddColumn("dbo.PmRequestForInfoes", "ResponseContactKeyId", c => c.Int());
            AddColumn("dbo.PmRequestForInfoes", "RespondingFirmKeyId", c => c.Int());
            AddColumn("dbo.PmProjectIssues", "RelatedFirmContactId", c => c.Int());
            AddColumn("dbo.PmProjectIssues", "RelatedFirmId", c => c.Int());
            AddColumn("dbo.PmProjectIssues", "InitiatingEmployeeId", c => c.Int());
            // The foreign keys must go first, because SQL Server will not drop a column that a
            // constraint still uses. EF identifies each constraint by its dependent table, its
            // column and the principal table.
            DropForeignKey("dbo.SubcontractItems", "VendorSdbId", "dbo.Vendors");
            DropForeignKey("dbo.SubcontractItems", "SubcontractSdbId", "dbo.Subcontracts");
            DropForeignKey("dbo.Subcontracts", "VendorSdbId", "dbo.Vendors");
            DropForeignKey("dbo.Subcontracts", "JobSdbId", "dbo.Jobs");
            DropForeignKey("dbo.SubcontractItems", "PhaseMasterSdbId", "dbo.Phases");
            DropForeignKey("dbo.SubcontractItems", "JobPhaseSdbId", "dbo.JobPhases");
            DropForeignKey("dbo.SubcontractItems", "JobSdbId", "dbo.Jobs");
            DropForeignKey("dbo.PmProjectIssues", "RelatedFirmSdbId", "dbo.Firms");
            DropForeignKey("dbo.PmProjectIssues", "RelatedContactSdbId", "dbo.PmFirmContacts");
            DropForeignKey("dbo.PmProjectIssues", "InitiatorSdbId", "dbo.PmFirmContacts");
            DropForeignKey("dbo.PmProjectIssues", "FirmSdbId", "dbo.Firms");
            DropForeignKey("dbo.PmProjectFirms", "SdbJobId", "dbo.Jobs");
            DropForeignKey("dbo.PmProjectFirms", "SdbFirmId", "dbo.Firms");
            DropForeignKey("dbo.PmFirmContacts", "FirmSdbId", "dbo.Firms");
            // Passing the column array lets EF derive the index name IX_ plus the column, which
            // matches what CreateIndex produced in Up.
            DropIndex("dbo.Subcontracts", new[] { "VendorSdbId" });
            DropIndex("dbo.Subcontracts", new[] { "JobSdbId" });
            DropIndex("dbo.SubcontractItems", new[] { "VendorSdbId" });
            DropIndex("dbo.SubcontractItems", new[] { "SubcontractSdbId" });
            DropIndex("dbo.SubcontractItems", new[] { "PhaseMasterSdbId" });
            DropIndex("dbo.SubcontractItems", new[] { "JobPhaseSdbId" });
            DropIndex("dbo.SubcontractItems", new[] { "JobSdbId" });
            DropIndex("dbo.PmProjectIssues", new[] { "RelatedFirmSdbId" });
            DropIndex("dbo.PmProjectIssues", new[] { "FirmSdbId" });
            DropIndex("dbo.PmProjectIssues", new[] { "RelatedContactSdbId" });
            DropIndex("dbo.PmProjectIssues", new[] { "InitiatorSdbId" });
            DropIndex("dbo.PmProjectFirms", new[] { "SdbJobId" });
            DropIndex("dbo.PmProjectFirms", new[] { "SdbFirmId" });
            DropIndex("dbo.PmFirmContacts", new[] { "FirmSdbId" });
            AlterColumn("dbo.SubcontractItems", "VendorCode", c => c.String());
            // The new columns are dropped only after the indexes and foreign keys that used them
            // are gone.
            DropColumn("dbo.Subcontracts", "VendorSdbId");
            DropColumn("dbo.Subcontracts", "JobSdbId");
            DropColumn("dbo.SubcontractItems", "VendorSdbId");
            DropColumn("dbo.SubcontractItems", "SubcontractSdbId");
            DropColumn("dbo.SubcontractItems", "PhaseMasterSdbId");
            DropColumn("dbo.SubcontractItems", "JobPhaseSdbId");
            DropColumn("dbo.SubcontractItems", "JobSdbId");
            DropColumn("dbo.PmRfiResponses", "ToContactCode");
            DropColumn("dbo.PmRfiResponses", "ToFirmCode");
            DropColumn("dbo.PmRfiResponses", "RespondContactCode");
            DropColumn("dbo.PmRfiResponses", "RespondFirmCode");
            DropColumn("dbo.PmRequestForInfoes", "RequestingContactCode");
            DropColumn("dbo.PmRequestForInfoes", "RequestingFirmCode");
            DropColumn("dbo.PmRequestForInfoes", "ResponsibleContactCode");
            DropColumn("dbo.PmRequestForInfoes", "ResponsibleFirmCode");
            DropColumn("dbo.PmRequestForInfoes", "RespondingContactCode");
            DropColumn("dbo.PmRequestForInfoes", "RespondingFirmCode");
            DropColumn("dbo.PmProjectIssues", "RelatedFirmSdbId");
            DropColumn("dbo.PmProjectIssues", "FirmSdbId");
            DropColumn("dbo.PmProjectIssues", "RelatedContactSdbId");
            DropColumn("dbo.PmProjectIssues", "InitiatorSdbId");
            DropColumn("dbo.PmProjectIssues", "RelatedFirmContactCode");
            DropColumn("dbo.PmProjectIssues", "RelatedFirmCode");
            DropColumn("dbo.PmProjectIssues", "InitiatingEmployeeCode");
            DropColumn("dbo.PmProjectFirms", "SdbJobId");
            DropColumn("dbo.PmProjectFirms", "SdbFirmId");
            DropColumn("dbo.PmFirmContacts", "FirmSdbId");
            DropColumn("dbo.PmDrawingLogRevisions", "Company");
            DropColumn("dbo.PmDrawingLogRevisions", "Project");
            // Down renames indexes before columns, the reverse of Up's order. Each call restores
            // the original IX name that Up replaced.
            RenameIndex("dbo.PmRfiResponses", "IX_RfiSdbId", "IX_SdbRfiId");
            RenameIndex("dbo.PmRfiResponses", "IX_RespondContactSdbId", "IX_SdbRespondContactId");
            RenameIndex("dbo.PmRfiResponses", "IX_RespondFirmSdbId", "IX_SdbRespondFirmId");
            RenameIndex("dbo.PmRfiResponses", "IX_RecievingContactSdbId", "IX_SdbRecievingContactId");
            RenameIndex("dbo.PmRfiResponses", "IX_RecievingFirmSdbId", "IX_SdbRecievingFirmId");
            RenameIndex("dbo.PmRequestForInfoes", "IX_RequestingContactSdbId", "IX_AssignedContactServiceDbId");
            RenameIndex("dbo.PmRequestForInfoes", "IX_RequestingFirmSdbId", "IX_OwningFirmServiceDbId");
            RenameIndex("dbo.PmRequestForInfoes", "IX_ResponsibleContactSdbId", "IX_ReqContactServiceDbId");
            RenameIndex("dbo.PmRequestForInfoes", "IX_ResponsibleFirmSdbId", "IX_ReqFirmServiceDbId");
            RenameIndex("dbo.PmRequestForInfoes", "IX_RespondingContactSdbId", "IX_ResponseContactServiceDbId");
            RenameIndex("dbo.PmRequestForInfoes", "IX_RespondingFirmSdbId", "IX_RespondingFirmServiceDbId");
            // The column renames come last in Down and undo each rename from the top of Up. After
            // this, every column again matches its restored IX name.
            RenameColumn("dbo.PmRequestForInfoes", "ResponsibleContactSdbId", "ReqContactServiceDbId");
            RenameColumn("dbo.PmRequestForInfoes", "ResponsibleFirmSdbId", "ReqFirmServiceDbId");
            RenameColumn("dbo.PmRequestForInfoes", "RequestingFirmSdbId", "OwningFirmServiceDbId");
            RenameColumn("dbo.PmRequestForInfoes", "RequestingContactSdbId", "AssignedContactServiceDbId");
            RenameColumn("dbo.PmRfiResponses", "RespondFirmSdbId", "SdbRespondFirmId");
            RenameColumn("dbo.PmRfiResponses", "RespondContactSdbId", "SdbRespondContactId");
            RenameColumn("dbo.PmRfiResponses", "RecievingFirmSdbId", "SdbRecievingFirmId");
            RenameColumn("dbo.PmRfiResponses", "RecievingContactSdbId", "SdbRecievingContactId");
            RenameColumn("dbo.PmRfiResponses", "RfiSdbId", "SdbRfiId");
            // The two Responding renames run last here, though they ran first in Up. Because no
            // new name equals an old one, the order of the renames has no effect.
            RenameColumn("dbo.PmRequestForInfoes", "RespondingFirmSdbId", "RespondingFirmServiceDbId");
            RenameColumn("dbo.PmRequestForInfoes", "RespondingContactSdbId", "ResponseContactServiceDbId");
        }
    }
}
