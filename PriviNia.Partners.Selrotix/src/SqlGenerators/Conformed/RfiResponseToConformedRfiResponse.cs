/*
 * Builds an RFI response row from each source response. The parent RFI is required: an inner join
 * to the source RFI and then to its conformed record fills RFI_Id. The responding contact and the
 * vendor are reached through left joins, so a response is kept even when either cannot be found.
 * The answer text and date are copied over, and Status is derived from the response type through a
 * CASE.
 */
namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    using System.Linq.Expressions;
    using PriviNia.Core;
    using PriviNia.Core.ConfigModels.Synchronizer;
    using PriviNia.Core.ConformedDbModels;
    using PriviNia.Core.SqlGenerator;
    using PriviNia.Partners.Selrotix.Models;
    using SqlGenerator;
    using SqlGenerator.FieldRelationships.Joins;
    using ConformedDbModels = PriviNia.Core.ConformedDbModels;
    using Contact = PriviNia.Core.ConformedDbModels.Contact;

    public class RfiResponseToConformedRfiResponse : ViewpointTableRelationshipDefinitionBase<PmRfiResponse, RFIResponse>
    {
        public RfiResponseToConformedRfiResponse(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) 
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public RfiResponseToConformedRfiResponse(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) 
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Inner join, so a response whose RFI is missing from the source is not synced.
            var infoTable = this
                .InnerJoin<PmRequestForInfo>()
                .On<PmRfiResponse>(this.SourceTable, (rfi, resp) =>
                    rfi.ServiceDbId == resp.RfiSdbId);

            var conRFI = this.ConformedTableFor<RequestForInformation>(infoTable, JoinType.Inner);

            this.DestinationField(d => d.RFI_Id).From(conRFI, s => s.Id);

            // Despite its name, this is the source firm-contact table, joined on the responding
            // contact's id; the conformed contact is looked up from it on the next line.
            var conContact = this
                .LeftJoin<PmFirmContact>()
                .On<PmRfiResponse>(this.SourceTable, (conC, sdbCon) =>
                    conC.ServiceDbId == sdbCon.RespondContactSdbId);

            var conCon = this.ConformedTableFor<Contact>(conContact);
            this.DestinationField(d => d.Contact_Id).From(conCon, s => s.Id);

            // Vendor_Id takes two hops, response to Firm by RespondFirmSdbId, then Firm to Vendor
            // by the firm's SdbVendorId; a firm with no vendor still keeps the response.
            var vendor = this
                .LeftJoin<Firm>()
                .On<PmRfiResponse>(this.SourceTable, (cVen, sVen) =>
                    cVen.OrganizationId == sVen.OrganizationId && cVen.ServiceDbId == sVen.RespondFirmSdbId);

            var vendorJoin = this
                .LeftJoin<Models.Vendor>()
                .On<Firm>(vendor, (ven, firm) =>
                    firm.OrganizationId == ven.OrganizationId && firm.SdbVendorId == ven.ServiceDbId);

            var conFirm = this.ConformedTableFor<ConformedDbModels.Vendor>(vendorJoin);

            this.DestinationField(d => d.Vendor_Id).From(conFirm, s => s.Id);

            // AnswerBody and Status are marked for change compare; AnswerDate is not.
            this.DestinationField(d => d.AnswerBody).From(this.SourceTable, s => s.Notes).IsUsedInChangeCompare();
            this.DestinationField(d => d.AnswerDate).From(this.SourceTable, s => s.DateSent);

            // Final, Reply and Forward map to the strings of the same name, and any other Type
            // falls through to "Reply".
            this.DestinationField(d => d.Status).Case()
                .When<PmRfiResponse>(this.SourceTable, s => s.Type == RfiResponseType.Final)
                    .Then("Final")
                .When<PmRfiResponse>(this.SourceTable, s => s.Type == RfiResponseType.Reply)
                    .Then("Reply")
                .When<PmRfiResponse>(this.SourceTable, s => s.Type == RfiResponseType.Forward)
                    .Then("Forward")
                .Else("Reply").IsUsedInChangeCompare();
        }
    }
}
