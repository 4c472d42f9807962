/*
 * Reads records from a Sage 100 Contractor SQL Server database and sends them, one category at a
 * time, through the inherited UploadAsZipFiles. RunAsync wraps Upload. Upload opens one
 * SqlConnection and builds a DatabaseGateway and an AccountsService on it. For each category whose
 * Config flag is true, it loads rows, converts them with the AutoMapper instance from
 * Sage100ContractorMapper, and awaits the upload of the resulting array. Sections run one after
 * another in source order, so an exception in any load, map or upload skips every later section
 * and reaches RunAsync, which logs it and rethrows. AP payments are shaped by GetSdbApPayments
 * instead of the mapper, and SageDebug and SageError write only when VerboseLogging is true.
 */
namespace PriviNia.Partners.Sage100Contractor
{
    using AutoMapper;
    using System;
    using Core.ApiClient;
    using System.ComponentModel.Composition;
    using System.Data;
    using System.Data.SqlClient;
    using System.Threading.Tasks;
    using System.Linq;
    using System.Collections.Generic;
    using Core.Plugins.ServiceRunner;
    using Database.DatabaseHelpers;
    using Core.ApiSystemModels;
    using Processors.ServiceRunners.Upload;
    using ConfigModels;
    using Database.TransactionScripts;
    using Models;
    using Database.DatabaseModels;
    using Newtonsoft.Json;
    using GnetLogger.Models;
    using Dapper;

    /// <summary>
    /// Registers the runner under ServiceName with Sage100ContractorStreamUploadConfig, the same
    /// type given as the base class's generic argument, whose flags and connection string Upload
    /// reads through Config.
    /// </summary>
    [ServiceRunner(Sage100StreamUploader.ServiceName, typeof(Sage100ContractorStreamUploadConfig))]
    public class Sage100StreamUploader : ConnectorUploadServiceRunner<Sage100ContractorStreamUploadConfig>
    {
        /// <summary>
        /// Used as the name in the ServiceRunner attribute above, so changing this value changes
        /// the name the runner is registered under.
        /// </summary>
        public const string ServiceName = "Sage100C Stream Uploader - CService";

        /// <summary>
        /// MEF uses this constructor and fills each parameter from the export with the matching
        /// contract name. The job id and API communicator go to the base class together with the
        /// fixed "Sage100Contractor" string, and the body adds nothing.
        /// </summary>
        [ImportingConstructor]
        public Sage100StreamUploader(
            [Import("serviceConfiguration")]
            ServiceConfigurationBase serviceConfiguration,
            [Import("apiCommunicator")]
            IPriviNiaApiCommunicator apiCommunicator,
            [Import("jobId")]
            Guid jobId)
            : base(serviceConfiguration, jobId, apiCommunicator, "Sage100Contractor")
        {

        }

        /// <summary>
        /// Entry point the runner calls. All work happens in Upload, and the "Finished" line is
        /// logged only when Upload completes without throwing.
        /// </summary>
        public override async Task RunAsync()
        {
            SageDebug("Constructing Sage100StreamUploader...");
            SageDebug("Started RunAsync()...");
            // Any exception from any upload section lands here, because Upload does not catch
            // anything itself.
            try
            {
                await this.Upload();
            }
            catch (Exception ex)
            {
                // Logs the short message first and then the full ToString text, which adds the
                // exception type and stack trace. SageError splits that longer text into separate
                // log lines.
                SageError(ex.Message);
                SageError(ex.ToString());
                // A bare throw rethrows the same exception with its original stack trace, so the
                // caller still sees the run fail after logging.
                throw;
            }
            SageDebug("Finished RunAsync()...");
        }

