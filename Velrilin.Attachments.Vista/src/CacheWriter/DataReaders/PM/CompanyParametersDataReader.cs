/*
 * Reads the PM company parameter rows from bPMCO for every company in the squashed configuration
 * and streams each row as a JSON token, under the cache endpoint and KeyID uniqueness set declared
 * here. GetViewpointObjects opens one connection, builds the SELECT through GetSqlString on that
 * same connection, and runs it once with the whole company list as a parameter. GetSqlString
 * probes the schema while it builds the text, so the column list can differ per database while the
 * shape of the result stays fixed. Audit-based change detection is switched off for this reader.
 */
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.PM;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.PM
{
    public class CompanyParametersDataReader : ViewpointDataReaderBase
    {
        public CompanyParametersDataReader(ViewpointSystemConfig systemConfig,
            IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig,
                organizationContext, logger, httpClientFactory, autofac)
        { }

        /// <summary>
        /// Relative endpoint path that names this data object in the cache; the other PM readers
        /// here differ only in its last segment.
        /// </summary>
        protected override string DataObjectCacheEndpoint { get => "Viewpoint/pm/1/company_parameters"; }

        /// <summary>
        /// Declares KeyID as the property that identifies one row uniquely.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties =>
            new[] { "KeyID" };

        protected override bool AuditCheck()
        {
            // Always false, so this reader reports that audit tables are not used to find changed
            // records.
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            // Any call throws NotImplementedException; there is no audit lookup for this data
            // object.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Lazy iterator: the connection is not opened until the caller starts enumerating, and it
        /// is disposed when enumeration finishes or the enumerator is disposed early.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // GetSqlString gets this open connection and a null transaction, so its column
                // probes run against the same database the query reads. Dapper expands the
                // enumerable Companies into one SQL parameter per item for the IN clause, so a
                // list of 3 companies becomes three parameters. The default buffered query reads
                // every row before the first yield.
                var companyParameters = conn.Query<CompanyParameter>(GetSqlString(conn, null), new
                {
                    Companies = companyConfigSquashed.Companies
                });

                foreach (var companyParameter in companyParameters)
                {
                    // Each typed row is serialised through Json.NET, so the JSON shape follows the
                    // CompanyParameter model rather than the SQL aliases.
                    yield return JToken.FromObject(companyParameter);
                }
            }
        }

        /// <summary>
        /// Builds the SELECT at call time, so it needs an open connection for the two column
        /// probes; trans is passed only to those probes and may be null.
        /// </summary>
        public static string GetSqlString(SqlConnection conn, SqlTransaction trans)
        {
            // Each optional column falls back to a null literal under the same alias when its
            // probe fails, so the result set has the same column names on every schema and the
            // model maps it the same way. The ProjRemainUnitsOption probe gates all three of its
            // columns together, so the two PCODetailNotesCopy columns are read only where
            // ProjRemainUnitsOption exists. WITH (NOLOCK) reads without shared locks, so rows from
            // uncommitted transactions can appear.
            return $@"
    SELECT 
        [PMCo] [PMCo],
        [APInUse] [APInUse],
        [SLInUse] [SLInUse],
        [POInUse] [POInUse],
        [APCo] [APCo],
        [INInUse] [INInUse],
        [INCo] [INCo],
        [MSInUse] [MSInUse],
        [MSCo] [MSCo],
        [PRInUse] [PRInUse],
        [PRCo] [PRCo],
        [EMInUse] [EMInUse],
        [EMCo] [EMCo],
        [PhaseGroup] [PhaseGroup],
        [SLCostType] [SLCostType],
        [MtlCostType] [MtlCostType],
        [SigPartJob] [SigPartJob],
        [SigCharsPO] [SigCharsPO],
        [SigCharsMO] [SigCharsMO],
        [SigCharsSL] [SigCharsSL],
        [SLNo] [SLNo],
        [SLCharsProject] [SLCharsProject],
        [SLCharsVendor] [SLCharsVendor],
        [PONo] [PONo],
        [POCharsProject] [POCharsProject],
        [POCharsVendor] [POCharsVendor],
        [MONo] [MONo],
        [MOCharsProject] [MOCharsProject],
        [PhaseDescYN] [PhaseDescYN],
        [VendorGroup] [VendorGroup],
        [OurFirm] [OurFirm],
        [SLSeqLen] [SLSeqLen],
        [POSeqLen] [POSeqLen],
        [MOSeqLen] [MOSeqLen],
        [SLCT1Option] [SLCT1Option],
        [SLCostType2] [SLCostType2],
        [MTCT1Option] [MTCT1Option],
        [POSigPartJob] [POSigPartJob],
        [MOGroupByLoc] [MOGroupByLoc],
        [BeginStatus] [BeginStatus],
        [FinalStatus] [FinalStatus],
        [APVendUpdYN] [APVendUpdYN],
        [DocTrackView] [DocTrackView],
        [RQInUse] [RQInUse],
        [POCreate] [POCreate],
        [MOCreate] [MOCreate],
        [SLStartSeq] [SLStartSeq],
        [POStartSeq] [POStartSeq],
        [MOStartSeq] [MOStartSeq],
        [ShowCostType1] [ShowCostType1],
        [ShowCostType2] [ShowCostType2],
        [ShowCostType3] [ShowCostType3],
        [ShowCostType4] [ShowCostType4],
        [ShowCostType5] [ShowCostType5],
        [ShowCostType6] [ShowCostType6],
        [ShowCostType7] [ShowCostType7],
        [ShowCostType8] [ShowCostType8],
        [ShowCostType9] [ShowCostType9],
        [ShowCostType10] [ShowCostType10],
        [FaxServerName] [FaxServerName],
        [DocHistACO] [DocHistACO],
        [DocHistDrawing] [DocHistDrawing],
        [DocHistInspect] [DocHistInspect],
        [DocHistOtherDoc] [DocHistOtherDoc],
        [DocHistPCO] [DocHistPCO],
        [DocHistPunchList] [DocHistPunchList],
        [DocHistRFI] [DocHistRFI],
        [DocHistRFQ] [DocHistRFQ],
        [DocHistSubmittal] [DocHistSubmittal],
        [DocHistTestLog] [DocHistTestLog],
        [DocHistTransmittal] [DocHistTransmittal],
        [AuditCoParams] [AuditCoParams],
        [AuditDailyLogs] [AuditDailyLogs],
        [AuditPMCA] [AuditPMCA],
        [AuditPMEC] [AuditPMEC],
        [AuditPMEH] [AuditPMEH],
        [AuditPMFM] [AuditPMFM],
        [AuditPMIM] [AuditPMIM],
        [AuditPMMF] [AuditPMMF],
        [AuditPMMM] [AuditPMMM],
        [AuditPMNR] [AuditPMNR],
        [AuditPMPA] [AuditPMPA],
        [AuditPMPC] [AuditPMPC],
        [AuditPMPF] [AuditPMPF],
        [AuditPMPL] [AuditPMPL],
        [AuditPMPM] [AuditPMPM],
        [AuditPMPN] [AuditPMPN],
        [AuditPMSL] [AuditPMSL],
        [AuditPMTH] [AuditPMTH],
        [Notes] [Notes],
        [UniqueAttchID] [UniqueAttchID],
        [UseApprSubCo] [UseApprSubCo],
        [AttachBatchReportsYN] [AttachBatchReportsYN],
        [KeyID] [KeyId],
        [MatlPhaseDesc] [MatlPhaseDesc],
        [POAddOrigOpen] [POAddOrigOpen],
        [POAddChgOpen] [POAddChgOpen],
        [MatlCostType2] [MatlCostType2],
        [SLItemCOAutoAdd] [SLItemCoAutoAdd],
        [SLItemCOManual] [SLItemCoManual],
        [DocHistSubCO] [DocHistSubCo],
        [RFIStatus] [RFIStatus],
        [DocHistPOCONum] [DocHistPOCONum],
        [LockDownACOItems] [LockDownACOItems],
        [SubmittalReviewDaysResponsibleFirm] [SubmittalReviewDaysResponsibleFirm],
        [SubmittalReviewDaysApprovingFirm] [SubmittalReviewDaysApprovingFirm],
        [SubmittalReviewDaysRequestingFirm] [SubmittalReviewDaysRequestingFirm],
        [DocHistSubmittalRegister] [DocHistSubmittalRegister],
        [ProjMethod] [ProjMethod],
        [ProjMinPct] [ProjMinPct],
        [ProjInactivePhases] [ProjInactivePhases],
        [ProjPostForecast] [ProjPostForecast],
        [ProjJobInMultiBatch] [ProjJobInMultiBatch],
        [ProjResDetOpt] [ProjResDetOpt],
        [ProjRemainUCOpt] [ProjRemainUcOpt],
        [ProjPercent] [ProjPercent],
        [ProjOverUnder] [ProjOverUnder],
        [ProjRemain] [ProjRemain],
        [ProjSpreadOption] [ProjSpreadOption],
        [RevProjOpt] [RevProjOpt],
        {
    (ViewpointDataReaderBase.IsColumnExists("bPMCO", "VFETemplate", conn, trans)
    ? @"
        [VFETemplate] [VFETemplate], "
    : @"
        null [VFETemplate], ")}
        {
    (ViewpointDataReaderBase.IsColumnExists("bPMCO", "ProjRemainUnitsOption", conn, trans)
    ? @"
        [ProjRemainUnitsOption] [ProjRemainUnitsOption], 
        [PCODetailNotesCopySUBCO] [PCODetailNotesCopySUBCO], 
        [PCODetailNotesCopyPOCO] [PCODetailNotesCopyPOCO] "
    : @"
        null [ProjRemainUnitsOption], 
        null [PCODetailNotesCopySUBCO], 
        null [PCODetailNotesCopyPOCO] ")}
    FROM [bPMCO] WITH (NOLOCK) 
    WHERE PMCo IN @Companies ";
        }
    }
}
