/*
 * Reads the PRX_TAX__STATE_TAX_GROUP table through the injected ISageData<StateTaxGroup> as JSON
 * objects, with no filter set and sorted by State. It reports State as the one property that makes
 * a row unique.
 */
using ChangeAndDeletionTooling;
using PriviNia.Core.SystemInterface;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.pay_groups;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.state_tax_group
{
    /// <summary>
    /// Creates a data reader for the PRX_TAX__STATE_TAX_GROUP object. This is used to extract state tax data from Sage300 and load it into a cache.
    /// </summary>
    public class StateTaxGroupDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// One array serves as both UniqueProperties and the sort order, so rows come back ordered
        /// by the same column that identifies them. It is a private instance field, so
        /// PrCacheWriter cannot reference it and repeats "State" itself.
        /// </summary>
        private readonly string[] PRIMARY_KEY_COLUMNS = new[] { "State" };
        private readonly ISageData<StateTaxGroup> _sageData;

        public StateTaxGroupDataReader(Sage300SystemConfig systemConfig, ISageData<StateTaxGroup> sageData) : base(systemConfig)
        {
            this._sageData = sageData;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        /// <summary>
        /// The base class calls this to get the rows; the sequence from ReadJObject is returned
        /// without any filtering or reshaping here.
        /// </summary>
        protected override IEnumerable<Newtonsoft.Json.Linq.JToken> GetSage300Objects()
        {
            return GetStateTaxes();
        }

        private IEnumerable<Newtonsoft.Json.Linq.JObject> GetStateTaxes()
        {
            var parameters = new SageDataReadParameters
            {
                TableName = "PRX_TAX__STATE_TAX_GROUP",
                OrderByFields = PRIMARY_KEY_COLUMNS
            };

            return _sageData.ReadJObject(parameters);

        }
    }
}