        /// <summary>
        /// Public so it can be awaited directly as well as through RunAsync. In each enabled
        /// section it reads a full table or query, maps it, and awaits one upload per record type
        /// before moving to the next section.
        /// </summary>
        public async Task Upload()
        {
            SageDebug("Started Upload()...");
            SageDebug("Instantiating mapper...");
            // One mapper instance serves every category below, so each source-to-model pair used
            // here must be configured in Sage100ContractorMapper, or that Map call fails when its
            // section runs.
            var mapper = Sage100ContractorMapper.GetMapper();

            SageDebug("Starting database uploads");
            // Because of the null-conditional access, a null Config gives a null connection string
            // here, and every flag test below then compares null with true and skips its section.
            string source = this.Config?.Sage100ContractorDbConnectionString;
            
            // The using block owns the connection. The gateway, accountsService and the Dapper
            // queries further down all share it, and it is disposed only after the last section.
            // GetSdbApPayments opens separate connections of its own.
            using (var connection = new SqlConnection(source))
            {
                // DatabaseGateway wraps this connection. Its GetAll and its Connection property
                // are the data source for every section except the two account sections.
                var databaseGateway = new DatabaseGateway(connection);
                var accountsService = new AccountsService(databaseGateway);

                SageDebug($"Config?.UploadClients:    {this.Config?.UploadClients}");
                // Comparing with true runs the block only when Config exists and the flag is true.
                // A false or null flag skips the read as well as the upload, so disabled
                // categories cost no queries.
                if (this.Config?.UploadClients == true)
                {
                    var dbClients = databaseGateway.GetAll<Database.DatabaseModels.Client>();
                    var clients = mapper.Map<IEnumerable<Models.Client>>(dbClients);
                    // ToArray materializes the mapped sequence so the upload gets a fixed array
                    // rather than a lazy enumerable.
                    await this.UploadAsZipFiles(clients.ToArray());
                }

                SageDebug($"Config?.UploadVendors:    {this.Config?.UploadVendors}");
                if (this.Config?.UploadVendors == true)
                {
                    var dbVendors = databaseGateway.GetAll<Database.DatabaseModels.Vendor>();
                    var vendors = mapper.Map<IEnumerable<Models.Vendor>>(dbVendors);
                    await this.UploadAsZipFiles(vendors.ToArray());
                }

                SageDebug($"Config?.UploadEmployees:  {this.Config?.UploadEmployees}");
                if (this.Config?.UploadEmployees == true)
                {
                    var dbEmployees = databaseGateway.GetAll<Database.DatabaseModels.Employee>();
                    var employees = mapper.Map<IEnumerable<Models.Employee>>(dbEmployees);
                    await this.UploadAsZipFiles(employees.ToArray());
                }

                SageDebug($"Config?.UploadEquipments: {this.Config?.UploadEquipments}");
                if (this.Config?.UploadEquipments == true)
                {
                    var dbEmployees = databaseGateway.GetAll<Database.DatabaseModels.Equipment>();
                    var employees = mapper.Map<IEnumerable<Models.Equipment>>(dbEmployees);
                    await this.UploadAsZipFiles(employees.ToArray());
                }

                SageDebug($"Config?.UploadCostCodes: {this.Config?.UploadCostCodes}");
                if (this.Config?.UploadCostCodes == true)
                {
                    var dbCostCodes = databaseGateway.GetAll<Database.DatabaseModels.CostCode>();
                    var costCodes = mapper.Map<IEnumerable<Models.CostCode>>(dbCostCodes);
                    await this.UploadAsZipFiles(costCodes.ToArray());
                }

                SageDebug($"Config?.UploadJobs: {this.Config?.UploadJobs}");
                if (this.Config?.UploadJobs == true)
                {
                    var dbJobs = databaseGateway.GetAll<Database.DatabaseModels.Job>();
                    var clients = mapper.Map<IEnumerable<Models.Job>>(dbJobs);
                    await this.UploadAsZipFiles(clients.ToArray());
                }

                SageDebug($"Config?.UploadCostDivisions: {this.Config?.UploadCostDivisions}");
                if (this.Config?.UploadCostDivisions == true)
                {
                    var dbDivision = databaseGateway.GetAll<Database.DatabaseModels.Division>();
                    var clients = mapper.Map<IEnumerable<Models.Division>>(dbDivision);
                    await this.UploadAsZipFiles(clients.ToArray());
                }

                SageDebug($"Config?.UploadARInvoices: {this.Config?.UploadARInvoices}");
                if (this.Config?.UploadARInvoices == true)
                {
                    // AR invoices are uploaded before their line items. Both run under the one
                    // UploadARInvoices flag, so enabling it always sends both record types.
                    var dbInsurances = databaseGateway.GetAll<Database.DatabaseModels.ArInvoice>();
                    var insurances = mapper.Map<IEnumerable<Models.ArInvoice>>(dbInsurances);
                    await this.UploadAsZipFiles(insurances.ToArray());

                    var dbInsuranceItemLines = databaseGateway.GetAll<Database.DatabaseModels.ArInvoiceLineItem>();
                    var insuranceItemLines = mapper.Map<IEnumerable<Models.ArInvoiceLine>>(dbInsuranceItemLines);
                    await this.UploadAsZipFiles(insuranceItemLines.ToArray());
                }
                            
                SageDebug($"Config?.UploadVendors:    {this.Config?.UploadVendors}");
                if (this.Config?.UploadVendors == true)
                {
                    var dbVendors = databaseGateway.GetAll<Database.DatabaseModels.Vendor>();
                    var vendors = mapper.Map<IEnumerable<Models.Vendor>>(dbVendors);
                    await this.UploadAsZipFiles(vendors.ToArray());
                }

                SageDebug($"Config?.UploadAccountRanges: {this.Config?.UploadAccountRanges}");
                if (this.Config?.UploadAccountRanges == true)
                {
                    // Account ranges come from AccountsService rather than a plain GetAll. The
                    // Count in the log below enumerates the mapped sequence before ToArray is
                    // called.
                    var dbAccounts = accountsService.GetAccountRanges();
                    var accounts = mapper.Map<IEnumerable<Models.AccountRange>>(dbAccounts);
                    SageDebug($"AccountRange Count: {accounts.Count()}");
                    await this.UploadAsZipFiles(accounts.ToArray());
                }

                SageDebug($"Config?.UploadDedicatedAccounts: {this.Config?.UploadDedicatedAccounts}");
                if (this.Config?.UploadDedicatedAccounts == true)
                {
                    // Dedicated accounts also go through AccountsService and follow the same map,
                    // log count and upload steps as the ranges above.
                    var dbAccounts = accountsService.GetDedicatedAccounts();
                    var accounts = mapper.Map<IEnumerable<Models.DedicatedAccount>>(dbAccounts);
                    SageDebug($"DedicatedAccount Count: {accounts.Count()}");
                    await this.UploadAsZipFiles(accounts.ToArray());
                }

                SageDebug($"Config?.UploadStateTax: {this.Config?.UploadStateTax}");
                if (this.Config?.UploadStateTax == true)
                {
                    // State tax, tax districts and tax entities each follow the plain GetAll, map,
                    // log and upload pattern, and each is controlled by its own flag.
                    var dbStateTax = databaseGateway.GetAll<Database.DatabaseModels.StateTax>();
                    var stateTax = mapper.Map<IEnumerable<Models.StateTax>>(dbStateTax);
                    SageDebug($"StateTax Count: {stateTax.Count()}");
                    await this.UploadAsZipFiles(stateTax.ToArray());
                }

                SageDebug($"Config?.UploadTaxDistricts: {this.Config?.UploadTaxDistricts}");
                if (this.Config?.UploadTaxDistricts == true)
                {
                    var dbTaxDistrict = databaseGateway.GetAll<Database.DatabaseModels.TaxDistrict>();
                    var taxDistrict = mapper.Map<IEnumerable<Models.TaxDistrict>>(dbTaxDistrict);
                    SageDebug($"TaxDistrict Count: {taxDistrict.Count()}");
                    await this.UploadAsZipFiles(taxDistrict.ToArray());
                }

                SageDebug($"Config?.UploadTaxEntity: {this.Config?.UploadTaxEntity}");
                if (this.Config?.UploadTaxEntity == true)
                {
                    var dbStateTax = databaseGateway.GetAll<Database.DatabaseModels.TaxEntity>();
                    var stateTax = mapper.Map<IEnumerable<Models.TaxEntity>>(dbStateTax);
                    SageDebug($"TaxEntity Count: {stateTax.Count()}");
                    await this.UploadAsZipFiles(stateTax.ToArray());
                }
                
                SageDebug($"Config?.UploadLedgerAccounts: {this.Config?.UploadLedgerAccounts}");
                // This section sends three record types in a fixed order: ledger accounts, then
                // the subaccounts that belong to them, then ledger setup values.
                if (this.Config?.UploadLedgerAccounts == true)
                {                    
                    // get full list of all ledger accounts & subaccounts (two different tables)
                    var dbLedgerAccount = databaseGateway.GetAll<Database.DatabaseModels.LedgerAccount>();
                    var ledgerAccount = mapper.Map<IEnumerable<Models.LedgerAccount>>(dbLedgerAccount);

                    // Each mapped account gets a VelrilinAccountTypeId looked up by
                    // AccountsService before the ledger accounts are uploaded below. Each lookup
                    // is a separate call, so this is one call per account.
                    foreach (var account in ledgerAccount)
                    {
                        int accountRecNum = 0;
                        SageDebug($"Trying to find account type for {account.Id}");

                        // Only numeric Ids are looked up. For example, an Id of "1200" parses to
                        // 1200 and is passed to the lookup, while an Id such as "A-1" fails
                        // TryParse and the account keeps whatever type id the mapper gave it.
                        if (Int32.TryParse(account.Id, out accountRecNum))
                        {
                            // The lookup returns a nullable int, and null is assigned as is, so an
                            // account with no matching type is still uploaded.
                            int? accType = accountsService.GetVelrilinAccountTypeId(accountRecNum);
                            account.VelrilinAccountTypeId = accType;
                            SageDebug($"Account type id {accType} assigned to record {accountRecNum}");
                        }
                    }

                    SageDebug($"LedgerAccount Count: {ledgerAccount.Count()}");
                    await this.UploadAsZipFiles(ledgerAccount.ToArray());

                    // Keeps only subaccounts whose ControlAccount is the AccountNum of a ledger
                    // account with a non-zero SubsidiaryType. For example, with accounts 1000
                    // (SubsidiaryType 0) and 1200 (SubsidiaryType 2), only subaccounts controlled
                    // by 1200 are kept. The filter uses the database rows in dbLedgerAccount, not
                    // the mapped models.
                    var dbLedgerSubaccount = databaseGateway
                        .GetAll<Database.DatabaseModels.LedgerSubaccount>()
                        .Where(sa => dbLedgerAccount
                            .Where(l => l.SubsidiaryType != 0)
                            .Select(l => l.AccountNum)
                            .ToList().Contains(sa.ControlAccount));

                    var ledgerSubaccount = mapper.Map<IEnumerable<Models.LedgerSubaccount>>(dbLedgerSubaccount);
                    SageDebug($"LedgerSubaccount Count: {ledgerSubaccount.Count()}");
                    await this.UploadAsZipFiles(ledgerSubaccount.ToArray());

                    // Setup values are read and uploaded whole, with no link to the accounts above
                    // other than sharing this flag.
                    var dbLedgerSetupValues = databaseGateway.GetAll<Database.DatabaseModels.LedgerSetupValues>();
                    var ledgerSetupValues = mapper.Map<IEnumerable<Models.LedgerSetupValues>>(dbLedgerSetupValues);
                    SageDebug($"LedgerSetupValues Count: {ledgerSetupValues.Count()}");
                    await this.UploadAsZipFiles(ledgerSetupValues.ToArray());
                }

                SageDebug($"Config?.UploadParts: {this.Config?.UploadParts}");
                if (this.Config?.UploadParts == true)
                {
                    var dbParts = databaseGateway.GetAll<Database.DatabaseModels.Part>();
                    var parts = mapper.Map<IEnumerable<Models.Part>>(dbParts);
                    SageDebug($"Parts Count: {parts.Count()}");
                    await this.UploadAsZipFiles(parts.ToArray());
                }

                SageDebug($"Config?.UploadCostTypes: {this.Config?.UploadCostTypes}");
                if (this.Config?.UploadCostTypes == true)
                {
                    var dbCostTypes = databaseGateway.GetAll<Database.DatabaseModels.CostType>();
                    var costTypes = mapper.Map<IEnumerable<Models.CostType>>(dbCostTypes);
                    SageDebug($"Cost Types Count: {costTypes.Count()}");
                    await this.UploadAsZipFiles(costTypes.ToArray());
                }

                SageDebug($"Config?.UploadApInvoices: {this.Config?.UploadApInvoices}");
                if (this.Config?.UploadApInvoices == true)
                {
                    var dbInsurances = databaseGateway.GetAll<Database.DatabaseModels.ApInvoice>();
                    var insurances = mapper.Map<IEnumerable<Models.ApInvoice>>(dbInsurances);
                    SageDebug($"ApInvoices Count: {insurances.Count()}");
                    await this.UploadAsZipFiles(insurances.ToArray());
                }

                SageDebug($"Config?.UploadApInvoiceLineItems: {this.Config?.UploadApInvoiceLineItems}");
                if (this.Config?.UploadApInvoiceLineItems == true)
                {
                    var dbInsurances = databaseGateway.GetAll<Database.DatabaseModels.ApInvoiceLineItem>();
                    var insurances = mapper.Map<IEnumerable<Models.ApInvoiceLineItem>>(dbInsurances);
                    SageDebug($"ApInvoiceLineItems Count: {insurances.Count()}");
                    await this.UploadAsZipFiles(insurances.ToArray());
                }

                SageDebug($"Config?.UploadArPayments: {this.Config?.UploadArPayments}");
                if (this.Config?.UploadArPayments == true)
                {
                    var payments = databaseGateway.GetAll<Database.DatabaseModels.ArPayment>();
                    var dbPayments = mapper.Map<IEnumerable<Models.ArPayment>>(payments);
                    SageDebug($"AR Payments Count: {dbPayments.Count()}");
                    await this.UploadAsZipFiles(dbPayments.ToArray());
                }

                SageDebug($"Config?.UploadApPayments: {this.Config?.UploadApPayments}");
                if (this.Config?.UploadApPayments == true)
                {
                    var payments = databaseGateway.GetAll<Database.DatabaseModels.ApPayment>();
                    // AP payments skip the mapper. GetSdbApPayments collapses the rows and builds
                    // the models itself, and the count logged is that of the collapsed list.
                    var dbPayments = GetSdbApPayments(payments);
                    SageDebug($"ApPayments Count: {dbPayments.Count()}");
                    await this.UploadAsZipFiles(dbPayments.ToArray());
                }

                SageDebug($"Config?.UploadJobCostCodes: {this.Config?.UploadJobCostCodes}");
                if (this.Config?.UploadJobCostCodes == true)
                {
                    // Runs raw SQL through Dapper on the gateway's connection and returns one
                    // JobCostCode per distinct row of budget lines joined to their cost codes. The
                    // inner join drops budget lines whose cost code has no match. Code is cast to
                    // nvarchar, IsActive is always 1, and HasBudgetedLabor is 0 when labbdg is
                    // 0.00 and 1 otherwise. For example, labbdg 125.50 gives 1.
                    var JobCostCodes = databaseGateway.Connection.Query<Database.DatabaseModels.JobCostCode>(@"
                        select distinct 
                              bl._idnum as [Id]
                             ,bl.recnum as [JobId]
                             ,cast(cstcde as nvarchar) as [Code]
                             ,c.cdenme as [Desc]
                             ,c.untdsc as [Unit]
                             ,bl.phsnum as [Phase]
                             ,cast(1 as bit) as [IsActive],
							 c.cmpcde as [CompCode1],
							 c.cmpcd2 as [CompCode2],
                             (CASE bl.labbdg WHEN 0.00 THEN 0 ELSE 1 END) AS HasBudgetedLabor
                         from [dbo].[bdglin] bl
                         inner join cstcde c on bl.cstcde = c.recnum
                        ");

                    // Maps straight to an array, which is why Length is used for the count.
                    var costCodes = mapper.Map<Models.JobCostCodes[]>(JobCostCodes);

                    SageDebug($"JobsCostCodes Count: {costCodes.Length}");
                    await this.UploadAsZipFiles(costCodes.ToArray());

                    // Cost codes from prime change order lines in pmcgln. Each line is joined to
                    // its cost code, and through _idref to its change order in prmchg, which
                    // supplies JobId, Phase and ChangeOrderStatus. A line with no matching cost
                    // code or change order is dropped by the inner joins. HasBudgetedLabor is 1
                    // only when csttyp is 2.
                    var changeOrderPrimeDetailCostCodes = databaseGateway.Connection.Query<Database.DatabaseModels.ChangeOrderCostCode>(@"
						 select pl._idnum as [Id],
								pco.jobnum as [JobId],
								cast(pl.cstcde as nvarchar) as [Code],
								c.cdenme as [Desc],
								c.untdsc as [Unit],
								pco.phsnum as [Phase],
								cast(1 as bit) as [IsActive],
								c.cmpcde as [CompCode1],
								c.cmpcd2 as [CompCode2],
								(CASE pl.csttyp WHEN 2 THEN 1 ELSE 0 END) AS HasBudgetedLabor,
                                pco.status as [ChangeOrderStatus]
						 FROM pmcgln pl
						 inner join cstcde c on pl.cstcde = c.recnum
						 inner join prmchg pco on pco._idnum = pl._idref");

                    var changeOrderPrimeDetailCostCodesMapped = mapper.Map<Models.ChangeOrderPrimeDetailCostCode[]>(changeOrderPrimeDetailCostCodes);

                    SageDebug($"Cost Codes from Change Order Prime Detail: {changeOrderPrimeDetailCostCodesMapped.Length}");
                    await this.UploadAsZipFiles(changeOrderPrimeDetailCostCodesMapped.ToArray());

                    // Same columns and row type as the prime query above, but read from sbcgln
                    // lines. The rows are mapped to ChangeOrderDetailCostCode instead, so the two
                    // sets are uploaded as different record types.
                    var changeOrderBudgetAndSubDetailCostCodes = databaseGateway.Connection.Query<Database.DatabaseModels.ChangeOrderCostCode>(@"
                         select sl._idnum as [Id],
								pco.jobnum as [JobId],
								cast(sl.cstcde as nvarchar) as [Code],
								c.cdenme as [Desc],
								c.untdsc as [Unit],
								pco.phsnum as [Phase],
								cast(1 as bit) as [IsActive],
								c.cmpcde as [CompCode1],
								c.cmpcd2 as [CompCode2],
								(CASE sl.csttyp WHEN 2 THEN 1 ELSE 0 END) AS HasBudgetedLabor,
                                pco.status as [ChangeOrderStatus]
						 FROM sbcgln sl
						 inner join cstcde c on sl.cstcde = c.recnum
						 inner join prmchg pco on pco._idnum = sl._idref");

                    var changeOrderBudgetAndSubDetailCostCodesMapped = mapper.Map<Models.ChangeOrderDetailCostCode[]>(changeOrderBudgetAndSubDetailCostCodes);

                    SageDebug($"Cost Codes from Change Order Budget and Sub Detail: {changeOrderBudgetAndSubDetailCostCodesMapped.Length}");
                    await this.UploadAsZipFiles(changeOrderBudgetAndSubDetailCostCodesMapped.ToArray());
                }

                SageDebug($"Config?.UploadJobPhases: {this.Config?.UploadJobPhases}");
                if (this.Config?.UploadJobPhases == true)
                {
                    var dbJobPhases = databaseGateway.GetAll<Database.DatabaseModels.JobPhase>();
                    // Job phases, payroll positions, budgets and pay groups map directly to
                    // arrays. ToArray then makes a copy before each upload.
                    var jobPhases = mapper.Map<Models.JobPhase[]>(dbJobPhases);
                    SageDebug($"JobPhase Count: {jobPhases.Length}");
                    await this.UploadAsZipFiles(jobPhases.ToArray());
                }

                SageDebug($"Config?.UploadPayrollPositions: {this.Config?.UploadPayrollPositions}");
                if (this.Config?.UploadPayrollPositions == true)
                {
                    var dbPayrollPositions = databaseGateway.GetAll<Database.DatabaseModels.PayrollPosition>();
                    var payrollPositions = mapper.Map<Models.PayrollPosition[]>(dbPayrollPositions);
                    SageDebug($"PayrollPosition Count: {payrollPositions.Length}");
                    await this.UploadAsZipFiles(payrollPositions.ToArray());
                }

                SageDebug($"Config?.UploadBudgets: {this.Config?.UploadBudgets}");
                if (this.Config?.UploadBudgets == true)
                {
                    // Budgets are uploaded before their line items, and both are under the one
                    // UploadBudgets flag.
                    var dbBudgets = databaseGateway.GetAll<Database.DatabaseModels.Budget>();
                    var budgets = mapper.Map<Models.Budget[]>(dbBudgets);
                    SageDebug($"Budget Count: {budgets.Length}");
                    await this.UploadAsZipFiles(budgets.ToArray());

                    var dbBudgetLineItems = databaseGateway.GetAll<Database.DatabaseModels.BudgetLineItem>();
                    var budgetLineItems = mapper.Map<Models.BudgetLineItem[]>(dbBudgetLineItems);
                    SageDebug($"BudgetLineItem Count: {budgetLineItems.Length}");
                    await UploadAsZipFiles(budgetLineItems.ToArray());
                }

                SageDebug($"Config?.UploadPayGroups: {this.Config?.UploadPayGroups}");
                if (this.Config?.UploadPayGroups == true)
                {
                    var dbPayGroups = databaseGateway.GetAll<Database.DatabaseModels.PayGroup>();
                    var payGroups = mapper.Map<Models.PayGroup[]>(dbPayGroups);
                    SageDebug($"PayGroup Count: {payGroups.Length}");
                    await this.UploadAsZipFiles(payGroups.ToArray());
                }

                SageDebug($"Config?.UploadChangeOrders: {this.Config?.UploadChangeOrders}");
                if (this.Config?.UploadChangeOrders == true)
                {
                    // Change orders go out in three calls, in this order: headers, then prime
                    // change details, then budget and sub change details.
                    var dbChangeOrders = databaseGateway.GetAll<Database.DatabaseModels.ChangeOrder>();
                    var changeOrders = mapper.Map<Models.ChangeOrder[]>(dbChangeOrders);
                    SageDebug($"ChangeOrder Count: {changeOrders.Length}");
                    await UploadAsZipFiles(changeOrders.ToArray());

                    var dbPrimeChangeDetails = databaseGateway.GetAll<Database.DatabaseModels.PrimeChangeDetail>();
                    var primeChangeDetails = mapper.Map<Models.PrimeChangeDetail[]>(dbPrimeChangeDetails);
                    SageDebug($"PrimeChangeDetail Count: {primeChangeDetails.Length}");
                    await UploadAsZipFiles(primeChangeDetails.ToArray());

                    var dbBudgetAndSubChangeDetails = databaseGateway.GetAll<Database.DatabaseModels.BudgetAndSubChangeDetail>();
                    var budgetAndSubChangeDetails = mapper.Map<Models.BudgetAndSubChangeDetail[]>(dbBudgetAndSubChangeDetails);
                    SageDebug($"BudgetAndSubChangeDetail Count: {budgetAndSubChangeDetails.Length}");
                    await UploadAsZipFiles(budgetAndSubChangeDetails.ToArray());
                }

                SageDebug($"Config?.UploadSubcontracts: {this.Config?.UploadSubcontracts}");
                if (this.Config?.UploadSubcontracts == true)
                {
                    // Subcontracts and then their line items. No counts are logged for this
                    // section or for purchase orders.
                    var dbSubcontracts = databaseGateway.GetAll<Database.DatabaseModels.Subcontract>();
                    var subcontracts = mapper.Map<IEnumerable<Models.Subcontract>>(dbSubcontracts);
                    await UploadAsZipFiles(subcontracts.ToArray());

                    var dbSubcontractLineItems = databaseGateway.GetAll<Database.DatabaseModels.SubcontractLineItem>();
                    var subcontractLineItems = mapper.Map<IEnumerable<Models.SubcontractLineItem>>(dbSubcontractLineItems);
                    await UploadAsZipFiles(subcontractLineItems.ToArray());
                }

                SageDebug($"Config?.UploadPurchaseOrders: {this.Config?.UploadPurchaseOrders}");
                if (this.Config?.UploadPurchaseOrders == true)
                {
                    // Purchase orders are uploaded before their line items. This is the last
                    // section before the connection is disposed.
                    var dbPurchaseOrders = databaseGateway.GetAll<Database.DatabaseModels.PurchaseOrder>();
                    var pos = mapper.Map<IEnumerable<Models.PurchaseOrder>>(dbPurchaseOrders);
                    await UploadAsZipFiles(pos.ToArray());

                    var dbPurchaseOrderLineItems = databaseGateway.GetAll<Database.DatabaseModels.PurchaseOrderLineItem>();
                    var purchaseOrderLineItems = mapper.Map<IEnumerable<Models.PurchaseOrderLineItem>>(dbPurchaseOrderLineItems);
                    await UploadAsZipFiles(purchaseOrderLineItems.ToArray());
                }
            }

            // Logged after the using block, so it appears only when every enabled section has
            // finished without an exception.
            SageDebug("Finished database uploads");
        }

        /// <summary>
        /// Collapses database AP payment rows into upload models. Only the fields set below reach
        /// the result, and the mapper is not used.
        /// </summary>
        private IEnumerable<Models.ApPayment> GetSdbApPayments(IEnumerable<Database.DatabaseModels.ApPayment> dbApPayments)
        {
            // The result list is filled in the order of the grouped payments and returned as
            // IEnumerable.
            IList<Models.ApPayment> allLines = new List<Models.ApPayment>();

            // group by
            var groupByPayments = dbApPayments.GroupBy(g => new { g.AccountPaymentReference, g.Description }).Select(g => g.First());

            // Keeps only the first row of each distinct pair of AccountPaymentReference and
            // Description. For example, rows (10, "X"), (10, "X") and (10, "Y") give two payments,
            // and the first (10, "X") row supplies the Id.
            foreach (var dbApPayment in groupByPayments)
            {
                // Each grouped payment opens and disposes its own SqlConnection, built from the
                // same config string that Upload uses.
                using (var connection = new SqlConnection(this.Config?.Sage100ContractorDbConnectionString))
                {
                    var databaseGateway = new DatabaseGateway(connection);

                    var ledgerTrasnaction = databaseGateway
                        .GetAll<Database.DatabaseModels.LedgerTransaction>()
                        .FirstOrDefault(t => t.LinkNum == dbApPayment.LedgerRefNumber);

                    var ledgerTrasnactionLine = databaseGateway
                        .GetAll<Database.DatabaseModels.LedgerTransactionLine>()
                        .FirstOrDefault(t => ledgerTrasnaction != null && t.LedgerTransId == ledgerTrasnaction.Id && t.Subaccount != null && t.Subaccount != ledgerTrasnaction.Vendor);
                }

                // The reference is converted with ToString into the model's string field, and
                // Description is copied unchanged from the kept row.
                allLines.Add(new Models.ApPayment
                {
                    Id = dbApPayment.Id.ToString(),
                    AccountPaymentReference = dbApPayment.AccountPaymentReference.ToString(),
                    Description = dbApPayment.Description
                });
            }

            return allLines;
        }

        /// <summary>
        /// Public entry that lets other code send any set of objects through the same upload path.
        /// obects is materialized with ToArray first, so a null argument throws
        /// ArgumentNullException from LINQ before any upload starts.
        /// </summary>
        public async Task ExternalUploadAsZipFiles(IEnumerable<object> obects)
        {
            await this.UploadAsZipFiles(obects.ToArray());
        }

        /// <summary>
        /// Writes debug output only when Config exists and VerboseLogging is true. Otherwise the
        /// message is dropped, and nothing else in this class depends on the logging.
        /// </summary>
        private void SageDebug(string message)
        {
            if(this.Config?.VerboseLogging == true)
            {
                // Splits on Environment.NewLine only, which is "\r\n" on Windows. A message whose
                // lines are separated by a different line ending stays one line.
                string[] lines = message.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

                // For example, "a" + Environment.NewLine + "b" splits into two lines, giving four
                // Debug calls: a banner, "Sage100CUpDebug: a", "Sage100CUpDebug: b", then a
                // banner. A single-line message gives one call with no banners.
                bool multilineMessage = lines.Length > 1;

                if (multilineMessage)
                {
                    this.Log.Debug("Sage100CUpDebug: ************************************************");
                }

                foreach (var line in lines)
                {
                    this.Log.Debug("Sage100CUpDebug: " + line);
                }

                if (multilineMessage)
                {
                    this.Log.Debug("Sage100CUpDebug: ************************************************");
                }
            }
        }

        /// <summary>
        /// Mirrors SageDebug but writes with Log.Error and the "Sage100CError: " prefix. It is
        /// gated on VerboseLogging as well, so with that flag off, the exception text from RunAsync
        /// is not written here, although it is still rethrown.
        /// </summary>
        private void SageError(string message)
        {
            if (this.Config?.VerboseLogging == true)
            {
                // Exception.ToString from RunAsync normally spans several lines, so it usually
                // gets the banner lines around it, while ex.Message is often a single line.
                string[] lines = message.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

                bool multilineMessage = lines.Length > 1;

                if (multilineMessage)
                {
                    this.Log.Error("Sage100CError: ************************************************");
                }

                foreach (var line in lines)
                {
                    this.Log.Error("Sage100CError: " + line);
                }

                if (multilineMessage)
                {
                    this.Log.Error("Sage100CError: ************************************************");
                }
            }
        }
    }
}
