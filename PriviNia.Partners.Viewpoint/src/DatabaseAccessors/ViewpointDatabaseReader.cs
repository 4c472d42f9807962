/*
 * Reads Viewpoint data for one organization, turns each result row into a model object and links
 * records that refer to each other. Construction queries bHQCO once for the configured company ids
 * and keeps those rows in GroupConfigs. Those rows supply customer, vendor and phase groups
 * whenever the config lists none of that kind. Most read methods build their filter through
 * QueryOnKeyIdOrCompany, either by key ids or by company/group ids, then run it through the shared
 * ViewpointSqlHelper and stamp each model with OrganizationId. Job and equipment reads then call
 * the other reads to attach customers, employees, jobs, categories and vendors, so one equipment
 * read sets off several further queries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core;
using PriviNia.Partners.Viewpoint.ConfigModels;
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Viewpoint.Models;
using SqlHelper;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors
{
    // ReSharper disable once InconsistentNaming

    public class ViewpointDatabaseReader
    {
        /// <summary>
        /// Shared by every query in the class. It is created in the private constructor before
        /// GroupConfigs is loaded, because that load opens its connection through it.
        /// </summary>
        private readonly ViewpointSqlHelper helper;

        /// <summary>
        /// Supplies the company and group id lists that scope the company-wide reads. It is set
        /// before GroupConfigs is loaded because that query reads its company ids.
        /// </summary>
        public ICompanyConfig CompanyConfig { get; private set; }

        /// <summary>
        /// bHQCO rows keyed by HQCo, loaded once at construction. Reads use their CustGroup,
        /// VendorGroup and PhaseGroup values when the config gives no groups of that kind.
        /// </summary>
        public Dictionary<int, HQCoRecord> GroupConfigs { get; private set; }

        public string ConnectionString { get; private set; }

        public ILogger Log { get; private set; }

        /// <summary>
        /// Passed into every model built from a row.
        /// </summary>
        public int OrganizationId { get; private set; }

        /// <summary>
        /// Sets up the connection state and the helper only. The public constructor chains here so
        /// that the helper exists before it queries bHQCO.
        /// </summary>
        private ViewpointDatabaseReader(string connectionString, int organizationId, ILogger log)
        {
            ConnectionString = connectionString;
            Log = log;
            helper = new ViewpointSqlHelper(connectionString, log);
            OrganizationId = organizationId;
        }

        public ViewpointDatabaseReader(ICompanyConfig companyConfig, string connectionString, int organizationId, ILogger log)
            : this(connectionString, organizationId, log)
        {
            CompanyConfig = companyConfig;
            // Runs a database query during construction. The ToDictionary in
            // GetCompanyGroupConfigurations throws if two returned rows share an HQCo.
            GroupConfigs = GetCompanyGroupConfigurations();
        }

        #region Custom Read Operations

        public List<Customer> ReadCustomerList(
            LogContext logContext = null,
            CustomerOptions options = null,
            List<long> keyIds = null)
        {
            // Configured customer groups are used when any are listed; otherwise every distinct
            // CustGroup across the bHQCO rows is used. For example, if companies 1 and 2 both use
            // CustGroup 1 and the config lists none, only group 1 is pulled.
            var customerGroupsToPull = CompanyConfig.CustomerGroups?.Any() == true ? CompanyConfig.CustomerGroups : GroupConfigs.Values.Select(v => v.CustGroup).Distinct().ToArray();

            // When keyIds has entries, rows are chosen by KeyID and the groups are ignored. An
            // empty keyIds list falls back to the group filter.
            var result = QueryOnKeyIdOrCompany(Customer.QueryString(false), "CustGroup", keyIds, "KeyID", customerGroupsToPull);

            return result.Rows.Cast<DataRow>().Select(dr => new Customer(dr, OrganizationId)).ToList();
        }

        public List<Employee> ReadEmployeeList(LogContext logContext = null, EmployeeOptions options = null, List<long> keyIds = null)
        {
            // Employees are scoped by HRCo over the config's employee companies unless key ids are
            // given.
            var result = QueryOnKeyIdOrCompany(Employee.QueryString(false), "m.HRCo", keyIds, "m.KeyID", CompanyConfig.EmployeeCompanies());

            var employees = result.Rows.Cast<DataRow>().Select(dr => new Employee(dr, OrganizationId)).ToList();

            if (options != null)
            {
                if (options.EmployeeTerminatedExcludeDate.HasValue)
                {
                    // Drops employees terminated on or before the cutoff. This filter runs in
                    // memory after the query, so every employee row in scope is still fetched.
                    employees.RemoveAll(e => e.DateTerminated <= options.EmployeeTerminatedExcludeDate.Value);
                }
            }

            return employees;
        }

        public List<Job> ReadJobList(LogContext logContext = null, JobOptions options = null, List<long> keyIds = null)
        {
            // Jobs are scoped by JCCo over the config's job companies unless key ids are given.
            var result = QueryOnKeyIdOrCompany(Job.QueryString(false), "j.JCCo", keyIds, "j.KeyID", CompanyConfig.JobCompanies());

            var jobs = result.Rows.Cast<DataRow>().Select(dr => new Job(dr, OrganizationId)).ToList();

            // Get the customers for the jobs as well; ignore CustomerCode values that do not map to customer records in Viewpoint (no sense including them)
            var customers = ReadCustomerList(logContext);
            // Retrieve any more customers needed for jobs that were not already retrieved
            var missingCustomerKeys = jobs.Where(e => e.CustomerKeyId.HasValue).Select(e => (long)e.CustomerKeyId.Value).Distinct().ToList().Except(customers.Select(c => c.KeyId)).ToList();
            // Except leaves only customer keys not already loaded, so the second query fetches
            // just the customers outside the configured groups. When nothing is missing, no extra
            // query runs.
            if (missingCustomerKeys.Any())
            {
                customers.AddRange(ReadCustomerList(logContext, keyIds: missingCustomerKeys));
            }

            foreach (var job in jobs)
            {
                // Jobs are matched to customers by CustomerKeyId, but only if they carry both a
                // customer number and a group. Other jobs keep a null Customer and produce no
                // warning.
                if (job.CustomerCode.HasValue && job.CustomerGroup.HasValue)
                {
                    job.Customer = customers.FirstOrDefault(c => c.KeyId == (long?)job.CustomerKeyId);

                    if (job.Customer == null)
                    {
                        Log.Warn($"No Customer with number {job.CustomerCode} in CustGroup {job.CustomerGroup} found for Job '{job.JobCode}'", null, logContext);
                    }
                }
            }

            // If the config option is set, Map the projectmanagers and make them the Job.ProjectManager as well as the Job.ProjectManagerEmployeeCode 
            // Since PROJM lives in the bHQCo, and Equipment and Jobs can span Companies, this should only be done if necessary
            if (options != null && options.ManagersArePeopleToo)
            {
                // jobs is passed by ref, but the callee only mutates jobs in place and never
                // reassigns the list.
                AssignEmployeesToJobsAsProjectManagers(ref jobs);
            }
            else
            {
                // Without the option, the employee code is cleared on every job, and Customer is
                // the only link this method sets.
                foreach (var job in jobs)
                {
                    job.ProjectManagerEmployeeCode = null;
                }
            }

            return jobs;
        }

        public List<ProjectManager> ReadProjectManagerList(
            LogContext logContext = null,
            List<long> projectManagerKeyList = null)
        {
            // Project managers are scoped by JCCo, using the config's employee company list.
            var result = QueryOnKeyIdOrCompany(ProjectManager.QueryString(false), "pm.JCCo", null, "pmKeyID", CompanyConfig.EmployeeCompanies());

            return result.Rows.Cast<DataRow>().Select(dr => new ProjectManager(dr, OrganizationId)).ToList();
        }

        public Dictionary<int, Employee> MapProjMansToEmployees(List<long> projectManagerKeyList = null)
        {
            // Builds a map from ProjectManagerCode to Employee: it reads the project managers,
            // then loads only the employees they point at by key. Example: code 7 appears in
            // company 1 with no employee and in company 2 with employee key 55, so code 7 maps to
            // the employee with key 55.
            var projectManagers = ReadProjectManagerList(null, projectManagerKeyList);

            var pmEmployeeKeys = projectManagers.Where(p => p.EmployeeKeyId != null).Select(p => p.EmployeeKeyId.Value).ToList();
            // If no project manager has an employee key, this list is empty and ReadEmployeeList
            // falls back to every employee in the configured companies.
            var employees = ReadEmployeeList(null, null, pmEmployeeKeys);

            // Project managers sharing a ProjectManagerCode, for example the same code in two
            // companies, are grouped and the first resolved employee for that code is kept.
            return projectManagers.GroupBy(projectManager => projectManager.ProjectManagerCode).ToDictionary(
                g => g.Key,
                g => g.Select(projectManager => projectManager.EmployeeKeyId == null
                    ? null
                    : employees.FirstOrDefault(e => e.KeyId == projectManager.EmployeeKeyId)).FirstOrDefault(e => e != null));
        }

        public void AssignEmployeesToJobsAsProjectManagers(ref List<Job> jobs)
        {
            // Returns before any query when no job has a manager code, so the project manager and
            // employee reads are skipped.
            if (jobs == null || !jobs.Any(j => j.ProjectManagerEmployeeCode != null))
            {
                return;
            }

            var projectManagerEmployeeMap = MapProjMansToEmployees();

            foreach (var job in jobs)
            {
                // Codes of zero or below are left untouched. A positive code with no employee in
                // the map is cleared, so the job does not point at an unresolved manager.
                if (job.ProjectManagerEmployeeCode != null && job.ProjectManagerEmployeeCode > 0)
                {
                    // employee stays null when the code is absent from the map, or when it maps to
                    // a manager whose employee was not found.
                    projectManagerEmployeeMap.TryGetValue((int)job.ProjectManagerEmployeeCode, out var employee);

                    if (employee != null)
                    {
                        job.ProjectManager = employee;
                    }
                    else
                    {
                        job.ProjectManagerEmployeeCode = null;
                    }
                }
            }
        }

        public List<Equipment> ReadEquipmentList(LogContext logContext = null, EquipmentOptions options = null, List<long> keyIds = null)
        {
            // Equipment is scoped by EMCo over the equipment companies unless key ids are given.
            var result = QueryOnKeyIdOrCompany(Equipment.QueryString(false), "e.EMCo", keyIds, "KeyID", CompanyConfig.EquipmentCompanies());

            var equipment = result.Rows.Cast<DataRow>().Select(dr => new Equipment(dr, OrganizationId)).ToList();

            // Links are built before any exclusion is applied. Description overrides run last
            // because they read the Category set here. Each of these steps issues its own queries.
            BuildEquipmentForeignKeys(equipment, logContext);

            // Dealer mapping happens only when the options ask for it; leased vendor mapping
            // always runs.
            AssignVendorsToEquipment(equipment, logContext, options != null && options.MapDealersToVendors);

            if (options != null)
            {
                if (options.EquipExcludeSoldDate.HasValue)
                {
                    var beforeCount = equipment.Count;
                    // Equipment with no sold date is kept. Only items sold strictly before the
                    // cutoff are removed, so an item sold exactly at the cutoff stays.
                    var removed = equipment.RemoveAll(e => e.SoldDate.HasValue && e.SoldDate < options.EquipExcludeSoldDate);
                    Log.InfoFormat(logContext, "Removed equipment with a soldDate before {0}. Removed {1} pieces of equipment, out of {2}. {3} pieces of equipment remain to be uploaded.",
                        options.EquipExcludeSoldDate,
                        removed,
                        beforeCount,
                        equipment.Count);
                }

                if (options.EquipCategoryExclusions != null)
                {
                    // A list made only of blank entries is treated as no exclusions. Otherwise the
                    // match is exact on CategoryCode, with no trimming or case folding.
                    if (options.EquipCategoryExclusions.Any(ece => !string.IsNullOrWhiteSpace(ece)))
                    {
                        Log.Info($"Removing Equipment from {options.EquipCategoryExclusions.Count()} categories that are excluded by the configuration.");

                        var beforeCount = equipment.Count;
                        var removed = equipment.RemoveAll(e => options.EquipCategoryExclusions.Contains(e.CategoryCode));

                        Log.InfoFormat(logContext, "Removed equipment from excluded categories. Removed {0} pieces of equipment, out of {1}. {2} pieces of equipment remain to be uploaded.",
                            removed,
                            beforeCount,
                            equipment.Count);
                    }
                }

                if (options.EquipmentDescriptionOverrides != null)
                {
                    // The same guard is repeated inside OverrideEquipmentDescriptions, which is
                    // public and can be called on its own.
                    if (options.EquipmentDescriptionOverrides.Any(edo => !string.IsNullOrWhiteSpace(edo.Category) && !string.IsNullOrWhiteSpace(edo.Rule)))
                    {
                        OverrideEquipmentDescriptions(options, equipment, logContext);
                    }
                }
            }

            return equipment;
        }

        /// <summary>
        /// Loads all employees, categories and jobs for the configured companies. It then fetches
        /// by key any job or employee the equipment references outside that set.
        /// </summary>
        private void BuildEquipmentForeignKeys(List<Equipment> equipments, LogContext logContext)
        {
            if (equipments == null || !equipments.Any())
            {
                return;
            }

            var empNodes = ReadEmployeeList(logContext);
            var categories = ReadEquipmentCategoryList(logContext);
            var jobNodes = ReadJobList(logContext);

            // Find any keys that jobNodes or empNodes need, then load them.
            var jkeysToLoad = equipments.Where(ec => ec.JobKeyID != null).Select(ec => (long)ec.JobKeyID.Value).Except(jobNodes.Select(e => e.KeyId)).ToList().Distinct().ToList();
            var ekeysToLoad = equipments.Where(ec => ec.EmployeeKeyID != null).Select(ec => (long)ec.EmployeeKeyID.Value).Except(empNodes.Select(j => j.KeyId)).ToList().Distinct().ToList();

            // The key reads only widen the pools. The pairing below still matches by company plus
            // code, not by key id.
            if (jkeysToLoad.Any())
            {
                // This nested ReadJobList also reads customers and clears manager codes, as any
                // ReadJobList call without options does.
                jobNodes.AddRange(ReadJobList(logContext, keyIds: jkeysToLoad));
            }

            if (ekeysToLoad.Any())
            {
                empNodes.AddRange(ReadEmployeeList(logContext, keyIds: ekeysToLoad));
            }

            // Pair all the equipment that have Job or Employee references with the right pieces
            foreach (var equipment in equipments)
            {
                // Employee references
                if (equipment.OperatorCode != null && empNodes != null)
                {
                    if (equipment.PRCo != null)
                    {
                        // An operator is linked only when both PRCo and OperatorCode are set. A
                        // miss leaves Operator null without a warning.
                        equipment.Operator = empNodes.FirstOrDefault(em => em.PRCompany == equipment.PRCo.Value && em.PREmployeeNumber == equipment.OperatorCode);
                    }
                }

                // Job references
                if (!string.IsNullOrWhiteSpace(equipment.JobCode) && jobNodes != null)
                {
                    if (equipment.JCCo != null)
                    {
                        // The job match is exact on JobCode within JCCo; unlike categories, there
                        // is no trimmed retry.
                        equipment.Job = jobNodes.FirstOrDefault(j => j.Company == equipment.JCCo.Value && j.JobCode == equipment.JobCode);
                    }
                }

                // Category references
                if (!string.IsNullOrWhiteSpace(equipment.CategoryCode))
                {
                    // The first pass requires the same EMCo and an exact category code.
                    equipment.Category = categories.FirstOrDefault(ec => ec.Company == equipment.Company && ec.EquipCatCode == equipment.CategoryCode);

                    // This is reached when the exact pass fails. The fallback ignores company, so
                    // a trimmed match such as 'LOADER ' to 'LOADER' can come from another EMCo.
                    if (equipment.Category == null)
                    {
                        // If a category has a trailing/leading space, it will not be matched above
                        equipment.Category = categories.FirstOrDefault(ec => equipment.CategoryCode.Trim() == ec.EquipCatCode.Trim());

                        // If it still can't be found, warn about it
                        if (equipment.Category == null)
                        {
                            Log.Warn($"No matching Category found for Equipment record '{equipment.EquipmentCode}'. Category Code: '{equipment.CategoryCode}', EMCo: {equipment.Company}");
                        }
                    }
                }
                else
                {
                    // Categories shouldn't/can't be null on the query...
                    // Since there will always be an unmatched category in the lookup for a null category
                    Log.Warn($"WARNING: Equipment record '{equipment.EquipmentCode}' has no Category Code, which should not be possible.");
                }
            }
        }

        /// <summary>
        /// Overrides equipment descriptions as specified in the config
        /// </summary>
        /// <param name="equipmentOptions"></param>
        /// <param name="equipmentToOverride"></param>
        /// <param name="logContext"></param>
        public void OverrideEquipmentDescriptions(EquipmentOptions equipmentOptions, List<Equipment> equipmentToOverride, LogContext logContext)
        {
            // Returns early when no rule has both a Category and a Rule. This is the same test
            // ReadEquipmentList applies before calling.
            if (equipmentOptions.EquipmentDescriptionOverrides == null || !equipmentOptions.EquipmentDescriptionOverrides.Any(edo => !string.IsNullOrWhiteSpace(edo.Category) && !string.IsNullOrWhiteSpace(edo.Rule)))
            {
                Log.Debug("No equipment descriptions to override", null, logContext);
                return;
            }

            if (equipmentToOverride == null || !equipmentToOverride.Any())
            {
                Log.Warn("Connector Config implies that descriptions should be overridden, but no equipment provided on which to override descriptions", null, logContext);
                return;
            }

            Log.Info("Overriding descriptions for equipment as needed.", null, logContext);

            var overridden = 0;
            // One dictionary is reused for every item. Each matched item overwrites all three
            // values before its rule is applied, so no value carries over between items.
            var tokens = new Dictionary<string, string>
            {
                { "itemmanufacturer", "" },
                { "categorydescription", "" },
                { "itemmodel", "" }
            };

            foreach (var e in equipmentToOverride)
            {
                // The first rule whose Category equals the item's CategoryCode wins, compared
                // exactly and case-sensitively. Later rules for the same category are never used.
                var overriderule = equipmentOptions.EquipmentDescriptionOverrides.FirstOrDefault(d => d.Category == e.CategoryCode);
                if (overriderule != null)
                {
                    tokens["itemmanufacturer"] = e.Make;
                    // Category can be null when no category matched during foreign key building,
                    // in which case the description token is left null.
                    tokens["categorydescription"] = e.Category?.Description;
                    tokens["itemmodel"] = e.Model;

                    // The rule text has its tokens replaced by StringParser.ReplaceTokens, using
                    // the item's make, category description and model.
                    e.Description = StringParser.ReplaceTokens(overriderule.Rule, tokens);
                    overridden++;
                }
            }

            // The count includes only items that had a matching rule.
            Log.InfoFormat(logContext, "Changed descriptions on {0} pieces of equipment out of {1}.", overridden, equipmentToOverride.Count());
        }

        public void AssignVendorsToEquipment(List<Equipment> equipmentToUpload, LogContext logContext, bool mapDealers = false)
        {
            if (equipmentToUpload == null || !equipmentToUpload.Any())
            {
                Log.Warn("No equipment found- aborting mapping process", null, logContext);
                return;
            }

            // All vendors for the configured or derived vendor groups are read once and then
            // searched in memory for each item.
            var vendors = ReadVendorList();

            if (vendors == null || !vendors.Any())
            {
                Log.Warn("No vendors found- aborting mapping process", null, logContext);
                return;
            }

            // Map vendors that are listed as leased
            foreach (var equipment in equipmentToUpload)
            {
                // Leased mapping needs a nonzero, non-null vendor code, ownership status 'L' and
                // an APCo. The vendor must match on both code and AP company.
                if (equipment.LeasedFromVendorCode != 0)
                {
                    if (equipment.LeasedFromVendorCode != null && equipment.OwnershipStatus == "L")
                    {
                        if (equipment.APCo != null)
                        {
                            equipment.LeasedFromVendor = vendors.FirstOrDefault(v => v.Code == equipment.LeasedFromVendorCode && v.Company == equipment.APCo.Value);
                        }
                    }
                }
            }

            if (!mapDealers) return;

            Log.Info("Attempting to map Equipment Dealers to Vendors", null, logContext);
            var unMatchedDealers = new List<Equipment>();
            var matched = 0;
            var unmatched = 0;

            // Vendors with no name are dropped up front, so the Trim below never sees a null name.
            var vendorsListName = vendors.Where(v => !string.IsNullOrEmpty(v.Name)).ToList();

            // and PurchasedFrom is populated
            foreach (var equipment in equipmentToUpload.Where(e => !string.IsNullOrWhiteSpace(e.PurchasedFrom) && e.OwnershipStatus == "O"))
            {
                // Only owned ('O') items with a PurchasedFrom value are matched, by trimmed name
                // ignoring case: ' North Yard ' matches a vendor named 'NORTH YARD'. The result
                // goes into LeasedFromVendor, replacing any earlier value.
                var trimmedPurchaseFrom = equipment.PurchasedFrom.Trim();
                equipment.LeasedFromVendor = vendorsListName.FirstOrDefault(v => v.Name.Trim().Equals(trimmedPurchaseFrom, StringComparison.OrdinalIgnoreCase));
                if (equipment.LeasedFromVendor == null)
                {
                    unmatched++;
                    unMatchedDealers.Add(equipment);
                    // A miss clears the vendor code, so the item carries neither a vendor nor a
                    // stale code.
                    equipment.LeasedFromVendorCode = null;
                }
                else
                {
                    equipment.LeasedFromVendorCode = equipment.LeasedFromVendor.Code;
                    matched++;
                }
            }

            Log.InfoFormat(logContext, "Mapped Equipment 'Dealer' to Vendor for {0} pieces of equipment. {1} Dealers could not be mapped to a matching Vendor.",
                matched,
                unmatched
                );
        }

        public List<Vendor> ReadVendorList(LogContext logContext = null, VendorOptions options = null, List<long> keyIds = null)
        {
            // Uses the same rule as customer groups: configured vendor groups first, otherwise
            // every distinct VendorGroup from bHQCO.
            var vendorGrpsToPull = CompanyConfig.VendorGroups?.Any() == true ? CompanyConfig.VendorGroups : GroupConfigs.Values.Select(v => v.VendorGroup).Distinct().ToArray();

            var result = QueryOnKeyIdOrCompany(Vendor.QueryString(false), "VendorGroup", keyIds, "KeyID", vendorGrpsToPull);

            return result.Rows.Cast<DataRow>().Select(dr => new Vendor(dr, OrganizationId)).ToList();
        }

        public List<Firm> ReadFirmList(LogContext logContext = null, FirmOptions options = null, List<long> keyIds = null)
        {
            // Firms are drawn from the same vendor groups as vendors.
            var vendorGrpsToPull = CompanyConfig.VendorGroups?.Any() == true ? CompanyConfig.VendorGroups : GroupConfigs.Values.Select(v => v.VendorGroup).Distinct().ToArray();

            var result = QueryOnKeyIdOrCompany(Firm.QueryString(false), "VendorGroup", keyIds, "KeyID", vendorGrpsToPull);

            return result.Rows.Cast<DataRow>().Select(dr => new Firm(dr, OrganizationId)).ToList();
        }

        public List<Phase> ReadPhaseList(LogContext logContext = null, PhaseOptions options = null, List<long> keyIds = null)
        {
            // Uses configured phase groups first, otherwise every distinct PhaseGroup from bHQCO.
            var phaseGrpsToPull = CompanyConfig.PhaseGroups?.Any() == true ? CompanyConfig.PhaseGroups : GroupConfigs.Values.Select(v => v.PhaseGroup).Distinct().ToArray();

            var result = QueryOnKeyIdOrCompany(Phase.QueryString(false), "PhaseGroup", keyIds, "KeyID", phaseGrpsToPull);

            return result.Rows.Cast<DataRow>().Select(dr => new Phase(dr, OrganizationId)).ToList();
        }

        public List<JobPhase> ReadJobPhaseList(LogContext logContext = null, PhaseOptions options = null, List<long> keyIds = null)
        {
            // Every query keeps only rows where JCCo equals PhaseGroup, in addition to the group
            // or key filter.
            var queryWhereClauses = new List<string>()
            {
                "JCCo = PhaseGroup"
            };
            // Builds its filter itself rather than through QueryOnKeyIdOrCompany. Key ids take
            // precedence, and an empty list falls back to phase groups.
            if (keyIds == null || !keyIds.Any())
            {
                var phaseGrpsToPull = CompanyConfig.PhaseGroups?.Any() == true ? CompanyConfig.PhaseGroups : GroupConfigs.Values.Select(v => v.PhaseGroup).Distinct().ToArray();

                queryWhereClauses.Add(helper.ConvertListToINStatement(phaseGrpsToPull.ToList(), "PhaseGroup", surroundWithQuotes: false));
            }
            else
            {
                queryWhereClauses.Add(helper.ConvertListToINStatement(keyIds, "KeyID", surroundWithQuotes: false));
            }

            var result = helper.QueryForDataTable(helper.BuildQueryString(JobPhase.QueryString(false), queryWhereClauses), logContext);

            var jps = new List<JobPhase>();
            // All jobs for the configured companies are read once and reused for every row. This
            // call also reads customers.
            var jobCache = ReadJobList();
            foreach (DataRow row in result.Rows)
            {
                var jp = new JobPhase(row, OrganizationId);
                jp.Job = jobCache.FirstOrDefault(j => j.Company == jp.JCCo && j.JobCode == jp.JobCode);
                if (jp.Job == null)
                {
                    // Maybe there's a case/space issue; try to catch for more JobPhases
                    Log.Warn(
                        $"No Job with JCCo {jp.JCCo} and JobCode '{jp.JobCode}' found for JobPhase '{jp.PhaseCode}' in PhaseGroup {jp.Company}. Trimming JobCode and searching again.");
                    // The retry compares trimmed JobCodes within the same JCCo, so 'J100 ' matches
                    // 'J100'.
                    jp.Job = jobCache.FirstOrDefault(j => j.Company == jp.JCCo && j.JobCode.Trim() == jp.JobCode.Trim());
                }
                // Phases that still have no job are logged as errors and left out of the returned
                // list.
                if (jp.Job == null)
                {
                    // Second check
                    Log.Error(
                        $"No Job with JCCo {jp.JCCo} and JobCode '{jp.JobCode}' found for JobPhase '{jp.PhaseCode}' in PhaseGroup {jp.Company}. JobPhase will NOT be uploaded.");
                }
                else
                    jps.Add(jp);
            }

            return jps;
        }

        public List<EquipmentCategory> ReadEquipmentCategoryList(LogContext logContext = null, EquipmentOptions options = null, List<long> keyIds = null)
        {
            // Categories are scoped by EMCo over the equipment companies unless key ids are given.
            var result = QueryOnKeyIdOrCompany(EquipmentCategory.QueryString(false), "EMCo", keyIds, "KeyID", CompanyConfig.EquipmentCompanies());

            var categories = result.Rows.Cast<DataRow>().Select(dr => new EquipmentCategory(dr, OrganizationId)).ToList();

            if (options != null && options.EquipCategoryExclusions != null && options.EquipCategoryExclusions.Any(ece => !string.IsNullOrWhiteSpace(ece)))
            {
                var exclusions = options.EquipCategoryExclusions;
                Log.Info($"Removing equipment categories that need to be excluded. (Config specifies {exclusions.Count()} categories to exclude)", null, logContext);
                var beforeCount = categories.Count;
                // Exclusion here matches EquipCatCode exactly. BuildEquipmentForeignKeys calls
                // this method without options, so the categories it uses for linking are not
                // filtered.
                var removed = categories.RemoveAll(ec => exclusions.Contains(ec.EquipCatCode));

                Log.InfoFormat(logContext, "Removed {0} equipment categories from upload list, out of {1}. {2} equipment categories remain to be uploaded.",
                    removed,
                    beforeCount,
                    categories.Count);
            }

            return categories;
        }

        #endregion Custom Read Operations

        #region Helper Functions

        /// <summary>
        /// Performs a query on the database where companyOrGroupIdentifier comes from the companyIds/companyGroups data given
        /// OR keyIdFieldName comes from the keyIds data given. Will throw an InvalidOperationException if neither data set has any data
        /// </summary>
        /// <param name="queryString">The query to use to get data from VP</param>
        /// <param name="keyIds">List of keys to pull if pulling by keyId. Not usable along with companyIds.</param>
        /// <param name="keyIdFieldName">The name of the keyId field to pull. Do not include table name</param>
        /// <param name="companyOrGroupIdentifier">The field name of the group/company field. E.x. "PRCo" or "VendorGrp". Also used with CompanyCodes parameter.</param>
        /// <param name="companyOrGroupIds">The list of group/company ids to pull if pulling by company/group. Not usable along with KeyIds</param>
        /// <returns>A datatable containing your query results</returns>
        private DataTable QueryOnKeyIdOrCompany(string queryString, string companyOrGroupIdentifier, List<long> keyIds = null, string keyIdFieldName = "KeyID", IEnumerable<int> companyOrGroupIds = null)
        {
            string whereClause;
            // The ids are turned into a list once, so the Any check and the clause builder see the
            // same values.
            var companyCodeList = companyOrGroupIds == null ? null : companyOrGroupIds.ToList();
            // For pulling by key(s), the query should be the same as a typical select-style query pull
            if (keyIds != null && keyIds.Any())
            {
                // Key ids win whenever the list has entries; the company or group ids are then
                // ignored entirely.
                whereClause = helper.ConvertListToINStatement(keyIds, keyIdFieldName, surroundWithQuotes: false);
            }
            // Else we have to build a query manually to use an IN statement for each company code
            else if (companyCodeList != null && companyCodeList.Any())
            {
                whereClause = helper.ConvertListToINStatement(companyCodeList, companyOrGroupIdentifier, surroundWithQuotes: false);
            }
            else
            {
                // Reached when keyIds is null or empty and there are no company/group ids, for
                // example when the config lists no companies of that kind.
                throw new System.InvalidOperationException("Must specify a set of key IDs to pull or a set of group/companies to pull");
            }

            // No log context is passed, so these queries log without one.
            return helper.QueryForDataTable(helper.BuildQueryString(queryString, whereClause), null);
        }

        #endregion Helper Functions

        public Dictionary<int, HQCoRecord> GetCompanyGroupConfigurations()
        {
            // Uses a Dapper query on a fresh connection instead of the DataTable path. The
            // connection is disposed once the dictionary is built.
            using (var connection = helper.CreateNewConnection())
            {
                // Dapper expands the CompanyIds sequence into one parameter per id for the IN
                // list. ToDictionary throws on a repeated HQCo.
                return connection.Query<HQCoRecord>("SELECT * FROM [bHQCO] WHERE HQCo in @CompanyIds", new { CompanyIds = CompanyConfig.UniqueCompanyIds() }).ToDictionary(q => q.HQCo, q => q);
            }
        }
    }
}
