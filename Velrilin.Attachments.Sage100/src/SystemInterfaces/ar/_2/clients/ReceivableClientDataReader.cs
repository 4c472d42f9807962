/*
 * Reads accounts-receivable client records from the reccln table and their contact rows from the
 * clncnt table, over a connection opened from the system config. Each result row becomes a JObject
 * through the QueryForJObjectWithCustomFields extension. JoinChildren then nests the contacts
 * under a new "contacts" property of the matching client, using a ChildForJoin that names that
 * property and supplies the match rule. GetSage100Objects returns every client, with contacts
 * linked on the internal idnum. GetSage100Object narrows the contacts to one client number and
 * links them on client_id. Both methods build their SQL from the two static query strings, and the
 * column aliases in those strings become the property names seen downstream.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.clients
{
    /// <summary>
    /// Holds no state beyond the config, so each read opens, uses and disposes its own connection
    /// and calls do not depend on one another's order.
    /// </summary>
    public class ReceivableClientDataReader : DataReaderBase
    {
        /// <summary>
        /// Source of every connection this reader opens; it is set once in the constructor and
        /// never reassigned.
        /// </summary>
        private readonly Sage100SystemConfig _systemConfig;

        /// <summary>
        /// Only the config is stored, and no connection is opened until a read method runs.
        /// </summary>
        public ReceivableClientDataReader(Sage100SystemConfig systemConfig, ILogger logger)
        {
            _systemConfig = systemConfig;
        }

        /// <summary>
        /// Runs two queries on one connection, first all contacts and then all clients, and
        /// attaches each contact to the client whose idnum equals the contact's PARENT_idnum, which
        /// is the contact's _idref column. For example, a client row with idnum G receives every
        /// contact whose PARENT_idnum is G.
        /// </summary>
        protected override IEnumerable<JObject> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                // The contact set is fully queried here, before the client query runs. DeepEquals
                // compares the two JSON tokens by value rather than by reference, so ids read as
                // separate token instances still match.
                var contactsForJoin = new ChildForJoin
                {
                    ParentPropertyNameToCreate = "contacts",
                    Child = conn.QueryForJObjectWithCustomFields(ContactsSqlString),
                    Match = (p, c) => JToken.DeepEquals(p["idnum"], c["PARENT_idnum"]),
                };
                // ToList runs the client query and the join to completion inside the using block,
                // before the connection is disposed.
                return conn.QueryForJObjectWithCustomFields(ClientSqlString)
                    .JoinChildren(contactsForJoin)
                    .ToList();
            }

        }

        /// <summary>
        /// Returns the client whose client_id equals recNum, with its contacts under "contacts", or
        /// null when no client has that number. Only the contact query is filtered; the client
        /// query still reads all of reccln, and the number is matched in memory after the join. For
        /// recNum 42, contacts with recnum 42 are fetched, every client is joined against them, and
        /// the first client whose client_id reads as 42 is returned.
        /// </summary>
        public JObject GetSage100Object(long recNum)
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                // The WHERE clause is appended straight after the "(NOLOCK)" that ends
                // ContactsSqlString, so changing the end of that string changes this statement.
                // The number is passed in the dictionary under the key recnum to fill @recnum, not
                // spliced into the text. Here contacts link on client_id, their recnum, rather
                // than on PARENT_idnum.
                var contactsForJoin = new ChildForJoin
                {
                    ParentPropertyNameToCreate = "contacts",
                    Child = conn.QueryForJObjectWithCustomFields(ContactsSqlString + $"WHERE [recnum] = @recnum", new Dictionary<string, object> { { "recnum", recNum } }),
                    Match = (p, c) => JToken.DeepEquals(p["client_id"], c["client_id"]),
                };
                // Value<int>() reads client_id as an int, which is widened to long for the
                // comparison with recNum. FirstOrDefault yields null when nothing matches.
                return conn.QueryForJObjectWithCustomFields(ClientSqlString)
                    .JoinChildren(contactsForJoin)
                    .ToList()
                    .FirstOrDefault(r => r["client_id"].Value<int>() == recNum);
            }

        }

        /// <summary>
        /// SQL for the clncnt contact rows, renaming each short column to the property name used
        /// downstream. _idref becomes PARENT_idnum, the key GetSage100Objects joins on, and recnum
        /// becomes client_id, the key GetSage100Object filters and joins on. The text ends without
        /// a WHERE clause so that a caller can append one. WITH (NOLOCK) reads without shared
        /// locks, so rows from uncommitted writes can appear.
        /// </summary>
        public static string ContactsSqlString
        {
            get
            {
                return "SELECT [_idnum] [idnum],\r\n" +
                                                            "[_idref] [PARENT_idnum],\r\n" +
                                                            "[recnum] [client_id],\r\n" +
                                                            "[linnum] [line_num],\r\n" +
                                                            "[cntnme] [contact_name],\r\n" +
                                                            "[jobttl] [job_title],\r\n" +
                                                            "[phnnum] [phone_num],\r\n" +
                                                            "[phnext] [extension],\r\n" +
                                                            "[e_mail] [email],\r\n" +
                                                            "[cllphn] [cell_phone_num],\r\n" +
                                                            "[faxnum] [fax_num],\r\n" +
                                                            "[othphn] [other_num],\r\n" +
                                                            "[othdsc] [other_description],\r\n" +
                                                            "[ntetxt] [notes],\r\n" +
                                                            "[linref] [line_reference],\r\n" +
                                                            "[msolid] [outllook_id],\r\n" +
                                                            "[unqcnt] [unique_contact_for_outlook],\r\n" +
                                                            "[insdte] [insdte],\r\n" +
                                                            "[insusr] [insusr],\r\n" +
                                                            "[upddte] [upddte],\r\n" +
                                                            "[updusr] [updusr]\r\n" +
                                                            "FROM [clncnt] WITH (NOLOCK)";
            }
        }

        /// <summary>
        /// SQL for the reccln client rows. _idnum is aliased idnum to meet the contacts'
        /// PARENT_idnum, and recnum becomes client_id, the number GetSage100Object looks up. Each
        /// alias becomes a JObject property name, so renaming one changes the shape of every client
        /// returned, and renaming idnum or client_id breaks the join or the lookup. There is no
        /// WHERE clause, so both read methods load every client row.
        /// </summary>
        public static string ClientSqlString
        {
            get
            {
                return "SELECT [_idnum] [idnum],\r\n" +
                                                          "[recnum] [client_id],\r\n" +
                                                          "[shtnme] [short_name],\r\n" +
                                                          "[clnnme] [client_name],\r\n" +
                                                          "[grting] [greeting],\r\n" +
                                                          "[addrs1] [address_1],\r\n" +
                                                          "[addrs2] [address_2],\r\n" +
                                                          "[ctynme] [city],\r\n" +
                                                          "[state_] [state],\r\n" +
                                                          "[zipcde] [zip],\r\n" +
                                                          "[bilad1] [bill_address_1],\r\n" +
                                                          "[bilad2] [bill_address_2],\r\n" +
                                                          "[bilcty] [bill_city],\r\n" +
                                                          "[bilste] [bill_state],\r\n" +
                                                          "[bilzip] [bill_zip],\r\n" +
                                                          "[shpad1] [ship_address_1],\r\n" +
                                                          "[shpad2] [ship_address_2],\r\n" +
                                                          "[shpcty] [ship_city],\r\n" +
                                                          "[shpste] [ship_state],\r\n" +
                                                          "[shpzip] [ship_zip],\r\n" +
                                                          "[usrdf1] [user_def1],\r\n" +
                                                          "[usrdf2] [user_def2],\r\n" +
                                                          "[usrdf3] [user_def3],\r\n" +
                                                          "[usrdf4] [user_def4],\r\n" +
                                                          "[usrdf5] [user_def5],\r\n" +
                                                          "[usrdf6] [user_def6],\r\n" +
                                                          "[usrdf7] [user_def7],\r\n" +
                                                          "[usrdf8] [user_def8],\r\n" +
                                                          "[usrdf9] [user_def9],\r\n" +
                                                          "[contct] [contact_1],\r\n" +
                                                          "[contc2] [contact_2],\r\n" +
                                                          "[contc3] [contact_3],\r\n" +
                                                          "[cntds1] [contact_1_desc],\r\n" +
                                                          "[cntds2] [contact_2_desc],\r\n" +
                                                          "[cntds3] [contact_3_desc],\r\n" +
                                                          "[phnnum] [phone_1],\r\n" +
                                                          "[phn002] [phone_2],\r\n" +
                                                          "[phn003] [phone_3],\r\n" +
                                                          "[phnext] [phone_ext_1],\r\n" +
                                                          "[phext2] [phone_ext_2],\r\n" +
                                                          "[phext3] [phone_ext_3],\r\n" +
                                                          "[faxnum] [fax_1],\r\n" +
                                                          "[fax002] [fax_2],\r\n" +
                                                          "[fax003] [fax_3],\r\n" +
                                                          "[cllphn] [cell_1],\r\n" +
                                                          "[cell02] [cell_2],\r\n" +
                                                          "[cell03] [cell_3],\r\n" +
                                                          "[pagnum] [pager_1],\r\n" +
                                                          "[pagr02] [pager_2],\r\n" +
                                                          "[pagr03] [pager_3],\r\n" +
                                                          "[e_mail] [email_1],\r\n" +
                                                          "[email2] [email_2],\r\n" +
                                                          "[email3] [email_3],\r\n" +
                                                          "[dtercv] [received],\r\n" +
                                                          "[empnum] [salesperson],\r\n" +
                                                          "[mannum] [manager],\r\n" +
                                                          "[taxdst] [tax_district],\r\n" +
                                                          "[lstctc] [contact],\r\n" +
                                                          "[cllbck] [call_back],\r\n" +
                                                          "[lstmal] [mail_piece],\r\n" +
                                                          "[lstdte] [date_mailed],\r\n" +
                                                          "[pchdte] [purchase],\r\n" +
                                                          "[refdte] [reference],\r\n" +
                                                          "[prdnum] [product],\r\n" +
                                                          "[dsctrm] [discount_terms],\r\n" +
                                                          "[dscrte] [discount_rate],\r\n" +
                                                          "[duetrm] [due_terms],\r\n" +
                                                          "[finrte] [finance_rate],\r\n" +
                                                          "[ledsrc] [source],\r\n" +
                                                          "[clntyp] [type],\r\n" +
                                                          "[status] [status],\r\n" +
                                                          "[mallst] [mail_list],\r\n" +
                                                          "[region] [area],\r\n" +
                                                          "[cmpsze] [size],\r\n" +
                                                          "[srvcon] [contract],\r\n" +
                                                          "[srvexp] [expiration],\r\n" +
                                                          "[clndsc] [discount],\r\n" +
                                                          "[begbal] [beginning_balance],\r\n" +
                                                          "[endbal] [current_balance],\r\n" +
                                                          "[maploc] [map_location],\r\n" +
                                                          "[crsstr] [cross_street],\r\n" +
                                                          "[bilbas] [billing_basis],\r\n" +
                                                          "[pchnum] [po_num],\r\n" +
                                                          "[exmnum] [sales_tax_exempt_num],\r\n" +
                                                          "[crdnum] [reference_2],\r\n" +
                                                          "[expdte] [reference_date],\r\n" +
                                                          "[crdnme] [reference_3],\r\n" +
                                                          "[crdtyp] [reference_1],\r\n" +
                                                          "[ntetxt] [notes],\r\n" +
                                                          "[catxex] [gst_hst_exempt],\r\n" +
                                                          "[pstexm] [pst_exempt],\r\n" +
                                                          "[nvrvlt] [never_use_sage_exchange_vault],\r\n" +
                                                          "[valtid] [sps_vault_id],\r\n" +
                                                          "[vlttyp] [sps_default_vault_type],\r\n" +
                                                          "[vltnme] [sps_default_name],\r\n" +
                                                          "[vltmin] [sps_default_middle_initial],\r\n" +
                                                          "[vltlnm] [sps_default_last_name],\r\n" +
                                                          "[vltad1] [sps_default_address_1],\r\n" +
                                                          "[vltad2] [sps_default_address_2],\r\n" +
                                                          "[vltcty] [sps_default_city],\r\n" +
                                                          "[vltste] [sps_default_state],\r\n" +
                                                          "[vltzip] [sps_default_zip],\r\n" +
                                                          "[vltcnt] [sps_default_country],\r\n" +
                                                          "[vlteml] [sps_default_email],\r\n" +
                                                          "[insdte] [insdte],\r\n" +
                                                          "[insusr] [insusr],\r\n" +
                                                          "[upddte] [upddte],\r\n" +
                                                          "[updusr] [updusr],\r\n" +
                                                          "[inactv] [inactive],\r\n" +
                                                          "[stmeml] [statement_email]\r\n" +
                                                          "\r\n" +
                                                          "FROM [reccln] WITH (NOLOCK)";
            }
        }
    }
}
