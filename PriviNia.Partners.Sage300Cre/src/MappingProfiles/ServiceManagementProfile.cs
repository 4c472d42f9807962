/*
 * Maps the ODBC employee record onto the application model of the same name.
 */
using AutoMapper;
using PriviNia.Partners.Sage300Cre.Odbc.Models.SM;

namespace PriviNia.Partners.Sage300Cre.MappingProfiles
{
    public class ServiceManagementProfile : Profile
    {
        public ServiceManagementProfile()
        {
            CreateMap<Employee_SM, Models.SM.Employee_SM>()
                .ForMember(dest => dest.Id, opt => opt.ResolveUsing(src => string.Format("{0}", src.EMPLOYEENBR)))
                .IgnoreDestSdbBaseProperties();
        }
    }
}
