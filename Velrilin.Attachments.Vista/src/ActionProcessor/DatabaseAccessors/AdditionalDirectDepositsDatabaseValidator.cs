/*
 * Checks a direct deposit record against the Viewpoint database and fixed code lists, collecting
 * one message per failed rule instead of stopping at the first. One open connection from the
 * shared ViewpointDatabaseMutator serves every query in a call. The company and employee lookups
 * run only for records that carry a non-zero KeyId, while frequency, type, status and method are
 * checked for every record.
 */
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor.DownloadValidators;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors
{
    public class AdditionalDirectDepositsDatabaseValidator
    {
        public ViewpointDatabaseMutator ViewpointDatabaseMutator { get; }

        public AdditionalDirectDepositsDatabaseValidator(ViewpointDatabaseMutator viewpointDatabaseMutator)
        {
            this.ViewpointDatabaseMutator = viewpointDatabaseMutator;
        }

        /// <summary>
        /// Returns an empty list when every rule passes; otherwise messages appear in a fixed
        /// order: company, employee, frequency, type, status, method.
        /// </summary>
        public List<ValidationResult> ValidatePrEmployeeDirectDepositOptions(DirectDeposit additionalDirectDeposit)
        {
            List<ValidationResult> validationResults = new List<ValidationResult>();
            using (var connection = ViewpointDatabaseMutator.GetOpenConnection())
            {
                // A KeyId of 0 skips both lookups, so a record with KeyId 0 and an unknown company
                // still passes these two checks.
                if (additionalDirectDeposit.KeyId != 0)
                {
                    long? count = connection.ExecuteScalar<long?>("select count(*) from dbo.HQCO c (nolock) where c.HQCo = @company", new { company = additionalDirectDeposit.PrCo });
                    if (count == 0) validationResults.Add(new ValidationResult("Invalid Company"));

                    count = connection.ExecuteScalar<long?>("select count(*) from dbo.PREH c (nolock) where c.PRCo = @company and c.Employee= @employee", new
                    {
                        company = additionalDirectDeposit.PrCo,
                        employee = additionalDirectDeposit.Employee
                    });
                    if (count == 0) validationResults.Add(new ValidationResult("Invalid Employee"));
                }

                long? frequencyCount = connection.ExecuteScalar<long?>("select count(*) from dbo.bHQFC c (nolock) where c.Frequency = @frequency", new { frequency = additionalDirectDeposit.Frequency });
                if (frequencyCount == 0) validationResults.Add(new ValidationResult("Invalid Frequency"));

                // Comparisons are exact and case-sensitive, so a Type of "c", "C " or null fails.
                if (additionalDirectDeposit.Type != "C" && additionalDirectDeposit.Type != "S") validationResults.Add(new ValidationResult("Invalid Type"));

                if (additionalDirectDeposit.Status != "A"
                && additionalDirectDeposit.Status != "I"
                && additionalDirectDeposit.Status != "S") validationResults.Add(new ValidationResult("Invalid Status"));

                if (additionalDirectDeposit.Method != "A" && additionalDirectDeposit.Method != "P") validationResults.Add(new ValidationResult("Invalid method"));

            }
            return validationResults;
        }
    }
}
