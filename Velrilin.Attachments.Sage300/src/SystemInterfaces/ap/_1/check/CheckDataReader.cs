/*
 * Reads rows of the APM_MASTER__CHECK table through the injected generic Sage data reader and
 * returns them as JSON objects. The base reader is given Bank_Account together with Check as the
 * properties that identify a row.
 */
using System.Collections.Generic;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1._Models;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.check
{
    public class CheckDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// Public and static, so other code can use the same key columns without an instance.
        /// </summary>
        public static readonly string[] PRIMARY_KEY_COLUMNS = new string[]
        {
            "Bank_Account",
            "Check"
        };
        
        private readonly ISageData<CheckDto> _sageData;

        public CheckDataReader(Sage300SystemConfig systemConfig, ISageData<CheckDto> sageData) : base(systemConfig)
        {
            _sageData = sageData;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        protected override IEnumerable<Newtonsoft.Json.Linq.JToken> GetSage300Objects()
        {
            // The where clause is set to an empty string rather than left unset.
            var readParameters = new SageDataReadParameters
            {
                TableName = "APM_MASTER__CHECK",
                WhereClause = string.Empty
            };

            // The reader's sequence is returned as is, with no mapping here.
            return _sageData.ReadJObject(readParameters, true);
        }
    }
}
