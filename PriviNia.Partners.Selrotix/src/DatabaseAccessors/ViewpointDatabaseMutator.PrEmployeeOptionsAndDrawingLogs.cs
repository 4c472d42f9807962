/*
 * Checks a payroll employee's and a direct-deposit record's codes against lookup tables, and
 * builds maps from column names to value getters for direct-deposit and drawing-log rows. Each
 * validation method opens its own connection and runs one count query per code. A query returning
 * zero adds a message, and the method always runs every check instead of stopping at the first
 * failure, so callers get the full list of problems at once. The map methods only pair column
 * names with lambdas that read, and sometimes reshape, a model's values.
 */
using Dapper;
using PriviNia.Core.ApiClient;
using PriviNia.Core.Extensions;
using PriviNia.Partners.Selrotix.DownloadValidators;
using PriviNia.Partners.Selrotix.Models;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using static Dapper.SqlMapper;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors
{
    public partial class ViewpointDatabaseMutator
    {
        /// <summary>
        /// Returns an empty list when every check passes; the caller decides what a non-empty list
        /// means.
        /// </summary>
        public List<ValidationResult> ValidatePrEmployeeOtherOptions(PrEmployee prEmployee)
        {
            // Messages are added in the order of the checks below, so the result order is stable
            // for a given employee.
            var results = new List<ValidationResult>();
            using (var myCon = GetOpenConnection())
            {
                // The fields are copied into locals whose names match the SQL parameters, so each
                // anonymous parameter object can use the short property syntax.
                var race = prEmployee.Race;
                var company = prEmployee.Company;
                var prGroup = prEmployee.PayrollGroup;
                var prDepartment = prEmployee.PayrollDepartment;
                var craft = prEmployee.Craft;
                var prClass = prEmployee.Class;
                var crew = prEmployee.Crew;
                var job = prEmployee.Job;
                var insuranceCode = prEmployee.InsCode;
                var localCode = prEmployee.LocalCode;
                var wolocalCode = prEmployee.WOLocalCode;
                var glCo = prEmployee.GLCo;
                var otSched = prEmployee.OTSched;
                var occupCat = prEmployee.OccupCat;
                var caProgramAccount = prEmployee.CAProgramAccount;
                var seperationReason = prEmployee.SeperationReason;
                var jcCo = prEmployee.JCCo;

                // Race, group and department have no null guard, unlike most of the later fields,
                // so they are treated as required. A missing value matches no row under SQL's null
                // comparison and is reported as invalid.
                if (myCon.ExecuteScalar<int?>(@"select count(*) from dbo.bPRRC c (nolock) where c.PRCo = @company and c.Race=@race", new { company, race }) == 0)
                {
                    results.Add(new ValidationResult("Invalid Race"));

                }

                if (myCon.ExecuteScalar<int?>(@"select count(*) from dbo.bPRGR c (nolock) where  c.PRCo = @company and c.PRGroup=@pRGroup", new { company, pRGroup = prGroup }) == 0)
                {
                    results.Add(new ValidationResult("Invalid PrGroup"));
                }

                if (myCon.ExecuteScalar<int?>(@"select  count(*)  from dbo.bPRDP c (nolock) where  c.PRCo = @company and c.PRDept=@pRDepartment", new { company, pRDepartment = prDepartment }) == 0)
                {
                    results.Add(new ValidationResult("Invalid Department"));
                }
                // Craft is optional: the lookup runs only when a craft is given, and it is scoped
                // to the employee's payroll company.
                if (craft != null &&
                    myCon.ExecuteScalar<int?>(@"select  count(*)  from dbo.bPRCM c (nolock) where c.PRCo = @company and c.Craft=@craft",
                        new { company, craft }) == 0)
                {
                    results.Add(new ValidationResult("Invalid Craft"));
                }

                // A class only has meaning under a craft, so a class given without a craft is
                // reported on its own.
                if (prEmployee.Craft == null && prEmployee.Class != null)
                {
                    results.Add(new ValidationResult("Missing Craft"));
                }

                // The pair is checked only when both are present; a valid craft and a valid class
                // can still fail here if that class is not defined for that craft.
                if (craft != null && prClass != null && myCon.ExecuteScalar<int?>(
                    @"select  count(*)  from dbo.bPRCC c (nolock) where  c.PRCo = @company and c.Craft=@craft and c.Class=@prClass",
                    new { company, prClass, craft }) == 0)
                {
                    results.Add(new ValidationResult("Missing Craft and Class Combination"));
                }

                // The insurance code is looked up without a company filter and without a null
                // guard, so an unset code is reported as invalid.
                if (myCon.ExecuteScalar<int?>(@"select  count(*)  from dbo.bHQIC c (nolock) where c.InsCode=@insuranceCode", new { insuranceCode }) == 0)
                {
                    results.Add(new ValidationResult("Invalid Insurance Code"));
                }

                // The local code and the work-order local code are both checked against the same
                // local-code table, each only when supplied.
                if (localCode != null && myCon.ExecuteScalar<int?>(@"select  count(*)  from dbo.bPRLI c (nolock) where  (c.PRCo = @company and c.LocalCode=@localCode)", new { company, localCode }) == 0)
                {
                    results.Add(new ValidationResult("Missing LocalCode Combination"));
                }
                if (wolocalCode != null && myCon.ExecuteScalar<int?>(@"select  count(*)  from dbo.bPRLI c (nolock) where  c.PRCo = @company and c.LocalCode=@wolocalCode", new { company, wolocalCode }) == 0)
                {
                    results.Add(new ValidationResult("Missing WOLocalCode Combination"));
                }

                // The GL and JC companies are global lookups, not scoped to the payroll company.
                if (glCo != null && myCon.ExecuteScalar<int?>(@"select count(*) from dbo.bGLCO c (nolock) where c.GLCo =@glCo", new { glCo }) == 0)
                {
                    results.Add(new ValidationResult("Missing GLCompany"));
                }

                if (jcCo != null && myCon.ExecuteScalar<int?>(@"select count(*) from dbo.bJCCO c (nolock)  where c.JCCo =@JCCO", new { jcCo }) == 0)
                {
                    results.Add(new ValidationResult("Missing JCCoCompany"));
                }
                // A job is validated only together with its JC company; a job given without a JC
                // company is not checked at all.
                if (jcCo != null && job != null && myCon.ExecuteScalar<int?>(@"select count(*) from dbo.bJCJM c (nolock) where c.JCCo =@JCCO and c.Job=@job", new { jcCo, job }) == 0)
                {
                    results.Add(new ValidationResult("Missing JC company"));
                }

                if (crew != null && myCon.ExecuteScalar<int?>(@"select count(*) from dbo.bPRCR c (nolock) where c.JCCo =@JCCO and c.Crew=@crew", new { jcCo, crew }) == 0)
                {
                    results.Add(new ValidationResult("Missing Crew"));
                }
                if (otSched != null && myCon.ExecuteScalar<int?>(@"select count(*) from dbo.bPROT c with (nolock) where c.PRCo=@company and c.OTSched=@otSched", new { company, otSched }) == 0)
                {
                    results.Add(new ValidationResult("Missing OT schedule"));
                }

                if (occupCat != null && myCon.ExecuteScalar<int?>(@"select count(*) from dbo.bPROP c with (nolock) where c.PRCo =@company and c.OccupCat=@occupCat", new { company, occupCat }) == 0)
                {
                    results.Add(new ValidationResult("Missing Occ Category"));
                }

                // With a nullable shift, both comparisons are false for null, so the explicit null
                // test is what rejects a missing shift. For example, 0 fails the first test, 256
                // fails the second, and 8 passes all three.
                if (prEmployee.Shift < 1 || prEmployee.Shift > 255 || prEmployee.Shift == null)
                {
                    results.Add(new ValidationResult("Shift must be an integer between 1 and 255"));
                }
                // Separation reasons are not in a table of their own; they are looked up among the
                // combo-box values stored under the PRSeparationReason combo type.
                if (prEmployee.SeperationReason != null && myCon.ExecuteScalar<int?>(@"SELECT count(*) FROM dbo.vDDCI  WHERE ComboType = 'PRSeparationReason' and DatabaseValue = @seperationReason ", new { seperationReason }) == 0)
                {
                    results.Add(new ValidationResult("InvalidSepeartionReason"));
                }


                // The extra "PRCO is not null" filter keeps rows with no company from matching.
                if (prEmployee.CAProgramAccount != null && myCon.ExecuteScalar<int?>(
                    @"SELECT count(*) from [dbo].[vPRCAProgramAccounts] accounts where accounts.PRCO=@company and accounts.CAProgramAccount=@CAProgramAccount and accounts.PRCO is not null",
                    new { company, CAProgramAccount = caProgramAccount }) == 0)
                {
                    results.Add(new ValidationResult("Invalid CA Program account"));
                }

                // Only an explicit false adds this message; it is a business rule rather than a
                // lookup.
                if(prEmployee.ProcessYN==false)
                    results.Add(new ValidationResult("ProcessYN should be true to process PrEmployee"));

                return results;
            }
        }

        /// <summary>
        /// Keys are database column names and values read the matching field from a record. Where
        /// the column name differs from the property, such as PRCo for Company and BankAcct for
        /// BankAccount, a literal is used instead of nameof.
        /// </summary>
        public Dictionary<string, Func<PrEmployeeDirectDeposit, object>> GetPrEmployeeDirectDepositParametersForInsert(SqlTransaction transaction)
        {
            return new Dictionary<string, Func<PrEmployeeDirectDeposit, object>>()
            {
                {"PRCo", (c=>c.Company) },
                {nameof(PrEmployeeDirectDeposit.Employee), (c=>c.Employee) },
                {nameof(PrEmployeeDirectDeposit.Seq), (c=>c.Seq) },
                {nameof(PrEmployeeDirectDeposit.RoutingId), (c=>c.RoutingId) },
                {"BankAcct", (c=>c.BankAccount) },
                {nameof(PrEmployeeDirectDeposit.Type), (c=>c.Type) },
                {nameof(PrEmployeeDirectDeposit.Status), (c=>c.Status) },
                {nameof(PrEmployeeDirectDeposit.Frequency), (c=>c.Frequency) },
                {nameof(PrEmployeeDirectDeposit.Method), (c=>c.Method) },
                {nameof(PrEmployeeDirectDeposit.Pct), (c=>c.Pct) },
                {nameof(PrEmployeeDirectDeposit.Amount), (c=>c.Amount) }
            };
        }

        /// <summary>
        /// Unlike the insert map, this leaves out the company, employee and sequence columns and
        /// carries KeyID instead, so these identifying columns are not among the values written for
        /// an update.
        /// </summary>
        public Dictionary<string, Func<PrEmployeeDirectDeposit, object>> GetPrEmployeeDirectDepositParametersForUpdate(SqlTransaction transaction)
        {
            return new Dictionary<string, Func<PrEmployeeDirectDeposit, object>>()
            {
                {nameof(PrEmployeeDirectDeposit.RoutingId), (c=>c.RoutingId) },
                {"BankAcct", (c=>c.BankAccount) },
                {nameof(PrEmployeeDirectDeposit.Type), (c=>c.Type) },
                {nameof(PrEmployeeDirectDeposit.Status), (c=>c.Status) },
                {nameof(PrEmployeeDirectDeposit.Frequency), (c=>c.Frequency) },
                {nameof(PrEmployeeDirectDeposit.Method), (c=>c.Method) },
                {nameof(PrEmployeeDirectDeposit.Pct), (c=>c.Pct) },
                {nameof(PrEmployeeDirectDeposit.Amount), (c=>c.Amount) },
                {"KeyID", (c=>c.KeyId) }
            };
        }

        /// <summary>
        /// A null KeyId marks a record that is not yet stored. Only then are the company and the
        /// employee checked, because an existing record already passed those checks.
        /// </summary>
        public List<ValidationResult> ValidatePrEmployeeDirectDepositOptions(PrEmployeeDirectDeposit prEmployeeDirectDeposit)
        {
            var results = new List<ValidationResult>();
            using (var myCon = GetOpenConnection())
            {
                if (prEmployeeDirectDeposit.KeyId == null)
                {
                    if (myCon.ExecuteScalar<long?>(@"select count(*) from dbo.bHQCO c (nolock) where c.HQCo = @company", new { prEmployeeDirectDeposit.Company }) == 0)
                    {
                        results.Add(new ValidationResult("Invalid Company"));
                    }

                    // The employee is matched within the company, so a valid employee number under
                    // another company still fails.
                    if (myCon.ExecuteScalar<long?>(@"select count(*) from dbo.bPREH c (nolock) where c.PRCo = @company and c.Employee= @employee",
                            new { prEmployeeDirectDeposit.Company, prEmployeeDirectDeposit.Employee }) == 0)
                    {
                        results.Add(new ValidationResult("Invalid Employee"));
                    }
                }

                // Frequency is checked for both new and existing records.
                if (myCon.ExecuteScalar<long?>(@"select count(*) from dbo.bHQFC c (nolock) where c.Frequency = @frequency", new { prEmployeeDirectDeposit.Frequency }) == 0)
                {
                    results.Add(new ValidationResult("Invalid Frequency"));
                }

                if (prEmployeeDirectDeposit.Type != "C" && prEmployeeDirectDeposit.Type != "S")
                {
                    results.Add(new ValidationResult("Invalid Type"));
                }

                if (prEmployeeDirectDeposit.Status != "A" && prEmployeeDirectDeposit.Status != "I" && prEmployeeDirectDeposit.Status != "S")
                {
                    results.Add(new ValidationResult("Invalid Status"));
                }

                if (prEmployeeDirectDeposit.Method != "A" && prEmployeeDirectDeposit.Method != "P")
                {
                    results.Add(new ValidationResult("Invalid method"));
                }
            }

            return results;
        }


        /// <summary>
        /// Text fields are cut with the Truncate extension to fixed lengths: 10 for the drawing
        /// type and the drawing, 6 for the status, and 60 for the description. The project number
        /// goes through JobFormatter before it is stored. Notes and Issue are passed through
        /// unchanged.
        /// </summary>
        private Dictionary<string, Func<PmDrawingLog, object>> GetDrawingLogsForInsert()
        {
            return new Dictionary<string, Func<PmDrawingLog, object>>()
            {
                {"PMCo", (dl=>dl.Company) },
                {"Project", (dl=> JobFormatter.GetFormattedValue(dl.ProjectNumber)) },
                {nameof(PmDrawingLog.DrawingType), (dl=>dl.DrawingType.Truncate(10)) },
                {nameof(PmDrawingLog.Drawing), (dl=>dl.Drawing.Truncate(10)) },
                {nameof(PmDrawingLog.DateIssued), (dl=>dl.DateIssued) },
                {nameof(PmDrawingLog.Status), (dl=>dl.Status.Truncate(6)) },
                {nameof(PmDrawingLog.Notes), (dl=>dl.Notes) },
                {nameof(PmDrawingLog.Description), (dl=>dl.Description.Truncate(60)) },
                {nameof(PmDrawingLog.Issue), (dl=>dl.Issue) }
            };
        }

        /// <summary>
        /// Company, project and drawing type are left out and KeyID is added, so an update can't
        /// write those three columns. The lengths are limited the same way as on insert, so the two
        /// maps must be changed together.
        /// </summary>
        private Dictionary<string, Func<PmDrawingLog, object>> GetDrawingLogsForUpdate()
        {
            return new Dictionary<string, Func<PmDrawingLog, object>>()
            {
                {"KeyID", (c=>c.KeyId) },
                {nameof(PmDrawingLog.Drawing), (dl=>dl.Drawing.Truncate(10)) },
                {nameof(PmDrawingLog.DateIssued), (dl=>dl.DateIssued) },
                {nameof(PmDrawingLog.Status), (dl=>dl.Status.Truncate(6)) },
                {nameof(PmDrawingLog.Notes), (dl=>dl.Notes) },
                {nameof(PmDrawingLog.Description), (dl=>dl.Description.Truncate(60)) },
                {nameof(PmDrawingLog.Issue), (dl=>dl.Issue) }
            };
        }


    }
}
