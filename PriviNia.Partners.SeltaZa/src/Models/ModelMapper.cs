/*
 * Builds the AutoMapper mapper that converts between the local model types and the upper-case,
 * underscore-named record types, in both directions. GetMapper registers three profiles in one
 * configuration. NonAttributeMapperProfile maps local models out to records,
 * RemoteToSdbMapperProfile maps records in to local models, and EmployeeProfile is added as well.
 * Every map in RemoteToSdbMapperProfile begins with one of the two extension methods here, which
 * stop the locally kept bookkeeping columns from being written. Each map names only the members
 * that are renamed or skipped; the remaining members pair by name under an underscore naming
 * convention.
 */
using System;
using System.Data.Entity;
using System.Linq.Expressions;
using AutoMapper;
using PriviNia.Partners.SeltaZa.Models.MappingProfiles;
using PriviNia.Partners.SeltaZa.RemoteDatabase;

namespace PriviNia.Partners.SeltaZa.Models
{
    public static class ModelMapper
    {
        /// <summary>
        /// Each call builds a new MapperConfiguration and creates a mapper from it, so two calls
        /// return mappers backed by separate configurations. Callers that map repeatedly can keep
        /// the returned IMapper instead of calling again.
        /// </summary>
        public static IMapper GetMapper()
        {
            // The lambda runs once while the configuration is built, and every profile added
            // inside it becomes part of this one configuration.
            var config = new MapperConfiguration(cfg =>
            {
                // The two nested profiles below hold maps in both directions for ten local types,
                // for example WorkOrder to WO_HEADER_MC and WO_HEADER_MC back to WorkOrder.
                cfg.AddProfile<NonAttributeMapperProfile>();
                cfg.AddProfile<RemoteToSdbMapperProfile>();
                // EmployeeProfile comes from the MappingProfiles namespace and joins the same
                // configuration, so the returned mapper resolves its maps alongside the two nested
                // profiles.
                cfg.AddProfile<EmployeeProfile>();
            });
            // The configuration is not stored anywhere, so the returned mapper is the only handle
            // to it.
            return config.CreateMapper();
        }

        /// <summary>
        /// Marks the local bookkeeping columns on a SeltaZaBase destination as ignored, so mapping
        /// a remote record never overwrites the local id, organization, timestamps, conform link or
        /// download flag. Those values are kept by the local database.
        /// </summary>
        public static IMappingExpression<TSource, TDest> IgnoreAllSdbBaseDest<TSource, TDest>(
            this IMappingExpression<TSource, TDest> mappingExpression)
            where TDest : SeltaZaBase
        {
            // ForMember returns the same mapping expression, so the six ignores chain together and
            // the caller can keep chaining, as every map in RemoteToSdbMapperProfile does. An
            // ignored member is not read from the source, is not reported as unmapped when the
            // configuration is validated, and keeps its existing value when mapping onto an
            // existing object.
            return mappingExpression
                .ForMember(p => p.ServiceDbId, opt => opt.Ignore())
                .ForMember(p => p.OrganizationId, opt => opt.Ignore())
                .ForMember(p => p.CreatedUtc, opt => opt.Ignore())
                .ForMember(p => p.ModifiedUtc, opt => opt.Ignore())
                .ForMember(p => p.OriginalConformedObjectId, opt => opt.Ignore())
                .ForMember(p => p.Download, opt => opt.Ignore());
        }

        /// <summary>
        /// Same set of ignores as IgnoreAllSdbBaseDest, for destinations derived from
        /// SeltaZaBaseWithoutCompanyCode. A separate method is needed because the generic
        /// constraint must name that base type.
        /// </summary>
        public static IMappingExpression<TSource, TDest> IgnoreAllNullCompanySdbBaseDest<TSource, TDest>(
            this IMappingExpression<TSource, TDest> mappingExpression) where TDest : SeltaZaBaseWithoutCompanyCode
        {
            // This list matches IgnoreAllSdbBaseDest member for member. If a bookkeeping column is
            // added to only one list, destinations of the other base type could have it filled
            // from a same-named source member. PaAddress, PaContact and PaPhone are the
            // destinations that go through this helper.
            return mappingExpression
                .ForMember(p => p.ServiceDbId, opt => opt.Ignore())
                .ForMember(p => p.OrganizationId, opt => opt.Ignore())
                .ForMember(p => p.CreatedUtc, opt => opt.Ignore())
                .ForMember(p => p.ModifiedUtc, opt => opt.Ignore())
                .ForMember(p => p.OriginalConformedObjectId, opt => opt.Ignore())
                .ForMember(p => p.Download, opt => opt.Ignore());
        }

