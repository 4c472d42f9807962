/*
 * Reads Sage 100 client records from reccln and yields each as a JSON token for the cache writer
 * base class. GetSage100Objects opens a connection and runs the single query from GetSqlString
 * with Dapper. It then serializes each Client row as the caller enumerates. Whether one client or
 * all of them are read depends only on the Idnum value set by the second constructor; a null Idnum
 * returns every client ordered by _idnum.
 */
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Sage100.CacheWriters.Models.Service;
using Velrilin.Attachments.Sage100.ConfigModels;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Velrilin.Attachments.Sage100.Extensions;

namespace Velrilin.Attachments.Sage100.CacheWriters.DataReaders.Service
{
    public class ClientDataReader : Sage100DataReaderBase
    {
        /// <summary>
        /// Held so GetSage100Objects can open its own connection each time the sequence is
        /// enumerated.
        /// </summary>
        private readonly Sage100SystemConfig _systemConfig;
        /// <summary>
        /// Leaves Idnum unassigned, so while it stays null all clients are read.
        /// </summary>
        public ClientDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger) : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
        }

        /// <summary>
        /// Assigns Idnum. Any non-null value, even an empty string, makes GetSqlString filter on
        /// _idnum.
        /// </summary>
        public ClientDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, string idnum) : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
            Idnum = idnum;
        }

        /// <summary>
        /// Cache path that identifies this reader's client data.
        /// </summary>
        public override string DataObjectCacheEndpoint => "Sage100/service/1/clients";
        /// <summary>
        /// Names _idnum as the key property; the query keeps that column under its own name instead
        /// of aliasing it. A new array is built on every access.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "_idnum" };

        /// <summary>
        /// Iterator method: nothing runs until enumeration. The using block keeps the connection
        /// open until enumeration ends or the enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JToken> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                // Dapper buffers Query by default, so the whole result is in memory before the
                // loop. Idnum is also passed as the @idnum parameter, which the unfiltered SQL
                // never references.
                var clients = conn.Query<Client>(GetSqlString(Idnum), new { idnum = Idnum });
                foreach (var client in clients)
                {
                    // Each row becomes its own token, so a caller can stop early without
                    // serializing the remaining clients.
                    yield return JToken.FromObject(client);
                }
            }
        }

        /// <summary>
        /// Columns of reccln aliased to Client property names for Dapper. recnum maps to ClientId,
        /// usrdf6 to User_Defined, and usrdf7 through usrdf9 keep their raw names; the vault
        /// columns carry an SPS_ prefix. NOLOCK reads without shared locks and can return
        /// uncommitted rows. The trailing space lets GetSqlString append a WHERE or an ORDER BY.
        /// </summary>
        public static readonly string SqlString = @"SELECT [_idnum] [_idnum],
                                                      [recnum] [ClientId],
                                                      [shtnme] [Short_Name],
                                                      [clnnme] [Client_Name],
                                                      [grting] [Greeting],
                                                      [addrs1] [Address_1],
                                                      [addrs2] [Address_2],
                                                      [ctynme] [City],
                                                      [state_] [State],
                                                      [zipcde] [Zip],
                                                      [bilad1] [Bill_Address_1],
                                                      [bilad2] [Bill_Address_2],
                                                      [bilcty] [Bill_City],
                                                      [bilste] [Bill_State],
                                                      [bilzip] [Bill_Zip],
                                                      [shpad1] [Ship_Address_1],
                                                      [shpad2] [Ship_Address_2],
                                                      [shpcty] [Ship_City],
                                                      [shpste] [Ship_State],
                                                      [shpzip] [Ship_Zip],
                                                      [usrdf1] [User_Def1],
                                                      [usrdf2] [User_Def2],
                                                      [usrdf3] [User_Def3],
                                                      [usrdf4] [User_Def4],
                                                      [usrdf5] [User_Def5],
                                                      [usrdf6] [User_Defined],
                                                      [usrdf7] [usrdf7],
                                                      [usrdf8] [usrdf8],
                                                      [usrdf9] [usrdf9],
                                                      [contct] [Contact_1],
                                                      [contc2] [Contact_2],
                                                      [contc3] [Contact_3],
                                                      [cntds1] [Contact_1_Desc],
                                                      [cntds2] [Contact_2_Desc],
                                                      [cntds3] [Contact_3_Desc],
                                                      [phnnum] [Phone_1],
                                                      [phn002] [Phone_2],
                                                      [phn003] [Phone_3],
                                                      [phnext] [Phone_Ext_1],
                                                      [phext2] [Phone_Ext_2],
                                                      [phext3] [Phone_Ext_3],
                                                      [faxnum] [Fax_1],
                                                      [fax002] [Fax_2],
                                                      [fax003] [Fax_3],
                                                      [cllphn] [Cell_1],
                                                      [cell02] [Cell_2],
                                                      [cell03] [Cell_3],
                                                      [pagnum] [Pager_1],
                                                      [pagr02] [Pager_2],
                                                      [pagr03] [Pager_3],
                                                      [e_mail] [Email_1],
                                                      [email2] [Email_2],
                                                      [email3] [Email_3],
                                                      [dtercv] [Received],
                                                      [empnum] [Salesperson],
                                                      [mannum] [Manager],
                                                      [taxdst] [Tax_District],
                                                      [lstctc] [Contact],
                                                      [cllbck] [Call_Back],
                                                      [lstmal] [Mail_Piece],
                                                      [lstdte] [Date_Mailed],
                                                      [pchdte] [Purchase],
                                                      [refdte] [Reference],
                                                      [prdnum] [Product],
                                                      [dsctrm] [Discount_Terms],
                                                      [dscrte] [Discount_Rate],
                                                      [duetrm] [Due_Terms],
                                                      [finrte] [Finance_Rate],
                                                      [ledsrc] [Source],
                                                      [clntyp] [Type],
                                                      [status] [Status],
                                                      [mallst] [Mail_List],
                                                      [region] [Area],
                                                      [cmpsze] [Size],
                                                      [srvcon] [Contract],
                                                      [srvexp] [Expiration],
                                                      [clndsc] [Discount],
                                                      [begbal] [Beginning_Balance],
                                                      [endbal] [Current_Balance],
                                                      [maploc] [Map_Location],
                                                      [crsstr] [Cross_Street],
                                                      [bilbas] [Billing_Basis],
                                                      [pchnum] [POId],
                                                      [exmnum] [Sales_Tax_ExemptId],
                                                      [crdnum] [Reference_2],
                                                      [expdte] [Reference_Date],
                                                      [crdnme] [Reference_3],
                                                      [crdtyp] [Reference_1],
                                                      [ntetxt] [Notes],
                                                      [catxex] [GSTHST_Exempt],
                                                      [pstexm] [PST_Exempt],
                                                      [nvrvlt] [Never_use_Sage_Exchange_Vault],
                                                      [valtid] [SPS_Vault_ID],
                                                      [vlttyp] [SPS_Default_Vault_Type],
                                                      [vltnme] [SPS_Default_Name],
                                                      [vltmin] [SPS_Default_Middle_Initial],
                                                      [vltlnm] [SPS_Default_Last_Name],
                                                      [vltad1] [SPS_Default_Address_1],
                                                      [vltad2] [SPS_Default_Address_2],
                                                      [vltcty] [SPS_Default_City],
                                                      [vltste] [SPS_Default_State],
                                                      [vltzip] [SPS_Default_Zip],
                                                      [vltcnt] [SPS_Default_Country],
                                                      [vlteml] [SPS_Default_Email],
                                                      [insdte] [insdte],
                                                      [insusr] [insusr],
                                                      [upddte] [upddte],
                                                      [updusr] [updusr]
                                                 FROM [reccln] WITH (NOLOCK) ";


        public static string GetSqlString(string idnum = null)
        {
            if (idnum == null)
            {
                // The leading newline keeps ORDER BY separate from the FROM clause, and it must
                // remain the last clause of the statement.
                return SqlString + @"
                        order by _idnum";
            } else
            {
                // No ORDER BY follows this WHERE, so matching rows come back in whatever order the
                // server chooses.
                return SqlString + @"
                        WHERE _idnum = @idnum ";
            }
        }


    }
}
