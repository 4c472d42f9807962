/*
 * Wraps the cached JSON for one commitment into the change map the cache expects: the bucket key
 * jc/1/data/commitments holds one upsert entry for that commitment.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Data.Odbc;
using Velrilin.SystemInterface.Sage300;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.commitments
{
    public static class CommitmentServices
    {
        public static Dictionary<string, object> GetCachedChanges(CommitmentDto sageObject, CommitmentDataReader dataReader, OdbcConnection connection)
        {
            // The data reader fetches the current JSON for the commitment on the connection the
            // caller supplies; that connection stays owned by the caller.
            JObject cachedObject = dataReader.GetCachedChanges(sageObject.Commitment, connection);

            return new Dictionary<string, object>
                {
                    { "jc/1/data/commitments", new List<CacheChange> {
                            new CacheChange
                            {
                                // For Commitment C100 the key is commitment/C100, and Operation
                                // holds the enum name as text, upsert.
                                Key = $"commitment/{sageObject.Commitment}",
                                Operation = CacheChange.Operations.upsert.ToString(),
                                Data = cachedObject
                            }
                        }
                    }
                };
        }
    }
}
