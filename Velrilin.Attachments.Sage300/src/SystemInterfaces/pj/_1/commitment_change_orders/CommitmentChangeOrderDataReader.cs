/*
 * Reads commitment change-order headers and their detail lines from the Sage 300 PJD document
 * tables and returns each header as a JSON object with its lines nested under Line_Items.
 * GetSage300Objects runs the two queries, each on its own short-lived connection, then joins
 * children to parents by the Commitment_CO_Index key. The same key array serves as the reader's
 * unique properties, as the join match and as the list of properties removed from each nested
 * line.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.SystemInterfaces.pj._Models;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pj._1.commitment_change_orders
{
    public class CommitmentChangeOrderDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// Reports the header key as the unique property set, the same array the join below uses.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        public CommitmentChangeOrderDataReader(Sage300SystemConfig systemConfig)
            : base(systemConfig)
        {
        }

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            // Both lists are fully loaded before the join, so the two connections are opened and
            // closed one after the other rather than held at once.
            var commitmentsMaster = GetMasterCommitments();
            var commitmentsItems = GetCommitmentsItems();

            // Example: a header with index 7 and two detail rows with index 7 come out as one
            // object whose Line_Items holds both rows, with Commitment_CO_Index removed from each
            // row because the parent already carries it.
            return commitmentsMaster.JoinChildren(
                new JsonUtilities.ChildForJoin
                {
                    Child = commitmentsItems,
                    ParentPropertyNameToCreate = "Line_Items",
                    ChildPropertiesToRemove = PRIMARY_KEY_COLUMNS,
                    Match = CacheWriterExtensions.GetJoinEqualityFunction(PRIMARY_KEY_COLUMNS)
                }
            );
        }


        private IEnumerable<JObject> GetMasterCommitments()
        {
            using (var connection = GetOpenConnection())
            {
                // ToList runs the query while the using block still holds the connection open, so
                // any deferred reading finishes before the connection is disposed.
                return QueryToJObjectEnumerable<CommitmentChangeOrder>(MainQuery, null, connection).ToList();
            }
        }

        private IEnumerable<JObject> GetCommitmentsItems()
        {
            using (var connection = GetOpenConnection())
            {
                // Same rule as the header query: the list is materialized before the connection is
                // disposed.
                return QueryToJObjectEnumerable<CommitmentChangeOrderLineItem>(LineItemsQuery, null, connection).ToList();
            }
        }

        /// <summary>
        /// Reads every header row with no filter or parameters, ordered by commitment_co_index, and
        /// aliases the snake_case columns to PascalCase names.
        /// </summary>
        private static readonly string MainQuery = @"
            SELECT
                commitment_co_index      CommitmentCoIndex,
                job_index                JobIndex,
                job                      Job,
                commitment_index         CommitmentIndex,
                commitment               Commitment,
                vendor                   Vendor,
                description              Description,
                number                   Number,
                number_sort_key          NumberSortKey,
                date                     Date,
                schedule_impact          ScheduleImpact,
                revised_completion_date  RevisedCompletionDate,
                scope                    Scope,
                signed_date              SignedDate,
                cco_misc_text            CCoMiscText,
                status                   Status,
                release_to_accounting    ReleaseToAccounting,
                revise_commitment        ReviseCommitment,
                total                    Total,
                revised_commitment_date  RevisedCommitmentDate,
                revised_commitment_time  RevisedCommitmentTime,
                not_issued_amount        NotIssuedAmount,
                pending_amount           PendingAmount,
                approved_amount          ApprovedAmount,
                prev_approved_status     PrevApprovedStatus,
                actual_status            ActualStatus,
                operator_stamp           OperatorStamp,
                date_stamp               DateStamp,
                time_stamp               TimeStamp,
                row_id                   RowId,
                row_version              RowVersion,
                commitment_co_notes      CommitmentCoNotes,
                commitment_co_file_links CommitmentCoFileLinks
            FROM     PJD_DOCUMENT__COMMITMENT_CO
            ORDER BY commitment_co_index
";

        /// <summary>
        /// The EXISTS clause drops detail rows whose commitment_co_index has no header row, so each
        /// line that is fetched has a header to join to.
        /// </summary>
        private static readonly string LineItemsQuery = @"
            SELECT
                commitment_co_detail_index  CommitmentCoDetailIndex,
                commitment_co_index         CommitmentCoIndex,
                description                 Description,
                units                       Units,
                unit_cost                   UnitCost,
                unit_description            UnitDescription,
                tax_group                   TaxGroup,
                pre_tax_amount              PreTaxAmount,
                tax                         Tax,
                amount                      Amount,
                job_index                   JobIndex,
                job                         Job,
                extra                       Extra,
                cost_code                   CostCode,
                category                    Category,
                reference_no                ReferenceNo,
                price_date                  PriceDate,
                source_type                 SourceType,
                source_number               SourceNumber,
                reason                      Reason,
                ccod_misc                   CCodMisc,
                ccod_misc_text              CCodMiscText,
                ccod_misc_date              CCodMiscDate,
                ccod_misc_list              CCodMiscList,
                ccod_m_amount               CCodMAmount,
                commitment_item_index       CommitmentItemIndex,
                commitment                  Commitment,
                commitment_item             CommitmentItem,
                change_order_index          ChangeOrderIndex,
                change_request_index        ChangeRequestIndex,
                change_request_detail_index ChangeRequestDetailIndex,
                last_used_noncosted_tax     LastUsedNonCostedTax,
                user_pre_tax_amount         UserPreTaxAmount,
                user_amount                 UserAmount,
                operator_stamp              OperatorStamp,
                date_stamp                  DateStamp,
                time_stamp                  TimeStamp,
                row_id                      RowID,
                row_version                 RowVersion
            FROM
                PJD_DOCUMENT__COMMITMENT_CO_DETAIL D
            WHERE EXISTS (
                SELECT 1
                FROM   PJD_DOCUMENT__COMMITMENT_CO C
                WHERE  C.commitment_co_index = D.commitment_co_index
            )
            ORDER BY commitment_co_index
";

        /// <summary>
        /// The join match and the property removal both look the key up by this name, so it has to
        /// match the property name in the JObjects built from the model types.
        /// </summary>
        public static readonly string[] PRIMARY_KEY_COLUMNS = new string[]
        {
            "Commitment_CO_Index"
        };
    }
}
