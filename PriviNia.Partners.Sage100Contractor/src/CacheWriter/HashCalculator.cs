/*
 * Hashes a JSON token by its deep structure, so tokens that compare equal get equal hashes.
 */
using Newtonsoft.Json.Linq;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter
{
    static class HashCalculator
    {
        public static int CalculateHashFromJson(JToken value)
        {
            return new JTokenEqualityComparer().GetHashCode(value);
        }
    }
}
