using AutoMapper;
using PriviNia.Core;
using PriviNia.Partners.Sage100Contractor.Database;

namespace PriviNia.Partners.Sage100Contractor
{
    public static partial class Sage100ContractorMapper
    {
        /// <summary>
        /// <para>Builds an automapper instance as per the map configuration</para>
        /// </summary>
        /// <returns>IMapper</returns>
        public static IMapper GetMapper()
        {
            // Each call builds a new mapper; a null configuration throws NullReferenceException
            // here.
            return MapperConfiguration.CreateMapper();
        }
    }
}
