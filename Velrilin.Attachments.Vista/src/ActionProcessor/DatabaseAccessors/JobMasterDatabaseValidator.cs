/*
 * Answers whether a job code already exists for a company by looking up its KeyID in bJCJM; unlike
 * the contract check, the code is matched exactly as passed, without formatting.
 */
using Dapper;

namespace Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors
{
    public class JobMasterDatabaseValidator
    {
        public ViewpointDatabaseMutator ViewpointDatabaseMutator { get; }

        public JobMasterDatabaseValidator(ViewpointDatabaseMutator viewpointDatabaseMulMutator)
        {
            this.ViewpointDatabaseMutator = viewpointDatabaseMulMutator;
        }

        public bool JobExists(int company, string code)
        {
            using (var connection = ViewpointDatabaseMutator.GetOpenConnection())
            {
                long? bJCJMKeyId = connection.ExecuteScalar<long?>(@"SELECT KeyID from bJCJM WHERE [Job] = @code AND JCCo = @company", new { company = company, code });
                // Null means no row matched.
                return bJCJMKeyId != null ? true : false;
            }
        }
    }
}
