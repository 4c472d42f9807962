/*
 * Reads records from a Viewpoint database through Dapper for one configured set of companies and
 * returns them as model objects. Construction loads the matching bHQCO rows into GroupConfig. Most
 * readers then take company numbers or vendor, phase, material, contact or customer groups from
 * those rows, or pass CompanyConfig.DefaultCompany straight to the query. Each query method opens
 * a connection from the helper inside a using block, binds enumerable parameters so Dapper expands
 * them into IN lists, and materializes the rows before the connection closes. Several readers
 * filter results in memory afterwards, and job reading can rewrite project manager codes into
 * employee codes.
 */
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.SqlHelper;
using MoreLinq;
using Polly;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using HQCoRecord = PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses.HQCoRecord;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors {
    /// <summary>
    /// Company settings are read once, in the public constructor, and kept in GroupConfig. Later
    /// changes to bHQCO are not seen by an existing instance, so a fresh reader is needed to pick
    /// them up.
    /// </summary>
    public class ViewpointDatabaseReader {
        public ConfigModels.ICompanyConfig CompanyConfig { get; }

        /// <summary>
        /// Holds one HQCoRecord per bHQCO row whose HQCo is in the configured default companies.
        /// Its group columns (CustGroup, VendorGroup, PhaseGroup, MatlGroup, ContactGroup) and HQCo
        /// values supply the IN-list parameters for most readers.
        /// </summary>
        public HQCoRecord[] GroupConfig { get; }

        public string ConnectionString { get; }
        public ILogger Log { get; }

        /// <summary>
        /// Built from the connection string and logger in the private constructor. Every query
        /// method here gets its connection from it.
        /// </summary>
        private readonly ViewpointSqlHelper helper;

        public int OrganizationId { get; }

        /// <summary>
        /// The version of this Viewpoint reader (the assembly version), for the logs.
        /// </summary>
        public static string ViewpointVersion => typeof(ViewpointDatabaseReader).Assembly.GetName().Version.ToString();

        /// <summary>
        /// Sets only the connection pieces; CompanyConfig and GroupConfig stay unset here and are
        /// filled by the public constructor that chains to this one.
        /// </summary>
        private ViewpointDatabaseReader(string connectionString, int organizationId, ILogger log) {
            ConnectionString = connectionString;
            Log = log;
            helper = new ViewpointSqlHelper(connectionString, log);
            OrganizationId = organizationId;
        }

        /// <summary>
        /// The chained constructor runs first, so the helper exists before
        /// GetCompanyGroupConfigurations queries with it. CompanyConfig must be assigned before
        /// that call because the query binds CompanyConfig.DefaultCompany.
        /// </summary>
        public ViewpointDatabaseReader(ConfigModels.ICompanyConfig companyConfig, string connectionString, int organizationId, ILogger log) : this(connectionString, organizationId, log) {
            CompanyConfig = companyConfig;
            GroupConfig = GetCompanyGroupConfigurations();
        }


        #region General Ledger

        public List<Customer> ReadCustomerList(
            LogContext logContext = null,
            VpUploadOptions options = null, 
            List<long> keyIds = null)
        {
            // Builds one customer group per company row, and duplicates are harmless inside the IN
            // list. For example, companies 1 and 2 that both use customer group 1 yield the list
            // 1, 1.
            var customerGroups = GroupConfig
                .Select(cg => cg.CustGroup);

            using (var con = helper.CreateNewConnection())
            {
                return con.Query<Customer>(
                    Customer.QueryString(true),
                    new { customerGroups }
                ).ToList();
            }
        }

        public List<Employee> ReadEmployeeList(
            LogContext logContext = null, 
            EmployeeOptions options = null,
            List<long?> keyIds = null) {
            // Uses the HQCo values of the rows actually found in bHQCO. The payroll readers below
            // bind CompanyConfig.DefaultCompany directly.
            var companies = GroupConfig.Select(cg => cg.HQCo);

            using (var con = helper.CreateNewConnection()) {
                var result = con.Query<Employee>(Employee.QueryString(), new { companies }).ToList();
                // The cutoff is inclusive: an employee terminated exactly on the exclude date is
                // removed, and employees with no termination date are always kept.
                if (options?.EmployeeTerminatedExcludeDate != null) {
                    result.RemoveAll(e => e.DateTerminated != null && e.DateTerminated <= options.EmployeeTerminatedExcludeDate);
                }

                // A null keyIds returns everything. A non-null but empty list returns an empty
                // list because no KeyId can match.
                if (keyIds != null) {
                    return result.Where(e => keyIds.Contains(e.KeyId)).ToList();
                }
                return result;
            }
        }

        public PrEmployee[] GetPrEmployees(PrEmployeeOptions options = null) {
            using (var con = helper.CreateNewConnection()) {
                // Asks the database whether vendor information is available. The query must return
                // at least one row, since First throws on an empty result. Any value other than
                // the exact string "true" counts as false.
                bool? hasVendorInfo = con
                                          .Query<string>(PrEmployee.HasVendorInfoQuery())
                                          .First() == "true";
                bool useEmployeeFilter = options?.UseEmployeeFilter ?? false;
                string filterColumn = options?.CustomFieldNameEmployeeFilter;
                string approverColumn = options?.CustomFieldNameExpenseApprover;
                string emailColumn = options?.CustomFieldNameEmployeeEmail;
                // The custom-field column names from options (filter, expense approver, email) go
                // into the SQL text built by PrEmployee.QueryString. With options null, the
                // employee filter is off and all three names are null.
                string queryString = PrEmployee.QueryString(
                    true, 
                    useEmployeeFilter, 
                    filterColumn, 
                    approverColumn,
                    emailColumn,
                    hasVendorInfo: hasVendorInfo ?? false);

                // Payroll readers filter on the configured default companies rather than on the
                // HQCo values held in GroupConfig.
                return con.Query<PrEmployee>(queryString, new { companies = CompanyConfig.DefaultCompany }).ToArray();
            }
        }

        public PrEmployeeDirectDeposit[] GetPrEmployeeDirectDeposits() {
            using (var con = helper.CreateNewConnection()) {
                return con.Query<PrEmployeeDirectDeposit>(PrEmployeeDirectDeposit.QueryString(true), new { companies = CompanyConfig.DefaultCompany })
                    .ToArray();
            }
        }

        public PrClass[] GetPrClasses() {
            using (var con = helper.CreateNewConnection()) {
                return con.Query<PrClass>(PrClass.QueryString(), new { companies = CompanyConfig.DefaultCompany })
                    .ToArray();
            }
        }

        public PrCraft[] GetPrCrafts() {
            using (var con = helper.CreateNewConnection()) {
                return con.Query<PrCraft>(PrCraft.QueryString(), new { companies = CompanyConfig.DefaultCompany })
                    .ToArray();
            }
        }

        public List<Job> ReadJobList(
            JobOptions options = null, 
            List<long> keyIds = null,
            string udDivTempColName = null,
            string udCertHolderColName = null,
            string udWaiverNamesColName = null,
            string udAddInsColName = null,
            string udPMCostApproverColName = null) {
            // The ud*ColName arguments name custom columns that Job.QueryString adds to the SQL
            // text. Without options, the job filter is off and the PM cost approver column is
            // dropped even if a name was passed.
            var companies = GroupConfig.Select(cg => cg.HQCo);
            List<Job> jobs;
            if (options != null) {
                using (var con = helper.CreateNewConnection()) {
                    jobs = con.Query<Job>(Job.QueryString(options.UseJobFilter, options.CustomFieldName, udDivTempColName, udCertHolderColName, udWaiverNamesColName, udAddInsColName, udPMCostApproverColName), new { companies }).ToList();
                }
            } else {
                using (var con = helper.CreateNewConnection()) {
                    jobs = con.Query<Job>(Job.QueryString(false, null, udDivTempColName, udCertHolderColName, udWaiverNamesColName, udAddInsColName, null), new { companies }).ToList();
                }
            }

            // Eliminate Project Manger Codes from project records that point to Employees without Employee Codes
            if (options != null && options.ManagersArePeopleToo) {
                AssignEmployeesToJobsAsProjectManagers(jobs);
            } else {
                foreach (var j in jobs) {
                    j.ProjectManagerEmployeeCode = null;
                }
            }

            return jobs;
        }

        public JobFilterParameters[] ReadSyncedJobList(long[] jobKeyIds) {
            // Null or empty input returns an empty array without opening a connection.
            if (jobKeyIds == null || !jobKeyIds.Any()) return new JobFilterParameters[0];
            var jobs = new List<JobFilterParameters>();
            var index = 0;
            // The ids are sent in slices of 500 so that each IN list stays bounded. For example,
            // 1,200 ids run three queries covering positions 0–499, 500–999 and 1000–1199, and the
            // results are appended in that order.
            var batchsize = 500;
            using (var con = helper.CreateNewConnection()) {
                while (index < jobKeyIds.Length) {
                    jobs.AddRange(con.Query<JobFilterParameters>(
                        @"SELECT JCCo, Job, Contract, KeyID AS KeyId FROM bJCJM WITH(NOLOCK) WHERE KeyID IN @keyIds",
                        new { keyIds = jobKeyIds.Skip(index).Take(batchsize) }
                    ));
                    index += batchsize;
                }
            }
            return jobs.ToArray();
        }

        public List<ProjectManager> ReadProjectManagerList(LogContext logContext = null,
            List<long> projectManagerKeyList = null) {
            using (var con = helper.CreateNewConnection()) {
                // Rows come from the default companies. A project manager code can therefore
                // appear once per company, which is why MapProjMansToEmployees removes duplicates
                // before keying on the code.
                return con.Query<ProjectManager>(ProjectManager.QueryString(), new { companies = CompanyConfig.DefaultCompany }).ToList();
            }
        }

        public Dictionary<int, Employee> MapProjMansToEmployees(List<long> projectManagerKeyList = null) {
            // Duplicates are removed with ProjectManagerComparer before ToDictionary, which throws
            // ArgumentException if two remaining entries share a ProjectManagerCode.
            var projectManagers = ReadProjectManagerList(null, projectManagerKeyList)
                .Distinct(new ProjectManagerComparer())
                .ToList();

            // Reads all employees with no options, so terminated employees are included and can
            // still be matched.
            var employees = ReadEmployeeList();
            // Maps each project manager code to the employee whose KeyId equals the manager's
            // EmployeeKeyId, or to null when there is no EmployeeKeyId or no matching employee.
            // Each manager triggers a linear scan of the employee list.
            var projectManagerToEmployeeDictionary = projectManagers.ToDictionary(
                projectManager => projectManager.ProjectManagerCode,
                projectManager =>
                    projectManager.EmployeeKeyId == null
                        ? null
                        : employees.FirstOrDefault(
                            e => e.KeyId == projectManager.EmployeeKeyId
                        )
            );
            return projectManagerToEmployeeDictionary;
        }

        public void AssignEmployeesToJobsAsProjectManagers(List<Job> jobs) {
            // Returns early when no job carries a manager code, which skips both the manager query
            // and the employee query.
            if (jobs == null || !jobs.Any(j => j.ProjectManagerEmployeeCode != null)) return;

            var projectManagerEmployeeDictionary = MapProjMansToEmployees();
            foreach (var job in jobs) {
                // Only positive codes are translated; zero or negative codes are left as they are.
                // For example, if manager code 12 has EmployeeKeyId 345 and the employee with
                // KeyId 345 has EmployeeCode 78, the job's code becomes 78. If no employee is
                // found, the code becomes null.
                if (job.ProjectManagerEmployeeCode != null && job.ProjectManagerEmployeeCode > 0) {
                    projectManagerEmployeeDictionary.TryGetValue(job.ProjectManagerEmployeeCode.Value, out var employee);
                    job.ProjectManagerEmployeeCode = employee != null ? employee.EmployeeCode : (int?)null;
                }
            }
        }

        public List<Equipment> ReadEquipmentList(
            LogContext logContext = null, 
            EquipmentOptions options = null,
            List<long> keyIds = null) {
            List<Equipment> equipments;
            using (var con = helper.CreateNewConnection()) {
                equipments = con.Query<Equipment>(Equipment.QueryString(), new { companies = CompanyConfig.DefaultCompany }).ToList();
            }

            // Runs before the filters below, so the job lookup covers every equipment row read,
            // including rows that are about to be removed.
            BuildEquipmentForeignKeys(equipments, logContext);

            if (options != null) {

                // Remove Expired Equipment
                if (options.EquipExcludeSoldDate != null) {
                    var prevCount = equipments.Count;
                    var removed = equipments.RemoveAll(e => e.SoldDate != null && e.SoldDate < options.EquipExcludeSoldDate);
                    Log.InfoFormat(logContext, "Removed equipment with a soldDate before {0}. Removed {1} pieces of equipment, out of {2}. {3} pieces of equipment remain to be uploaded.", options.EquipExcludeSoldDate, removed, prevCount, equipments.Count);
                }

                // Remove Equipment from excluded Equipment Categories
                if (options.EquipCategoryExclusions != null && options.EquipCategoryExclusions.Any(ece => !string.IsNullOrWhiteSpace(ece))) {
                    Log.Info($"Removing Equipment from {options.EquipCategoryExclusions.Count()} categories that are excluded by the configuration.");
                    var prevCount = equipments.Count;
                    var removed = equipments.RemoveAll(e => options.EquipCategoryExclusions.Contains(e.CategoryCode));
                    Log.InfoFormat(logContext, "Removed equipment from excluded categories. Removed {0} pieces of equipment, out of {1}. {2} pieces of equipment remain to be uploaded.", removed, prevCount, equipments.Count);
                }
            }

            return equipments;
        }

        /// <summary>
        /// This method checks foreign key relationships between Equipment and Job
        /// It reads a list job pointed to by Equipments and verifies presence.
        /// At the beginning of this method's referenced object may not exist in the Equipment list,
        /// but upon completion of this method referenced object will be present in the list.
        /// </summary>
        /// <param name="equipments">Equipment objects to verify relationship with Job optjects for.</param>
        /// <param name="logContext">Context of the log</param>
        private void BuildEquipmentForeignKeys(List<Equipment> equipments, LogContext logContext) {
            if (equipments == null || !equipments.Any())
                return;

            // Reads jobs with no options, so project manager codes on this list are cleared.
            var jobs = ReadJobList();

            // Collects each distinct JobKeyID referenced by equipment that has no job with the
            // same KeyId. Reading j.KeyId.Value throws if any job has a null KeyId.
            var jobKeyIdsInEquipment =
                equipments
                    .Where(e => e.JobKeyID != null).Select(e => (long)e.JobKeyID.Value)
                    .Distinct()
                    .Except(jobs.Select(j => j.KeyId.Value))
                    .ToList();

            // Read The Missing Jobs and Add Them To The List
            if (jobKeyIdsInEquipment.Any())
                jobs.AddRange(ReadJobList(null, jobKeyIdsInEquipment));
        }

        public Vendor[] ReadVendorList(
            string udInsVendTypeColName = null,
            string udAnnualCertColName = null,
            string fieldNamePrEmployeeNumber = null,
            string filterColumnName = null,
            string filterValue = null) {
            // The ud column names and the filter column and value go into the SQL text built by
            // Vendor.QueryString. Only the vendor groups are bound as a parameter.
            var vendorGroups = GroupConfig.Select(g => g.VendorGroup);
            using (var con = helper.CreateNewConnection()) {
                return con.Query<Vendor>(
                    Vendor.QueryString(udInsVendTypeColName, udAnnualCertColName, fieldNamePrEmployeeNumber, filterColumnName, filterValue),
                    new { vendorGroups }
                ).ToArray();
            }
        }

        /// <summary>
        /// udActivePropName is passed into the SQL text built by
        /// VendorAdditionalAddress.QueryString. Rows are limited to the vendor groups of the
        /// configured companies.
        /// </summary>
        public VendorAdditionalAddress[] ReadVendorAddtionalAddressList(string udActivePropName = null) {
            var vendorGroups = GroupConfig.Select(g => g.VendorGroup);
            using (var con = helper.CreateNewConnection()) {
                return con.Query<VendorAdditionalAddress>(
                    VendorAdditionalAddress.QueryString(udActivePropName),
                    new { vendorGroups }
                ).ToArray();
            }
        }

        public Phase[] ReadPhaseList() {
            var phaseGroups = GroupConfig.Select(g => g.PhaseGroup);

            using (var con = helper.CreateNewConnection()) {
                return con.Query<Phase>(Phase.QueryString(), new { phaseGroups }).ToArray();
            }
        }

        /// <summary>
        /// Any non-null jobCodes selects the contract-filtered query, even an empty sequence, which
        /// then binds an empty contracts array. Passing null binds contracts as null and uses the
        /// unfiltered query.
        /// </summary>
        public ContractItem[] GetContractItems(IEnumerable<JobFilterParameters> jobCodes = null) {
            bool hasJobCodes = jobCodes != null;
            using (var con = helper.CreateNewConnection()) {
                return con.Query<ContractItem>(
                    ContractItem.SqlQuery(hasJobCodes),
                    new {
                        companies = CompanyConfig.DefaultCompany,
                        contracts = jobCodes?.Select(x => x.Contract).ToArray()
                    }
                ).ToArray();
            }
        }

        /// <summary>
        /// Limits materials to the material groups of the configured companies.
        /// </summary>
        public Material[] GetMaterials() {
            var materialGroups = GroupConfig
                .Select(cg => cg.MatlGroup);

            using (var con = helper.CreateNewConnection()) {
                var sql =
                    "select Description, Material MaterialNumber, StdUM UnitOfMeasure, Cost, MatlGroup [Group], Category MaterialCategoryNumber, KeyID from HQMT WHERE MatlGroup IN @materialGroups";
                return con.Query<Material>(
                    sql,
                    new {
                        materialGroups
                    }
                ).ToArray();
            }
        }

        /// <summary>
        /// Limits rows to the configured default companies.
        /// </summary>
        public ServiceManagementDepartment[] GetServiceManagementDepartments() {
            using (var con = helper.CreateNewConnection()) {
                return con.Query<ServiceManagementDepartment>(
                    ServiceManagementDepartment.SqlQuery,
                    new {
                        Companies = CompanyConfig.DefaultCompany
                    }
                ).ToArray();
            }
        }

        public JobMasterDepartment[] GetJobMasterDepartments() {
            using (var con = helper.CreateNewConnection()) {
                return con.Query<JobMasterDepartment>(
                    JobMasterDepartment.SqlQuery,
                    new {
                        Companies = CompanyConfig.DefaultCompany
                    }
                ).ToArray();
            }
        }

        public Contact[] GetContacts() {
            // Limits contacts to the contact groups of the configured companies.
            var contactGroups = GroupConfig
                .Select(cg => cg.ContactGroup);

            using (var con = helper.CreateNewConnection()) {
                var sql = Contact.SqlQuery;

                return con.Query<Contact>(
                    sql,
                    new {
                        contactGroups
                    }
                ).ToArray();
            }
        }

        public PmRequestForInfo[] GetPmRequestForInfos() {
            using (var con = helper.CreateNewConnection()) {
                return con.Query<PmRequestForInfo>(
                    PmRequestForInfo.SqlQuery(),
                    new {
                        Companies = CompanyConfig.DefaultCompany
                    }
                ).ToArray();
            }
        }

        public PmRfiResponse[] GetPmRequestForInfoResponses() {
            using (var con = helper.CreateNewConnection()) {
                return con.Query<PmRfiResponse>(
                    PmRfiResponse.SqlQuery(),
                    new {
                        Companies = CompanyConfig.DefaultCompany
                    }
                ).ToArray();
            }
        }

        /// <summary>
        /// Unlike GetContractItems, an empty jobCodes sequence is treated the same as null, meaning
        /// no job filter. The job codes are handed to Subcontract.SqlQuery to build the SQL text,
        /// and only the companies are bound.
        /// </summary>
        public Subcontract[] GetSubcontracts(string udInsSetColName = null, IEnumerable<JobFilterParameters> jobCodes = null) {
            var filterForJobCodes = jobCodes != null && jobCodes.Any();
            using (var con = helper.CreateNewConnection()) {
                var query = Subcontract.SqlQuery(udInsSetColName, filterForJobCodes, jobCodes);
                return con.Query<Subcontract>(
                    query,
                    new {
                        Companies = CompanyConfig.DefaultCompany
                    }
                ).ToArray();
            }
        }

        /// <summary>
        /// Same job-code rule as GetSubcontracts: the filter applies only when jobCodes is non-null
        /// and non-empty.
        /// </summary>
        public SubcontractChangeOrder[] GetSubcontractChangeOrders(IEnumerable<JobFilterParameters> jobCodes = null) {
            var filterForJobCodes = jobCodes != null && jobCodes.Any();
            using (var con = helper.CreateNewConnection()) {
                return con.Query<SubcontractChangeOrder>(
                    SubcontractChangeOrder.SqlQuery(filterForJobCodes, jobCodes),
                    new {
                        Companies = CompanyConfig.DefaultCompany
                    }
                ).ToArray();
            }
        }

        /// <summary>
        /// Same job-code rule as GetSubcontracts: the filter applies only when jobCodes is non-null
        /// and non-empty.
        /// </summary>
        public SubcontractItem[] GetSubcontractItems(IEnumerable<JobFilterParameters> jobCodes = null) {
            var filterForJobCodes = jobCodes != null && jobCodes.Any();
            using (var con = helper.CreateNewConnection()) {
                return con.Query<SubcontractItem>(
                    SubcontractItem.SqlQuery(filterForJobCodes, jobCodes),
                    new {
                        Companies = CompanyConfig.DefaultCompany
                    }
                ).ToArray();
            }
        }

        /// <summary>
        /// Same job-code rule as GetSubcontracts: the filter applies only when jobCodes is non-null
        /// and non-empty.
        /// </summary>
        public SubcontractInclusionOrExclusion[] GetInclusionsAndExclusions(IEnumerable<JobFilterParameters> jobCodes = null) {
            var filterForJobCodes = jobCodes != null && jobCodes.Any();
            using (var con = helper.CreateNewConnection()) {
                return con.Query<SubcontractInclusionOrExclusion>(
                    SubcontractInclusionOrExclusion.SqlQuery(filterForJobCodes, jobCodes),
                    new {
                        Companies = CompanyConfig.DefaultCompany
                    }
                ).ToArray();
            }
        }

        public PmFirmContact[] GetProjectManagementFirmContacts() {
            // Firm contacts are selected by vendor group, not by company.
            var vendorGroups = GroupConfig
                .Select(g => g.VendorGroup);

            using (var con = helper.CreateNewConnection()) {
                var sql = PmFirmContact.SqlQuery();

                return con.Query<PmFirmContact>(
                    sql,
                    new {
                        vendorGroups
                    }
                ).ToArray();
            }
        }

        /// <summary>
        /// Limits project firms to the configured default companies.
        /// </summary>
        public PmProjectFirm[] GetProjectManagementProjectFirms() {
            using (var con = helper.CreateNewConnection()) {
                var sql = PmProjectFirm.SqlQuery();

                return con.Query<PmProjectFirm>(sql, new {Companies = CompanyConfig.DefaultCompany}).ToArray();
            }
        }

        public ProjectVendor[] GetProjectVendors() {
            using (var con = helper.CreateNewConnection()) {
                var sql = ProjectVendor.SqlQuery();
                return con.Query<ProjectVendor>(sql, new {Companies = CompanyConfig.DefaultCompany}).ToArray();
            }
        }

        public Submittal[] GetSubmittals() {
            using (var con = helper.CreateNewConnection()) {
                return con.Query<Submittal>(Submittal.SqlQuery, new { Companies = CompanyConfig.DefaultCompany }).ToArray();
            }
        }

        /// <summary>
        /// Follows the same rule as GetContractItems: a non-null but empty jobCodes still selects
        /// the filtered query.
        /// </summary>
        public MasterContract[] GetMasterContracts(IEnumerable<JobFilterParameters> jobCodes = null) {
            bool hasJobCodes = jobCodes != null;
            using (var con = helper.CreateNewConnection()) {
                return con.Query<MasterContract>(
                    MasterContract.SqlQuery(hasJobCodes),
                    new {
                        companies = CompanyConfig.DefaultCompany,
                        contracts = jobCodes?.Select(x => x.Contract).ToArray()
                    }
                ).ToArray();
            }
        }

        public UnitOfMeasure[] GetUnitOfMeasures() {
            using (var con = helper.CreateNewConnection()) {
                // Binds no parameters, so the result does not depend on the configured companies.
                return con.Query<UnitOfMeasure>(UnitOfMeasure.SqlQuery).ToArray();
            }
        }

        public LiabilityTemplate[] GetLiabilityTemplates() {
            using (var con = helper.CreateNewConnection()) {
                return con.Query<LiabilityTemplate>(LiabilityTemplate.SqlQuery, new { Companies = CompanyConfig.DefaultCompany }).ToArray();
            }
        }

        public ComplianceGroup[] GetComplianceGroups() {
            using (var con = helper.CreateNewConnection()) {
                // Binds no parameters, so the result does not depend on the configured companies.
                return con.Query<ComplianceGroup>(ComplianceGroup.SqlQuery).ToArray();
            }
        }

        public CostType[] GetCostTypes() {
            // Cost types are limited by the phase groups of the configured companies.
            var phaseGroups = GroupConfig
                .Select(cg => cg.PhaseGroup);
            using (var con = helper.CreateNewConnection()) {
                var sql = CostType.SqlQuery;
                return con.Query<CostType>(
                    sql,
                    new {
                        phaseGroups
                    }
                ).ToArray();
            }
        }

        public PhaseCostType[] GetPhaseCostTypes() {
            var phaseGroups = GroupConfig
                .Select(cg => cg.PhaseGroup);
            using (var con = helper.CreateNewConnection()) {
                var sql = PhaseCostType.SqlQuery();
                return con.Query<PhaseCostType>(
                    sql,
                    new {
                        phaseGroups
                    }
                ).ToArray();
            }
        }

        /// <summary>
        /// The job-code and order-date flags choose the query shape independently. MinOrderDate is
        /// always bound, even when null, but it is only used if hasOrderDate made the query
        /// reference it.
        /// </summary>
        public PurchaseOrderItem[] GetPurchaseorderItems(IEnumerable<JobFilterParameters> jobCodes = null, DateTime? orderDate = null) {
            bool hasJobCodes = jobCodes != null && jobCodes.Any();
            bool hasOrderDate = orderDate != null;
            using (var con = helper.CreateNewConnection()) {
                return con.Query<PurchaseOrderItem>(
                    PurchaseOrderItem.SqlQuery(hasJobCodes, hasOrderDate, jobCodes),
                    new { Companies = CompanyConfig.DefaultCompany, MinOrderDate = orderDate }
                ).ToArray();
            }
        }

        /// <summary>
        /// Uses the same flag rules as GetPurchaseorderItems: job codes count only when non-empty,
        /// and the order date only when non-null.
        /// </summary>
        public PurchaseOrder[] GetPurchaseOrders(IEnumerable<JobFilterParameters> jobCodes = null, DateTime? orderDate = null) {
            bool hasJobCodes = jobCodes != null && jobCodes.Any();
            bool hasOrderDate = orderDate != null;
            using (var con = helper.CreateNewConnection()) {
                return con.Query<PurchaseOrder>(
                    PurchaseOrder.SqlQuery(hasJobCodes, hasOrderDate, jobCodes),
                    new { Companies = CompanyConfig.DefaultCompany, MinOrderDate = orderDate }
                ).ToArray();
            }
        }

        /// <summary>
        /// Uses the same flag rules as GetPurchaseorderItems for job codes and the minimum order
        /// date.
        /// </summary>
        public PurchaseOrderChangeOrder[] GetPurchaseOrderChangeOrders(IEnumerable<JobFilterParameters> jobCodes = null, DateTime? orderDate = null) {
            bool hasJobCodes = jobCodes != null && jobCodes.Any();
            bool hasOrderDate = orderDate != null;
            using (var con = helper.CreateNewConnection()) {
                return con.Query<PurchaseOrderChangeOrder>(
                    PurchaseOrderChangeOrder.SqlQuery(hasJobCodes, hasOrderDate, jobCodes),
                    new { Companies = CompanyConfig.DefaultCompany, MinOrderDate = orderDate }
                ).ToArray();
            }
        }

        public JcOriginalEstimate[] GetOriginalEstimates(IEnumerable<JobFilterParameters> jobCodes = null) {
            bool hasJobCodes = jobCodes != null && jobCodes.Any();
            using (var con = helper.CreateNewConnection()) {
                // Passes no transaction, buffers the rows, and sets Dapper's commandTimeout, which
                // is in seconds. 10 * 1000 therefore allows 10,000 seconds, about two hours and 47
                // minutes.
                return con.Query<JcOriginalEstimate>(
                    JcOriginalEstimate.SqlQuery(hasJobCodes, jobCodes),
                    new { Companies = CompanyConfig.DefaultCompany }, null, true, 10 * 1000
                ).ToArray();
            }
        }

        /// <summary>
        /// The table and column names are concatenated into the SQL text, so both are checked
        /// first. The company or group values are bound as a list parameter.
        /// </summary>
        public long[] GetActiveKeyIds(string tableName, string companyOrGroup, int[] configCompaniesOrGroups) {
            EnsureSqlIdentifier(tableName, nameof(tableName));
            EnsureSqlIdentifier(companyOrGroup, nameof(companyOrGroup));
            using (var con = helper.CreateNewConnection()) {
                var qry = "SELECT KeyID FROM " + tableName + " (nolock) WHERE " + companyOrGroup + " IN @configCompaniesOrGroups";
                return con.Query<long>(qry, new {configCompaniesOrGroups}).ToArray();
            }
        }

        private static void EnsureSqlIdentifier(string identifier, string parameterName) {
            // Accepts only word characters, dots and square brackets, with at least one character.
            // For example, "dbo.[bJCJM]" passes, while "JCCo = 1" fails because of its spaces and
            // '='. A null identifier also throws ArgumentException naming the offending parameter.
            if (identifier == null || !Regex.IsMatch(identifier, @"^[\w\.\[\]]+$"))
                throw new ArgumentException("Invalid SQL identifier.", parameterName);
        }

        public HQAttachment[] GetHqAttachments(string uniqueAttachmentUid, int relatedRecordServiceDbId)
        {
            Log.Info("Start of Attachment query");

            // The using declaration disposes the connection when the method returns, including on
            // the early return below.
            using var connection = helper.CreateNewConnection();

            var parameters = new DynamicParameters(new { UniqueAttachmentID = uniqueAttachmentUid });
            // Calls the stored procedure with the unique attachment id as its only parameter.
            var storedAttachments = connection.Query<HqAttachmentForStoredProc>("vspDMGetAttachments", parameters, commandType: CommandType.StoredProcedure).ToArray();
            if (!storedAttachments.Any()) 
            {
                return new HQAttachment[0];
            }

            var attList = new List<HQAttachment>();
            // Converts each stored-procedure row and stamps every result with the caller's
            // relatedRecordServiceDbId. A missing AddDate becomes the local current time, only "Y"
            // in DocAttchYN counts as true, and IsEmail is always false.
            storedAttachments.ForEach(x => attList.Add(new HQAttachment
            {
                RelatedRecordServiceDbId = relatedRecordServiceDbId,
                Company = x.HQCo,
                KeyField = x.KeyField,
                KeyId = x.AttachmentID,
                TableName = x.TableName,
                AddDate = x.AddDate ?? DateTime.Now,
                DocName = x.DocName,
                CurrentState = x.CurrentState,
                OrigFileName = x.OrigFileName,
                IsEmail = false,
                DocAttchYN = x.DocAttchYN == "Y",
                AddedBy = x.AddedBy,
                FormName = x.FormName,
                AttachmentTypeID = x.AttachmentTypeID,
                Description = x.Description
            }));

            return attList.ToArray();
        }

        #endregion

        #region Helper functions

        /// <summary>
        /// Read all firms for companies in the company group
        /// </summary>
        /// <returns>List of firms</returns>
        public List<Firm> ReadFirmList() {
            var vendorGroups = GroupConfig.Select(g => g.VendorGroup);

            using (var con = helper.CreateNewConnection()) {
                var sql = Firm.QueryString();
                return con.Query<Firm>(
                    sql,
                    new {
                        vendorGroups
                    }
                ).ToList();
            }
        }

        #endregion

        /// <summary>
        /// The filter applies only when jobCodes is non-empty. The tuples are passed both to
        /// JobPhase.SqlQuery for the SQL text and as a bound parameter, together with the phase
        /// groups and the default companies.
        /// </summary>
        public List<JobPhase> ReadJobPhaseList(LogContext logContext = null, VpUploadOptions options = null, IEnumerable<(int jobCo, string jobCode)> jobCodes = null) {
            var phaseGroups = GroupConfig.Select(g => g.PhaseGroup);
            var companies = CompanyConfig.DefaultCompany;
            bool hasJobCodes = jobCodes != null && jobCodes.Any();
            using (var con = helper.CreateNewConnection()) {
                var sql = JobPhase.SqlQuery(hasJobCodes, jobCodes);
                return con.Query<JobPhase>(sql, new { phaseGroups, companies, jobCodes }).ToList();
            }
        }

        public List<EquipmentCategory> ReadEquipmentCategoryList(LogContext logContext = null, EquipmentOptions options = null, List<long> keyIds = null) {
            List<EquipmentCategory> equipmentCategories;
            using (var con = helper.CreateNewConnection()) {
                var sql = EquipmentCategory.QueryString();
                equipmentCategories = con.Query<EquipmentCategory>(sql, new { companies = CompanyConfig.DefaultCompany }).ToList();
            }

            // Remove The Excluded Categories
            if (options?.EquipCategoryExclusions != null && options.EquipCategoryExclusions.Any(ece => !string.IsNullOrWhiteSpace(ece))) {
                Log.Info($"Removing equipment categories that need to be excluded. (Config specifies {options.EquipCategoryExclusions.Count()} categories to exclude)", null, logContext);
                var prevCount = equipmentCategories.Count;
                var removed = equipmentCategories.RemoveAll(ec => options.EquipCategoryExclusions.Contains(ec.EquipCatCode));
                Log.InfoFormat(logContext, "Removed {0} equipment categories from upload list, out of {1}. {2} equipment categories remain to be uploaded.", removed, prevCount, equipmentCategories.Count);
            }

            return equipmentCategories;
        }

        /// <summary>
        /// Private convenience method for querying on a bunch of objects based on a pre-built Query string
        /// </summary>
        /// <param name="queryString"></param>
        /// <param name="companyOrGroupIdentifier"></param>
        /// <param name="keyIds"></param>
        /// <param name="keyIdFieldName"></param>
        /// <returns></returns>
        private DataTable QueryOnKeyIdOrCompany(string queryString, string companyOrGroupIdentifier,
            List<long> keyIds = null, string keyIdFieldName = "KeyID", IEnumerable<int> companyOrGroupIds = null) {
            string keyIdAppend;
            var companies = companyOrGroupIds != null ? companyOrGroupIds.ToList() : null;
            // Key ids take precedence: when keyIds is non-empty, the companies are ignored. The IN
            // clause is appended to the query text by the helper, not bound by Dapper.
            if (keyIds != null && keyIds.Any())
                keyIdAppend = helper.ConvertListToINStatement(keyIds, keyIdFieldName, false);
            else if (companies != null && companies.Any())
                keyIdAppend = helper.ConvertListToINStatement(companies, companyOrGroupIdentifier, false);
            else
                throw new InvalidOperationException(
                    "Must specify a set of key IDs to pull or a set of group/companies to pull");

            return helper.QueryForDataTable(helper.BuildQueryString(queryString, keyIdAppend), null);
        }

        /// <summary>
        /// Binds CompanyConfig.DefaultCompany, so a configured company with no bHQCO row simply
        /// yields no record.
        /// </summary>
        public HQCoRecord[] GetCompanyGroupConfigurations() {
            using (var con = helper.CreateNewConnection()) {
                return con.Query<HQCoRecord>("SELECT * FROM [bHQCO] WHERE HQCo IN @Companies", new { Companies = CompanyConfig.DefaultCompany }).ToArray();
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when GroupConfig is empty, because First needs an
        /// element. One company returns true. Phase groups 1, 1, 2 return false.
        /// </summary>
        public bool DoAllCompaniesUseSamePhaseGroup() {
            var groupConfig = GroupConfig;
            var firstPhaseGroup = groupConfig.First().PhaseGroup;
            return groupConfig.All(gc => gc.PhaseGroup == firstPhaseGroup);
        }

        /// <summary>
        /// Throws InvalidOperationException when GroupConfig is empty, because First needs an
        /// element. One company always returns true.
        /// </summary>
        public bool DoAllCompaniesUseSameVendorGroup() {
            var groupConfig = GroupConfig;
            var firstVendorGroup = groupConfig.First().VendorGroup;
            return groupConfig.All(gc => gc.VendorGroup == firstVendorGroup);
        }

        public List<GeneralLedgerAccount> ReadGLChartOfAccounts(LogContext logContext = null, GLChartOfAccountsOptions options = null) {
            var companies = GroupConfig.Select(cg => cg.HQCo);
            using (var con = helper.CreateNewConnection()) {
                // When options is left at the default null, no udConcur column is selected.
                var sql = GeneralLedgerAccount.QueryString(options?.UploadFromConcur);
                return con.Query<GeneralLedgerAccount>(sql, new { companies }).ToList();
            }
        }

        /// <summary>
        /// Account parts are read for the HQCo values of the configured companies.
        /// </summary>
        public List<GeneralLedgerAccountPart> ReadGLChartOfAccountParts(LogContext logContext = null, VpUploadOptions options = null) {
            var companies = GroupConfig.Select(cg => cg.HQCo);
            using (var con = helper.CreateNewConnection()) {
                var sql = GeneralLedgerAccountPart.QueryString();
                return con.Query<GeneralLedgerAccountPart>(sql, new { companies }).ToList();
            }
        }

        /// <summary>
        /// Part values are read for the HQCo values of the configured companies.
        /// </summary>
        public List<GeneralLedgerAccountPartValue> ReadGLChartOfAccountPartValues(LogContext logContext = null, VpUploadOptions options = null) {
            var companies = GroupConfig.Select(cg => cg.HQCo);
            using (var con = helper.CreateNewConnection()) {
                var sql = GeneralLedgerAccountPartValue.QueryString();
                return con.Query<GeneralLedgerAccountPartValue>(sql, new { companies }).ToList();
            }
        }

        /// <summary>
        /// The order-date filter is chosen only when orderDate is non-null. MinOrderDate is bound
        /// in every case.
        /// </summary>
        public PurchaseOrderReceipt[] GetPurchaseOrderReceipts(DateTime? orderDate = null) {
            bool hasOrderDate = orderDate != null;
            using (var con = helper.CreateNewConnection()) {
                return con.Query<PurchaseOrderReceipt>(
                    PurchaseOrderReceipt.SqlQuery(hasOrderDate),
                    new { Companies = CompanyConfig.DefaultCompany, MinOrderDate = orderDate }
                ).ToArray();
            }
        }

        public PurchaseOrderShippingLocation[] GetPurchaseOrderShippingLocations() {
            using (var con = helper.CreateNewConnection()) {
                var sql = PurchaseOrderShippingLocation.SqlQuery();
                return con.Query<PurchaseOrderShippingLocation>(
                    sql,
                    new {
                        Companies = CompanyConfig.DefaultCompany
                    }
                ).ToArray();
            }
        }

        /// <summary>
        /// Limits AP headers to the configured default companies.
        /// </summary>
        public ApTransactionHeader[] GetApTransactionHeaders() {
            using (var connection = helper.CreateNewConnection()) {
                var sql = ApTransactionHeader.GetSqlQuery();
                return connection.Query<ApTransactionHeader>(sql, new { companies = CompanyConfig.DefaultCompany }).ToArray();
            }
        }

        /// <summary>
        /// Limits AP detail rows to the configured default companies.
        /// </summary>
        public ApTransactionDetail[] GetApTransactionDetails() {
            using (var connection = helper.CreateNewConnection()) {
                var sql = ApTransactionDetail.GetSqlQuery();
                return connection.Query<ApTransactionDetail>(sql, new { companies = CompanyConfig.DefaultCompany }).ToArray();
            }
        }

        /// <summary>
        /// The job code is handed to JobCostDetail.SqlQuery to build the SQL text, and no
        /// parameters are bound to the query.
        /// </summary>
        public JobCostDetail[] GetJobDetails(JobFilterParameters jobCode) {
            using (var connection = helper.CreateNewConnection()) {
                var sql = JobCostDetail.SqlQuery(jobCode);
                return connection.Query<JobCostDetail>(sql).ToArray();
            }
        }
    }
}
