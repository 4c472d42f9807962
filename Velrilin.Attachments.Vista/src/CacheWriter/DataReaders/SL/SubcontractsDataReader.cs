/*
 * Streams subcontract headers from the database, one JSON token per header, with that header's
 * line items and in/exclusion rows nested inside. For each company it runs three separate queries
 * that share the SLCo and MthClosed parameters, each ordered first by the header KeyID. It then
 * walks the three sorted result lists together in a single merge pass, so each child cursor only
 * moves forward. The configured MthClosed filter keeps open subcontracts and those closed on or
 * after the given month.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.CacheWriter.Models.SL;
using Velrilin.Attachments.Vista.ConfigModels;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.SL
{
    /// <summary>
    /// Subcontract reader keyed by KeyID, whose results go to the subcontracts cache endpoint.
    /// </summary>
    public class SubcontractsDataReader : ViewpointDataReaderBase
    {
        private readonly SubcontractsDataReaderConfig _slSubcontractsConfig;
        protected override string DataObjectCacheEndpoint => "Viewpoint/sl/1/subcontracts";
        protected override IEnumerable<string> UniqueProperties => new[] { nameof(Subcontract.KeyID) };

        public SubcontractsDataReader(
            ViewpointSystemConfig systemConfig,
            IOrganizationContext organizationContext,
            ILogger logger,
            IHttpClientFactory httpClientFactory,
            SubcontractsDataReaderConfig slSubcontractsConfig,
            ILifetimeScope autofac
        ) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
            _slSubcontractsConfig = slSubcontractsConfig;
        }

        protected override bool AuditCheck() => false;

        /// <summary>
        /// Lazy iterator with one connection per company, held open while that company's tokens are
        /// enumerated.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    // All three queries get the same parameters, so they cover the same set of
                    // headers. The merge below depends on their shared ORDER BY header.KeyID.
                    var subcontractsList = conn.Query<Subcontract>(GetHeaderSQL(conn, null), new { SLCo = company, MthClosed = _slSubcontractsConfig.MthClosedFilter });
                    var slLines = conn.Query<Subcontract.LineItem>(GetLineItemSQL(conn, null), new { SLCo = company, MthClosed = _slSubcontractsConfig.MthClosedFilter });
                    var inExclusions = conn.Query<Subcontract.InExclusion>(GetInExclusionSQL(conn, null), new { SLCo = company, MthClosed = _slSubcontractsConfig.MthClosedFilter });

                    // Each enumerator is a cursor. The three are advanced together, and a child
                    // cursor never goes back, so every child row is read once overall.
                    using (var subcontractsEnumerator = subcontractsList.GetEnumerator())
                    using (var slLinesEnumerator = slLines.GetEnumerator())
                    using (var inExclusionsEnumerator = inExclusions.GetEnumerator())
                    {
                        // Positions all three cursors on their first row before the loop reads
                        // Current.
                        subcontractsEnumerator.MoveNext();
                        slLinesEnumerator.MoveNext();
                        inExclusionsEnumerator.MoveNext();

                        // A do/while is needed because the first header has already been reached
                        // by the MoveNext above.
                        do
                        {
                            var subcontract = subcontractsEnumerator.Current;

                            // In a do/while, continue jumps to the MoveNext condition, so a null
                            // header is skipped rather than retried.
                            if (subcontract == null) continue;

                            var itemLines = new List<Subcontract.LineItem>();
                            // Collects the lines for the current header. Trace with headers KeyID
                            // 10 and 12 and lines SLKeyID 10, 10, 12: header 10 takes both 10
                            // rows, then meets 12 and stops with the cursor still on it. Header 12
                            // then starts on that same row, takes it, and MoveNext returns false.
                            do
                            {
                                var lineItem = slLinesEnumerator.Current;

                                // Here too continue falls through to MoveNext, so a null line only
                                // advances the cursor.
                                if (lineItem == null) continue;

                                // A line whose SLKeyID is lower than the current header matches
                                // neither branch and is passed over by MoveNext.
                                if (lineItem.SLKeyID == subcontract.KeyID)
                                {
                                    itemLines.Add(lineItem);
                                }
                                else if (lineItem.SLKeyID > subcontract.KeyID)
                                {
                                    // Leaving the loop without MoveNext keeps this row as Current,
                                    // so the next header sees it first. Once the cursor has run
                                    // out, later headers collect no lines.
                                    break;
                                }
                            } while (slLinesEnumerator.MoveNext());

                            // The same forward merge, applied to the in/exclusion cursor with the
                            // same stop-and-keep rule.
                            var exclusions = new List<Subcontract.InExclusion>();
                            do
                            {
                                var inExclusion = inExclusionsEnumerator.Current;

                                if (inExclusion == null) continue;

                                if (inExclusion.SLKeyID == subcontract.KeyID)
                                {
                                    exclusions.Add(inExclusion);
                                }
                                else if (inExclusion.SLKeyID > subcontract.KeyID)
                                {
                                    break;
                                }
                            } while (inExclusionsEnumerator.MoveNext());

                            // Headers without children get null instead of empty arrays, which
                            // matches what the batch-entries reader produces.
                            subcontract.LineItems = itemLines.Any() ? itemLines.ToArray() : null;
                            subcontract.InExclusions = exclusions.Any() ? exclusions.ToArray() : null;
                            // A token is yielded only after both child lists are attached.
                            var token = JToken.FromObject(subcontract);
                            yield return token;
                        } while (subcontractsEnumerator.MoveNext());
                    }
                }
            }
        }

        public static string GetHeaderSQL(SqlConnection conn, SqlTransaction trans) => $@"
    SELECT 
        header.SLCo SLCo, 
        RTRIM(header.SL) SL, 
        header.JCCo JCCo, 
        header.Job Job, 
        header.Description Description, 
        header.VendorGroup VendorGroup, 
        header.Vendor Vendor, 
        header.HoldCode HoldCode, 
        header.PayTerms PayTerms, 
        header.CompGroup CompGroup, 
        header.Status Status, 
        header.MthClosed MthClosed, 
        header.InUseMth InUseMth, 
        header.InUseBatchId InUseBatchId, 
        header.Purge Purge, 
        header.Approved Approved, 
        header.ApprovedBy ApprovedBy, 
        header.Notes Notes, 
        header.AddedMth AddedMth, 
        header.AddedBatchID AddedBatchID, 
        header.OrigDate OrigDate, 
        header.UniqueAttchID UniqueAttchID, 
        header.KeyID KeyID, 
        header.SLCloseBatchID SLCloseBatchID, 
        header.MaxRetgOpt MaxRetgOpt, 
        header.MaxRetgPct MaxRetgPct, 
        header.MaxRetgAmt MaxRetgAmt, 
        header.InclACOinMaxYN InclACOinMaxYN, 
        header.MaxRetgDistStyle MaxRetgDistStyle, 
        header.ApprovalRequired ApprovalRequired, 
        header.DocType DocType 
        {(IsColumnExists("SLHD", "targetInUseMth", conn, trans) ? @"
        ,header.targetInUseMth targetInUseMth 
        ,header.targetInUseBatchId targetInUseBatchId " : @"
        ,null targetInUseMth 
        ,null targetInUseBatchId ")}
        {(IsColumnExists("SLHD", nameof(Subcontract.AUQualifiedForPBA), conn, trans) ? @"
        ,header.AUQualifiedForPBA AUQualifiedForPBA 
        ,header.AUPBAEligibleDate AUPBAEligibleDate " : @"
        ,null AUQualifiedForPBA 
        ,null AUPBAEligibleDate ")}
    FROM SLHD header WITH (NOLOCK) 
	WHERE 
        header.SLCo = @SLCo
		and
		(
			@MthClosed is null --get all
			or
			(header.MthClosed is null or header.MthClosed >= @MthClosed)
		) 
    ORDER BY header.KeyID ";


        /// <summary>
        /// Line-item query. It joins SLIT to SLHD on SLCo and SL, applies the same company and
        /// MthClosed filter, and exposes header.KeyID as SLKeyID. It sorts by header KeyID and then
        /// line KeyID, so each header's lines form one contiguous run. The targetInUse check looks
        /// at bSLIT, and when those columns are absent it selects null aliases with the trailing
        /// comma still in place.
        /// </summary>
        public static string GetLineItemSQL(SqlConnection conn, SqlTransaction trans) => $@"
    SELECT 
        lineItem.SLCo SLCo,
        RTRIM(lineItem.SL) SL,
        lineItem.SLItem SLItem,
        lineItem.ItemType ItemType,
        lineItem.Addon Addon,
        lineItem.AddonPct AddonPct,
        lineItem.JCCo JCCo,
        lineItem.Job Job,
        lineItem.PhaseGroup PhaseGroup,
        lineItem.Phase Phase,
        lineItem.JCCType JCCType,
        lineItem.Description Description,
        lineItem.UM UM,
        lineItem.GLCo GLCo,
        lineItem.GLAcct GLAcct,
        lineItem.WCRetPct WCRetPct,
        lineItem.SMRetPct SMRetPct,
        lineItem.VendorGroup VendorGroup,
        lineItem.Supplier Supplier,
        lineItem.OrigUnits OrigUnits,
        lineItem.OrigUnitCost OrigUnitCost,
        lineItem.OrigCost OrigCost,
        lineItem.CurUnits CurUnits,
        lineItem.CurUnitCost CurUnitCost,
        lineItem.CurCost CurCost,
        lineItem.StoredMatls StoredMatls,
        lineItem.InvUnits InvUnits,
        lineItem.InvCost InvCost,
        lineItem.InUseMth InUseMth,
        lineItem.InUseBatchId InUseBatchId,
        lineItem.Notes Notes,
        lineItem.AddedMth AddedMth,
        lineItem.AddedBatchID AddedBatchID,
        lineItem.UniqueAttchID UniqueAttchID,
        lineItem.KeyID KeyID,
        lineItem.TaxType TaxType,
        lineItem.TaxCode TaxCode,
        lineItem.TaxGroup TaxGroup,
        lineItem.OrigTax OrigTax,
        lineItem.CurTax CurTax,
        lineItem.InvTax InvTax,
        lineItem.JCCmtdTax JCCmtdTax,
        lineItem.TaxRate TaxRate,
        lineItem.GSTRate GSTRate,
        lineItem.JCRemCmtdTax JCRemCmtdTax,
        lineItem.PMSLKeyID PMSLKeyID,
        {(IsColumnExists("bSLIT", "targetInUseMth", conn, trans) ? @"
        lineItem.targetInUseMth targetInUseMth, 
        lineItem.targetInUseBatchId targetInUseBatchId, " : @"
        null targetInUseMth, 
        null targetInUseBatchId, ")}
        header.KeyID SLKeyID
    FROM SLHD header WITH (NOLOCK) 
    INNER JOIN SLIT lineItem WITH (NOLOCK) ON 
    header.SLCo = lineItem.SLCo and header.SL = lineItem.SL
	WHERE 
        header.SLCo = @SLCo
		and
		(
			@MthClosed is null --get all
			or
			(header.MthClosed is null or header.MthClosed >= @MthClosed)
		) 
    ORDER BY header.KeyID, lineItem.KeyID ";

        /// <summary>
        /// In/exclusion query. It joins SLInExclusions on Co and SL, uses the same filter as the
        /// header query, returns header.KeyID as SLKeyID and sorts by header KeyID, so the merge
        /// sees one run per header.
        /// </summary>
        public static string GetInExclusionSQL(SqlConnection conn, SqlTransaction trans) => $@"
    SELECT 
        inExclusion.KeyID KeyID,
        inExclusion.Co Co,
        RTRIM(inExclusion.SL) SL,
        inExclusion.Seq Seq,
        inExclusion.Type Type,
        inExclusion.PhaseGroup PhaseGroup,
        inExclusion.Phase Phase,
        inExclusion.Detail Detail,
        inExclusion.DateEntered DateEntered,
        inExclusion.EnteredBy EnteredBy,
        inExclusion.Notes Notes,
        inExclusion.UniqueAttchID UniqueAttchID,
        header.KeyID SLKeyID
    FROM SLHD header WITH (NOLOCK) 
    INNER JOIN SLInExclusions inExclusion WITH (NOLOCK) ON 
    header.SLCo = inExclusion.Co and header.SL = inExclusion.SL
	WHERE 
        header.SLCo = @SLCo
		and
		(
			@MthClosed is null --get all
			or
			(header.MthClosed is null or header.MthClosed >= @MthClosed)
		) 
    ORDER BY header.KeyID, inExclusion.KeyID ";
    }
}
