/*
 * Copies job, cost code, payroll, vendor, customer and commitment records read over ODBC from
 * Timberline into the stored models of the same names through AutoMapper. Each map builds the
 * destination Id from the record's key columns, and every map drops the shared SDB base members.
 * The commitment map also joins its date and time columns and has a reverse map back to the ODBC
 * shape.
 */
using System;
using AutoMapper;

namespace PriviNia.Partners.Sage300Cre.MappingProfiles
{
    public class TimberlineProfile : Profile
    {
        public TimberlineProfile()
        {
            // A null Cost_Code becomes an empty string, so Id is never null here.
            CreateMap<Odbc.Models.Timberline.JcmMasterStandardCostCodeTm, Models.Timberline.JcmMasterStandardCostCodeTm>()
                .ForMember(dest => dest.Id, opt => opt.ResolveUsing(src => src.Cost_Code ?? ""))
                .IgnoreDestSdbBaseProperties();

            // Extra appears only when present: Job "100", Extra "2", Cost_Code "010" gives
            // "100-2-010", and with no Extra gives "100-010". A null Job or Cost_Code concatenates
            // as empty text.
            CreateMap<Odbc.Models.Timberline.JcmMasterCostCodeTm, Models.Timberline.JcmMasterCostCodeTm>()
                .ForMember(dest => dest.Id, opt => opt.ResolveUsing(src => src.Job + "-" + (src.Extra == null ? "" : src.Extra + "-") + src.Cost_Code))
                .IgnoreDestSdbBaseProperties();

            // Uses the same key rule as the full cost code map, so a lite record and a full record
            // for the same cost code get equal Ids.
            CreateMap<Odbc.Models.Timberline.JcmMasterCostCodeTmLite, Models.Timberline.JcmMasterCostCodeTmLite>()
                .ForMember(dest => dest.Id, opt => opt.ResolveUsing(src => src.Job + "-" + (src.Extra == null ? "" : src.Extra + "-") + src.Cost_Code))
                .IgnoreDestSdbBaseProperties();

            // Unlike the cost code key, a null Extra still keeps its hyphen: Job "100" with no
            // Extra gives "100-".
            CreateMap<Odbc.Models.Timberline.JcmMasterExtraTm, Models.Timberline.JcmMasterExtraTm>()
                .ForMember(dest => dest.Id, opt => opt.ResolveUsing(src => src.Job + "-" + src.Extra))
                .IgnoreDestSdbBaseProperties();

            CreateMap<Odbc.Models.Timberline.JcmMasterJobTm, Models.Timberline.JcmMasterJobTm>()
                .ForMember(dest => dest.Id, opt => opt.ResolveUsing(src => src.Job ?? ""))
                .IgnoreDestSdbBaseProperties();

            CreateMap<Odbc.Models.Timberline.PrsSystemCertifiedClass, Models.Timberline.PrsSystemCertifiedClass>()
                .ForMember(dest => dest.Id, opt => opt.ResolveUsing(src => src.Certified_Class ?? ""))
                .IgnoreDestSdbBaseProperties();

            // Has no empty-string fallback, so a null Department leaves Id null.
            CreateMap<Odbc.Models.Timberline.PrsSystemDepartment, Models.Timberline.PrsSystemDepartment>()
                .ForMember(dest => dest.Id, opt => opt.ResolveUsing(src => src.Department))
                .IgnoreDestSdbBaseProperties();

            // Null parts become empty text between the hyphens, e.g. Union_ID "U1", no class,
            // local "5" gives "U1--5".
            CreateMap<Odbc.Models.Timberline.PrsSystemUnionClass, Models.Timberline.PrsSystemUnionClass>()
                .ForMember(dest => dest.Id, opt => opt.ResolveUsing(src => src.Union_ID + "-" + src.Union_Class + "-" + src.Union_Local))
                .IgnoreDestSdbBaseProperties();

            // The staging names and attachments are left unset by the mapping rather than matched
            // by name.
            CreateMap<Odbc.Models.Timberline.PrmMasterEmployeeTm, Models.Timberline.PrmMasterEmployeeTm>()
                .ForMember(dest => dest.StagingFirstName, opt => opt.Ignore())
                .ForMember(dest => dest.StagingLastName, opt => opt.Ignore())
                .ForMember(dest => dest.PrEmployeeAttachments, opt => opt.Ignore())
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Employee))
                .ForMember(dest => dest.Time_Stamp, opt => opt.ResolveUsing(src => $"{src.Time_Stamp}"))
                .IgnoreDestSdbBaseProperties();

            CreateMap<Odbc.Models.Timberline.ApmMasterVendorTm, Models.Timberline.ApmMasterVendorTm>()
                .ForMember(dest => dest.Id, opt => opt.ResolveUsing(src => src.Vendor ?? ""))
                .IgnoreDestSdbBaseProperties();

            CreateMap<Odbc.Models.Timberline.ArmMasterCustomerTm, Models.Timberline.ArmMasterCustomerTm>()
                .ForMember(dest => dest.Id, opt => opt.ResolveUsing(src => src.Customer ?? ""))
                .IgnoreDestSdbBaseProperties();

            CreateMap<Odbc.Models.Timberline.JcmMasterCommitmentTm, Models.Timberline.JcmMasterCommitmentTm>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Commitment))
                .ForMember(dest => dest.Time_Stamp, opt => opt.MapFrom(src => src.Time_Stamp.ToString()))
                .ForMember(dest => dest.DateTime_Stamp, opt => opt.MapFrom(src => src.Date_Stamp.Value.Add(src.Time_Stamp ?? new TimeSpan(0, 0, 0))))
                .ForMember(dest => dest.InsuranceSetId, opt => opt.Ignore())
                .ForMember(dest => dest.VendorInsuranceCoverage, opt => opt.Ignore())
                .ForMember(dest => dest.VendorInsuranceCoverageSdbId, opt => opt.Ignore())
                .IgnoreDestSdbBaseProperties();

            // Reverse of the commitment map above. A null or empty Time_Stamp maps back to a null
            // time; any other text must hold the ToString form written by the forward map, since
            // TimeSpan.Parse throws on text that is not a time span. DateTime_Stamp is not read back.
            CreateMap<Models.Timberline.JcmMasterCommitmentTm, Odbc.Models.Timberline.JcmMasterCommitmentTm>()
                .ForMember(dest => dest.Commitment, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.Time_Stamp, opt => opt.MapFrom(src => string.IsNullOrEmpty(src.Time_Stamp) ? (TimeSpan?)null : TimeSpan.Parse(src.Time_Stamp)))
                .IgnoreSourceSdbBaseProperties();
        }
    }
}
