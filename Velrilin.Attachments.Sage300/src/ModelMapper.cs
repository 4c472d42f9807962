/*
 * Builds the AutoMapper mapper that turns the add-invoice-batch action input into the XML
 * messaging API's Batch, Invoice and Distribution models; members not configured here map by
 * matching names.
 */
using AutoMapper;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches.add;

namespace Velrilin.Attachments.Sage300
{
    public class ModelMapper
    {
        public static IMapper GetMapper()
        {
            var configuration = new MapperConfiguration(config =>
            {
                config.CreateMap<AddInvoiceBatchActionInput, Batch>()
                .ForMember(dest => dest.ID, o => o.MapFrom(src => src.Batch));

                // Dates become yyyy-MM-dd strings; a missing ReceivedDate or PaymentDate maps to
                // null instead of text.
                config.CreateMap<AddInvoiceBatchActionInputInvoice, Invoice>()
                .ForMember(dest => dest.ID, o => o.MapFrom(src => src.InvoiceInvoice))
                .ForMember(dest => dest.InvoiceDate, o => o.MapFrom(src => src.InvoiceDate.ToString("yyyy-MM-dd")))
                .ForMember(dest => dest.ReceivedDate, o => o.MapFrom(src => src.ReceivedDate.HasValue ? src.ReceivedDate.Value.ToString("yyyy-MM-dd") : null))
                .ForMember(dest => dest.AccountingDate, o => o.MapFrom(src => src.AccountingDate.ToString("yyyy-MM-dd")))
                .ForMember(dest => dest.PaymentDate, o => o.MapFrom(src => src.PaymentDate.HasValue ? src.PaymentDate.Value.ToString("yyyy-MM-dd") : null));

                config.CreateMap<AddInvoiceBatchActionInputDistribution, Distribution>()
                .ForMember(dest => dest.PMChargeDate, o => o.MapFrom(src => src.PMChargeDate.HasValue ? src.PMChargeDate.Value.ToString("yyyy-MM-dd") : null))
                .ForMember(dest => dest.Exempt1099, o => o.MapFrom(src => src.Exempt1099 ? "true" : "false"));
            });

            // Each call builds a new configuration; the startup registers a single result for the
            // container.
            return configuration.CreateMapper();
        }
    }
}
