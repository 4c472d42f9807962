/*
 * Answers whether a contract with a given code already exists for a company, normalising the code
 * through the mutator's ContractFormatter before querying bJCCM.
 */
using Dapper;

namespace Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors
{
    public class ContractMasterDatabaseValidator
    {
        public ViewpointDatabaseMutator ViewpointDatabaseMutator { get; }

        public ContractMasterDatabaseValidator(ViewpointDatabaseMutator viewpointDatabaseMulMutator)
        {
            this.ViewpointDatabaseMutator = viewpointDatabaseMulMutator;
        }

        public bool ContractExists(int company, string code)
        {
            string formattedCode = ViewpointDatabaseMutator.ContractFormatter.GetFormattedValue(code);
            using (var connection = ViewpointDatabaseMutator.GetOpenConnection())
            {
                long? bJCCMKeyId = connection.ExecuteScalar<long?>(@"SELECT KeyID from bJCCM WHERE [Contract] = @formattedCode AND JCCo = @company", new { company = company, formattedCode });
                // Dapper's ExecuteScalar yields null when no row matches, so any matched row
                // counts as existing, whatever its KeyID.
                return bJCCMKeyId != null ? true : false;
            }
        }
    }
}
