/*
 * Part of DataReader holding parameterized HQBC lookups for a single time batch header.
 */
namespace Velrilin.Attachments.Vista.pr.v2.time_batches
{
    public partial class DataReader
    {
        public static string GetSqlStringWhereKeyIDEqual()
        {
            return @"
    SELECT * 
    FROM HQBC WITH (NOLOCK) 
    WHERE KeyID = @KeyID AND Source = 'PR Entry';";
        }

        /// <summary>
        /// Matches on the natural key Co, Mth and BatchId. Like the KeyID query, it keeps Source =
        /// 'PR Entry', so headers from other sources are excluded.
        /// </summary>
        public static string GetSqlStringWhereNaturalEqual()
        {
            return @"
    SELECT * 
    FROM HQBC WITH (NOLOCK) 
    WHERE Co = @Co
      AND Mth = @Mth
      AND BatchId = @BatchId
      AND Source = 'PR Entry';";
        }
    }
}
