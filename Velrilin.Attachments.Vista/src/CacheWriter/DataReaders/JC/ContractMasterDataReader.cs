/*
 * Streams contract master rows from the bJCCM table to the base reader as JSON tokens.
 * GetViewpointObjects builds its SQL through GetSqlString, opens a connection supplied by the base
 * class, and runs the query unbuffered with Dapper. Each ContractMaster row is turned into a
 * JToken only as the caller enumerates. GetSqlString chooses between reading every row of the
 * configured companies and reading one row by KeyID, and appends that choice to the shared SELECT
 * in SqlString. The base class consumes the endpoint, unique-key and audit settings declared here.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.JC;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.JC
{
    /// <summary>
    /// Reader for the contract master table; it supplies only the query and row type, and the base
    /// class drives the run.
    /// </summary>
    public class ContractMasterDataReader : ViewpointDataReaderBase
    {

        /// <summary>
        /// Optional row key. When it has a value, the single-row SQL is used and the company filter
        /// is dropped; when it is null, every row for the configured companies is read.
        /// </summary>
        private readonly int? _keyId;
        /// <summary>
        /// Path handed to the base class for this reader's objects. The other JC readers follow the
        /// same "Viewpoint/jc/1/..." pattern, each with its own last segment.
        /// </summary>
        protected override string DataObjectCacheEndpoint => "Viewpoint/jc/1/contractmaster";
        /// <summary>
        /// Tells the base class that KeyID identifies a row. The SQL orders its results by that
        /// same column.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        /// <summary>
        /// Returns false for this reader. What the flag turns on or off is decided by the base
        /// class.
        /// </summary>
        protected override bool AuditCheck() => false;

        /// <summary>
        /// This is an iterator, so no query runs until the caller starts enumerating. The
        /// connection stays open until enumeration ends or the enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The using declaration ties the connection's lifetime to the iterator, so it is
            // disposed when the loop finishes or the caller stops early.
            using var conn = GetOpenConnection();
            // Dapper expands the Companies collection into one parameter per item for the IN
            // clause. KeyID is always passed, but only the single-row SQL refers to it.
            // QueryUnbuffered hands back rows as they are read instead of loading the whole result
            // first.
            var reader = conn.QueryUnbuffered<ContractMaster>(GetSqlString(_keyId),new{Companies = companyConfigSquashed.Companies, KeyID = _keyId});
            // Rows arrive in KeyID order because both SQL forms end with ORDER BY KeyID.
            foreach (var row in reader)
            {
                // Property names in the token follow the ContractMaster model's serialization, not
                // the SQL aliases.
                yield return JToken.FromObject(row);
            }
        }

        public static string GetSqlString(int? keyId = null)
        {
            // The leading space on each appended clause, together with the trailing space in
            // SqlString, keeps WHERE apart from the "contract" table alias.
            return keyId is null
                ? string.Concat(SqlString,@" WHERE JCCo IN @Companies
                                    ORDER BY KeyID")
                : string.Concat(SqlString,@" Where KeyID = @KeyID
                                    ORDER BY KeyID");
        }

        #region List Builder

        /// <summary>
        /// Column list shared by both query forms. Each alias must match a ContractMaster property
        /// for Dapper to fill it, because Dapper ignores result columns that match no property.
        /// WITH (NOLOCK) reads without taking shared locks, so rows being changed by open
        /// transactions are read as they currently stand.
        /// </summary>
        private static string SqlString => @"SELECT contract.JCCo JcCo,
                                                    contract.Contract Contract,
                                                    contract.Description Description,
                                                    contract.Department Department,
                                                    contract.ContractStatus ContractStatus,
                                                    contract.OriginalDays OriginalDays,
                                                    contract.CurrentDays CurrentDays,
                                                    contract.StartMonth StartMonth,
                                                    contract.MonthClosed MonthClosed,
                                                    contract.ProjCloseDate ProjCloseDate,
                                                    contract.ActualCloseDate ActualCloseDate,
                                                    contract.CustGroup CustGroup,
                                                    contract.Customer Customer,
                                                    contract.PayTerms PayTerms,
                                                    contract.TaxInterface TaxInterface,
                                                    contract.TaxGroup TaxGroup,
                                                    contract.TaxCode TaxCode,
                                                    contract.RetainagePCT RetainagePct,
                                                    contract.DefaultBillType DefaultBillType,
                                                    contract.OrigContractAmt OrigContractAmt,
                                                    contract.ContractAmt ContractAmt,
                                                    contract.BilledAmt BilledAmt,
                                                    contract.ReceivedAmt ReceivedAmt,
                                                    contract.CurrentRetainAmt CurrentRetainAmt,
                                                    contract.InBatchMth InBatchMth,
                                                    contract.InUseBatchId InUseBatchId,
                                                    contract.Notes Notes,
                                                    contract.SIRegion SiRegion,
                                                    contract.SIMetric SiMetric,
                                                    contract.ProcessGroup ProcessGroup,
                                                    contract.BillAddress BillAddress,
                                                    contract.BillAddress2 BillAddress2,
                                                    contract.BillCity BillCity,
                                                    contract.BillState BillState,
                                                    contract.BillZip BillZip,
                                                    contract.BillNotes BillNotes,
                                                    contract.BillOnCompletionYN BillOnCompletionYn,
                                                    contract.CustomerReference CustomerReference,
                                                    contract.CompleteYN CompleteYn,
                                                    contract.RoundOpt RoundOpt,
                                                    contract.ReportRetgItemYN ReportRetgItemYn,
                                                    contract.ProgressFormat ProgressFormat,
                                                    contract.TMFormat TmFormat,
                                                    contract.BillGroup BillGroup,
                                                    contract.BillDayOfMth BillDayOfMth,
                                                    contract.ArchitectName ArchitectName,
                                                    contract.ArchitectProject ArchitectProject,
                                                    contract.ContractForDesc ContractForDesc,
                                                    contract.StartDate StartDate,
                                                    contract.JBTemplate JbTemplate,
                                                    contract.JBFlatBillingAmt JbFlatBillingAmt,
                                                    contract.JBLimitOpt JbLimitOpt,
                                                    contract.UniqueAttchID UniqueAttchId,
                                                    contract.RecType RecType,
                                                    contract.OverProjNotes OverProjNotes,
                                                    contract.ClosePurgeFlag ClosePurgeFlag,
                                                    contract.MiscDistCode MiscDistCode,
                                                    contract.SecurityGroup SecurityGroup,
                                                    contract.UpdateJCCI UpdateJcci,
                                                    contract.KeyID KeyId,
                                                    contract.BillCountry BillCountry,
                                                    contract.PotentialProject PotentialProject,
                                                    contract.MaxRetgOpt MaxRetgOpt,
                                                    contract.MaxRetgPct MaxRetgPct,
                                                    contract.MaxRetgAmt MaxRetgAmt,
                                                    contract.InclACOinMaxYN InclAcOinMaxYn,
                                                    contract.MaxRetgDistStyle MaxRetgDistStyle
                                            FROM bJCCM contract WITH (NOLOCK) ";

        #endregion

        /// <summary>
        /// Passes every dependency to the base class and keeps nothing in this class.
        /// </summary>
        public ContractMasterDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    }
}
