/*
 * Keeps one AutoMapper configuration shared by the whole class and exposes its validation check.
 */
using AutoMapper;
using GnetLogger;
using PriviNia.Partners.Sage100Contractor.Database;

namespace PriviNia.Partners.Sage100Contractor
{
    public static partial class Sage100ContractorMapper
    {
        private static MapperConfiguration MapperConfiguration { get; set; }

        public static void AssertConfigurationIsValid()
        {
            // AutoMapper throws here when any map leaves destination members unmapped.
            MapperConfiguration.AssertConfigurationIsValid();
        }
    }
}