        /// <summary>
        /// Maps local models out to the upper-case record types. Each map here has a reverse map in
        /// RemoteToSdbMapperProfile that reads the same field back into Code, so a round trip keeps
        /// the key. For example, WorkOrder.Code becomes WO_Number, and WO_Number becomes Code
        /// again.
        /// </summary>
        internal class NonAttributeMapperProfile : Profile
        {
            public NonAttributeMapperProfile()
            {
                // Destination names here use underscores, such as Summary_Description, while the
                // sources are Pascal-cased. This convention lets AutoMapper split destination
                // names at the underscores when it looks for matching source members. Names that
                // differ in wording, not just in separators, need the explicit MapFrom entries
                // below.
                DestinationMemberNamingConvention = new LowerUnderscoreNamingConvention();

                CreateMap<WorkOrderAddress, WO_ADDRESS_MC>()
                    .ForMember(dest => dest.Ship_To_ID, opt =>
                    {
                        // The local Code becomes the record's Ship_To_ID, and the inbound
                        // WO_ADDRESS_MC map copies it back into Code.
                        opt.MapFrom(src => src.Code);
                    });

                CreateMap<WorkOrder, WO_HEADER_MC>()
                    .ForMember(dest => dest.Summary_Description, opt =>
                    {
                        // Description and Summary_Description hold the same text on each side. The
                        // inbound WO_HEADER_MC map does the opposite assignment, so a change to
                        // one map must be mirrored in the other.
                        opt.MapFrom(src => src.Description);
                    }).ForMember(dest => dest.WO_Number, opt =>
                    {
                        opt.MapFrom(src => src.Code);
                    });

                // PaAddress, PaPhone and PaContact each keep their record key in Code, and the
                // three record types call it Addr_ID, Phone_ID and Contact_ID.
                CreateMap<PaAddress, PA_ADDRESS_MASTER>()
                    .ForMember(dest => dest.Addr_ID, opt =>
                    {
                        opt.MapFrom(src => src.Code);
                    });

                CreateMap<PaPhone, PA_PHONE_MASTER>()
                    .ForMember(dest => dest.Phone_ID, opt =>
                    {
                        opt.MapFrom(src => src.Code);
                    });

                CreateMap<PaContact, PA_CONTACTS_MASTER>()
                    .ForMember(dest => dest.Contact_ID, opt =>
                    {
                        opt.MapFrom(src => src.Code);
                    });

                // CrContact and PaContact both send Code to a field named Contact_ID, but onto
                // different record types, so the two kinds of contact end up as separate records.
                CreateMap<CrContact, CR_CUSTOMER_CONTACTS_MC>()
                    .ForMember(dest => dest.Contact_ID, opt =>
                    {
                        opt.MapFrom(src => src.Code);
                    });

                CreateMap<ServiceContract, SC_CONTRACT_MC>()
                    .ForMember(dest => dest.Contract_Number, opt =>
                    {
                        opt.MapFrom(src => src.Code);
                    })
                    .ForMember(dest => dest.Customer_Code, opt =>
                    {
                        // Customer_Code on the outbound contract record is never set by this map.
                        // When mapping onto an existing SC_CONTRACT_MC it keeps the value it
                        // already holds, and on a new instance it keeps its default.
                        opt.Ignore();
                    });

                CreateMap<Customer, CR_CUSTOMER_MASTER_MC>()
                    .ForMember(dest => dest.Customer_Code, opt =>
                    {
                        // Unlike the contract map above, the customer record's Customer_Code is
                        // filled, and it takes the customer's Code.
                        opt.MapFrom(src => src.Code);
                    });

                CreateMap<WorkOrderNote, PA_NOTES_MC>()
                    .ForMember(dest => dest.Notes_Key, opt =>
                    {
                        // Notes_Key carries the note's Code, and the inbound PA_NOTES_MC map reads
                        // Notes_Key back into Code.
                        opt.MapFrom(src => src.Code);
                    });

                CreateMap<PreTimeCard, PR_PRE_TIME_CARD_MC>()
                    .ForMember(dest => dest.Hours, opt =>
                    {
                        // The local time card keeps its hours in Hours_Employee while the record
                        // calls them Hours. The inbound map swaps this back, and it also ignores
                        // Additional_JTD_Quantity on the local side.
                        opt.MapFrom(src => src.Hours_Employee);
                    }).ForMember(dest => dest.System_Key, opt =>
                    {
                        opt.MapFrom(src => src.Code);
                    });
            }
        }

