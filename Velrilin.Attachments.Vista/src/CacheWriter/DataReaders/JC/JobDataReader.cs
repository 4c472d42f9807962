/*
 * Streams job master rows from bJCJM for the configured companies as JSON objects. GetSqlString
 * appends a company filter to the shared SELECT, plus a KeyID match when a key is given, and
 * orders by KeyID. GetViewpointObjects runs that SQL unbuffered over a connection from the base
 * class and serializes each Job row to a JObject as the caller enumerates. The connection is
 * disposed once enumeration finishes or is abandoned.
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
    /// Reader for the job master table; the base class decides when to enumerate it and where the
    /// objects go.
    /// </summary>
    public class JobDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// Optional row key. A value narrows the company-wide read to one KeyID inside those
        /// companies; null reads every job of the configured companies.
        /// </summary>
        private readonly int? _keyId;
        /// <summary>
        /// Path given to the base class for job master objects.
        /// </summary>
        protected override string DataObjectCacheEndpoint => "Viewpoint/jc/1/jobmaster";
        /// <summary>
        /// Names KeyID as the row identity for the base class; the query orders by the same column.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        /// <summary>
        /// Returns false for this reader, and the base class decides what that switches off.
        /// </summary>
        protected override bool AuditCheck() => false;

        /// <summary>
        /// Nothing is read until enumeration starts, because the method is an iterator.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Disposed when the iterator completes or its enumerator is disposed, not when the
            // method first returns.
            using var conn = GetOpenConnection();
            // Dapper expands Companies into the IN list and binds KeyID only where the SQL names
            // it. Unbuffered reading keeps memory flat for large job tables, at the cost of
            // holding the connection open while the caller works through the rows.
            var reader = conn.QueryUnbuffered<Job>(GetSqlString(_keyId), new{Companies = companyConfigSquashed.Companies, KeyID = _keyId});
            foreach (var job in reader)
            {
                // The JObject's property names come from the Job model, so a renamed model
                // property changes the output even when the SQL is unchanged.
                yield return JObject.FromObject(job);
            }
        }

        public static string GetSqlString(int? keyId = null)
        {
            // The empty string in the middle keeps the clause layout the same whether or not a key
            // is given, so the ORDER BY always follows the WHERE.
            return string.Concat(SqlString,@" 
                WHERE JCCo IN @Companies
                ", keyId != null ? "AND KeyID = @KeyID" : string.Empty, @"
                ORDER BY KeyID;");
        }

        #region List Builder

        /// <summary>
        /// Column list for the job query. Job is aliased JobJob, and columns ending in YN are
        /// aliased with a "Yn" suffix. Each alias must match a Job property for Dapper to fill it,
        /// because columns that match no property are ignored. WITH (NOLOCK) reads without shared
        /// locks, so rows in open transactions are read as they stand.
        /// </summary>
        private static string SqlString => @"SELECT job.JCCo JcCo,
                                                     job.Job JobJob,
                                                     job.Description Description,
                                                     job.Contract Contract,
                                                     job.JobStatus JobStatus,
                                                     job.BidNumber BidNumber,
                                                     job.LockPhases LockPhases,
                                                     job.ProjectMgr ProjectMgr,
                                                     job.JobPhone JobPhone,
                                                     job.JobFax JobFax,
                                                     job.MailAddress MailAddress,
                                                     job.MailCity MailCity,
                                                     job.MailState MailState,
                                                     job.MailZip MailZip,
                                                     job.MailAddress2 MailAddress2,
                                                     job.ShipAddress ShipAddress,
                                                     job.ShipCity ShipCity,
                                                     job.ShipState ShipState,
                                                     job.ShipZip ShipZip,
                                                     job.ShipAddress2 ShipAddress2,
                                                     job.LiabTemplate LiabTemplate,
                                                     job.TaxGroup TaxGroup,
                                                     job.TaxCode TaxCode,
                                                     job.InsTemplate InsTemplate,
                                                     job.MarkUpDiscRate MarkUpDiscRate,
                                                     job.PRLocalCode PrLocalCode,
                                                     job.PRStateCode PrStateCode,
                                                     job.Certified Certified,
                                                     job.EEORegion EeoRegion,
                                                     job.SMSACode SmsaCode,
                                                     job.CraftTemplate CraftTemplate,
                                                     job.ProjMinPct ProjMinPct,
                                                     job.Notes Notes,
                                                     job.SLCompGroup SlCompGroup,
                                                     job.POCompGroup PoCompGroup,
                                                     job.VendorGroup VendorGroup,
                                                     job.ArchEngFirm ArchEngFirm,
                                                     job.OTSched OtSched,
                                                     job.PriceTemplate PriceTemplate,
                                                     job.HaulTaxOpt HaulTaxOpt,
                                                     job.GeoCode GeoCode,
                                                     job.BaseTaxOn BaseTaxOn,
                                                     job.UpdatePlugs UpdatePlugs,
                                                     job.UniqueAttchID UniqueAttchId,
                                                     job.ContactCode ContactCode,
                                                     job.ClosePurgeFlag ClosePurgeFlag,
                                                     job.OurFirm OurFirm,
                                                     job.AutoAddItemYN AutoAddItemYn,
                                                     job.OverProjNotes OverProjNotes,
                                                     job.WghtAvgOT WghtAvgOt,
                                                     job.HrsPerManDay HrsPerManDay,
                                                     job.AutoGenSubNo AutoGenSubNo,
                                                     job.SecurityGroup SecurityGroup,
                                                     job.DefaultStdDaysDue DefaultStdDaysDue,
                                                     job.DefaultRFIDaysDue DefaultRfiDaysDue,
                                                     job.UpdateAPActualsYN UpdateApActualsYn,
                                                     job.UpdateMSActualsYN UpdateMsActualsYn,
                                                     job.RateTemplate RateTemplate,
                                                     job.AutoGenPCONo AutoGenPcoNo,
                                                     job.AutoGenMTGNo AutoGenMtgNo,
                                                     job.AutoGenRFINo AutoGenRfiNo,
                                                     job.KeyID KeyId,
                                                     job.RevGrpInv RevGrpInv,
                                                     job.MailCountry MailCountry,
                                                     job.ShipCountry ShipCountry,
                                                     job.CertDate CertDate,
                                                     job.AutoGenRFQNo AutoGenRfqNo,
                                                     job.ApplyEscalators ApplyEscalators,
                                                     job.UseTaxYN UseTaxYn,
                                                     job.TimesheetRevGroup TimesheetRevGroup,
                                                     job.PotentialProjectID PotentialProjectId,
                                                     job.PCVisibleInJC PcVisibleInJc,
                                                     job.SubmittalReviewDaysResponsibleFirm SubmittalReviewDaysResponsibleFirm,
                                                     job.SubmittalReviewDaysApprovingFirm SubmittalReviewDaysApprovingFirm,
                                                     job.SubmittalReviewDaysRequestingFirm SubmittalReviewDaysRequestingFirm,
                                                     job.SubmittalReviewDaysAutoCalcYN SubmittalReviewDaysAutoCalcYn,
                                                     job.SubmittalApprovingFirm SubmittalApprovingFirm,
                                                     job.SubmittalApprovingFirmContact SubmittalApprovingFirmContact,
                                                     job.FourProjectsContainerName FourProjectsContainerName,
                                                     job.FourProjectsContainerId FourProjectsContainerId
                                            FROM bJCJM job WITH (NOLOCK) ";

        #endregion

        /// <summary>
        /// Hands every dependency to the base class and keeps no state of its own.
        /// </summary>
        public JobDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    }
}
