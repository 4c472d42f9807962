/*
 * Registers three AutoMapper type maps that turn employee source objects into the request object
 * sent for an employee, and an employee image into its API model. The first map names nearly every
 * destination member: most are ignored, a few are mapped from differently named source properties,
 * and two are computed. All three maps work out the employee code the same way: they use Code when
 * it holds text and fall back to PurposedEmployeeCode otherwise. Nothing here runs a mapping; the
 * maps take effect once the profile is added to a mapper configuration.
 */
using AutoMapper;
using PriviNia.Partners.SeltaZa.SdxPartials;

namespace PriviNia.Partners.SeltaZa.Models.MappingProfiles
{
    /// <summary>
    /// Holds only map definitions and no state of its own. The configuration it builds is fixed
    /// once the mapper configuration that includes it is created, so a change here affects every
    /// mapping between these type pairs.
    /// </summary>
    public class EmployeeProfile : Profile
    {
        /// <summary>
        /// AutoMapper reads a profile's maps from its constructor, so each CreateMap and ForMember
        /// call must stay inside it. The three CreateMap calls are independent, so their order here
        /// does not change any result.
        /// </summary>
        public EmployeeProfile()
        {

            // Every destination member not named in this chain is filled by AutoMapper's same-name
            // convention from Employee. Each Ignore() leaves that member at whatever the new
            // destination object already holds, which is normally its default, and also keeps
            // configuration validation from reporting it as unmapped. Only a few members use
            // MapFrom, because their source names differ: EmployeeDateList1 and EmployeeDateList3
            // feed the hire and termination dates, Address, City, State and ZipCode feed the
            // Domicile fields, and BirthDate, MobilePhone and ReHired fill the birth date, mobile
            // phone and Rehire. Street_Address2 and City_Address are ignored, so the employee's
            // address reaches the request only through the Domicile members. To start sending a
            // field that is ignored here, replace its Ignore() with a MapFrom or remove the entry
            // so name matching applies.
            CreateMap<Employee, EmployeeServiceRequestObject>()

                .ForMember(
                    dest => dest.Alpha_Sort,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Employee_Suffix,
                    opt => opt.Ignore())

                .ForMember(
                   dest => dest.Termination_Date_List3,
                   opt => opt.MapFrom(src => src.EmployeeDateList3))

                .ForMember(
                    dest => dest.Standard_Work_Hours,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Emp_Foreign,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Fed_Tax_Code,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Subject_to_FICA_Fed,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Subject_to_FUTA_Fed,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Fed_Tax_Override,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Fed_Tax_Override_Cont,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Subject_to_SDI_State,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Subject_to_SUTA_State,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.State_Tax_Override,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.State_Tax_Override_Cont,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Employee_Termination_Reason,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Employee_Rehire_Rating,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Perm_Work_Comp,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Pref_Status,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Employee_Telephone_Memo,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Employee_Driver_License_State,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Employee_Driver_License_Class,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Employee_Citizenship,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Employee_Security_Stat,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Employee_Veteran_Stat,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Employee_New_Vet,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Employee_Disabled,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Employee_Disabled_Note,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Employee_Place_Birth,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Comments,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Last_Job_Company,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Last_Job_Number,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Last_Equipment_Company,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Last_Equipment_Code,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Hire_Date_List1,
                    opt => opt.MapFrom(src => src.EmployeeDateList1))

                .ForMember(
                    dest => dest.Rehire_Date_List2,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Auto_Deposit_Allocation,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Bank_Account_Number,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Bank_Account_Type,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.ABA_Number,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Auto_Deposit_Flag,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Auto_Deposit_Rate1,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Bank_Account_Number_2,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Bank_Account_Type_2,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.ABA_Number_2,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Auto_Deposit_Flag_2,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Auto_Deposit_Rate2,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Bank_Account_Number_3,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Bank_Account_Type_3,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.ABA_Number_3,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Auto_Deposit_Flag_3,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Auto_Deposit_Rate3,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Bank_Account_Number_4,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Bank_Account_Type_4,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.ABA_Number_4,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Auto_Deposit_Flag_4,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Auto_Deposit_Rate4,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Bank_Account_Number_5,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Bank_Account_Type_5,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.ABA_Number_5,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Auto_Deposit_Flag_5,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Auto_Deposit_Rate5,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Part_time_Casual_Flag,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Billing_Code,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Special_Pay_Rate,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Special_Pay_Amount,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Misc_Allowance_Rate,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Prevail_Wage_Fringe_Rate,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Perm_wk_State_Tax_Code,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Subject_to_Perm_wk_State_Tax,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Subject_to_SDI_Perm_wk,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Subject_to_SUTA_Perm_wk,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Perm_wk_State_Filing_Status,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Perm_wk_State_Exemptions,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Perm_wk_State_Tax_Override,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Perm_wk_State_Tax_Override_Cont,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Res_County_Tax_Code,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Subject_to_Res_County_Tax,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Subject_to_FICA_Res_County,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Subject_to_FUTA_Res_County,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Res_County_Filing_Status,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Res_County_Exemptions,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Res_County_Tax_Override,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Res_County_Tax_Override_Cont,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Res_Local_Tax_Code,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Subject_to_Res_Local_Tax,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Subject_to_FICA_Res_Local,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Subject_to_FUTA_Res_Local,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Res_Local_Filing_Status,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Res_Local_Exemptions,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Res_Local_Tax_Override,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Res_Local_Tax_Override_Cont,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Permanent_Unemployment_State,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Apprentice_ID,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Apprentice_Wage_Percent,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Summary_Post_Flag,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Suppress_Post_Flag,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Street_Address2,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.City_Address,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Domicile_Address,
                     opt => opt.MapFrom(src => src.Address))

                .ForMember(
                    dest => dest.Domicile_Address2,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Domicile_City,
                     opt => opt.MapFrom(src => src.City))

                .ForMember(
                    dest => dest.Domicile_State,
                     opt => opt.MapFrom(src => src.State))

                .ForMember(
                    dest => dest.Domicile_Zip_Code,
                     opt => opt.MapFrom(src => src.ZipCode))

                .ForMember(
                    dest => dest.Employee_Fax,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Emergency_Contact,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Emergency_Phone,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Emergency_Relationship,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Employee_Location,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Pay_Rate_Code,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.EEO_Class_Code,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Number_Of_Dependents,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Certified_Flag,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Delete_Flag,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Months_To_Next_Review,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Birth_Date_List4,
                     opt => opt.MapFrom(src => src.BirthDate))


                .ForMember(
                    dest => dest.Last_Review_Date_List7,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Spouse_Birth_Date_List6,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Spouse_Name,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Driver_License,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Employee_Driver_License_Expire,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Vacation_Hours_Balance,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Vacation_Hours_YTD,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Vacation_Control_Code,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Holiday_Hours_Balance,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Holiday_Hours_YTD,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Holiday_Control_Code,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Sick_Hours_Balance,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Sick_Hours_YTD,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Sick_Control_Code,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.I9_Flag,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.I9_Expire_Date,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.Employee_Mobile_Phone,
                    opt => opt.MapFrom(src => src.MobilePhone))

                .ForMember(
                   dest => dest.Rehire,
                  opt => opt.MapFrom(src => src.ReHired))

                .ForMember(
                    dest => dest.ResponseAddEmp_ReqMessage,
                    opt => opt.Ignore())

                  .ForMember(
                    dest => dest.UpdateEmp_ReqStatus,
                    opt => opt.Ignore())

                 .ForMember(
                    dest => dest.ResponseUpdateEmp_ReqMessage,
                    opt => opt.Ignore())

                 .ForMember(
                    dest => dest.UpdateEmp_PersonalStatus,
                    opt => opt.Ignore())

              .ForMember(
                    dest => dest.ResponseUpdateEmp_PersonalMessage,
                    opt => opt.Ignore())

               .ForMember(
                    dest => dest.UpdateEmp_PR_TaxStatus,
                    opt => opt.Ignore())

                 .ForMember(
                    dest => dest.ResponseUpdateEmp_PR_TaxMessage,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.CompletedDate,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.ProcessYN,
                    opt => opt.Ignore())

                .ForMember(
                    dest => dest.ProcessDescription,
                    opt => opt.Ignore())
                .ForMember(
                   dest => dest.Employee_Code,
                   opt => opt.MapFrom((src, dest) =>
                   {
                       // The employee code takes Code when it has visible text and otherwise uses
                       // PurposedEmployeeCode. IsNullOrWhiteSpace counts null, an empty string and
                       // spaces-only text all as absent. For example, Code "  " with
                       // PurposedEmployeeCode "E100" gives "E100", while Code "A7" gives "A7"
                       // whatever the other value is. If both are missing, the result is
                       // PurposedEmployeeCode as it stands, which may be null. The dest argument
                       // is part of the resolver signature and is not read.
                       return string.IsNullOrWhiteSpace(src.Code) ? src.PurposedEmployeeCode : src.Code;
                   }))
                  .ForMember(
                    dest => dest.AddEmp_ReqStatus,
                     opt => opt.MapFrom((src, dest) =>
                    {
                       // This flag is true only when Code holds non-whitespace text, which is the
                       // same test the Employee_Code resolver above uses. The two members
                       // therefore move together: a record whose code came from
                       // PurposedEmployeeCode gets false here, and one with its own Code gets
                       // true. Changing one test without the other would let the flag and the
                       // chosen code disagree.
                       return !string.IsNullOrWhiteSpace(src.Code);
                   }));
            // Unlike the Employee map, this map ignores no destination members and renames no
            // source properties. Apart from Employee_Code, every member of the request object is
            // filled only where EmployeeOnBoard has a property with a matching name. If
            // configuration validation runs, any destination member with no same-named source
            // would be reported as unmapped, because nothing here marks it ignored.
            CreateMap<EmployeeOnBoard, EmployeeServiceRequestObject>()
                .ForMember(
                   dest => dest.Employee_Code,
                   opt => opt.MapFrom((src, dest) =>
                   {
                       // Uses the same whitespace test and PurposedEmployeeCode fallback as the
                       // Employee map, so a given pair of Code and PurposedEmployeeCode values
                       // produces the same Employee_Code from either source type.
                       return string.IsNullOrWhiteSpace(src.Code) ? src.PurposedEmployeeCode : src.Code;
                   }));
            // The source EmployeeImage and the destination Models.ApiModels.EmployeeImage share a
            // name, so the destination is qualified. CompanyCode is copied directly. ErrorMessage
            // is ignored, so it keeps the destination's default after mapping. EmployeeCode is not
            // read from the image itself: it comes from the image's nested EmployeeOnBoard, using
            // the same fallback as the maps above. For example, an EmployeeOnBoard with an empty
            // Code and PurposedEmployeeCode "E100" gives the image EmployeeCode "E100".
            CreateMap<EmployeeImage, Models.ApiModels.EmployeeImage>()
                 .ForMember(
                    dest => dest.CompanyCode,
                    opt => opt.MapFrom(src => src.CompanyCode))
                .ForMember(
                    dest => dest.ErrorMessage,
                    opt => opt.Ignore())
                .ForMember(
                    dest => dest.EmployeeCode,
                    opt => opt.MapFrom(src => string.IsNullOrWhiteSpace(src.EmployeeOnBoard.Code) ? src.EmployeeOnBoard.PurposedEmployeeCode : src.EmployeeOnBoard.Code));
        }
    }
}
