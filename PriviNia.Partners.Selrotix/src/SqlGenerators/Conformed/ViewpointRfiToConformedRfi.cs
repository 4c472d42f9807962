/*
 * Maps Viewpoint PmRequestForInfo rows onto conformed RequestForInformation rows by declaring
 * field copies and joins in DefineObjectRelationship, an override of
 * ViewpointTableRelationshipDefinitionBase. Scalar columns are copied straight from the source
 * table, and most of them are flagged with IsUsedInChangeCompare. Foreign keys are resolved in
 * three patterns: an inner join through Job to the conformed Project, left joins through
 * PmFirmContact to conformed Contacts, and two-step left joins through Firm and then Vendor to
 * conformed Vendors. Each resolved conformed Id is written into the matching *_Id column of the
 * destination. Both constructors pass their arguments unchanged to the base class.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator.FieldRelationships;
using System;
using System.Linq.Expressions;
using PriviNia.Core;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    /// <summary>
    /// Handles turning viewpoint requests for information into conformed requests for information
    /// </summary>
    public class ViewpointRfiToConformedRfi : ViewpointTableRelationshipDefinitionBase<PmRequestForInfo, Core.ConformedDbModels.RequestForInformation>
    {
        /// <summary>
        /// Constructor to defined the relationship and provides the parameters required for creating relationships.
        /// </summary>
        /// <param name="serviceId"></param>
        /// <param name="organizationId"></param>
        /// <param name="syncOptions"></param>
        /// <param name="conformedContext">Optional.  Designed to be used in terms of unit testing.</param>
        public ViewpointRfiToConformedRfi(int serviceId,
            int organizationId,
            SyncOptions syncOptions,
            Core. AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        /// <summary>
        /// Executional overload
        /// </summary>
        /// <param name="executionContext"></param>
        /// <param name="tableProvider"></param>
        /// <param name="conformedContext"></param>
        /// <param name="sdbContext"></param>
        public ViewpointRfiToConformedRfi(Core.SqlGenerator.ISqlGeneratorExecutionContext executionContext, SqlGenerator.ITableProvider tableProvider, Core.AccountDbContext conformedContext, ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        /// <summary>
        /// Defines the joining of tables including the explicit fields that need to be mapped to each other.
        /// </summary>
        public override void DefineObjectRelationship()
        {
            //Basic Object Properties
            DestinationField(d => d.Description, false).From(SourceTable, s => s.Subject).IsUsedInChangeCompare();

            // Question and Answer take their values from InfoRequested and Response, which are
            // differently named source columns.
            DestinationField(d => d.Question, false).From(SourceTable, s => s.InfoRequested).IsUsedInChangeCompare();
            DestinationField(d => d.Answer, false).From(SourceTable, s => s.Response).IsUsedInChangeCompare();

            // SentDate is mapped without IsUsedInChangeCompare, so unlike DueDate it is not one of
            // the flagged comparison fields.
            DestinationField(d => d.SentDate, false).From(SourceTable, s => s.DateSent);
            DestinationField(d => d.DueDate, false).From(SourceTable, s => s.DateDue).IsUsedInChangeCompare();
            DestinationField(d => d.Notes, false).From(SourceTable, s => s.Notes).IsUsedInChangeCompare();
            // Number is copied from RFINumber and is also left without the change-compare flag.
            DestinationField(d => d.Number, false).From(SourceTable, s => s.RFINumber);
            DestinationField(d => d.ImpactCost, false).From(SourceTable, s => s.ImpactCosts).IsUsedInChangeCompare();
            DestinationField(d => d.ImpactDays, false).From(SourceTable, s => s.ImpactDays).IsUsedInChangeCompare();
            DestinationField(d => d.Status, false).From(SourceTable, s => s.Status).IsUsedInChangeCompare();

            //Project
            var jobJoin = InnerJoin<Selrotix.Models.Job>().On<PmRequestForInfo>( SourceTable, (job, rfi) => job.OrganizationId == rfi.OrganizationId && job.ServiceDbId == rfi.Job_ServiceDbId);
            // The Job join matches on both OrganizationId and Job_ServiceDbId and is an inner
            // join, and the conformed Project is also requested with JoinType.Inner. An RFI whose
            // job has no match therefore drops out of the joined rows instead of appearing with an
            // empty project.
            var projectTable = ConformedTableFor<Core.ConformedDbModels.Project>(jobJoin, SqlGenerator.FieldRelationships.Joins.JoinType.Inner);
            // The Id of the matched conformed Project becomes the destination Project_Id.
            SourceField(projectTable, p => p.Id).IsEqualTo(b => b.Project_Id);

            //Responding Contact
            var respondingContactJoin = LeftJoin< Selrotix.Models.PmFirmContact>().On<PmRequestForInfo>(SourceTable, (rscon, rfi) => rscon.ServiceDbId == rfi.RespondingContactSdbId);
            // The left join keeps the RFI even when RespondingContactSdbId has no matching
            // PmFirmContact. The contact is matched on ServiceDbId alone, with no OrganizationId
            // term.
            var respondingContactTable = ConformedTableFor<Core.ConformedDbModels.Contact>(respondingContactJoin);
            // The conformed Contact's Id fills RespondingContact_Id.
            SourceField(respondingContactTable, p => p.Id).IsEqualTo(b => b.RespondingContact_Id);

            //Requesting Contact
            var requestingContactJoin = LeftJoin< Selrotix.Models.PmFirmContact>().On<PmRequestForInfo>(SourceTable, (reqcon, rfi) => reqcon.ServiceDbId == rfi.RequestingContactSdbId);
            // This block repeats the contact pattern for RequestingContactSdbId, using a separate
            // join so that each role gets its own contact row.
            var requestingContactTable = ConformedTableFor<Core.ConformedDbModels.Contact>(requestingContactJoin);
            SourceField(requestingContactTable, p => p.Id).IsEqualTo(b => b.RequestingContact_Id);

            //Responsible Contact
            var responsibleContactJoin = LeftJoin< Selrotix.Models.PmFirmContact>().On<PmRequestForInfo>(SourceTable, (rsbcon, rfi) => rsbcon.ServiceDbId == rfi.ResponsibleContactSdbId);
            // This block uses the same pattern for ResponsibleContactSdbId, and its result is
            // written to ResposibleContact_Id as named.
            var responsibleContactTable = ConformedTableFor<Core.ConformedDbModels.Contact>(responsibleContactJoin);
            SourceField(responsibleContactTable, p => p.Id).IsEqualTo(b => b.ResposibleContact_Id);

            //Responding Vendor
            var respondingFirmJoin = LeftJoin< Selrotix.Models.Firm>().On<PmRequestForInfo>(SourceTable, (rsfirm, rfi) => rsfirm.ServiceDbId == rfi.RespondingFirmSdbId);
            // The vendor is reached in two hops. The first is the Firm whose ServiceDbId equals
            // RespondingFirmSdbId, and the second is the Vendor whose ServiceDbId equals that
            // firm's SdbVendorId. Both hops are left joins, so a missing firm or vendor does not
            // remove the RFI.
            var respondingVendorJoin = LeftJoin< Selrotix.Models.Vendor>().On<Firm>(respondingFirmJoin, (ven, firm) => firm.SdbVendorId == ven.ServiceDbId);
            // The conformed Vendor is resolved from the Viewpoint Vendor join, not directly from
            // the Firm join.
            var respondingVendorTable = ConformedTableFor< Core.ConformedDbModels.Vendor>(respondingVendorJoin);
            SourceField(respondingVendorTable, v => v.Id)
                .IsEqualTo(rfi => rfi.RespondingVendor_Id);

            //Main or Responsible Vendor
            var responsibleFirmJoin = LeftJoin< Selrotix.Models.Firm>().On<PmRequestForInfo>(SourceTable, (ofirm, rfi) => ofirm.ServiceDbId == rfi.ResponsibleFirmSdbId);
            // This block follows the same firm-then-vendor path, starting from
            // ResponsibleFirmSdbId, but its result is written to MainProjectVendor_Id.
            var responsibleVendorJoin = LeftJoin< Selrotix.Models.Vendor>().On<Firm>(responsibleFirmJoin, (ven, firm) => firm.SdbVendorId == ven.ServiceDbId);
            var responsibleVendorTable = ConformedTableFor< Core.ConformedDbModels.Vendor>(responsibleVendorJoin);
            SourceField(responsibleVendorTable, v => v.Id)
                 .IsEqualTo(rfi => rfi.MainProjectVendor_Id);

            //Requesting Vendor
            var requestingFirmJoin = LeftJoin< Selrotix.Models.Firm>().On<PmRequestForInfo>(SourceTable, (reqfirm, rfi) => reqfirm.ServiceDbId == rfi.RequestingFirmSdbId);
            // The requesting side follows the same path from RequestingFirmSdbId and fills
            // RequestingVendor_Id.
            var requestingVendorJoin = LeftJoin< Selrotix.Models.Vendor>().On<Firm>(requestingFirmJoin, (ven, firm) => firm.SdbVendorId == ven.ServiceDbId);
            var requestingVendorTable = ConformedTableFor< Core.ConformedDbModels.Vendor>(requestingVendorJoin);
            SourceField(requestingVendorTable, v => v.Id)
               .IsEqualTo(rfi => rfi.RequestingVendor_Id);
        }
    }
}
