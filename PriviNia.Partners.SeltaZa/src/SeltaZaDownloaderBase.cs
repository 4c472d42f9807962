/*
 * Fetches batches of pending records of several kinds from the platform API and writes each record
 * into a remote system, either through web-service calls or through direct SQL against that
 * system's database. RunAsync drives everything. For each enabled config flag it fetches a batch
 * with GetFromObjectProcessor, hands the batch to a per-kind download method, and folds that
 * method's boolean result into one success flag. For some kinds, successful items are reported
 * back to the API through SetKey and similar POST helpers. Rehired employees are matched and
 * updated by SQL before the code falls back to the normal upsert service. If any tracked batch
 * failed, RunAsync throws at the end, after every enabled kind has run.
 */
namespace PriviNia.Partners.SeltaZa
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Reflection;
    using System.Threading.Tasks;

    using AutoMapper;

    using Core.ApiClient;
    using Core.ApiSystemModels;
    using Core.Plugins.ServiceRunner;

    using Dapper;

    using Models;
    using Sdx;

    using Partners.SeltaZa.ConfigModels;
    using PriviNia.Partners.SeltaZa.RemoteDatabase;
    using PriviNia.Partners.SeltaZa.Sdx;
    using PriviNia.Partners.SeltaZa.SdxPartials;
    using PriviNia.Partners.SeltaZa.WebServices.AddJob;
    using PriviNia.Partners.SeltaZa.Webservices.AddPhase;

    /// <summary>
    /// Abstract runner. Settings come from SeltaZaDownloadConfig through the inherited Config, and
    /// the base class supplies Log and OrganizationId, which every API route and web-service call
    /// here depends on.
    /// </summary>
    public abstract class SeltaZaDownloaderBase : ServiceRunner<SeltaZaDownloadConfig>
    {
        protected SeltaZaDownloaderBase(ServiceConfigurationBase serviceConfiguration, IPriviNiaApiCommunicator apiCommunicator, Guid jobId)
            : base(serviceConfiguration, jobId)
        {
            // Every read from and write back to the platform API goes through this communicator.
            this.ApiCommunicator = apiCommunicator;
        }

        /// <summary>
        /// This is null until RunAsync assigns it. Any method that calls Mapper.Map depends on
        /// RunAsync having set it first.
        /// </summary>
        public AutoMapper.IMapper Mapper { get; set; }

        public IPriviNiaApiCommunicator ApiCommunicator { get; }

        public override async Task RunAsync()
        {
            // This must come before any download step, because the employee, onboarding, image and
            // contract paths all map through Mapper.
            this.Mapper = ModelMapper.GetMapper();

            // Starts true and is combined with each tracked batch result. AP invoices, GL
            // transactions, employees and onboarding never change it, so their outcomes do not
            // affect the final throw.
            var didSucceed = true;
            // The same session GUID is passed to every web-service call in this run, so the remote
            // side can group this run's inserts together.
            var sessionGuid = Guid.NewGuid();
            this.Log.Info($"Session started with GUID {sessionGuid}.");

            if (this.Config.DownloadApInvoices)
            {
                var results = (await this.GetFromObjectProcessor<ApInvoiceHeader>(
                                        SeltaZaObjectProcessor.ApInvoiceHeaderDownload))
                                     .ToList();

                // An empty batch skips the download method entirely, so no service objects or log
                // lines are created for it.
                if (results.Any())
                {
                    await this.DownloadApInvoicesAsync(results);
                }
            }

            if (this.Config.DownloadJobs)
            {
                var results =
                    (await this
                           .GetFromObjectProcessor<Job>(
                               "JobDownload"))
                    .ToList();

                if (results.Any())
                {
                    // The download call sits to the left of &&, so it still runs after an earlier
                    // batch has failed. Swapping the operands would short-circuit and skip every
                    // later batch once didSucceed turned false.
                    didSucceed = this.DownloadJobs(sessionGuid, results) && didSucceed;
                }
            }

            if (this.Config.DownloadPhases)
            {
                var results =
                    (await this
                           .GetFromObjectProcessor<JobPhase>(
                               "JobPhaseDownload"))
                    .ToList();

                if (results.Any())
                {
                    didSucceed = this.DownloadJobPhases(sessionGuid, results) && didSucceed;
                }
            }

            if (this.Config.DownloadJobCost)
            {
                var results =
                    (await this
                           .GetFromObjectProcessor<JobCostTransaction>(
                               "JobCostDownload"))
                    .ToArray();

                if (results.Any())
                {
                    // Same ordering as the jobs step, and the call is awaited before the && is
                    // evaluated. A failed job-cost batch turns didSucceed false even if every
                    // earlier batch passed.
                    didSucceed = await this.DownloadJobCosts(sessionGuid, results) && didSucceed;
                }
            }

            if (this.Config.DownloadRevenueTransactions)
            {
                var results = (await this.GetFromObjectProcessor<EquipmentRevenueTransaction>("EquipmentRevenueDownload"))
                        .ToArray();

                if (results.Any())
                {
                    didSucceed = await this.DownloadRevenueTransactions(sessionGuid, results) && didSucceed;
                }
            }

            if (this.Config.DownloadGLTrans)
            {
                var results = (await this.GetFromObjectProcessor<GLTrans>("GLTransDownload")).ToList();
                if (results.Any())
                {
                    // The boolean this method returns is discarded, so GL insert failures appear
                    // only in the log.
                    this.DownloadGeneralLogTransactions(sessionGuid, results);
                }
            }

            /* Employee */
            if (this.Config.DownloadEmployees)
            {
                var result = await this.GetFromObjectProcessor<Employee>("EmployeeDownload");
                if (result.Any())
                {
                    // Rehired and new employees are split inside DownloadEmployeesAsync, not here.
                    await this.DownloadEmployeesAsync(result);
                }
            }

            /* BD HR Onboarding */
            if (this.Config.DownloadBDHROnBoardingEmployees)
            {
                var result = await this.GetFromObjectProcessor<EmployeeOnBoard>("EmployeeOnboardDownload");
                if (result.Any())
                {
                    // Rehire records go through SQL matching first. Any rehire that matches no
                    // existing row is appended to addData and inserted like a new hire. For
                    // example, 3 records where 1 is a rehire with no match gives addData 3
                    // entries. A rehire that returns UpdateFail is not added and is not reported
                    // from this loop.
                    var reHire = result.Where(x => x.Rehire).ToList();
                    var addData = result.Where(x => !x.Rehire).ToList();
                    foreach (var employee in reHire)
                    {
                        // Overload resolution picks the EmployeeOnBoard version because employee
                        // has that type, so fuzzy matching by code, name and birth date happens
                        // here.
                        if (this.UpdateEmployeeRehireRecord(employee) == EmployeeRehireStatus.NoMatchesFound)
                        {
                            addData.Add(employee);
                        }
                    }

                    // One service instance is reused for every upsert in this batch.
                    var empService = new EmployeeUpsertService(this.Config.ConnectionString, this.Config.BaseUrl, this.Config.AuthorizationId, this.Config.CompanyCode, this.Log);
                    foreach (var employeeOnBoard in addData)
                    {
                        var employee = Mapper.Map<EmployeeServiceRequestObject>(employeeOnBoard);
                        var requestResult = empService.UpsertEmployee(employee);
                        // The upsert result is passed as requestResult, so its status and message
                        // fields take priority over the onboarding record's own fields in the
                        // payload posted back.
                        await this.SetEmpoyeeOnboardDownloadFields(employeeOnBoard, requestResult);
                    }
                }

                // This sits outside the results.Any() check, so images are fetched and posted
                // whenever the onboarding flag is on, even when no onboarding records came back.
                var employeeImageRepo = new AddEmployeeImageService(this.Config.BaseUrl, this.Config.CompanyCode, this.Config.AuthorizationId);
                var employeeImages = (await this.GetFromObjectProcessor<EmployeeImage>("EmployeeImageDownload")).ToList();
                foreach (var employeeImage in employeeImages)
                {
                    var cfg = Mapper.Map<Models.ApiModels.EmployeeImage>(employeeImage);
                    var responsData = await employeeImageRepo.PostEmployeeImage(cfg);
                    // A non-empty DocumentId is the only success signal checked here. That id is
                    // sent back as the code for the image record.
                    if (!string.IsNullOrEmpty(responsData.DocumentId))
                    {
                        await this.SetEmployeeImageDownloadFields<EmployeeImage>(employeeImage.ServiceDbId, responsData.DocumentId);
                    }
                    else
                    {
                        // A failed image is logged and skipped. It does not stop the loop and does
                        // not affect didSucceed.
                        this.Log.Error($"Employee Image Error SdbId: {employeeImage.ServiceDbId}. Error: {responsData.ErrorMessage}");
                    }
                }
            }

            if (this.Config.DownloadContracts)
            {
                var results =
                    (await this
                           .GetFromObjectProcessor<ServiceContract>(
                               "ServiceContractsDownload"))
                    .ToList();

                if (results.Any())
                {
                    // The service-contract result uses the same && ordering as the jobs step, so
                    // contracts still download after earlier failures.
                    didSucceed = this.DownloadServiceContracts(sessionGuid, results) && didSucceed;
                }
            }



            // The throw comes only after every enabled kind has been attempted, so one failing
            // kind does not prevent the others from running.
            if (!didSucceed)
            {
                throw new Exception("Download failed");
            }
        }

        /// <summary>
        /// One upsert service is built per batch. Rehired employees are updated in place by SQL and
        /// report Code as their key. Other employees go through the upsert service and report
        /// PurposedEmployeeCode. A failed update or upsert sends nothing back for that employee.
        /// </summary>
        private async Task DownloadEmployeesAsync(IEnumerable<Employee> employees)
        {
            var empService = new EmployeeUpsertService(
                this.Config.ConnectionString,
                this.Config.BaseUrl,
                this.Config.AuthorizationId,
                this.Config.CompanyCode,
                this.Log);
            foreach (var employee in employees)
            {
                var employeeRequest = Mapper.Map<EmployeeServiceRequestObject>(employee);
                if (employee.ReHired)
                {
                    // Because employeeRequest is an EmployeeServiceRequestObject, this calls the
                    // direct-update overload. That overload does no name or birth-date matching
                    // and updates only the row whose Employee_Code and Company_Code equal the
                    // request's values.
                    var result = this.UpdateEmployeeRehireRecord(employeeRequest);
                    if (result == EmployeeRehireStatus.UpdateSuccess)
                    {
                        await this.SetKey<Employee>(
                            employee.ServiceDbId,
                            employee.Code);
                    }
                }
                else
                {
                    var result = empService.UpsertEmployee(employeeRequest);

                    // A new employee's key is reported only when the upsert result's
                    // AddEmp_ReqStatus is true.
                    if (result.AddEmp_ReqStatus)
                    {
                        await this.SetKey<Employee>(
                            employee.ServiceDbId,
                            employee.PurposedEmployeeCode);
                    }
                }
            }
        }

        /// <summary>
        /// Sends each revenue transaction to the service one at a time and counts successes and
        /// reported failures. It returns true when no item was reported as failed, which includes
        /// an empty batch.
        /// </summary>
        public async Task<bool> DownloadRevenueTransactions(Guid sessionGuid, IEnumerable<EquipmentRevenueTransaction> apInvoiceLines)
        {
            int successful = 0, failed = 0;
            this.Log.Info($"Downloading Equipment Revenue transactions.");
            var service = new AddEquip_RevenueService.AddEquip_RevenueService(this.Config.BaseUrl);

            foreach (var revTrans in apInvoiceLines)
            {
                try
                {
                    var result = service.AddEquipmentRevenueTransaction(this.Config.AuthorizationId, sessionGuid, revTrans);

                    if (result.IsSuccessful)
                    {
                        // The key sent back is a freshly generated GUID, not a value taken from
                        // result. The SetKey call only happens after the service reports success.
                        await this.SetKey<EquipmentRevenueTransaction>(revTrans.ServiceDbId, Guid.NewGuid().ToString());
                        successful++;
                    }
                    else
                    {
                        this.Log.Error($"Equipment Revenue Transaction failed to insert. Error: {result}");
                        failed++;
                    }
                }
                catch (Exception e)
                {
                    this.Log.Error($"An error occurred when trying to download a Equipment Revenue transaction.", e);
                }
            }

            this.Log.Info($"Equipment Revenue: Inserted {successful}, Failed {failed}");

            return failed == 0;
        }

        /// <summary>
        /// Builds the route from OrganizationId and the object name and deserializes the response
        /// as a sequence of T. For example, "JobDownload" requests
        /// api/Organization/{OrganizationId}/Partners/SeltaZa/JobDownload.
        /// </summary>
        public Task<IEnumerable<T>> GetFromObjectProcessor<T>(string objectName)
        {
            return this.ApiCommunicator.GetAsync<IEnumerable<T>>($"api/Organization/{this.OrganizationId}/Partners/SeltaZa/{objectName}");
        }

        /// <summary>
        /// EntityTypeName comes from the generic argument, not from the object itself, so the
        /// caller's T decides which entity the key is stored against. For example,
        /// SetKey&lt;Employee&gt; sends "Employee".
        /// </summary>
        private async Task SetKey<T>(int serviceDbId, string code)
        {
            await this.ApiCommunicator.PostAsync(
                $"api/Organization/{this.OrganizationId}/Partners/SeltaZa/SetKey",
                new SeltaZaObjectProcessor.SetKeyParameters { Code = code, ServiceDbId = serviceDbId, EntityTypeName = typeof(T).Name });
        }

        /// <summary>
        /// Sends the same payload shape as SetKey to a different endpoint. Here the code carries
        /// the document id that the image service returned.
        /// </summary>
        private async Task SetEmployeeImageDownloadFields<T>(int serviceDbId, string code)
        {
            await this.ApiCommunicator.PostAsync(
                $"api/Organization/{this.OrganizationId}/Partners/SeltaZa/SetEmployeeImageDownloadFields",
                new SeltaZaObjectProcessor.SetKeyParameters { Code = code, ServiceDbId = serviceDbId, EntityTypeName = typeof(T).Name });
        }

        /// <summary>
        /// Same pattern as DownloadRevenueTransactions. Each transaction is posted separately,
        /// successes report a fresh GUID key, and the method returns true only when no item was
        /// reported as failed.
        /// </summary>
        private async Task<bool> DownloadJobCosts(Guid sessionGuid, IEnumerable<JobCostTransaction> transactions)
        {
            int successful = 0, failed = 0;
            this.Log.Info($"Downloading Job Cost transactions.");
            var service = new AddJCTransService(this.Config.BaseUrl);

            foreach (var transaction in transactions)
            {
                try
                {
                    var result = service.AddJobCostTransaction(this.Config.AuthorizationId, sessionGuid, transaction);

                    if (result.IsSuccessful)
                    {
                        await this.SetKey<JobCostTransaction>(transaction.ServiceDbId, Guid.NewGuid().ToString());
                        successful++;
                    }
                    else
                    {
                        this.Log.Error($"Job Cost Transaction ID {transaction.ServiceDbId} failed to insert. Error: {result}");
                        failed++;
                    }
                }
                catch (Exception e)
                {
                    this.Log.Error($"An error occurred when trying to download a Job Cost transaction.", e);
                }
            }

            this.Log.Info($"Job Cost: Inserted {successful}, Failed {failed}");

            return failed == 0;
        }

        private async Task DownloadApInvoicesAsync(IEnumerable<ApInvoiceHeader> apInvoices)
        {
            apInvoices.Select(i => new VN_INVOICE_TRAN_HEADER_MC
            {
                Company_Code = i.CompanyCode,
                AP_GL_Account = i.ApGlAccount,
                Address_1 = null,
                Address_2 = null,
                Address_3 = null,
                Back_Charge_Subcontract = null,
                Bank_Account_Code = null,
                Batch_Code = i.BatchCode,
                Card_Number = null,
                Cash_GL_Account = i.CashGlAccount,
                Check_Amount = 0,
                Check_Date = null,
                Check_Number = null,
                Contract_Number = null,
                Cost_Center = i.CostCenter,
                Currency_Code = null,
                Date_List1 = i.InvoiceDate,
                Date_List2 = null,
                Date_List3 = i.GlDate ?? DateTime.Today,
                Date_List4 = null,
                Date_List5 = null,
                Date_Stamp = null,
                Discount_Eligible = 0,
                Entered_By = "VELRILIN",
                Exchange_Rate = 0,
                Invoice_Amount = i.InvoiceAmount
            });
        }

        /// <summary>
        /// Posts each GL transaction with its own Company_Code. Unlike the job-cost and revenue
        /// paths, successful items send no key back to the API.
        /// </summary>
        private bool DownloadGeneralLogTransactions(Guid sessionGuid, IEnumerable<GLTrans> glTrans)
        {
            int successful = 0, failed = 0;
            this.Log.Info($"Downloading GLTTrans.");
            var service = new Privinia.Partners.SeltaZa.Sdx.AddGLTransService(this.Config.BaseUrl);

            foreach (var transaction in glTrans)
            {
                try
                {
                    var result = service.AddGLTrans(this.Config.AuthorizationId, sessionGuid, transaction.Company_Code, transaction);

                    if (result.IsSuccessful)
                    {
                        successful++;
                    }
                    else
                    {
                        this.Log.Error($"GLTrans ID {transaction.ServiceDbId} failed to insert. Error: {result}");
                        failed++;
                    }
                }
                catch (Exception e)
                {
                    this.Log.Error($"An error occurred when trying to download a GL Trans.", e);
                }
            }

            this.Log.Info($"GL Trans: Inserted {successful}, Failed {failed}");

            return failed == 0;
        }

        /// <summary>
        /// Decides per contract whether it already exists by counting matching rows, then calls the
        /// same update service with a flag. A count of 0 sends "Y" and is tallied as inserted. Any
        /// other count sends "N" and is tallied as updated. For example, a contract whose number
        /// already has one row for the company goes out with "N" and raises updated by one.
        /// </summary>
        private bool DownloadServiceContracts(Guid sessionGuid, IEnumerable<ServiceContract> serviceContracts)
        {
            int successful = 0, updated = 0, failed = 0;
            this.Log.Info($"Downloading Service Contracts.");
            var service = new UpdateServiceContractService(this.Config.BaseUrl);
            // One connection is opened once and reused for every existence check. The using block
            // disposes it even if an item throws, because each item's exceptions are caught inside
            // the loop.
            var sqlConn = new SqlConnection(this.Config.ConnectionString);

            using (sqlConn)
            {
                sqlConn.Open();
                foreach (var contract in serviceContracts)
                {
                    try
                    {
                        ServiceResponse response;
                        string update = "Y"; // to differentiate between Insert or Update.
                        // The mapped SC_CONTRACT_MC object is used only for the lookup: its type
                        // name supplies the table and its Contract_Number supplies the filter
                        // value. The unmapped contract is what gets sent to the service.
                        var mapContract = Mapper.Map<SC_CONTRACT_MC>(contract);
                        // The lookup filters on Config.CompanyCode, while the service call passes
                        // contract.CompanyCode. The existence check therefore follows the
                        // configured company.
                        if (GenerateSelectStatement(mapContract, "Contract_Number", sqlConn) == 0)
                        {
                            response = service.UpdateServiceContract(
                                this.Config.AuthorizationId,
                                sessionGuid,
                                contract.CompanyCode,
                                contract,
                                update);
                        }
                        else
                        {
                            update = "N";
                            response = service.UpdateServiceContract(
                                this.Config.AuthorizationId,
                                sessionGuid,
                                contract.CompanyCode,
                                contract,
                                update);
                        }

                        if (response.IsSuccessful)
                        {
                            if (update == "Y")
                            {
                                successful++;
                            }
                            else
                            {
                                updated++;
                            }
                        }
                        else
                        {
                            this.Log.Error($"Servcie Contract ID {contract.ServiceDbId} failed to Insert/Update. Error: {response}");
                            failed++;
                        }
                    }
                    catch (Exception e)
                    {
                        this.Log.Error($"An error occurred when trying to download a service Contract", e);
                    }
                }
            }

            this.Log.Info($"Service contract: Inserted {successful}, Updated {updated}, Failed {failed}");

            return failed == 0;
        }

        /// <summary>
        /// Posts each job with its own company code and counts the outcomes. Nothing is sent back
        /// to the API for successful jobs.
        /// </summary>
        private bool DownloadJobs(Guid sessionGuid, IEnumerable<Job> jobs)
        {
            int successful = 0, failed = 0;
            this.Log.Info($"Downloading Jobs.");
            var service = new AddJobService(this.Config.BaseUrl);

            foreach (var job in jobs)
            {
                try
                {
                    var result = service.AddJobs(this.Config.AuthorizationId, sessionGuid, job.CompanyCode, job);

                    if (result.IsSuccessful)
                    {
                        successful++;
                    }
                    else
                    {
                        this.Log.Error($"Job ID {job.ServiceDbId} failed to insert. Error: {result}");
                        failed++;
                    }
                }
                catch (Exception e)
                {
                    this.Log.Error($"An error occurred when trying to download a Job.", e);
                }
            }

            this.Log.Info($"Job: Inserted {successful}, Failed {failed}");

            return failed == 0;
        }

        /// <summary>
        /// Same pattern as DownloadJobs, but for phases, using the phase service.
        /// </summary>
        private bool DownloadJobPhases(Guid sessionGuid, IEnumerable<JobPhase> jobPhases)
        {
            int successful = 0, failed = 0;
            this.Log.Info($"Downloading Job Phases.");
            var service = new AddPhaseService(this.Config.BaseUrl);

            foreach (var phase in jobPhases)
            {
                try
                {
                    var result = service.AddPhases(this.Config.AuthorizationId, sessionGuid, phase.CompanyCode, phase);

                    if (result.IsSuccessful)
                    {
                        successful++;
                    }
                    else
                    {
                        this.Log.Error($"Job Phase ID {phase.ServiceDbId} failed to insert. Error: {result}");
                        failed++;
                    }
                }
                catch (Exception e)
                {
                    this.Log.Error($"An error occurred when trying to download a Job phase.", e);
                }
            }

            this.Log.Info($"Job Phase: Inserted {successful}, Failed {failed}");

            return failed == 0;
        }

        private int GenerateSelectStatement<T>(T objectToSelect, string identityColumn, SqlConnection conn, SqlTransaction trans = null)
        {
            string identityParam = "@" + identityColumn;
            string compCode = "Company_Code";
            const string compCodeParam = "@companyCodeFilter";
            Type t = typeof(T);

            // Get the properties
            PropertyInfo[] pi = t.GetProperties();
            var paramList = new List<SqlParameter>();

            foreach (var p in pi)
            {
                if (p.Name == identityColumn)
                {
                    // For a string property, a null or whitespace value is normalized to an empty
                    // string. For other property types, a null value stays null.
                    var paramValue = p.GetValue(objectToSelect)?.ToString();

                    if (string.IsNullOrWhiteSpace(paramValue) && p.PropertyType == typeof(string))
                    {
                        paramValue = string.Empty;
                    }

                    paramList.Add(new SqlParameter(identityParam, paramValue));
                }
            }

            // A missing configured company code is sent as an empty string, so the filter then
            // matches only rows whose Company_Code is empty.
            paramList.Add(new SqlParameter(compCodeParam, this.Config.CompanyCode ?? string.Empty));
            var selectSQL = new SqlCommand("SELECT Count(*) FROM " + t.Name + " WITH (NOLOCK) WHERE " + identityColumn + " = " + identityParam + " and " + compCode + " = " + compCodeParam);
            selectSQL.Parameters.AddRange(paramList.ToArray());
            selectSQL.Connection = conn;
            // The transaction is attached only when supplied. SqlCommand requires this when its
            // connection has a pending local transaction.
            if (trans != null)
            {
                selectSQL.Transaction = trans;
            }

            // COUNT(*) comes back as a SQL int, so the cast to int is exact.
            return (int)selectSQL.ExecuteScalar();
        }

        /// <summary>
        /// Matches an onboarding rehire against existing employee rows. A missing company code is
        /// first filled in on the passed object from config. Each candidate gets one point per
        /// match on first name, last name, Code and birth date. The first candidate that is not
        /// active and scores at least 3 is updated and ends the method. For example, matching names
        /// and birth date with a different code scores 3, while names alone score 2 and the loop
        /// moves on to the next candidate.
        /// </summary>
        private EmployeeRehireStatus UpdateEmployeeRehireRecord(EmployeeOnBoard rehireEmplooyee)
        {
            if (rehireEmplooyee.CompanyCode == null)
            {
                rehireEmplooyee.CompanyCode = this.Config.CompanyCode;
            }

            const string selectScript = @"SELECT * 
                                            FROM [PR_EMPLOYEE_MASTER_1_MC] WITH (NOLOCK) 
                                            WHERE 
                                                Company_Code = @companyCode 
                                                AND 
                                                    (
                                                        UPPER(LTRIM(RTRIM(Employee_Code))) = @code 
                                                        OR
                                                            (
                                                                UPPER(LTRIM(RTRIM(First_Name))) = @fname 
                                                                AND 
                                                                UPPER(LTRIM(RTRIM(Last_Name))) = @lname
                                                            )
                                                    )";

            // Trimming and upper-casing the parameters mirrors UPPER(LTRIM(RTRIM())) on the
            // columns, so the query ignores case and surrounding spaces. Note that the query
            // matches on PurposedEmployeeCode, while the scoring below compares against Code.
            var selectParameters = new
            {
                code = rehireEmplooyee.PurposedEmployeeCode.Trim().ToUpper(),
                fname = rehireEmplooyee.First_Name.Trim().ToUpper(),
                lname = rehireEmplooyee.Last_Name.Trim().ToUpper(),
                companyCode = rehireEmplooyee.CompanyCode ?? string.Empty
            };


            using (SqlConnection conn = new SqlConnection(this.Config.ConnectionString))
            {
                conn.Open();
                // Dapper buffers query results by default, so Count() and the foreach below read
                // the same list without running the query again.
                IEnumerable<PR_EMPLOYEE_MASTER_1_MC> result = conn.Query<PR_EMPLOYEE_MASTER_1_MC>(selectScript, selectParameters);

                if (result.Any())
                {
                    this.Log.Info($"We found {result.Count()} Employees that are potential matches for the rehire of {rehireEmplooyee.First_Name} {rehireEmplooyee.Last_Name}.");
                    foreach (var employeeResult in result)
                    {
                        int resultCount = 0;

                        if (string.Equals(
                            employeeResult.First_Name.Trim(),
                            rehireEmplooyee.First_Name.Trim(),
                            StringComparison.CurrentCultureIgnoreCase))
                        {
                            resultCount++;
                        }

                        if (string.Equals(
                            employeeResult.Last_Name.Trim(),
                            rehireEmplooyee.Last_Name.Trim(),
                            StringComparison.CurrentCultureIgnoreCase))
                        {
                            resultCount++;
                        }

                        if (string.Equals(
                            employeeResult.Employee_Code.Trim(),
                            rehireEmplooyee.Code.Trim(),
                            StringComparison.CurrentCultureIgnoreCase))
                        {
                            resultCount++;
                        }

                        // This compares nullable dates, so two missing dates count as equal and
                        // still add a point. A date on only one side does not.
                        if (employeeResult.Employee_Date_List4?.Date == rehireEmplooyee.Birth_Date_List4?.Date)
                        {
                            resultCount++;
                        }

                        // The active-status check runs before the score check. An active row is
                        // skipped even with a full score of 4, and the loop continues to the next
                        // candidate.
                        if (employeeResult.Employment_Status == "A")
                        {
                            this.Log.Error($"Employee {employeeResult.Employee_Code} - Employee status failed validation. Employee is currently in an Active status.");
                        }
                        else if (resultCount >= 3)
                        {
                            // Employee_Date_List2 for rehire dates.
                            var updateSql = "UPDATE [PR_EMPLOYEE_MASTER_1_MC] SET Employment_Status = @employmentStatus,Employee_Date_List2 = @rehireDate WHERE Employee_Code = @employeeCode AND  Company_Code = @companyCode";
                            var updateResult = conn.Execute(
                                updateSql,
                                new
                                {
                                    employmentStatus = rehireEmplooyee.Employment_Status,
                                    rehireDate = rehireEmplooyee.Rehire_Date_List2,
                                    employeeCode = employeeResult.Employee_Code,
                                    companyCode = employeeResult.Company_Code
                                });
                            if (updateResult > 0)
                            {
                                this.Log.Info($"Successful Rehire update of Employee Code {employeeResult.Employee_Code} in Company {employeeResult.Company_Code}");
                                // These status fields are set on the incoming object because the
                                // report-back call below passes no requestResult, so every posted
                                // value comes from this object.
                                rehireEmplooyee.AddEmp_ReqStatus = true;
                                rehireEmplooyee.ResponseAddEmp_ReqMessage = "Success";
                                this.SetEmpoyeeOnboardDownloadFields(rehireEmplooyee);
                                return EmployeeRehireStatus.UpdateSuccess;
                            }

                            // The method returns on the first candidate whose update changes no
                            // rows. Later candidates are not tried.
                            this.Log.Error($"Employee {rehireEmplooyee.Code} - Rehire employee was found but the update statement failed. Update SQL: {updateSql}");
                            return EmployeeRehireStatus.UpdateFail;
                        }
                    }

                    // Reached when rows were found but none was both inactive and scored at least
                    // 3. The caller then neither inserts nor reports the employee.
                    this.Log.Error($"Employee {rehireEmplooyee.Code} - Employee failed rehire validation. Company: {rehireEmplooyee.CompanyCode} FirstName: {rehireEmplooyee.First_Name} LastName: {rehireEmplooyee.Last_Name} BirthDate: {rehireEmplooyee.Birth_Date_List4}");
                    return EmployeeRehireStatus.UpdateFail;
                }
            }

            this.Log.Info($"Employee {rehireEmplooyee.Code} - Employee marked as rehire found no matching Spectrum record, employee will be inserted into Spectrum. Company: {rehireEmplooyee.CompanyCode} FirstName: {rehireEmplooyee.First_Name} LastName: {rehireEmplooyee.Last_Name} BirthDate: {rehireEmplooyee.Birth_Date_List4}");
            // The onboarding caller treats this result as a signal to insert the employee as new.
            return EmployeeRehireStatus.NoMatchesFound;
        }

        /// <summary>
        /// Updates the row for the request's Employee_Code and Company_Code directly, with no
        /// matching step. It sets the status and rehire date and clears Employee_Date_List3. An
        /// update that changes no rows returns UpdateFail without logging anything.
        /// </summary>
        private EmployeeRehireStatus UpdateEmployeeRehireRecord(EmployeeServiceRequestObject rehireEmployee)
        {
            using (SqlConnection conn = new SqlConnection(this.Config.ConnectionString))
            {
                conn.Open();
                var updateSql =
                   "UPDATE [PR_EMPLOYEE_MASTER_1_MC] SET Employment_Status = @employmentStatus,Employee_Date_List2 = @rehireDate,Employee_Date_List3 = NULL WHERE Employee_Code = @employeeCode AND  Company_Code = @companyCode";
                var updateResult = conn.Execute(
                    updateSql,
                    new
                    {
                        employmentStatus = rehireEmployee.Employment_Status,
                        rehireDate = rehireEmployee.Rehire_Date_List2,
                        employeeCode = rehireEmployee.Employee_Code,
                        companyCode = rehireEmployee.Company_Code
                    });
                if (updateResult > 0)
                {
                    this.Log.Info($"Successful Rehire update of Employee Code {rehireEmployee.Employee_Code} in Company {rehireEmployee.Company_Code}");
                    return EmployeeRehireStatus.UpdateSuccess;
                }

                return EmployeeRehireStatus.UpdateFail;
            }
        }

        /// <summary>
        /// Posts an onboarding record's outcome back to the API. Each field takes the
        /// null-propagated value from requestResult and falls back to the onboarding record when
        /// that value is null. When requestResult is omitted, as on the rehire path, every value
        /// comes from employeeOnBoard.
        /// </summary>
        private async Task SetEmpoyeeOnboardDownloadFields(
            EmployeeOnBoard employeeOnBoard,
            EmployeeServiceRequestObject requestResult = null)
        {
            await this.ApiCommunicator.PostAsync(
                $"api/Organization/{this.OrganizationId}/Partners/SeltaZa/SetEmployeeDownloadFields",
                new SeltaZaObjectProcessor.EmployeeParameters
                {
                    ServiceDbId = employeeOnBoard.ServiceDbId,
                    PurposedEmployeeCode = requestResult?.PurposedEmployeeCode ?? employeeOnBoard.PurposedEmployeeCode,
                    AddEmp_ReqStatus = requestResult?.AddEmp_ReqStatus ?? employeeOnBoard.AddEmp_ReqStatus,
                    ResponseAddEmp_ReqMessage = requestResult?.ResponseAddEmp_ReqMessage ?? employeeOnBoard.ResponseAddEmp_ReqMessage,
                    UpdateEmp_PersonalStatus = requestResult?.UpdateEmp_PersonalStatus ?? employeeOnBoard.UpdateEmp_PersonalStatus,
                    ResponseUpdateEmp_PersonalMessage = requestResult?.ResponseUpdateEmp_PersonalMessage ?? employeeOnBoard.ResponseUpdateEmp_PersonalMessage,
                    UpdateEmp_PR_TaxStatus = requestResult?.UpdateEmp_PR_TaxStatus ?? employeeOnBoard.UpdateEmp_PR_TaxStatus,
                    ResponseUpdateEmp_PR_TaxMessage = requestResult?.ResponseUpdateEmp_PR_TaxMessage ?? employeeOnBoard.ResponseUpdateEmp_PR_TaxMessage,
                    UpdateEmp_ReqStatus = requestResult?.UpdateEmp_ReqStatus ?? employeeOnBoard.UpdateEmp_ReqStatus,
                    ResponseUpdateEmp_ReqMessage = requestResult?.ResponseUpdateEmp_ReqMessage ?? employeeOnBoard.ResponseUpdateEmp_ReqMessage,
                });
        }
    }
}
