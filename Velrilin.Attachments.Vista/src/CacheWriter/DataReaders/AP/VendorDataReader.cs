/*
 * Reads accounts payable vendor rows from the bAPVM table and yields each one as a JSON object for
 * the endpoint named in DataObjectCacheEndpoint. GetViewpointObjects opens one connection, runs
 * the SELECT built by GetSqlString and turns each mapped Vendor into a JObject as the caller
 * enumerates. GetSqlString appends one of two WHERE clauses to the shared column list: a
 * vendor-group filter when no key is given, or a single-key filter when one is. Records are keyed
 * by KeyID, and AuditCheck returns false.
 */
using System;
using System.Collections.Generic;
using Autofac;
using Dapper;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Net.Http;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using Velrilin.Attachments.Vista.CacheWriter.Models.AP;
using Velrilin.Attachments.Vista.CacheWriter.Models.SL;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.AP
{
    public class VendorDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;
        protected override string DataObjectCacheEndpoint => "Viewpoint/ap/1/vendor";

        protected override IEnumerable<string> UniqueProperties
        {
            get { return new[] { "KeyID" }; }
        }

        public VendorDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext,
            ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac)
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Runs as an iterator, so nothing touches the database until the caller starts
        /// enumerating. The connection opened in the using block stays open until enumeration ends
        /// or the enumerator is disposed. Both VendorGroups and KeyID are always passed, and the
        /// SQL text chosen by GetSqlString decides which one is read. Dapper expands the
        /// VendorGroups sequence into a parameter list for the IN clause.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                var vendors = conn.QueryUnbuffered<Vendor>(GetSqlString(_keyId),
                    new { VendorGroups = companyConfigSquashed.VendorGroups, KeyID = _keyId });

                foreach (var vendor in vendors)
                {
                    // JObject.FromObject serializes the mapped Vendor by its property names, so
                    // the JSON keys follow the Vendor model rather than the raw bAPVM column
                    // names.
                    yield return JObject.FromObject(vendor);
                }
            }
        }

        
        public static string GetSqlString(int? keyId = null)
        {
            if(!keyId.HasValue)
            {
                return SqlString + @"
                        WHERE v.VendorGroup IN @VendorGroups
                        order by v.KeyID";
            }
            else
            {
                return SqlString + @"
                        WHERE v.KeyID = @KeyID
                        order by v.KeyID";
            }

        }


        /// <summary>
        /// Shared column list. Each alias must match a Vendor property name for Dapper to fill it,
        /// and a column whose alias matches nothing is skipped, leaving that property at its
        /// default. The trailing space after NOLOCK keeps the appended WHERE clause separate.
        /// NOLOCK reads without waiting on other transactions' locks, so changes that are not yet
        /// committed can appear in the results.
        /// </summary>
        private static readonly string SqlString = @"SELECT
                v.VendorGroup VendorGroup,
                v.Vendor VendorId,
                v.SortName SortName,
                v.Name Name,
                v.Type Type,
                v.TempYN TempYn,
                v.Contact Contact,
                v.Phone Phone,
                v.Fax Fax,
                v.EMail EMail,
                v.URL Url,
                v.Address Address,
                v.City City,
                v.State State,
                v.Zip Zip,
                v.Address2 Address2,
                v.POAddress PoAddress,
                v.POCity PoCity,
                v.POState PoState,
                v.POZip PoZip,
                v.POAddress2 PoAddress2,
                v.Purge Purge,
                v.CustGroup CustGroup,
                v.Customer Customer,
                v.TaxGroup TaxGroup,
                v.TaxCode TaxCode,
                v.PayTerms PayTerms,
                v.GLCo GlCo,
                v.GLAcct GlAcct,
                v.V1099YN V1099Yn,
                v.V1099Type V1099Type,
                v.V1099Box V1099Box,
                v.TaxId TaxId,
                v.Prop Prop,
                v.ActiveYN ActiveYn,
                v.EFT Eft,
                v.RoutingId RoutingId,
                v.BankAcct BankAcct,
                v.AcctType AcctType,
                v.LastInvDate LastInvDate,
                v.AuditYN AuditYn,
                v.Notes Notes,
                v.AddnlInfo AddnlInfo,
                v.AddendaTypeId AddendaTypeId,
                v.Reviewer Reviewer,
                v.SeparatePayInvYN SeparatePayInvYn,
                v.UniqueAttchID UniqueAttchId,
                v.OverrideMinAmtYN OverrideMinAmtYn,
                v.MasterVendor MasterVendor,
                v.APRefUnqOvr ApRefUnqOvr,
                v.ICFirstName IcFirstName,
                v.ICMInitial IcmInitial,
                v.ICLastName IcLastName,
                v.ICSocSecNbr IcSocSecNbr,
                v.ICStreetNbr IcStreetNbr,
                v.ICStreetName IcStreetName,
                v.ICAptNbr IcAptNbr,
                v.ICCity IcCity,
                v.ICState IcState,
                v.ICZip IcZip,
                v.ICLastRptDate IcLastRptDate,
                v.UpdatePMYN UpdatePmyn,
                v.KeyID KeyId,
                v.Country Country,
                v.POCountry PoCountry,
                v.ICCountry IcCountry,
                v.AddRevToAllLinesYN AddRevToAllLinesYn,
                v.AUVendorEFTYN AuVendorEftyn,
                v.AUVendorAccountNumber AuVendorAccountNumber,
                v.AUVendorBSB AuVendorBsb,
                v.AUVendorReference AuVendorReference,
                v.PayInfoDelivMthd PayInfoDelivMthd,
                v.IATYN Iatyn,
                v.ISODestinationCountryCode IsoDestinationCountryCode,
                v.RDFIBankName RdfiBankName,
                v.BranchCountryCode BranchCountryCode,
                v.RDFIIdentNbrQualifier RdfiIdentNbrQualifier,
                v.GatewayOperatorRDFIIdent GatewayOperatorRdfiIdent,
                v.CMAcct CmAcct,
                v.T5FirstName T5FirstName,
                v.T5MiddleInit T5MiddleInit,
                v.T5LastName T5LastName,
                v.T5SocInsNbr T5SocInsNbr,
                v.T5BusinessNbr T5BusinessNbr,
                v.T5BusTypeCode T5BusTypeCode,
                v.T5PartnerFIN T5PartnerFin,
                v.AusBusNbr AusBusNbr,
                v.AusCorpNbr AusCorpNbr,
                v.CASubjToWC CaSubjToWc,
                v.CAClearanceCert CaClearanceCert,
                v.CACertEffectiveDate CaCertEffectiveDate,
                v.PayControl PayControl,
                v.V1099AddressSeq V1099AddressSeq,
                v.PayMethod PayMethod,
                v.SubjToOnCostYN SubjToOnCostYn,
                v.CSEmail CsEmail,
                v.OnCostCostType OnCostCostType
                FROM bAPVM v WITH (NOLOCK) ";
    }
}
