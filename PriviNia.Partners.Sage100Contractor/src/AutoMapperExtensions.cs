/*
 * Adds a chainable AutoMapper extension for mappings whose destination derives from
 * Sage100ContractorBase. A mapping profile can then make one call instead of eight separate ignore
 * rules for the base bookkeeping properties.
 */
using AutoMapper;
using PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Partners.Sage100Contractor
{
    public static class AutoMapperExtensions
    {
        /// <summary>
        /// Allows an AutoMap function to ignore the base Sage100Contractor properties but retain the ID for a new record
        /// </summary>
        public static IMappingExpression<TSource, TDest> IgnoreSdbBaseProperties_KeepId<TSource, TDest>(
            this IMappingExpression<TSource, TDest> mappingExpression)
            where TDest : Sage100ContractorBase
        {
            // AutoMapper leaves each listed property untouched. Members not listed here, including
            // any ID field, still map by AutoMapper's normal rules.
            return mappingExpression.ForMember(p => p.ServiceDbId, opt => opt.Ignore())
                .ForMember(p => p.OrganizationId, opt => opt.Ignore())
                .ForMember(p => p.CreatedUtc, opt => opt.Ignore())
                .ForMember(p => p.ModifiedUtc, opt => opt.Ignore())
                .ForMember(p => p.OriginalConformedObjectId, opt => opt.Ignore())
                .ForMember(p => p.Download, opt => opt.Ignore())
                .ForMember(p => p.SdbStatus, opt => opt.Ignore())
                .ForMember(p => p.SdbError, opt => opt.Ignore());
        }
    }
}
