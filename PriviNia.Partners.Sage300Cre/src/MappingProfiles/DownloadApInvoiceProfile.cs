/*
 * Registers AutoMapper maps that convert AP invoice batches, invoices and distribution lines
 * between the Ap-prefixed types and the Batch, Invoice and Distribution types. Invoices and
 * distributions are mapped in both directions, while batches are mapped only from ApInvoiceBatch
 * to Batch. Members with matching names are copied by convention, and each ForMember Ignore call
 * stops AutoMapper from writing that destination member.
 */
using AutoMapper;
using PriviNia.Partners.Sage300Cre.Models.ApMessaging;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels;

namespace PriviNia.Partners.Sage300Cre.MappingProfiles
{
    public class DownloadApInvoiceProfile : Profile
    {
        /// <summary>
        /// The maps are read when the profile is added to a mapper configuration, not each time Map
        /// is called.
        /// </summary>
        public DownloadApInvoiceProfile()
        {
            // Nothing is ignored here, so each Batch member must match a same-named or flattened
            // member on ApInvoiceBatch. Otherwise it keeps its default value, and configuration
            // validation reports it as unmapped.
            CreateMap<ApInvoiceBatch, Batch>();

            // The ignored Invoice members are never filled from an ApInvoice, so a newly created
            // Invoice has default tax, discount, deduction, date, code and summary payee values.
            // Removing an Ignore makes AutoMapper match that member by name again.
            CreateMap<ApInvoice, Invoice>()
                .ForMember(dest => dest.Tax, opt => opt.Ignore())
                .ForMember(dest => dest.DiscountOffered, opt => opt.Ignore())
                .ForMember(dest => dest.MiscDeduction, opt => opt.Ignore())
                .ForMember(dest => dest.DiscountDate, opt => opt.Ignore())
                .ForMember(dest => dest.PaymentDate, opt => opt.Ignore())
                .ForMember(dest => dest.Code1, opt => opt.Ignore())
                .ForMember(dest => dest.Code2, opt => opt.Ignore())
                .ForMember(dest => dest.SummaryPayeeName, opt => opt.Ignore())
                .ForMember(dest => dest.SummaryPayeeAddress1, opt => opt.Ignore())
                .ForMember(dest => dest.SummaryPayeeAddress2, opt => opt.Ignore())
                .ForMember(dest => dest.SummaryPayeeCity, opt => opt.Ignore())
                .ForMember(dest => dest.SummaryPayeeState, opt => opt.Ignore())
                .ForMember(dest => dest.SummaryPayeeZip, opt => opt.Ignore());

            // The job cost, equipment, property management and payment-adjustment members of
            // Distribution are all ignored. For example, a Distribution built here has JCCostCode
            // and PMUnit at their default values whatever the source holds.
            CreateMap<ApInvoiceDistribution, Distribution>()
                .ForMember(dest => dest.JCExtra, opt => opt.Ignore())
                .ForMember(dest => dest.JCCostCode, opt => opt.Ignore())
                .ForMember(dest => dest.TaxLiability, opt => opt.Ignore())
                .ForMember(dest => dest.DiscountOffered, opt => opt.Ignore())
                .ForMember(dest => dest.Retainage, opt => opt.Ignore())
                .ForMember(dest => dest.MiscDeduction, opt => opt.Ignore())
                .ForMember(dest => dest.MiscDeduction2Percent, opt => opt.Ignore())
                .ForMember(dest => dest.Exempt1099, opt => opt.Ignore())
                .ForMember(dest => dest.Authorization, opt => opt.Ignore())
                .ForMember(dest => dest.JointPayee, opt => opt.Ignore())
                .ForMember(dest => dest.Code, opt => opt.Ignore())
                .ForMember(dest => dest.JCUnits, opt => opt.Ignore())
                .ForMember(dest => dest.JCUnitCost, opt => opt.Ignore())
                .ForMember(dest => dest.JCDraw, opt => opt.Ignore())
                .ForMember(dest => dest.BLStandardItem, opt => opt.Ignore())
                .ForMember(dest => dest.EQID, opt => opt.Ignore())
                .ForMember(dest => dest.EQCostCode, opt => opt.Ignore())
                .ForMember(dest => dest.EQMiscEntry1, opt => opt.Ignore())
                .ForMember(dest => dest.EQMiscEntryUnits1, opt => opt.Ignore())
                .ForMember(dest => dest.EQMiscEntry2, opt => opt.Ignore())
                .ForMember(dest => dest.EQMiscEntryUnits2, opt => opt.Ignore())
                .ForMember(dest => dest.EQMeter, opt => opt.Ignore())
                .ForMember(dest => dest.PMTenant, opt => opt.Ignore())
                .ForMember(dest => dest.PMLease, opt => opt.Ignore())
                .ForMember(dest => dest.PMLeaseRevision, opt => opt.Ignore())
                .ForMember(dest => dest.PMProperty, opt => opt.Ignore())
                .ForMember(dest => dest.PMUnit, opt => opt.Ignore())
                .ForMember(dest => dest.PMChargeType, opt => opt.Ignore())
                .ForMember(dest => dest.PMChargeDate, opt => opt.Ignore())
                .ForMember(dest => dest.PMItemID, opt => opt.Ignore())
                .ForMember(dest => dest.PMChargeDescription, opt => opt.Ignore())
                .ForMember(dest => dest.PMMarkupPercent, opt => opt.Ignore())
                .ForMember(dest => dest.PMMarkupAmount, opt => opt.Ignore())
                .ForMember(dest => dest.PMMarkupChargeType, opt => opt.Ignore());

            // In this direction the ignored members, such as ServiceDbId, OrganizationId, the Utc
            // timestamps and ResponseXml, are not written. Mapping onto an existing ApInvoice with
            // Map(source, destination) keeps their current values, while a new ApInvoice gets
            // defaults.
            CreateMap<Invoice, ApInvoice>()
                .ForMember(dest => dest.ResponseXml, opt => opt.Ignore())
                .ForMember(dest => dest.VendorName, opt => opt.Ignore())
                .ForMember(dest => dest.ServiceDbId, opt => opt.Ignore())
                .ForMember(dest => dest.OrganizationId, opt => opt.Ignore())
                .ForMember(dest => dest.CreatedUtc, opt => opt.Ignore())
                .ForMember(dest => dest.ModifiedUtc, opt => opt.Ignore())
                .ForMember(dest => dest.OriginalConformedObjectId, opt => opt.Ignore())
                .ForMember(dest => dest.Download, opt => opt.Ignore());

            // Id, ServiceDbId, the parent ApInvoice reference and ApInvoice_ServiceDbId keep their
            // values on an existing destination. JCPhase, JobDesc and JCCommitmentDesc are not
            // read from a Distribution.
            CreateMap<Distribution, ApInvoiceDistribution>()
                .ForMember(dest => dest.ApInvoice, opt => opt.Ignore())
                .ForMember(dest => dest.ApInvoice_ServiceDbId, opt => opt.Ignore())
                .ForMember(dest => dest.JCPhase, opt => opt.Ignore())
                .ForMember(dest => dest.JobDesc, opt => opt.Ignore())
                .ForMember(dest => dest.JCCommitmentDesc, opt => opt.Ignore())
                .ForMember(dest => dest.ServiceDbId, opt => opt.Ignore())
                .ForMember(dest => dest.OrganizationId, opt => opt.Ignore())
                .ForMember(dest => dest.CreatedUtc, opt => opt.Ignore())
                .ForMember(dest => dest.ModifiedUtc, opt => opt.Ignore())
                .ForMember(dest => dest.OriginalConformedObjectId, opt => opt.Ignore())
                .ForMember(dest => dest.Id, opt => opt.Ignore())
                .ForMember(dest => dest.Download, opt => opt.Ignore());
        }
    }
}
