/*
 * Returns JSON tokens for one ContractKey, querying through the IDbConnection the caller passes
 * in.
 */
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contracts.add_many {
    public interface IContractDataReader {
        IEnumerable<JToken> GetSpectrumObject(ContractKey key, IDbConnection connection);
    }
}
