using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.ap.v2.pay_batch_entries
{
    /// <summary>
    /// This class is used to create the set of data for the get per object-attribute in the ACM config.
    /// If you need to know what endpoint you are going to you would use the config from the SystemConfig in the base class.
    /// the base class will provide you with the relevant config for the system and company that we are processing.
    /// </summary>
    public class PayBatchEntriesDataReader : BatchDataReaderBase
    {
        /// <summary>
        /// Reads every payment batch row for the company connection, with no filter, ordered by the
        /// natural key.
        /// </summary>
        readonly string _paymentPostingQuery = $@"
            SELECT * 
            FROM APPB WITH (NOLOCK) 
            ORDER BY Co, Mth, BatchId, BatchSeq";

        readonly string _lineItemsQuery = $@"
            SELECT * 
            FROM APTB WITH (NOLOCK) 
            ORDER BY Co, Mth, BatchId, BatchSeq";
        public PayBatchEntriesDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger, "AP Payments")
        {
            

        }

        /// <summary>
        /// This will do the actual processing of the data for the get per company/object-attribute. ACM will call this for each company that is configured and for each
        /// object-attribute that has the Get per Company setting turned on. It will use this class to get the Json objects in a JObject for processing.  Use the base class _SystemConfig
        /// to do the processing for the objects that need to be accessed. The base class has the CompanyConfigSquashed which provides the accesss to the connections and holds the
        /// settings of the system and company that is being processed.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                var paymentRecords = conn.QueryForJObjectWithCustomFields(_paymentPostingQuery);
                var lineRecords = conn.QueryForJObjectWithCustomFields(_lineItemsQuery);
               
               // Attaches each APTB line to its APPB header as "LineItems". The key columns are
               // removed from each line because the parent already holds them.
               var joinedHeaderAndLines = JoinParentAndChildren(paymentRecords,
                    new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "LineItems",
                        Child = lineRecords,
                        ChildPropertiesToRemove = new List<string>{"Co", "Mth", "BatchId", "BatchSeq"},
                        Match = MatchFn
                    });

               foreach (var record in joinedHeaderAndLines)
               {
                   yield return record;
               }
            }
        }

        /// <summary>
        /// Lines match a header only when all four natural-key fields are equal. Mth is compared as
        /// a string, so both sides must use the same format.
        /// </summary>
        bool MatchFn(JObject parent, JObject child)
        {
            return parent.Value<int>("Co") == child.Value<int>("Co") &&
                   parent.Value<string>("Mth") == child.Value<string>("Mth") &&
                   parent.Value<int>("BatchId") == child.Value<int>("BatchId") &&
                   parent.Value<int>("BatchSeq") == child.Value<int>("BatchSeq");
        }
    }
}
