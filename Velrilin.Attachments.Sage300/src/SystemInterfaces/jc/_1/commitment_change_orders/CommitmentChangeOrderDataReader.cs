/*
 * Builds the JSON records for commitment change orders: it reads the JCM_MASTER__COMMITMENT_CO
 * header rows, the item rows of JCM_MASTER__COMMITMENT_CO_ITEM and the matching custom field rows,
 * then nests the items and custom fields inside each header. All three sources are matched on
 * Commitment plus Commitment_CO, and the base class gets the result through GetSage300Objects. The
 * header and item reads are both ordered by those same key columns, so parents and children arrive
 * in the same key order. After the join, the records go through FillEmptyCustomFields with the
 * full list of non-key custom field columns.
 */
using PriviNia.Tools.RXml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Sage300.ActionProcessors.Models;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.DataAccess;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using System.Net.Http;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using static System.Net.Mime.MediaTypeNames;
using static Velrilin.Attachments.Sage300.CacheWriterExtensions;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.commitment_change_orders
{
    public class CommitmentChangeOrderDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// This class is responsible for making the "conversion" of our select query into json.
        /// </summary>
        public static readonly string[] PRIMARY_KEY_COLUMNS = new[] { "Commitment", "Commitment_CO" };

        /// <summary>
        /// Reads the header rows; rows come back as JObjects shaped by the CommitmentChangeOrder
        /// model.
        /// </summary>
        private readonly ISageData<CommitmentChangeOrder> _sageDataCommitmentChangeOrder;
        private readonly ISageData<CommitmentChangeOrderItem> _sageDataItem;
        /// <summary>
        /// Typed as object because it is only used to look up the column names of the custom fields
        /// table, not to read model rows.
        /// </summary>
        private readonly ISageData<object> _sageDataJobSageDataCustomFields;

        /// <summary>
        /// The two-column key the base class uses to tell records apart, matching the join key used
        /// below.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        public CommitmentChangeOrderDataReader(Sage300SystemConfig systemConfig
            , ISageData<CommitmentChangeOrder> sageDataCommitmentChangeOrder
            , ISageData<CommitmentChangeOrderItem> sageDataItems
            , ISageData<object> sageDataCustomFields) : base(systemConfig)
        {
            _sageDataCommitmentChangeOrder = sageDataCommitmentChangeOrder;
            _sageDataItem = sageDataItems;
            _sageDataJobSageDataCustomFields = sageDataCustomFields;
        }

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetCommitmentChangeOrders();
        }

        private IEnumerable<JObject> GetCommitmentChangeOrders()
        {
            // Each of the three reads is its own query; the items query and the custom fields
            // lookup do not depend on the header result.
            IEnumerable<JObject> commitmentChangeOrders = GetMasterCommitments();
            IEnumerable<JObject> childRecords = GetCommitmentItems();
            IEnumerable<JObject> customFields = GetMasterCustomFields("JCM_MASTER__COMMITMENT_CO_CSTM_FLDS", "JCM_MASTER__COMMITMENT_CO", PRIMARY_KEY_COLUMNS);

            // Items join into a new parent property named Line_Items, and a child matches a parent
            // when the key columns built from PRIMARY_KEY_COLUMNS agree.
            Velrilin.Attachments.JsonUtilities.ChildForJoin childJoin = new Velrilin.Attachments.JsonUtilities.ChildForJoin
            {
                Child = childRecords,
                ParentPropertyNameToCreate = "Line_Items",
                Match = CacheWriterExtensions.GetJoinEqualityFunction(PRIMARY_KEY_COLUMNS),
            };

            // Custom field rows have the key columns removed because the parent record already
            // carries Commitment and Commitment_CO.
            CustomFieldChildForJoin customFieldJoin = new CustomFieldChildForJoin
            {
                Child = customFields,
                ChildPropertiesToRemove = PRIMARY_KEY_COLUMNS,
                Match = CacheWriterExtensions.GetJoinEqualityFunction(PRIMARY_KEY_COLUMNS)
            };

            //Join the CommitmentChangeOrder with the line items.
            var joinedDtos = commitmentChangeOrders.JoinChildren(childJoin, customFieldJoin);

            // Passes the full set of non-key custom field columns to FillEmptyCustomFields, so the
            // filling is driven by the table's column list and not only by the rows that were
            // found.
            var allColumns = _sageDataJobSageDataCustomFields.GetNonKeyColumns("JCM_MASTER__COMMITMENT_CO_CSTM_FLDS");
            return joinedDtos.FillEmptyCustomFields(allColumns);
        }

        private IEnumerable<JObject> GetMasterCommitments()
        {
            // Orders the headers by Commitment then Commitment_CO, the same order the item query
            // uses.
            var parameters = new SageDataReadParameters
            {
                TableName = "JCM_MASTER__COMMITMENT_CO",
                OrderByFields = PRIMARY_KEY_COLUMNS
            };

            // The false flag is passed straight to ReadJObject; its meaning belongs to that API.
            return _sageDataCommitmentChangeOrder.ReadJObject(parameters, false);
        }

        private IEnumerable<JObject> GetCommitmentItems()
        {
            // The EXISTS subquery keeps only items whose Commitment and Commitment_CO pair has a
            // header row, so items with no parent are never read; ordering adds Item_Number so
            // lines within one change order stay in item sequence.
            string query = $@"SELECT  A.[Commitment] [Commitment],
	                                A.[Commitment_CO] [Commitment_CO],
	                                A.[Item_Number] [Item_Number],
	                                A.[Job] [Job],
	                                A.[Extra] [Extra],
	                                A.[Cost_Code] [Cost_Code],
	                                A.[Category] [Category],
	                                A.[Units] [Units],
	                                A.[Tax] [Tax],
	                                A.[Amount] [Amount],
	                                A.[UICOR] [UICOR],
	                                A.[Amount_of_Quotes] [Amount_of_Quotes],
	                                A.[Operator_Stamp] [Operator_Stamp],
	                                A.[Date_Stamp] [Date_Stamp],
	                                A.[Time_Stamp] [Time_Stamp],
	                                A.[Row_ID] [Row_ID],
	                                A.[Row_Version] [Row_Version]
	                                FROM JCM_MASTER__COMMITMENT_CO_ITEM A WHERE EXISTS ( SELECT 1 FROM JCM_MASTER__COMMITMENT_CO B WHERE B.Commitment = A.Commitment AND B.Commitment_CO = A.Commitment_CO) ORDER BY A.Commitment, A.Commitment_CO, A.Item_Number";


            using (OdbcConnection connection = GetOpenConnection())
            {
                // ToList reads every row while the connection is still open; a deferred sequence
                // returned from inside the using block would be enumerated only after the
                // connection is disposed.
                return QueryToJObjectEnumerable<CommitmentChangeOrderItem>(query, null, connection).ToList();
            }
        }
    }
}
