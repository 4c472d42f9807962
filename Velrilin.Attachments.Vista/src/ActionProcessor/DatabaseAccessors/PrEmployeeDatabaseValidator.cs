/*
 * Checks a payroll employee record against lookup tables in the database. Each method opens its
 * own connection from the injected ViewpointDatabaseMutator and issues count queries through
 * Dapper, keyed mostly on the employee's PR company. One method answers only whether the company
 * exists. The other runs every applicable lookup in turn and collects a ValidationResult for each
 * failed check instead of stopping at the first, so callers get the full list of problems in one
 * pass.
 */
using System.Collections.Generic;
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor.DownloadValidators;
using Velrilin.Attachments.Vista.ActionProcessor.Model;

namespace Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors
{
    public class PrEmployeeDatabaseValidator
    {
        public ViewpointDatabaseMutator ViewpointDatabaseMutator { get; }

        /// <summary>
        /// The mutator is used here only as a source of open connections.
        /// </summary>
        public PrEmployeeDatabaseValidator(ViewpointDatabaseMutator viewpointDatabaseMulMutator)
        {
            this.ViewpointDatabaseMutator = viewpointDatabaseMulMutator;
        }

        /// <summary>
        /// Returns true only when exactly one bPRCO row matches PrCo, so a count of zero, or of two
        /// or more, gives false. The connection is disposed when the using block ends.
        /// </summary>
        public bool ValidatePrEmployeeCompanyExists(PrEmployee prEmployee)
        {
            using (var connection = ViewpointDatabaseMutator.GetOpenConnection())
            {
                var prco = prEmployee.PrCo;
                // count(*) always returns one row, so companyExists holds the match count.
                var companyExists = connection.ExecuteScalar<long?>(@"select count(*) from dbo.bPRCO c (nolock) where c.PRCo =@company", new { company = prco});
                return (companyExists == 1);
            }
        }

