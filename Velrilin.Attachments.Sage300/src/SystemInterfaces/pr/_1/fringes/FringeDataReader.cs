/*
 * Reads every row of PRS_SYSTEM__FRINGE as JSON objects, which the base class fetches through
 * GetSage300Objects.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.fringes
{
    public class FringeDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<Fringe> _sageData;
        /// <summary>
        /// Fringe_ID alone identifies a row. It is also passed as the sort field, so rows arrive in
        /// fringe ID order.
        /// </summary>
        private readonly string[] PRIMARY_KEY_COLUMNS = { "Fringe_ID" };

        public FringeDataReader(Sage300SystemConfig systemConfig,
                                        ISageData<Fringe> sageData) : base(systemConfig)
        {
            _sageData = sageData;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetFringes();
        }

        IEnumerable<JObject> GetFringes()
        {
            // Only the table and sort order are set. There is no filter, so the full table is read
            // on each call.
            var readParameters = new SageDataReadParameters()
            {
                TableName = "PRS_SYSTEM__FRINGE",
                OrderByFields = PRIMARY_KEY_COLUMNS
            };

            return _sageData.ReadJObject(readParameters);
        }
    }
}
