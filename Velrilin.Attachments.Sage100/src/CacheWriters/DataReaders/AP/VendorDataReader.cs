/*
 * Reads vendor records from the Sage 100 actpay table through Dapper and yields each one as a JSON
 * token for the cache base class. GetSqlString chooses between the full vendor list in _idnum
 * order and a single vendor identified by Idnum, which only the second constructor sets. Rows are
 * mapped to the Vendor model by column alias and serialized one at a time while the connection
 * stays open.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.CacheWriters.Models;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage100.CacheWriters.DataReaders.AP
{
    /// <summary>
    /// Overrides only the endpoint, the unique property list and the object source of
    /// Sage100DataReaderBase; it runs a single query with no child records.
    /// </summary>
    public class VendorDataReader : Sage100DataReaderBase
    {
        /// <summary>
        /// Held separately from the base so the iterator can open its own connection.
        /// </summary>
        private readonly Sage100SystemConfig _systemConfig;

        /// <summary>
        /// Idnum stays unset, so every vendor is read in _idnum order.
        /// </summary>
        public VendorDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger)
            : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
        }

        /// <summary>
        /// Limits the read to the vendor whose _idnum equals idnum. Passing null is the same as
        /// using the first constructor; an empty string is not null and becomes a filter on _idnum
        /// = ''.
        /// </summary>
        public VendorDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, string idnum)
            : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
            Idnum = idnum;
        }
        
        /// <summary>
        /// Path the base class receives for storing vendor tokens.
        /// </summary>
        public override string DataObjectCacheEndpoint => "Sage100/ap/1/vendors";

        /// <summary>
        /// _idnum is selected under its own name, so the key named here is present in every
        /// serialized vendor.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new List<string> { "_idnum" };

        /// <summary>
        /// Iterator: the connection opens on the first MoveNext and is disposed when enumeration
        /// ends, including when the caller stops early and disposes the enumerator.
        /// </summary>
        protected override IEnumerable<JToken> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                // Dapper's default buffered query loads all matching vendors into memory before
                // the loop starts, so the database work is done by the time the first token is
                // yielded.
                var vendors = conn.Query<Vendor>(GetSqlString(Idnum), new { idnum = Idnum });

                // Each vendor is yielded as soon as it is converted, so a caller that stops after
                // the first token never serializes the rest.
                foreach (var vendor in vendors)
                {
                    // JToken.FromObject serializes the mapped Vendor object, so only columns that
                    // Dapper could match to a Vendor property reach the cache.
                    yield return JToken.FromObject(vendor);
                }
            }
        }

        #region Sql 

        public static string GetSqlString(string idnum = null) => idnum == null ? $@"{SqlString}
                        order by _idnum" : $@"{SqlString}
                        WHERE _idnum = @idnum ";

        /// <summary>
        /// Each alias must match a Vendor property name for Dapper to fill it; a column whose alias
        /// has no matching property is read and then dropped. Some aliases, such as condsc, rfpdsc,
        /// eftrtn, efteml and the audit columns, keep the raw column name. The trailing space after
        /// NOLOCK and the line break in GetSqlString keep the appended clause apart from the table
        /// hint, which lets the read see uncommitted rows and not wait on writers.
        /// </summary>
        public static readonly string SqlString = @"SELECT [_idnum] [_idnum],
                                                              [recnum] [VendorId],
                                                              [vndnme] [Vendor_Name],
                                                              [shtnme] [Short_Name],
                                                              [ownnme] [Owner],
                                                              [addrs1] [Address_1],
                                                              [addrs2] [Address_2],
                                                              [ctynme] [City],
                                                              [state_] [State],
                                                              [zipcde] [Zip],
                                                              [fedidn] [Federal_IDId],
                                                              [steidn] [State_IDId],
                                                              [resnum] [ResaleId],
                                                              [actnum] [AccountId],
                                                              [licnum] [LicenseId],
                                                              [usrdf1] [User_Def1],
                                                              [usrdf2] [User_Def2],
                                                              [phnnum] [PhoneId],
                                                              [pagnum] [PagerId],
                                                              [faxnum] [FaxId],
                                                              [cllphn] [CellId],
                                                              [homphn] [HomeId],
                                                              [e_mail] [Email],
                                                              [dscrte] [Discount_Rate],
                                                              [dscdte] [Discount_Terms],
                                                              [duedte] [Due_Terms],
                                                              [lgrdft] [Ledger_Account],
                                                              [cdedft] [Cost_Code],
                                                              [typdft] [Cost_Type],
                                                              [stsdft] [Invoice_Status],
                                                              [wrndft] [PO_Warning],
                                                              [begbal] [Beginning_Balance],
                                                              [endbal] [Current_Balance],
                                                              [vndtyp] [Vendor_Type],
                                                              [prt199] [_1099_Type],
                                                              [minsts] [Minority_Type],
                                                              [taxdst] [Tax_District],
                                                              [intrnl] [Internal_Vendor],
                                                              [cmprte] [Work_Comp_Rate],
                                                              [utxrte] [Use_Tax_Rate],
                                                              [hotlst] [Default_Hot_List],
                                                              [ordtyp] [Purchase_Order_Type],
                                                              [orddsc] [Description],
                                                              [contyp] [Subcontract_Type],
                                                              [condsc] [condsc],
                                                              [ntetxt] [Vendor_Notes],
                                                              [imgfle] [Image_File],
                                                              [dupchk] [Allow_Duplicate_Invoice_Id],
                                                              [rfptyp] [RFP_Type],
                                                              [rfpdsc] [rfpdsc],
                                                              [sepchk] [Separate_check_for_each_invoice],
                                                              [contct] [Contact],
                                                              [pomesg] [Over_PO_Message_Warning_Type],
                                                              [toltyp] [Over_PO_Message_Tolerance_Type],
                                                              [tolamt] [Over_PO_Message_Tolerance_Amount],
                                                              [tolprc] [Over_PO_Message_Tolerance],
                                                              [tolexc] [Over_PO_Amount_Not_To_Exceed],
                                                              [dirdep] [Enable_ACH_payment],
                                                              [prente] [ACH_Account_Status],
                                                              [acttyp] [Account_Type],
                                                              [rtnmbr] [RoutingId],
                                                              [bnkact] [Bank_Account_Number],
                                                              [acheml] [Email_Receipt_To],
                                                              [eftpay] [Enable_EFT_payment],
                                                              [eftiid] [Institution_IDId],
                                                              [eftrtn] [eftrtn],
                                                              [eftact] [Bank_AccountId],
                                                              [eftcde] [Transaction_Type],
                                                              [efteml] [efteml],
                                                              [taxcde] [Tax_Code_Override],
                                                              [insdte] [insdte],
                                                              [insusr] [insusr],
                                                              [upddte] [upddte],
                                                              [updusr] [updusr],
                                                              [elc199] [Aatrix_Electronic_1099_Consent],
                                                              [eml199] [Recipient_Email]
                                                              FROM [actpay] WITH (NOLOCK) ";

        #endregion


    }
}