        /// <summary>
        /// Runs all checks on one open connection and returns an empty list when everything passes.
        /// Race, PR group, department and insurance code are always queried. Each of the other
        /// lookups runs only when its field is non-null.
        /// </summary>
        public List<ValidationResult> ValidatePrEmployeeOtherOptions(PrEmployee prEmployee)
        {
            var errors=new  List<ValidationResult>();
            using (var connection = ViewpointDatabaseMutator.GetOpenConnection())
            {

              
                var race = prEmployee.Race;
                var prCo=prEmployee.PrCo;
                var prGroup = prEmployee.PrGroup;
                var prDept = prEmployee.PrDept;
                var craft = prEmployee.Craft;
                var Class = prEmployee.Class;
                var crew = prEmployee.Crew;
                var job = prEmployee.Job;
                var intCode=prEmployee.InsCode;
                var localCode = prEmployee.LocalCode;
                var wolocalCode = prEmployee.WoLocalCode;
                var glCo = prEmployee.GlCo;
                var otSched = prEmployee.OtSched;
                var occupCat = prEmployee.OccupCat;
                var prcaportAccount=prEmployee.CaProgramAccount;
                var seperationReason=prEmployee.SeparationReason;
                var jcco = prEmployee.JcCo;



         // Each lookup counts matching rows and treats only a count of 0 as invalid, so duplicate
         // rows still pass.
         var raceValid =
                    connection.ExecuteScalar<long?>(
                        "select count(*) from dbo.bPRRC c (nolock) where c.PRCo = @company and c.Race=@race",
                        new { company = prCo, race = race });
                if (raceValid == 0)
                {
                    errors.Add(new ValidationResult("Invalid Race"));
                }

                // PR group and department follow the same pattern, both scoped to PrCo.
                var prgr = connection.ExecuteScalar<long?>(
                    "select count(*) from dbo.bPRGR c (nolock) where  c.PRCo = @company and c.PRGroup=@pRGroup",
                    new { company = prCo, pRGroup = prGroup });
                if (prgr == 0)
                {
                    errors.Add(new ValidationResult("Invalid PrGroup"));
                }

                var prdept = connection.ExecuteScalar<long?>(
                    @"select  count(*)  from dbo.bPRDP c (nolock) where  c.PRCo = @company and c.PRDept=@pRDepartment",
                    new { company = prCo, pRDepartment = prDept });
                if (prdept == 0)
                {
                    errors.Add(new ValidationResult("Invalid Department"));
                }

                if (craft != null)
                {
                    var prCraft = connection.ExecuteScalar<long?>(
                        "select  count(*)  from dbo.bPRCM c (nolock) where c.PRCo = @company and c.Craft=@craft",
                        new { company = prCo, craft = craft });
                    if (prCraft == 0)
                    {
                        errors.Add(new ValidationResult("Invalid Craft"));
                    }
                }

                // A class without a craft is rejected without a query, because the class lookup
                // below needs both values.
                if (prEmployee.Craft == null && prEmployee.Class != null)
                {
                    errors.Add(new ValidationResult("Missing Craft"));
                }

                // Class is looked up together with craft, so a class that exists only under
                // another craft fails here. Example: craft 10 with class A passes only if bPRCC
                // has a row for this company, 10 and A.
                if (craft != null && Class != null)
                {
                    var classValid = connection.ExecuteScalar<long?>(
                        "select  count(*)  from dbo.bPRCC c (nolock) where  c.PRCo = @company and c.Craft=@craft and c.Class=@prClass",
                        new { company = prCo, prClass = Class, craft = craft });
                    if (classValid == 0)
                    {
                        errors.Add(new ValidationResult("Missing Craft and Class Combination"));
                    }
                }

                // Insurance codes are looked up without a company filter, unlike the payroll
                // checks around it.
                var intCOdeValid =
                    connection.ExecuteScalar<long?>(
                        "select  count(*)  from dbo.bHQIC c (nolock) where c.InsCode=@insuranceCode",
                        new {insuranceCode = intCode});
                if (intCOdeValid == 0)
                {
                    errors.Add(new ValidationResult("Invalid Insurance Code"));
                }
              
                if (localCode != null)
                {
                    var localcodeCombinationValid =
                        connection.ExecuteScalar<long?>(
                            "select  count(*)  from dbo.bPRLI c (nolock) where  (c.PRCo = @company and c.LocalCode=@localCode)",
                            new {company = prCo, localCode = localCode});
                    if (localcodeCombinationValid == 0)
                    {
                        errors.Add(new ValidationResult("Missing LocalCode Combination"));
                    }
                }

                // The work local code is checked against the same bPRLI table as LocalCode, with
                // the same company filter.
                if (wolocalCode != null)
                {
                    var wolocalCodeCombinationValid =
                        connection.ExecuteScalar<long?>(
                            "select  count(*)  from dbo.bPRLI c (nolock) where  c.PRCo = @company and c.LocalCode=@wolocalCode",
                            new {company = prCo, wolocalCode = wolocalCode});
                    if (wolocalCodeCombinationValid == 0)
                    {
                        errors.Add(new ValidationResult("Missing WOLocalCode Combination"));
                    }
                }
                // The GL and JC companies are checked against their own company tables,
                // independent of PrCo.
                if (glCo != null)
                {
                    var glcompanyValid = connection.ExecuteScalar<long?>(@"select count(*) from dbo.bGLCO c (nolock) where c.GLCo =@glCo", new {glCo = glCo});
                    if (glcompanyValid == 0)
                    {
                        errors.Add(new ValidationResult("Missing GLCompany"));
                    }
                }

                if (jcco != null)
                {
                    var jccoValid = connection.ExecuteScalar<long?>(@"select count(*) from dbo.bJCCO c (nolock)  where c.JCCo =@JCCO", new {JCCO = jcco});
                    if (jccoValid == 0)
                    {
                        errors.Add(new ValidationResult("Missing JCCoCompany"));
                    }
                }

                // Job is checked only when the JC company is also set, because the lookup is keyed
                // on both.
                if (jcco != null && job != null)
                {
                    var jobValid = connection.ExecuteScalar<long?>(@"select count(*) from dbo.bJCJM c (nolock) where c.JCCo =@JCCO and c.Job=@job", new { JCCO = jcco,job=job });
                    if (jobValid == 0)
                    {
                        errors.Add(new ValidationResult("Missing JC company"));
                    }
                }

                // The crew lookup filters on the employee's JCCo rather than PrCo.
                if (crew != null)
                {
                    var crewValid = connection.ExecuteScalar<long?>(@"select count(*) from dbo.bPRCR c (nolock) where c.JCCo =@JCCO and c.Crew=@crew", new { JCCO = jcco,crew=crew });
                    if (crewValid == 0)
                    {
                        errors.Add(new ValidationResult("Missing Crew"));
                    }
                }

                if (otSched != null)
                {
                    var scheduleValid = connection.ExecuteScalar<long?>(@"select count(*) from dbo.bPROT c with (nolock) where c.PRCo=@company and c.OTSched=@otSched", new { company=prCo,otSched=otSched });
                    if (scheduleValid == 0)
                    {
                        errors.Add(new ValidationResult("Missing OT schedule"));
                    }
                }

                if (occupCat != null)
                {
                    var occupCatValid = connection.ExecuteScalar<long?>(@"select count(*) from dbo.bPROP c with (nolock) where c.PRCo =@company and c.OccupCat=@occupCat", new { company=prCo,occupCat=occupCat });
                    if (occupCatValid == 0)
                    {
                        errors.Add(new ValidationResult("Missing Occ Category"));
                    }

                }

                // A null Shift makes both range comparisons false, so the explicit null test is
                // what catches it. Values 1 through 255 pass, while 0 or 256 adds the error.
                if (prEmployee.Shift <1 || prEmployee.Shift >255 || prEmployee.Shift == null)
                {
                    errors.Add(new ValidationResult("Shift must be an integer between 1 and 255"));

                }

                // Separation reasons are validated against vDDCI entries whose ComboType is
                // 'PRSeparationReason', by matching DatabaseValue to the given reason.
                if (prEmployee.SeparationReason != null)
                {
                    var sepreasonValid = connection.ExecuteScalar<long?>(@"SELECT count(*) FROM dbo.vDDCI  WHERE ComboType = 'PRSeparationReason' and DatabaseValue in (@seperationReason) ", new{ seperationReason = seperationReason});
                    if (sepreasonValid == 0)
                    {
                        errors.Add(new ValidationResult("InvalidSepeartionReason"));
                    }
                }
                // The CA program account must exist for the employee's PR company in
                // vPRCAProgramAccounts, and rows with a null PRCO never match.
                if (prEmployee.CaProgramAccount != null)
                {
                    var caProgramAccountValid =
                        connection.ExecuteScalar<long?>(
                            @"SELECT count(*) from [dbo].[vPRCAProgramAccounts] accounts where accounts.PRCO=@company and accounts.CAProgramAccount=@CAProgramAccount and accounts.PRCO is not null"
                            , new { company = prEmployee.PrCo, CAProgramAccount = prcaportAccount });
                    if (caProgramAccountValid == 0)
                    {
                        errors.Add(new ValidationResult("Invalid CA Program account"));
                    }
                }

                


                // Messages appear in the same order as the checks above.
                return errors;
            }
        }
  
    }
}
