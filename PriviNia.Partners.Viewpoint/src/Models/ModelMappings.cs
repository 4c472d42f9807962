/*
 * Builds an AutoMapper mapper that copies the conformed AP and AR invoice and invoice-line models
 * onto the Viewpoint invoice models, matching members by name.
 */
using System;
using AutoMapper;

namespace PriviNia.Partners.Viewpoint.Models
{
    public static class ModelMappings
    {
        [Obsolete("Static mapper has been retired. Use GetMapper instead.", true)]
        public static void Init()
        {
        }

        /// <summary>
        /// Each call creates a new MapperConfiguration and mapper; nothing is cached between calls.
        /// </summary>
        public static IMapper GetMapper()
        {
            return new MapperConfiguration(cfg =>
            {
                // batchMonth is mapped explicitly from BatchMonth, and VendorNumber is left
                // unmapped so it keeps its default.
                cfg.CreateMap<PriviNia.Core.ConformedDbModels.ApInvoice, ViewpointApInvoice>()
                    .ForMember(d => d.batchMonth, src => src.MapFrom(c => c.BatchMonth))
                    .ForMember(d => d.VendorNumber, c => c.Ignore()); //Viewpoint's VendorNumber column is nullable

                cfg.CreateMap<PriviNia.Core.ConformedDbModels.ArInvoice, ViewpointArInvoice>()
                    .ForMember(d => d.CustomerNumber, c => c.Ignore()); //Viewpoint's CustomerNumber column is nullable

                cfg.CreateMap<PriviNia.Core.ConformedDbModels.ApInvoiceLine, ViewpointApInvoiceLine>();
                cfg.CreateMap<PriviNia.Core.ConformedDbModels.ArInvoiceLine, ViewpointArInvoiceLine>();
            }
            ).CreateMapper();
        }
    }
}
