/*
 * Streams subcontract batch entries from the database, one JSON token per batch header, with each
 * header's line items and in/exclusion rows nested inside. For each company it opens a connection
 * and runs one command holding three SELECTs. It reads the three result sets in that order and
 * matches the child rows to their header by the header's KeyID. The base class supplies the
 * connection, the column-existence check, and the cache endpoint and key settings declared here.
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
    /// Batch-entry reader whose results are keyed by KeyID and sent to the sl_batch_entries cache
    /// endpoint.
    /// </summary>
    public class SubcontractBatchEntriesDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;
        /// <summary>
        /// Relative cache path the base class uses for the objects this reader yields.
        /// </summary>
        protected override string DataObjectCacheEndpoint => "Viewpoint/sl/1/sl_batch_entries";
        /// <summary>
        /// KeyID is the only property listed as identifying an entry, so two rows with the same
        /// KeyID count as the same object.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { nameof(SubcontractBatchEntry.KeyID) };

        public SubcontractBatchEntriesDataReader(
            ViewpointSystemConfig systemConfig,
            IOrganizationContext organizationContext,
            ILogger logger,
            IHttpClientFactory httpClientFactory,
            ILifetimeScope autofac
        ) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

        protected override bool AuditCheck() => false;

        /// <summary>
        /// Lazy iterator: the per-company connection stays open until the caller has enumerated
        /// every entry for that company, and it is disposed before the next company's connection
        /// opens. A company with no batch headers yields nothing.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    // The same company value binds @Co in all three SELECTs, so the headers and
                    // their child rows come from one company.
                    using (var multi = conn.QueryMultiple(GetSqlString(conn, null), new { Co = company })) //Allow to faulter if table is not found.
                    {
                        // Dapper hands out result sets in statement order, so these three Read
                        // calls must match the order of the SELECTs in GetSqlString.
                        var slBatchEntries = multi.Read<SubcontractBatchEntry>();
                        // Grouping by the parent KeyID gives at most one group per header, so the
                        // SingleOrDefault calls below find either that group or nothing.
                        var slBatchEntryLines = multi.Read<SubcontractBatchEntry.LineItem>()
                            .GroupBy(e => e.SLBatchEntryKeyID);
                        var slBatchInExclusions = multi.Read<SubcontractBatchEntry.InExclusion>()
                            .GroupBy(e => e.SLBatchEntryKeyID);

                        foreach (var slEntry in slBatchEntries)
                        {
                            // A header with no line items gets null rather than an empty array,
                            // because the null-conditional skips ToArray when no group matches;
                            // InExclusions below works the same way.
                            slEntry.LineItems = slBatchEntryLines
                                .SingleOrDefault(x => x.Key == slEntry.KeyID)?
                                .ToArray();

                            slEntry.InExclusions = slBatchInExclusions
                                .SingleOrDefault(x => x.Key == slEntry.KeyID)?
                                .ToArray();

                            // The entry is serialised only after both child collections are
                            // attached, so each token carries its children.
                            yield return JToken.FromObject(slEntry);
                        }
                    }
                }
            }


        }

        public static string GetSqlString(SqlConnection conn, SqlTransaction trans) => $@"
    SELECT 
        header.Co Co,
        header.Mth Mth,
        header.BatchId BatchId,
        header.BatchSeq BatchSeq,
        header.BatchTransType BatchTransType,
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
        header.Notes Notes,
        header.OldJCCo OldJCCo,
        header.OldJob OldJob,
        header.OldDesc OldDesc,
        header.OldVendor OldVendor,
        header.OldHoldCode OldHoldCode,
        header.OldPayTerms OldPayTerms,
        header.OldCompGroup OldCompGroup,
        header.OldStatus OldStatus,
        header.OrigDate OrigDate,
        header.UniqueAttchID UniqueAttchID,
        header.KeyID KeyID,
        header.OldOrigDate OldOrigDate,
        header.MaxRetgOpt MaxRetgOpt,
        header.MaxRetgPct MaxRetgPct,
        header.MaxRetgAmt MaxRetgAmt,
        header.InclACOinMaxYN InclACOinMaxYN,
        header.MaxRetgDistStyle MaxRetgDistStyle,
        header.ApprovalRequired ApprovalRequired
        {(IsColumnExists("SLHB", nameof(SubcontractBatchEntry.AUQualifiedForPBA), conn, trans) ? @"
        ,header.AUQualifiedForPBA AUQualifiedForPBA 
        ,header.AUPBAEligibleDate AUPBAEligibleDate 
        ,header.OldAUQualifiedForPBA OldAUQualifiedForPBA 
        ,header.OldAUPBAEligibleDate OldAUPBAEligibleDate " : @"
        ,null AUQualifiedForPBA 
        ,null AUPBAEligibleDate 
        ,null OldAUQualifiedForPBA 
        ,null OldAUPBAEligibleDate ")}
    FROM SLHB header WITH (NOLOCK) 
    WHERE header.Co = @Co;

    SELECT 
        lineItem.Co Co,
        lineItem.Mth Mth,
        lineItem.BatchId BatchId,
        lineItem.BatchSeq BatchSeq,
        lineItem.SLItem SLItem,
        lineItem.BatchTransType BatchTransType,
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
        lineItem.Notes Notes,
        lineItem.OldItemType OldItemType,
        lineItem.OldAddon OldAddon,
        lineItem.OldAddonPct OldAddonPct,
        lineItem.OldJCCo OldJCCo,
        lineItem.OldJob OldJob,
        lineItem.OldPhaseGroup OldPhaseGroup,
        lineItem.OldPhase OldPhase,
        lineItem.OldJCCType OldJCCType,
        lineItem.OldDesc OldDesc,
        lineItem.OldUM OldUM,
        lineItem.OldGLCo OldGLCo,
        lineItem.OldGLAcct OldGLAcct,
        lineItem.OldWCRetPct OldWCRetPct,
        lineItem.OldSMRetPct OldSMRetPct,
        lineItem.OldSupplier OldSupplier,
        lineItem.OldOrigUnits OldOrigUnits,
        lineItem.OldOrigUnitCost OldOrigUnitCost,
        lineItem.OldOrigCost OldOrigCost,
        lineItem.TaxType TaxType,
        lineItem.OldTaxType OldTaxType,
        lineItem.TaxCode TaxCode,
        lineItem.OldTaxCode OldTaxCode,
        lineItem.TaxGroup TaxGroup,
        lineItem.OldTaxGroup OldTaxGroup,
        lineItem.OrigTax OrigTax,
        lineItem.OldOrigTax OldOrigTax,
        lineItem.JCCmtdTax JCCmtdTax,
        lineItem.OldJCCmtdTax OldJCCmtdTax,
        lineItem.TaxRate TaxRate,
        lineItem.GSTRate GSTRate,
        lineItem.OldTaxRate OldTaxRate,
        lineItem.OldGSTRate OldGSTRate,
        lineItem.JCRemCmtdTax JCRemCmtdTax,
        lineItem.OldJCRemCmtdTax OldJCRemCmtdTax,
        lineItem.PMSLKeyID PMSLKeyID,
        header.KeyID SLBatchEntryKeyID
    FROM SLHB header WITH (NOLOCK) 
    INNER JOIN SLIB lineItem WITH (NOLOCK) ON 
        header.Co = lineItem.Co and header.Mth = lineItem.Mth and header.BatchId = lineItem.BatchId and header.BatchSeq = lineItem.BatchSeq
    WHERE header.Co = @Co;
    
    SELECT 
        inExclusion.KeyID KeyId,
        inExclusion.Co Co,
        inExclusion.BatchId BatchId,
        inExclusion.Mth Mth,
        inExclusion.BatchSeq BatchSeq,
        inExclusion.Seq Seq,
        inExclusion.BatchTransType BatchTransType,
        inExclusion.Type Type,
        inExclusion.PhaseGroup PhaseGroup,
        inExclusion.Phase Phase,
        inExclusion.Detail Detail,
        inExclusion.DateEntered DateEntered,
        inExclusion.EnteredBy EnteredBy,
        inExclusion.Notes Notes,
        inExclusion.UniqueAttchID UniqueAttchID,
        header.KeyID SLBatchEntryKeyID
    FROM SLHB header WITH (NOLOCK) 
    INNER JOIN SLInExclusionsBatch inExclusion WITH (NOLOCK) ON 
    header.Co = inExclusion.Co and header.Mth = inExclusion.Mth and header.BatchId = inExclusion.BatchId and header.BatchSeq = inExclusion.BatchSeq
    WHERE header.Co = @Co";
    }
}
