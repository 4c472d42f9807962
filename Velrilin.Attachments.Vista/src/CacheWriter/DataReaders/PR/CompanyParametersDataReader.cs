/*
 * Streams PR company parameter rows from bPRCO as JSON objects for the cache writer.
 * GetViewpointObjects opens a connection from the base class and runs the text built by
 * GetSqlString over SqlString, with the configured company list bound to @PRCo. It maps each row
 * to CompanyParameters and yields it as a JObject. The audit path is switched off: AuditCheck
 * returns false and FindChangedRecordParametersViaAudit throws.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter.Models.PR;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.PR
{
    /// <summary>
    /// Reads PR company parameters. Every connection and HTTP dependency comes through
    /// ViewpointDataReaderBase, and this type adds only the query text and its settings.
    /// </summary>
    public class CompanyParametersDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// Nothing in this class assigns it, so it stays null and GetSqlString(_keyId) always
        /// returns the company-filtered query.
        /// </summary>
        private int? _keyId;
        /// <summary>
        /// All five dependencies go straight to the base constructor, and this type keeps no state
        /// of its own beyond the unassigned key field.
        /// </summary>
        public CompanyParametersDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) 
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

        /// <summary>
        /// Together with the organization id, this endpoint scopes the cache entries for company
        /// parameters.
        /// </summary>
        protected override string DataObjectCacheEndpoint => "Viewpoint/pr/1/companyparameters";
        /// <summary>
        /// A new one-element array is built on each read. Its spelling, KeyID, differs in case from
        /// the KeyId alias given to that column in SqlString.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        /// <summary>
        /// Returning false reports that this reader has no audit check to run.
        /// </summary>
        protected override bool AuditCheck()
        {
            return false;
        }
        /// <summary>
        /// Any call throws NotSupportedException, so this class never produces a changed-record
        /// company set from audit data.
        /// </summary>
        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// This is an iterator. The connection opens only when enumeration starts and closes when
        /// enumeration finishes or the enumerator is disposed. Rows stream one at a time, so the
        /// caller holds the connection open while it consumes the sequence. PRCo binds the company
        /// list as an IN list, so only the bPRCO rows of the configured companies are read.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // No Open call is made here. Disposal at the end of this block also ends the
            // unbuffered row stream, which is why the yield loop sits inside it.
            using (var conn = GetOpenConnection())
            {
                // No rows are read until the loop below starts pulling them. Dapper expands IN
                // @PRCo from the list: with Companies {1, 5} the clause becomes IN (@PRCo1,
                // @PRCo2), holding 1 and 5.
                var results = conn.QueryUnbuffered<CompanyParameters>(GetSqlString(_keyId), new
                {
                    PRCo = companyConfigSquashed.Companies,
                    _keyId
                });
                // Each row is read from the open data reader only as the caller advances. A caller
                // that stops early leaves the remaining rows unread until the enumerator is
                // disposed.
                foreach (var result in results)
                {
                    // Each row becomes a new JObject built from the CompanyParameters instance
                    // with Json.NET's default serializer. The JSON property names therefore follow
                    // the model's properties, not the SQL aliases.
                    yield return JObject.FromObject(result);
                }
            }
        }

        /// <summary>
        /// With no key, the result is the SELECT over the configured companies' bPRCO rows. With a
        /// key, a KeyID equality clause is appended.
        /// </summary>
        public static string GetSqlString(int? keyId = default)
        {
            // Example: GetSqlString() and GetSqlString(null) both return SqlString followed by
            // WHERE PRCo IN @PRCo. SqlString ends in a space, so the clause does not run into the
            // NOLOCK hint.
            if (!keyId.HasValue)return SqlString + " WHERE PRCo IN @PRCo";
            // Example: GetSqlString(42) returns SqlString, a line break and WHERE KeyID = @KeyID.
            // The number 42 is not placed in the text, so its value has to be supplied as a
            // parameter named KeyID.
            return SqlString + @"
                        WHERE KeyID = @KeyID";
        }

        /// <summary>
        /// NOLOCK reads can include uncommitted rows, and those rows may pass the change filter.
        /// Each column keeps its own name as its alias, except KeyID, which is aliased KeyId.
        /// Dapper matches column names to properties without regard to case.
        /// </summary>
        public static string SqlString => @"SELECT [PRCo] [PRCo],
                                                    [GLCo] [GLCo],
                                                    [Jrnl] [Jrnl],
                                                    [GLInterface] [GLInterface],
                                                    [CMCo] [CMCo],
                                                    [APCo] [APCo],
                                                    [AutoOT] [AutoOT],
                                                    [OTEarnCode] [OTEarnCode],
                                                    [JCCo] [JCCo],
                                                    [AllowNoPhase] [AllowNoPhase],
                                                    [JCInterface] [JCInterface],
                                                    [InsByPhase] [InsByPhase],
                                                    [JCICraftClass] [JCICraftClass],
                                                    [JCICrew] [JCICrew],
                                                    [JCIEmployee] [JCIEmployee],
                                                    [JCIFactor] [JCIFactor],
                                                    [JCIEarnType] [JCIEarnType],
                                                    [JCIShift] [JCIShift],
                                                    [JCIPostingDate] [JCIPostingDate],
                                                    [JCILiabType] [JCILiabType],
                                                    [JCIEquip] [JCIEquip],
                                                    [JCIRevCode] [JCIRevCode],
                                                    [EMCo] [EMCo],
                                                    [EMUsage] [EMUsage],
                                                    [EMInterface] [EMInterface],
                                                    [EMRevEmployee] [EMRevEmployee],
                                                    [EMRevPhase] [EMRevPhase],
                                                    [EMRevPostingDate] [EMRevPostingDate],
                                                    [EMCostEmployee] [EMCostEmployee],
                                                    [OfficeState] [OfficeState],
                                                    [OfficeLocal] [OfficeLocal],
                                                    [TaxStateOpt] [TaxStateOpt],
                                                    [UnempStateOpt] [UnempStateOpt],
                                                    [InsStateOpt] [InsStateOpt],
                                                    [LocalOpt] [LocalOpt],
                                                    [AuditCoParams] [AuditCoParams],
                                                    [AuditEmployees] [AuditEmployees],
                                                    [AuditAccums] [AuditAccums],
                                                    [AuditPayHistory] [AuditPayHistory],
                                                    [AuditDLs] [AuditDLs],
                                                    [AuditCraftClass] [AuditCraftClass],
                                                    [Notes] [Notes],
                                                    [CheckReportTitle] [CheckReportTitle],
                                                    [UniqueAttchID] [UniqueAttchID],
                                                    [EFTReportTitle] [EFTReportTitle],
                                                    [NonNegCheckPrint] [NonNegCheckPrint],
                                                    [CrewRegEC] [CrewRegEC],
                                                    [CrewOTEC] [CrewOTEC],
                                                    [CrewDblEC] [CrewDblEC],
                                                    [AuditTaxes] [AuditTaxes],
                                                    [AuditStateIns] [AuditStateIns],
                                                    [ExcludeSSN] [ExcludeSSN],
                                                    [JCILiabFactor] [JCILiabFactor],
                                                    [JCILiabShift] [JCILiabShift],
                                                    [KeyID] [KeyId],
                                                    [AttachBatchReportsYN] [AttachBatchReportsYN],
                                                    [AttachPayStubYN] [AttachPayStubYN],
                                                    [PayStubAttachTypeID] [PayStubAttachTypeID],
                                                    [CheckReportTitleByEmp] [CheckReportTitleByEmp],
                                                    [EFTReportTitleByEmp] [EFTReportTitleByEmp],
                                                    [W2AuditYN] [W2AuditYN],
                                                    [MessageFileStatusYN] [MessageFileStatusYN],
                                                    [SMInterface] [SMInterface],
                                                    [SMCo] [SMCo],
                                                    [AutoOTUseVariableRatesYN] [AutoOTUseVariableRatesYN],
                                                    [AutoOTUseHighestRateYN] [AutoOTUseHighestRateYN],
                                                    [ReqStopTimeAfterStartTime] [ReqStopTimeAfterStartTime],
                                                    [CBNPayrollProgramAcct] [CBNPayrollProgramAcct],
                                                    [QuebecFileNumber] [QuebecFileNumber],
                                                    [TCC] [TCC],
                                                    [ForeignTransmitterYN] [ForeignTransmitterYN],
                                                    [GenerateACAXmlOnSchemaErrorYN] [GenerateACAXmlOnSchemaErrorYN],
                                                    [NAICSCode] [NAICSCode],
                                                    [EmailPassOption] [EmailPassOption]
                                            FROM [bPRCO] WITH (NOLOCK) ";
    }
}