        /// <summary>
        /// Maps upper-case records in to local models. Each map first applies one of the two ignore
        /// helpers so the local bookkeeping columns survive, then maps the record's own key field
        /// into Code and renames members whose wording differs. Where a destination's navigation
        /// property and its SdbId link column are named, both are ignored, so these maps never set
        /// those relationships.
        /// </summary>
        internal class RemoteToSdbMapperProfile : Profile
        {
            public RemoteToSdbMapperProfile()
            {
                // Here the sources carry the underscores, so the convention is set on the source
                // side, mirroring the destination-side setting in NonAttributeMapperProfile.
                SourceMemberNamingConvention = new LowerUnderscoreNamingConvention();

                // The ignores cover the department, union, wage class, supervisor and EmployeeMC3
                // links, plus contact, pay, tax and personal fields. Mapping onto an existing
                // Employee therefore leaves all of these as they were; only same-named members and
                // the three explicit mappings are written.
                CreateMap<PR_EMPLOYEE_MASTER_1_MC, Employee>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        // Code and PurposedEmployeeCode both come from Employee_Code, and ReHired
                        // is forced to false on every mapping. For example, a record with
                        // Employee_Code "E100" yields Code "E100", PurposedEmployeeCode "E100" and
                        // ReHired false, even if the destination already had ReHired true.
                        opt.MapFrom(src => src.Employee_Code);
                    })
                    .ForMember(dest => dest.PrDepartment, opt => opt.Ignore())
                    .ForMember(dest => dest.PrDepartmentSdbId, opt => opt.Ignore())
                    .ForMember(dest => dest.Union, opt => opt.Ignore())
                    .ForMember(dest => dest.UnionSdbId, opt => opt.Ignore())
                    .ForMember(dest => dest.WageClassModel, opt => opt.Ignore())
                    .ForMember(dest => dest.WageClassSdbId, opt => opt.Ignore())
                    .ForMember(dest => dest.Supervisor, opt => opt.Ignore())
                    .ForMember(dest => dest.SupervisorSdbId, opt => opt.Ignore())
                    .ForMember(dest => dest.EmployeeMC3, opt => opt.Ignore())
                    .ForMember(dest => dest.EmployeeMc3SdbId, opt => opt.Ignore())
                    .ForMember(dest => dest.City, opt => opt.Ignore())
                    .ForMember(dest => dest.MobilePhone, opt => opt.Ignore())
                    .ForMember(dest => dest.PayType, opt => opt.Ignore())
                    .ForMember(dest => dest.PayFrequencyFlag, opt => opt.Ignore())
                    .ForMember(dest => dest.HourlyRate, opt => opt.Ignore())
                    .ForMember(dest => dest.SalaryAmount, opt => opt.Ignore())
                    .ForMember(dest => dest.SubjectToFedTax, opt => opt.Ignore())
                    .ForMember(dest => dest.FedFilingStatus, opt => opt.Ignore())
                    .ForMember(dest => dest.FedExemptions, opt => opt.Ignore())
                    .ForMember(dest => dest.StateTaxCode, opt => opt.Ignore())
                    .ForMember(dest => dest.SubjectToStateTax, opt => opt.Ignore())
                    .ForMember(dest => dest.StateFilingStatus, opt => opt.Ignore())
                    .ForMember(dest => dest.StateExemptions, opt => opt.Ignore())
                    .ForMember(dest => dest.MaritalStatus, opt => opt.Ignore())
                    .ForMember(dest => dest.BirthDate, opt => opt.Ignore())
                    .ForMember(dest => dest.SocialSecurity, opt => opt.Ignore())
                    .ForMember(dest => dest.EmployeeEmail, opt => opt.Ignore())
                    .ForMember(dest => dest.EmployeeExtension, opt => opt.Ignore())
                    .ForMember(dest => dest.PurposedEmployeeCode, opt => opt.MapFrom(src => src.Employee_Code))
                    .ForMember(dest => dest.OriginEmployeeId, opt => opt.Ignore())
                    .ForMember(dest => dest.ReHired, opt => opt.MapFrom(src => false));

