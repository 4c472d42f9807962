/*
 * Fills in a daily payroll record from Sage 100 Contractor job, employee, pay group and cost code
 * data, then inserts it. Each call builds new repositories over the shared context and the
 * organization ID read once at construction. The job and employee must exist. The pay group is
 * optional. The cost code is only looked up when the employee does not use its own comp code. Any
 * failure is written to the console and rethrown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Partners.Sage100Contractor.ConfigModels;
using PriviNia.Partners.Sage100Contractor.Models;
using PriviNia.Partners.Sage100Contractor.Parsers;
using PriviNia.Partners.Sage100Contractor.Repositories;

namespace PriviNia.Partners.Sage100Contractor
{
    /// <inheritdoc />
    public class Sage100Adapter : ISage100Adapter
    {
        private ILogger Log { get; }
        private int OrganizationId { get; }
        private Sage100ContractorContext Sdb { get; }

        public Sage100Adapter(IOrganizationContext organizationContext, Sage100ContractorContext context, ILogger logger)
        {
            this.Log = logger;
            // The organization is fixed for the adapter's lifetime, so every repository built in
            // PushDailyPayroll is scoped to it.
            this.OrganizationId = organizationContext.GetOrganizationId();
            this.Sdb = context;
        }

        /// <summary>
        /// Pushes data from the ServiceDB Daily Payroll tables into Sage 100 Contractor. Returns the ID of the input row
        /// that was just pushed into the Sage 100 Daily Payroll table.
        /// </summary>
        public async Task<int> PushDailyPayroll(DailyPayroll payroll, PayRateCalculationOptions rateOption)
        {
            try
            {
                var jobRepo = new Sage100JobRepository(this.Log, this.Sdb, this.OrganizationId);
                var empRepo = new Sage100EmployeeRepository(this.Log, this.Sdb, this.OrganizationId);
                var prRepo = new Sage100DailyPayrollRepository(this.Log, this.Sdb, this.OrganizationId);
                var payGrpRepo = new Sage100PayGroupRepository(this.Log, this.Sdb, this.OrganizationId);
                var codeRepo = new Sage100CostCodeRepository(this.Log, this.Sdb, this.OrganizationId);

                // These slots stay null when the employee has no matching pay group, and are
                // passed to ParsePayRate as they are.
                var grpRates = new string[3];

                var job = await jobRepo.Select(payroll.JobRef);
                if (job == null)
                {
                    // A missing job stops the push before any employee or pay group lookup
                    // happens.
                    throw new Exception($"Unable to find job with number {payroll.JobRef}.");
                }

                // Find the Employee for the payroll entry.
                var emp = await empRepo.Select(payroll.EmployeeRef);
                if (emp == null)
                {
                    throw new Exception($"Unable to find employee with number {payroll.EmployeeRef}.");
                }

                // Find the Pay Group for the employee (if it has one and the company has pay groups set up).
                var payGroups = await payGrpRepo.Select(x => x.Id == emp.PaygroupRef);
                // SingleOrDefault throws InvalidOperationException if more than one pay group
                // shares the ID, and that reaches the caller through the catch below.
                if (payGroups.SingleOrDefault() != null)
                {
                    var payGrp = payGroups.Single();
                    grpRates[0] = payGrp.PayRate1.ToString();
                    grpRates[1] = payGrp.PayRate2.ToString();
                    grpRates[2] = payGrp.PayRate3.ToString();
                }

                // Calculate the Daily Payroll rate from the Employee and Pay Group rates.
                payroll.Rate = DailyPayrollParser.ParsePayRate(
                    new [] { emp.RegularPayAmount, emp.OvertimePayAmount, emp.PremiumPayAmount},
                    grpRates, int.Parse(payroll.PayType), rateOption);

                // Set the rest of the required fields
                payroll.DepartmentRef = job.DepartmentRef;
                payroll.LocalPayrollTaxDistrictRef = job.LocalPayrollTaxDistrictRef;
                // Only a job value of exactly "1" gives "Y"; any other value, including null,
                // gives "N".
                payroll.Certified = job.Certified == "1" ? "Y" : "N";

                payroll.PaygroupRef = emp.PaygroupRef;

                // An employee flagged "1" supplies the comp code directly and skips the cost code
                // lookup entirely.
                if (emp.UseEmployeeCompCode == "1")
                {
                    payroll.WorkersCompCodeRef = emp.WorkersCompCodeRef;
                }
                else
                {
                    var code = await codeRepo.Select(payroll.CostCodeRef);
                    if (code == null)
                    {
                        // Try and remove the .000 from the code and find it.
                        var cleanCode = payroll.CostCodeRef.Replace(".000", string.Empty);
                        code = await codeRepo.Select(cleanCode);
                        if (code == null)
                        {
                            Log.Warn($"Unable to find CostCode {cleanCode} in Sage 100. Workers Comp Code will be defaulted to Employees Comp Code for Daily Payroll");
                        }
                    }
                    // If the cost code was never found, or its first comp code is blank, this
                    // falls back to the employee's comp code.
                    payroll.WorkersCompCodeRef = !string.IsNullOrWhiteSpace(code?.WorkersCompCode1Ref) ? code?.WorkersCompCode1Ref : emp.WorkersCompCodeRef;
                }

                payroll.Download = true;
                if (string.IsNullOrWhiteSpace(payroll.PhaseRef))
                {
                    // A blank or whitespace phase is stored as "0" rather than left empty.
                    payroll.PhaseRef = "0";
                }

                return await prRepo.InsertOnly(payroll);
            }
            catch (Exception e)
            {
                // The bare throw rethrows the same exception object and keeps its original stack
                // trace for the caller.
                Console.WriteLine(e);
                throw;
            }
        }
    }
}
