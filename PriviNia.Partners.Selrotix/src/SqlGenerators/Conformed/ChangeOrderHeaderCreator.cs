/*
 * Creates change order header rows for one organization's subcontract and purchase order change
 * order lines, and links each line to its header. It runs raw SQL on the connection of the shared
 * ViewpointContext. Each public entry point runs three statements in a fixed order: link lines to
 * headers that already exist, insert headers for lines still unlinked, then link again so lines
 * point at the headers just inserted. Lines match headers by change order number, parent number,
 * company and organization, and every statement leaves out lines that carry an
 * OriginalConformedObjectId.
 */
using GnetLogger;
using GnetLogger.Models;
using System;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class ChangeOrderHeaderCreator
    {
        /// <summary>
        /// The context's underlying connection is borrowed for raw SQL. It is opened when needed
        /// but never closed or disposed here, so its lifetime stays with the context.
        /// </summary>
        private ViewpointContext Context { get; }
        private int OrganizationId { get; }
        private ILogger Log { get; }

        public ChangeOrderHeaderCreator(ILogger logger, ViewpointContext context, int organizationId)
        {
            Log = logger;
            Context = context;
            OrganizationId = organizationId;
        }

        /// <summary>
        /// The order matters. The first pass links lines to existing headers, so the insert, which
        /// only picks lines with no header id, does not make a second header for them. The insert
        /// then makes headers for the rest, and the last pass links those lines. Example: CO 2 and
        /// CO 5 lines of one order, with CO 2's header already present. CO 2 is linked in the first
        /// pass, one CO 5 header is inserted, and CO 5 is linked in the third pass.
        /// </summary>
        public async Task CreatePurchaseOrderChnageOrderHeadersFromLines()
        {
            await AttachForeignKeysForExistingPurcahseOrderChangeOrderHeaders();
            await AttachForeignKeysForNewPurchaseOrderChangeOrderHeaders();
            await AttachForeignKeysForExistingPurcahseOrderChangeOrderHeaders();
        }

        /// <summary>
        /// Runs the same three-step order as the purchase order flow, against the subcontract
        /// tables.
        /// </summary>
        public async Task CreateSubcontractChnageOrderHeadersFromLines()
        {
            await AttachForeignKeysForExistingSubcontractChangeOrderHeaders();
            await AttachForeignKeysForNewSubcontractChangeOrderHeaders();
            await AttachForeignKeysForExistingSubcontractChangeOrderHeaders();
        }

        /// <summary>
        /// Sets the header id on each unlinked line of this organization by joining it to a header
        /// with the same change order number, subcontract number, company and organization. A line
        /// with no matching header keeps a NULL header id and is left for the insert step.
        /// </summary>
        private async Task AttachForeignKeysForExistingSubcontractChangeOrderHeaders()
        {
            // NULL change order numbers are matched explicitly here, so subcontract lines without
            // a change order number still link to a header whose number is NULL.
            string query = @"UPDATE SelrotixSdb..SubcontractChangeOrders 
                            SET [SubcontractChangeOrderHeaderSdbId] = headers.[ServiceDbId]
                            FROM SelrotixSdb..SubcontractChangeOrders items
                            INNER JOIN SelrotixSdb..SubcontractChangeOrderHeaders headers
                            ON 
                                (items.[SubcontractChangeOrderNumber] = headers.[ChangeOrderNumber]
                                OR
                                (items.[SubcontractChangeOrderNumber] IS NULL AND headers.[ChangeOrderNumber] IS NULL))
                            AND 
                                items.[SubcontractNumber] = headers.[SubcontractNumber]
                            AND 
                                items.[Company] = headers.[Company]
                            AND 
                                items.[OrganizationId] = headers.[OrganizationId]
                            WHERE items.[SubcontractChangeOrderHeaderSdbId] IS NULL
                                AND 
                                    items.[OrganizationId]  = @OrganizationId
                                and
                                    items.[OriginalConformedObjectId] is null";

            // Only a SqlConnection is handled. With any other connection type the method returns
            // without running or logging anything.
            var sqlConnection = Context.Database.Connection as SqlConnection;
            if (sqlConnection != null)
            {
                // Opened synchronously and only when not already open, so a connection the context
                // has open is reused as is.
                if (sqlConnection.State != System.Data.ConnectionState.Open) sqlConnection.Open();
                // Only the command is disposed; the connection stays open for the following steps.
                using (SqlCommand command = new SqlCommand(query, sqlConnection))
                {
                    command.Parameters.AddWithValue("@OrganizationId", OrganizationId);
                    Log.Info("Assigning Headers to line Items");
                    // rowsAffected counts the lines whose header id was set in this pass.
                    int rowsAffected = await command.ExecuteNonQueryAsync();
                    Log.Info($"Assigning Headers to line Items complete {rowsAffected} records were updated.");
                }
            }
        }

        /// <summary>
        /// Inserts one header per distinct change order among the unlinked lines that have a
        /// subcontract id, filling job and subcontract keys from those tables. It links no lines
        /// itself, which is why the caller runs the attach pass again afterwards.
        /// </summary>
        private async Task AttachForeignKeysForNewSubcontractChangeOrderHeaders()
        {
            // Both joins are left joins, so a line whose subcontract or job row is missing still
            // yields a header with NULL keys; the job comes from the line's own JobSdbId.
            // GETUTCDATE() is evaluated once per statement, so ModifiedUtc does not split groups.
            // GROUP BY keeps NULL change order numbers in one group, and CONCAT renders them as
            // empty text. Example: CO 3 lines on subcontract 100 costing 500 and -200 give one
            // header titled 'CO# 3 For Subcontract# 100'. Its TotalOfLines is 300 and it keeps the
            // earlier PostedDate.
            string query = @"
                            with HeadersToInsert as (
	                            select
		                            [ChangeOrderNumber] = SubcontractChangeOrders.[SubcontractChangeOrderNumber],
		                            [SubcontractNumber] = SubcontractChangeOrders.[SubcontractNumber],
		                            [Company] = SubcontractChangeOrders.[Company],
		                            [JobKeyId] = Jobs.[KeyId],
		                            [JobSdbId] = Jobs.[ServiceDbId],
		                            [SubcontractKeyId] = Subcontracts.[KeyId],
		                            [SubcontractSdbId] = Subcontracts.[ServiceDbId],
		                            [PostedDate] = SubcontractChangeOrders.[PostedDate],
		                            [Title] = concat('CO# ', SubcontractChangeOrders.[SubcontractChangeOrderNumber], ' For Subcontract# ', SubcontractChangeOrders.[SubcontractNumber]),
		                            [ChangeCurCost], 
		                            [OrganizationId] = @OrganizationId,
		                            [ModifiedUtc] = GETUTCDATE()
	                            from SelrotixSdb.dbo.SubcontractChangeOrders
	                            left join SelrotixSdb.dbo.Subcontracts
		                            on Subcontracts.[ServiceDbId] = SubcontractChangeOrders.[SubcontractSdbId]
                                    and
		                            Subcontracts.[OrganizationId] = SubcontractChangeOrders.[OrganizationId]
	                            left join SelrotixSdb.dbo.Jobs
		                            on Jobs.[ServiceDbId] = SubcontractChangeOrders.[JobSdbId]
                                    and
		                            Jobs.[OrganizationId] = SubcontractChangeOrders.[OrganizationId]
	                            where
		                            SubcontractChangeOrders.[OrganizationId] = @OrganizationId
		                            and
		                            SubcontractChangeOrders.[SubcontractChangeOrderHeaderSdbId] is null
		                            and
		                            SubcontractChangeOrders.[SubcontractSdbId] is not null
                                    and
                                    SubcontractChangeOrders.[OriginalConformedObjectId] is null
                            )
                            INSERT INTO SelrotixSdb.dbo.SubcontractChangeOrderHeaders
                            ([ChangeOrderNumber],
                            [SubcontractNumber],
                            [Company],
                            [JobKeyId],
                            [JobSdbId],
                            [SubcontractKeyId],
                            [SubcontractSdbId],
                            [PostedDate],
                            [Title],
                            [TotalOfLines],
                            [OrganizationId],
                            [ModifiedUtc])
                            select
                                [ChangeOrderNumber],
                                [SubcontractNumber],
                                [Company],
                                [JobKeyId],
                                [JobSdbId],
                                [SubcontractKeyId],
                                [SubcontractSdbId],
                                [PostedDate] = min([PostedDate]),
                                [Title],
                                [TotalOfLines] = sum([ChangeCurCost]),
                                [OrganizationId],
                                [ModifiedUtc]
                            from HeadersToInsert
                            group by
                                [ChangeOrderNumber],
                                [SubcontractNumber],
                                [Company],
                                [JobKeyId],
                                [JobSdbId],
                                [SubcontractKeyId],
                                [SubcontractSdbId],
                                [Title],
                                [OrganizationId],
                                [ModifiedUtc];";

            // Same connection handling as the attach pass: nothing runs unless the context's
            // connection is a SqlConnection.
            var sqlConnection = Context.Database.Connection as SqlConnection;
            if (sqlConnection != null)
            {
                if (sqlConnection.State != System.Data.ConnectionState.Open) sqlConnection.Open();
                using (SqlCommand command = new SqlCommand(query, sqlConnection))
                {
                    Log.Info("Creating Subcontract Headers");
                    command.Parameters.AddWithValue("@OrganizationId", OrganizationId);
                    // rowsAffected counts inserted headers, not the lines they cover.
                    int rowsAffected = await command.ExecuteNonQueryAsync();
                    Log.Info($"Creating Subcontract Headers complete {rowsAffected} records were inserted.");
                }
            }
        }

        /// <summary>
        /// Purchase order twin of the subcontract attach pass, joining on change order number,
        /// purchase order number, company and organization.
        /// CreatePurchaseOrderChnageOrderHeadersFromLines runs it both before and after the insert.
        /// </summary>
        private async Task AttachForeignKeysForExistingPurcahseOrderChangeOrderHeaders()
        {
            // Plain equality never matches two NULLs. The OR branch is what links lines without a
            // change order number to the header the insert made for them with a NULL number.
            string query = @"UPDATE SelrotixSdb..PurchaseOrderChangeOrders 
                            SET [PurchaseOrderChangeOrderHeaderSdbId] = headers.[ServiceDbId] 
                            FROM SelrotixSdb..PurchaseOrderChangeOrders items
                            INNER JOIN SelrotixSdb..PurchaseOrderChangeOrderHeaders headers 
                                ON 
                                    (items.[PurchaseOrderChangeOrderNumber] = headers.[ChangeOrderNumber]
                                    OR
                                    (items.[PurchaseOrderChangeOrderNumber] IS NULL AND headers.[ChangeOrderNumber] IS NULL))  
                                AND 
                                    items.[PurchaseOrderNumber] = headers.[PurchaseOrderNumber]  
                                AND 
                                    items.[Company] = headers.[Company] 
                                AND 
                                    items.[OrganizationId] = headers.[OrganizationId]
                            WHERE items.[PurchaseOrderChangeOrderHeaderSdbId] IS NULL 
                                AND 
                                items.[OrganizationId] = @OrganizationId
                                    and
                                items.[OriginalConformedObjectId] is null";

            var sqlConnection = Context.Database.Connection as SqlConnection;
            if (sqlConnection != null)
            {
                if (sqlConnection.State != System.Data.ConnectionState.Open) sqlConnection.Open();
                using (SqlCommand command = new SqlCommand(query, sqlConnection))
                {
                    command.Parameters.AddWithValue("@OrganizationId", OrganizationId);
                    Log.Info($"Assigning Headers to line Items");
                    // rowsAffected counts the purchase order lines linked in this pass.
                    int rowsAffected = await command.ExecuteNonQueryAsync();
                    Log.Info($"Assigning Headers to line Items complete {rowsAffected} records were updated.");
                }
            }
        }

        /// <summary>
        /// Inserts one header per distinct change order among the unlinked purchase order lines
        /// that have a purchase order id. The caller's second attach pass then links the lines to
        /// these headers.
        /// </summary>
        private async Task AttachForeignKeysForNewPurchaseOrderChangeOrderHeaders()
        {
            // Unlike the subcontract query, the job is reached through the purchase order row's
            // JobSdbId. When the purchase order is not found, the left joins leave both the job
            // and purchase order keys NULL. Example: CO 1 lines on PO 42 costing 120 and 80 give a
            // single header titled 'CO# 1 For PurchaseOrder# 42'. Its TotalOfLines is 200 and it
            // keeps the earliest PostedDate.
            string query = @"
                            with HeadersToInsert as (
	                            select
		                            [ChangeOrderNumber]  = PurchaseOrderChangeOrders.[PurchaseOrderChangeOrderNumber],
		                            [PurchaseOrderNumber]  = PurchaseOrderChangeOrders.[PurchaseOrderNumber],
		                            [Company] = PurchaseOrderChangeOrders.[Company],
		                            [JobKeyId] = Jobs.[KeyId],
		                            [JobSdbId] = Jobs.[ServiceDbId],
		                            [PurchaseOrderKeyId] = PurchaseOrders.[KeyId],
		                            [PurchaseOrderSdbId] = PurchaseOrders.[ServiceDbId],
		                            [PostedDate] = PurchaseOrderChangeOrders.[PostedDate],
		                            [Title] = concat('CO# ', PurchaseOrderChangeOrders.[PurchaseOrderChangeOrderNumber], ' For PurchaseOrder# ', PurchaseOrderChangeOrders.[PurchaseOrderNumber]),
		                            [ChangeCurrentCost], 
		                            [OrganizationId] = @OrganizationId,
		                            [ModifiedUtc] = GETUTCDATE()
	                            from SelrotixSdb.dbo.PurchaseOrderChangeOrders
	                            left join SelrotixSdb.dbo.PurchaseOrders
		                            on PurchaseOrders.[ServiceDbId] = PurchaseOrderChangeOrders.[PurchaseOrderSdbId]
		                            and
                                    PurchaseOrders.[OrganizationId] = PurchaseOrderChangeOrders.[OrganizationId]
	                            left join SelrotixSdb.dbo.Jobs
		                            on Jobs.[ServiceDbId] = PurchaseOrders.[JobSdbId]
                                    and
		                            Jobs.[OrganizationId] = PurchaseOrders.[OrganizationId]
	                            where
		                            PurchaseOrderChangeOrders.[OrganizationId] = @OrganizationId
		                            and
		                            PurchaseOrderChangeOrders.[PurchaseOrderChangeOrderHeaderSdbId] is null
		                            and
		                            PurchaseOrderChangeOrders.[PurchaseOrderSdbId] is not null
                                    and
                                    PurchaseOrderChangeOrders.[OriginalConformedObjectId] is null
                            )
                            INSERT INTO SelrotixSdb.dbo.PurchaseOrderChangeOrderHeaders
                            ([ChangeOrderNumber] ,
                            [PurchaseOrderNumber],
                            [Company],
                            [JobKeyId],
                            [JobSdbId],
                            [PurchaseOrderKeyId],
                            [PurchaseOrderSdbId],
                            [PostedDate] ,
                            [Title] ,
                            [TotalOfLines],
                            [OrganizationId],
                            [ModifiedUtc])
                            select
                                [ChangeOrderNumber] ,
                                [PurchaseOrderNumber],
                                [Company],
                                [JobKeyId],
                                [JobSdbId],
                                [PurchaseOrderKeyId],
                                [PurchaseOrderSdbId],
                                [PostedDate]  = min([PostedDate]),
                                [Title],
                                [TotalOfLines] = sum([ChangeCurrentCost]),
                                [OrganizationId],
                                [ModifiedUtc]
                            from HeadersToInsert
                            group by
                                [ChangeOrderNumber],
                                [PurchaseOrderNumber],
                                [Company],
                                [JobKeyId],
                                [JobSdbId],
                                [PurchaseOrderKeyId],
                                [PurchaseOrderSdbId],
                                [Title],
                                [OrganizationId],
                                [ModifiedUtc];";

            var sqlConnection = Context.Database.Connection as SqlConnection;
            if (sqlConnection != null)
            {
                if (sqlConnection.State != System.Data.ConnectionState.Open) sqlConnection.Open();
                using (SqlCommand command = new SqlCommand(query, sqlConnection))
                {
                    command.Parameters.AddWithValue("@OrganizationId", OrganizationId);
                    Log.Info("Creating PurchaseOrder Headers");
                    // rowsAffected counts inserted headers.
                    int rowsAffected = await command.ExecuteNonQueryAsync();
                    Log.Info($"Creating PurchaseOrder Headers complete {rowsAffected} records were inserted.");
                }
            }
        }
    }
}