                // PayCycleCalendar's Code is ignored rather than mapped, so no record field fills
                // it; only same-named members are copied.
                CreateMap<PR_PAY_CYCLE_CALENDAR, PayCycleCalendar>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt => opt.Ignore());

                // PaAddress is one of the three destinations built on
                // SeltaZaBaseWithoutCompanyCode, which is why the second helper is used. Addr_1
                // and Addr_2 are mapped by hand onto Addr1 and Addr2, and the contact link and its
                // id are left unset.
                CreateMap<PA_ADDRESS_MASTER, PaAddress>()
                    .IgnoreAllNullCompanySdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Addr_ID);
                    })
                    .ForMember(dest => dest.Addr1, opt =>
                    {
                        opt.MapFrom(src => src.Addr_1);
                    })
                    .ForMember(dest => dest.Addr2, opt =>
                    {
                        opt.MapFrom(src => src.Addr_2);
                    })
                    .ForMember(dest => dest.PaContactServiceDbId, opt => opt.Ignore())
                    .ForMember(dest => dest.PaContact, opt => opt.Ignore());

                CreateMap<PA_CONTACTS_MASTER, PaContact>()
                    .IgnoreAllNullCompanySdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        // For contacts only the key is renamed: Contact_ID becomes Code, and the
                        // rest pair by name.
                        opt.MapFrom(src => src.Contact_ID);
                    });

                // As with PaAddress, the phone's PaContact link and its id are not set by this
                // map.
                CreateMap<PA_PHONE_MASTER, PaPhone>()
                    .IgnoreAllNullCompanySdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Phone_ID);
                    })
                    .ForMember(dest => dest.PaContactServiceDbId, opt => opt.Ignore())
                    .ForMember(dest => dest.PaContact, opt => opt.Ignore());

                // Vendor renames its key and three address lines, with Address_1 to Address_3
                // going to Address1 to Address3.
                CreateMap<VN_VENDOR_MASTER_MC, Vendor>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Vendor_Code);
                    })
                    .ForMember(dest => dest.Address1, opt =>
                    {
                        opt.MapFrom(src => src.Address_1);
                    })
                    .ForMember(dest => dest.Address2, opt =>
                    {
                        opt.MapFrom(src => src.Address_2);
                    })
                    .ForMember(dest => dest.Address3, opt =>
                    {
                        opt.MapFrom(src => src.Address_3);
                    });

                CreateMap<JC_COST_TYPE_MASTER_MC, CostType>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Cost_Type);
                    });

                // Job takes Code from Job_Number and ContractNum from Contract_Number. The
                // record's Complete_Date becomes EndDate.
                CreateMap<JC_JOB_MASTER_MC, Job>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.ContractNum, opt =>
                    {
                        opt.MapFrom(src => src.Contract_Number);
                    })
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Job_Number);
                    })
                    .ForMember(dest => dest.Address1, opt =>
                    {
                        opt.MapFrom(src => src.Address_1);
                    })
                    .ForMember(dest => dest.Address2, opt =>
                    {
                        opt.MapFrom(src => src.Address_2);
                    })
                    .ForMember(dest => dest.EndDate, opt =>
                    {
                        opt.MapFrom(src => src.Complete_Date);
                    })
                    .ForMember(dest => dest.CostCenter, opt =>
                    {
                        opt.MapFrom(src => src.Cost_Center);
                    });

                // JobPhase leaves Job, JobSdbId and UnitofMeasure unset, so mapping does not link
                // a phase to its parent job. Status takes the record's Status_Code unchanged.
                CreateMap<JC_PHASE_MASTER_MC, JobPhase>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Job, opt => opt.Ignore())
                    .ForMember(dest => dest.UnitofMeasure, opt => opt.Ignore())
                    .ForMember(dest => dest.JobSdbId, opt => opt.Ignore())
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Phase_Code);
                    })
                    .ForMember(dest => dest.Status, opt =>
                    {
                        opt.MapFrom(src => src.Status_Code);
                    });

                // GlDepartment is filled from the record's Division_Code, so a division value of
                // "10" lands in GlDepartment. The GlDepartmentModel link and GlDepartmentSdbId
                // stay untouched, as do the location, equipment type and cost center links.
                CreateMap<EC_EQUIPMENT_MASTER_MC, Equipment>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Equipment_Code);
                    })
                    .ForMember(dest => dest.GlDepartment, opt =>
                    {
                        opt.MapFrom(src => src.Division_Code);
                    })
                    .ForMember(dest => dest.LocationModel, opt => opt.Ignore())
                    .ForMember(dest => dest.LocationSdbId, opt => opt.Ignore())
                    .ForMember(dest => dest.EquipmentTypeModel, opt => opt.Ignore())
                    .ForMember(dest => dest.EquipmentTypeSdbId, opt => opt.Ignore())
                    .ForMember(dest => dest.GlDepartmentModel, opt => opt.Ignore())
                    .ForMember(dest => dest.GlDepartmentSdbId, opt => opt.Ignore())
                    .ForMember(dest => dest.CostCenterModel, opt => opt.Ignore())
                    .ForMember(dest => dest.CostCenterSdbId, opt => opt.Ignore());

                // This reverses the outbound WorkOrder map: WO_Number returns to Code and
                // Summary_Description returns to Description.
                CreateMap<WO_HEADER_MC, WorkOrder>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.WO_Number);
                    })
                    .ForMember(dest => dest.Description, opt =>
                    {
                        opt.MapFrom(src => src.Summary_Description);
                    });

                CreateMap<WO_ADDRESS_MC, WorkOrderAddress>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Ship_To_ID);
                    });

                // PrDepartment and GlDepartment both read Code from a field named Department_Code,
                // each from its own record type.
                CreateMap<PR_DEPARTMENT_MC, PrDepartment>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Department_Code);
                    });

                CreateMap<GL_DEPARTMENT_MC, GlDepartment>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Department_Code);
                    });

                CreateMap<GL_MASTER_MC, GlAccountMaster>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.GL_Account);
                    });

                // Customer ignores Contact1, so the first contact is not filled from the record.
                // Customer_Code and both address lines are renamed.
                CreateMap<CR_CUSTOMER_MASTER_MC, Customer>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Customer_Code);
                    })
                    .ForMember(dest => dest.Address1, opt =>
                    {
                        opt.MapFrom(src => src.Address_1);
                    })
                    .ForMember(dest => dest.Address2, opt =>
                    {
                        opt.MapFrom(src => src.Address_2);
                    })
                    .ForMember(dest => dest.Contact1, opt => opt.Ignore());

                CreateMap<WO_GL_DEPARTMENT_MC, WorkOrderGlDepartment>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        // WO_GL_Department holds the key, and Dept_Description holds the text that
                        // goes to Description.
                        opt.MapFrom(src => src.WO_GL_Department);
                    })
                    .ForMember(dest => dest.Description, opt =>
                    {
                        opt.MapFrom(src => src.Dept_Description);
                    });

                CreateMap<PA_CONTROL_FILE_MC, PaControlFile>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Record_ID);
                    });

                // EmployeeMC3 and EmployeeLastEntries also key on Employee_Code, so a record with
                // the same Employee_Code gives them the same Code as the matching Employee.
                CreateMap<PR_EMPLOYEE_MASTER_3_MC, EmployeeMC3>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Employee_Code);
                    });

                CreateMap<PR_SUPERVISOR_MC, SupervisorEmployees>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Supervisor_Code);
                    });

                // CrContact uses the helper for the company-coded base, unlike PaContact, and its
                // PaContact link and id are left unset.
                CreateMap<CR_CUSTOMER_CONTACTS_MC, CrContact>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Contact_ID);
                    })
                    .ForMember(dest => dest.PaContactServiceDbId, opt => opt.Ignore())
                    .ForMember(dest => dest.PaContact, opt => opt.Ignore());

                // Cost centers rename two address pairs: Address_1 and Address_2, and
                // Ship_Address_1 and Ship_Address_2.
                CreateMap<EM_COST_CENTERS_MC, CostCenter>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Cost_Center_Code);
                    })
                    .ForMember(dest => dest.Address1, opt =>
                    {
                        opt.MapFrom(src => src.Address_1);
                    })
                    .ForMember(dest => dest.Address2, opt =>
                    {
                        opt.MapFrom(src => src.Address_2);
                    })
                    .ForMember(dest => dest.ShipAddress1, opt =>
                    {
                        opt.MapFrom(src => src.Ship_Address_1);
                    })
                    .ForMember(dest => dest.ShipAddress2, opt =>
                    {
                        opt.MapFrom(src => src.Ship_Address_2);
                    });

                CreateMap<PR_UNION_MASTER_1_MC, Union>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Union_Code);
                    });

                // WageClass leaves its Union link and UnionSdbId unset; only Wage_Code is renamed,
                // into Code.
                CreateMap<PR_WAGE_CLASS_MASTER_MC, WageClass>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Wage_Code);
                    })
                    .ForMember(dest => dest.Union, opt => opt.Ignore())
                    .ForMember(dest => dest.UnionSdbId, opt => opt.Ignore());

                CreateMap<EC_LOCATION_MC, Location>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Location);
                    })
                    .ForMember(dest => dest.Description, opt =>
                    {
                        opt.MapFrom(src => src.Location_Description);
                    });

                // EquipmentType follows the same pattern as Location: the type field becomes Code
                // and its description field fills Description.
                CreateMap<EC_EQUIPMENT_TYPE_MC, EquipmentType>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Equipment_Type);
                    })
                    .ForMember(dest => dest.Description, opt =>
                    {
                        opt.MapFrom(src => src.Equipment_Type_Description);
                    });

                CreateMap<EC_COST_CATEGORY_MC, EquipmentCostCategory>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Cost_Category_Code);
                    });

                CreateMap<SC_CONTRACT_MC, ServiceContract>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        // Inbound contracts map Contract_Number back into Code, mirroring the
                        // outbound contract map.
                        opt.MapFrom(src => src.Contract_Number);
                    });

                CreateMap<PA_NOTES_MC, WorkOrderNote>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Notes_Key);
                    });

                // Hours returns to Hours_Employee and System_Key returns to Code.
                // Additional_JTD_Quantity on the local time card keeps whatever value it already
                // had.
                CreateMap<PR_PRE_TIME_CARD_MC, PreTimeCard>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.System_Key);
                    })
                    .ForMember(dest => dest.Hours_Employee, opt =>
                    {
                        opt.MapFrom(src => src.Hours);
                    })
                    .ForMember(dest => dest.Additional_JTD_Quantity, opt => opt.Ignore());

                // Both user-defined field sets key on User_Def_Sequence, so records from the two
                // tables can share a Code value while living in separate local types.
                CreateMap<WO_SITE_USER_FIELDS_DET_MC, WoSitesUserDefinedFields>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.User_Def_Sequence);
                    });

                CreateMap<PR_EMP_USER_FIELDS_DET_MC, PrEmpUserDefinedFields>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.User_Def_Sequence);
                    });

                CreateMap<PR_EMPLOYEE_LAST_ENTRIES_MC, EmployeeLastEntries>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Employee_Code);
                    });

                CreateMap<PR_CHECK_HISTORY_MC, CheckHistory>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        // Code is the three fields trimmed and joined with no separator. For
                        // example, Employee_Code "E10 ", Check_Number " 5501" and Check_Type "R"
                        // give "E105501R". Trimming drops padding, so the same check always builds
                        // the same Code.
                        opt.MapFrom(src =>
                            src.Employee_Code.Trim() + src.Check_Number.Trim() + src.Check_Type.Trim());
                    });

                // CompanyInformation takes Code from the lowercase id field and CompanyId from
                // Company_ID, keeping the two identifiers apart. Four address lines are also
                // renamed.
                CreateMap<PA_COMPANY_INFORMATION, CompanyInformation>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.CompanyId, opt =>
                    {
                        opt.MapFrom(src => src.Company_ID);
                    })
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.id);
                    })
                    .ForMember(dest => dest.CompanyAddress1, opt =>
                    {
                        opt.MapFrom(src => src.Company_Address_1);
                    })
                    .ForMember(dest => dest.CompanyAddress2, opt =>
                    {
                        opt.MapFrom(src => src.Company_Address_2);
                    })
                    .ForMember(dest => dest.CompanyShipAddress1, opt =>
                    {
                        opt.MapFrom(src => src.Company_Ship_Address_1);
                    })
                    .ForMember(dest => dest.CompanyShipAddress2, opt =>
                    {
                        opt.MapFrom(src => src.Company_Ship_Address_2);
                    });

                CreateMap<PO_PURCHASE_ORDER_HEADER_MC, PoHeader>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        // PO_Number is the header's key, and the two ship address lines are
                        // renamed below.
                        opt.MapFrom(src => src.PO_Number);
                    })
                    .ForMember(dest => dest.ShipAddress1, opt =>
                    {
                        opt.MapFrom(src => src.Ship_Address_1);
                    })
                    .ForMember(dest => dest.ShipAddress2, opt =>
                    {
                        opt.MapFrom(src => src.Ship_Address_2);
                    });

                CreateMap<PO_PURCHASE_ORDER_DETAIL_MC, PoDetail>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        // Code holds only Line_Number; the purchase order number is not part of
                        // it.
                        opt.MapFrom(src => src.Line_Number);
                    });

                CreateMap<PO_PACK_LIST_HEADER_MC, PackingListHeader>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        // PackingListDetails is ignored, so mapping a header leaves its detail
                        // collection as it was. Details come through the separate
                        // PO_PACK_LIST_DETAIL_MC map, which is keyed by Sequence.
                        opt.MapFrom(src => src.Receipt_Number);
                    })
                    .ForMember(dest => dest.PackingListDetails, opt =>
                    {
                        opt.Ignore();
                    });

                CreateMap<PO_PACK_LIST_DETAIL_MC, PackingListDetail>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        opt.MapFrom(src => src.Sequence);
                    });

                CreateMap<PO_RECEIVING_HISTORY_MC, PoReceivingHistory>()
                    .IgnoreAllSdbBaseDest()
                    .ForMember(dest => dest.Code, opt =>
                    {
                        // Receiving history uses PO_Number as Code, so several receipts on one
                        // purchase order get the same Code. SystemKey1 and SystemKey2 carry the
                        // record's two system keys.
                        opt.MapFrom(src => src.PO_Number);
                    })
                    .ForMember(dest => dest.SystemKey1, opt =>
                    {
                        opt.MapFrom(src => src.System_Key_1);
                    })
                    .ForMember(dest => dest.SystemKey2, opt =>
                    {
                        opt.MapFrom(src => src.System_Key_2);
                    })
                    .ForMember(dest => dest.APInvoiceNumber, opt =>
                    {
                        // The invoice, blanket release and received-date fields are renamed one
                        // for one, dropping only the underscores, for example AP_Invoice_Date to
                        // APInvoiceDate.
                        opt.MapFrom(src => src.AP_Invoice_Number);
                    })
                    .ForMember(dest => dest.APInvoiceDate, opt =>
                    {
                        opt.MapFrom(src => src.AP_Invoice_Date);
                    }).ForMember(dest => dest.BlanketReleaseNumber, opt =>
                    {
                        opt.MapFrom(src => src.Blanket_Release_Number);
                    })
                    .ForMember(dest => dest.ReceivedDateYear, opt =>
                    {
                        opt.MapFrom(src => src.Received_Date_Year);
                    })
                    .ForMember(dest => dest.ReceivedDatePeriod, opt =>
                    {
                        opt.MapFrom(src => src.Received_Date_Period);
                    });
            }
        }
    }
}
