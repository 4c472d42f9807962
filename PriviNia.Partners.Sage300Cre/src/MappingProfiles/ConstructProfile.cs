/*
 * Registers an AutoMapper map that copies the ODBC-layer Account_GLM record into the model type of
 * the same name.
 */
using AutoMapper;
using PriviNia.Partners.Sage300Cre.Models.Construc;

namespace PriviNia.Partners.Sage300Cre.MappingProfiles
{
    public class ConstructProfile : Profile
    {
        public ConstructProfile()
        {
            // Id is taken from AACCT, and a null AACCT becomes an empty string.
            CreateMap<Odbc.Models.Construc.Account_GLM, Account_GLM>()
                .ForMember(dest => dest.Id, opt => opt.ResolveUsing(src => src.AACCT ?? ""))
                .IgnoreDestSdbBaseProperties<Odbc.Models.Construc.Account_GLM, Account_GLM>();

        }
    }
}
