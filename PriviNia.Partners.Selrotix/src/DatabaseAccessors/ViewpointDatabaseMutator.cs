/*
 * Writes partner records into a Viewpoint database and merges subcontract compliance notes. The
 * constructor builds one SQL helper, importer and set of formatters from a single connection
 * string and logger, and each insert method reuses them. Each insert method returns an empty input
 * unchanged, otherwise formats GL accounts in place, takes the first record's key as the import id
 * and its company for the whole batch, and runs RunImportProcess with header and optional line
 * templates. IM tables for that import id are cleaned afterwards. The parameter-map methods pair
 * column names with functions that read, and usually truncate, each value from a model.
 */
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.Extensions;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPTemplates;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.SqlHelper;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors
{
    public partial class ViewpointDatabaseMutator
    {
        public ILogger Log { get; }
        public string ConnectionString { get; }
        public ViewpointSqlHelper SqlHelper { get; }
        public ViewpointImporter Importer { get; }
        public ViewpointBatchPoster Poster { get; private set; }
        /// <summary>
        /// Fixed once at construction, so an instance kept past a month boundary still carries the
        /// earlier month.
        /// </summary>
        public DateTime BatchMonth { get; }
        public Dictionary<dynamic, ViewpointBillType> AlreadyExistantRecords { get; }

        /// <summary>
        /// Each formatter is bound to one Viewpoint data type name; only AccountFormatter is used
        /// in the methods here, on GL accounts.
        /// </summary>
        public ViewpointFormatter JobFormatter { get; }
        public ViewpointFormatter AccountFormatter { get; }
        public ViewpointFormatter PhaseFormatter { get; }
        public ViewpointFormatter AcoFormatter { get; }
        public ViewpointFormatter AcoLineFormatter { get; }

        /// <summary>
        /// The "##" prefix makes this a SQL Server global temporary table, visible to other
        /// sessions while the creating session is open.
        /// </summary>
        private const string tempTable = "##ISVPTempTable";
        /// <summary>
        /// Each entry maps a parameter name to a function that reads its value from an estimate;
        /// SourceStatus is the constant "J" for every row, whatever the estimate holds.
        /// </summary>
        private Dictionary<string, Func<JcOriginalEstimate, dynamic>> GetOriginalEstimatesParametersForUpdate()
        {
            var paramInserters = new Dictionary<string, Func<JcOriginalEstimate, dynamic>>
            {
                { "KeyID", c => c.KeyId },
                { "OrigHours", c => c.OrigHours },
                { "OrigUnits", c => c.OrigUnits },
                { "OrigCost", c => c.OrigCost },
                { "SourceStatus", c => "J" }
            };

            return paramInserters;
        }

        /// <summary>
        /// Builds new notes from the stored notes with every compliance line removed, then one
        /// blank line, then the last compliance line found in the incoming notes. Example: stored
        /// "A" and "myCOI Compliance Notes: old", incoming "x" and "myCOI Compliance Notes: new",
        /// gives "A", a blank line, then "myCOI Compliance Notes: new". A null subcontract.Notes
        /// makes the StringReader constructor throw ArgumentNullException.
        /// </summary>
        private string UpdateMyCoiSubcontractNotes(Subcontract subcontract)
        {
            using (var conn = new SqlConnection(ConnectionString))
            {
                conn.Open();
                var cmd = new SqlCommand("SELECT Notes FROM SLHDPM WHERE KeyID = @KeyID", conn);
                cmd.Parameters.AddWithValue("@KeyID", subcontract.KeyId);
                // ExecuteScalar returns null when no row matches KeyID; such a subcontract, like one
                // with no stored notes, is merged as having empty notes.
                var currentRecordNotes = Convert.ToString(cmd.ExecuteScalar());

                var builder = new StringBuilder();
                // Stays empty when the incoming notes hold no compliance line, so the result then
                // ends with the blank line.
                var coiNotes = "";
                using (var sr = new System.IO.StringReader(subcontract.Notes))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Each match overwrites the previous one, so only the last compliance line
                        // of the incoming notes is kept.
                        if (line.StartsWith("myCOI Compliance Notes:"))
                        {
                            coiNotes = line;
                        }
                    }
                }

                using (var sr = new System.IO.StringReader(currentRecordNotes))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Dropping the old compliance lines here means the incoming line replaces
                        // them instead of piling up on each update.
                        if (!line.StartsWith("myCOI Compliance Notes:"))
                        {
                            // AppendLine keeps each stored line on its own line.
                            builder.AppendLine(line);
                        }
                    }

                    // Trailing line breaks are dropped so the blank line of an earlier update does
                    // not grow. AppendLine of Environment.NewLine then leaves one blank line before
                    // the compliance note.
                    var keptNotes = builder.ToString().TrimEnd('\r', '\n');
                    builder.Clear().Append(keptNotes);
                    builder.AppendLine(Environment.NewLine);
                    
                    builder.Append(coiNotes);

                }

                return builder.ToString();
            }
        }

        /// <summary>
        /// Only KeyID and Notes are mapped; Notes is passed whole, with no truncation.
        /// </summary>
        private  Dictionary<string, Func<Subcontract, dynamic>> GetSubcontractParametersForUpdate()
        {
            var paramInserters = new Dictionary<string, Func<Subcontract, dynamic>>
            {
                {"KeyID", s => s.KeyId },
                {"Notes",
                    s => s.Notes
                }

            };
            return paramInserters;
        }

        /// <summary>
        /// The Truncate lengths cap each text value at the width used for its column; Notes is the
        /// one text value left untruncated. Unlike the update map, there is no HQContactID entry.
        /// </summary>
        private Dictionary<string, Func<Contact, dynamic>> GetContactParametersForInsert()
        {
            var paramInserters = new Dictionary<string, Func<Contact, dynamic>>
            {
                {"ContactGroup", c => c.Group },
                {"ContactSeq", c => c.ContactSeq },
                {"FirstName", c => c.FirstName.Truncate(30) },
                {"MiddleInitial", c => c.MiddleInitial.Truncate(1) },
                {"CourtesyTitle", c => c.CourtesyTitle.Truncate(10) },
                {"LastName", c => c.LastName.Truncate(30) },
                {"Title", c => c.Title.Truncate(30) },
                {"Organization", c => c.Organization.Truncate(30) },
                {"Phone", c => c.Phone.Truncate(20) },
                {"PhoneExtension", c => c.PhoneExtension.Truncate(5) },
                {"Cell", c => c.Cell.Truncate(20) },
                {"Fax", c => c.Fax.Truncate(20) },
                {"Email", c => c.Email.Truncate(60) },
                {"Address", c => c.Address.Truncate(60) },
                {"AddressAdditional", c => c.AddressAdditional.Truncate(60) },
                {"City", c => c.City.Truncate(30) },
                {"State", c => c.State.Truncate(4) },
                {"Country", c => c.Country.Truncate(2) },
                {"Zip", c => c.Zip.Truncate(12) },
                {"Notes", c => c.Notes }
            };

            return paramInserters;
        }

        /// <summary>
        /// Same columns and widths as the insert map, plus HQContactID taken from KeyId to identify
        /// the row being updated.
        /// </summary>
        private Dictionary<string, Func<Contact, dynamic>> GetContactParametersForUpdate()
        {
            var paramInserters = new Dictionary<string, Func<Contact, dynamic>>
            {
                {"HQContactID", c => c.KeyId },
                {"ContactGroup", c => c.Group },
                {"ContactSeq", c => c.ContactSeq },
                {"FirstName", c => c.FirstName.Truncate(30) },
                {"MiddleInitial", c => c.MiddleInitial.Truncate(1) },
                {"CourtesyTitle", c => c.CourtesyTitle.Truncate(10) },
                {"LastName", c => c.LastName.Truncate(30) },
                {"Title", c => c.Title.Truncate(30) },
                {"Organization", c => c.Organization.Truncate(30) },
                {"Phone", c => c.Phone.Truncate(20) },
                {"PhoneExtension", c => c.PhoneExtension.Truncate(5) },
                {"Cell", c => c.Cell.Truncate(20) },
                {"Fax", c => c.Fax.Truncate(20) },
                {"Email", c => c.Email.Truncate(60) },
                {"Address", c => c.Address.Truncate(60) },
                {"AddressAdditional", c => c.AddressAdditional.Truncate(60) },
                {"City", c => c.City.Truncate(30) },
                {"State", c => c.State.Truncate(4) },
                {"Country", c => c.Country.Truncate(2) },
                {"Zip", c => c.Zip.Truncate(12) },
                {"Notes", c => c.Notes }
            };

            return paramInserters;
        }

        private const string ComboTypeName = "InsDivisionTemplate";

        public ViewpointDatabaseMutator(string connectionString, ILogger log, LogContext logContext)
        {
            ConnectionString = connectionString;
            Log = log;
            // SqlHelper is created first because the importer and every formatter are given it.
            SqlHelper = new ViewpointSqlHelper(connectionString, log);
            Importer = new ViewpointImporter(connectionString, log, SqlHelper);
            // Any day of the current month yields day 1 of that month at midnight.
            BatchMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            JobFormatter = new ViewpointFormatter("bJob", SqlHelper, log);
            PhaseFormatter = new ViewpointFormatter("bPhase", SqlHelper, log);
            AccountFormatter = new ViewpointFormatter("bGLAcct", SqlHelper, log);
            AcoFormatter = new ViewpointFormatter("bACO", SqlHelper, log);
            AcoLineFormatter = new ViewpointFormatter("bACOItem", SqlHelper, log);
            // Starts empty for every new instance.
            AlreadyExistantRecords = new Dictionary<dynamic, ViewpointBillType>();

        }


        /// <summary>
        /// Imports submittals with a single header template and no line template. An empty list is
        /// returned as is, and a null list comes back as null rather than as an empty list.
        /// </summary>
        public IList<Submittal> InsertSubmittals(List<Submittal> submittals)
        {
            Log.Debug($"Beginning Submittal insert in to Viewpoint");
            if (submittals == null || !submittals.Any())
            {
                Log.Debug($"This list contains no (0) submittals to insert.");
                return submittals;
            }
            var mainTemplate = new PMSMTemplate();

            var retVal = new List<Submittal>();

            // The first submittal's code becomes the import id for the whole batch, and the same
            // id later selects the IM rows to clean.
            var importId = submittals.First().SubmittalCode;

            Log.Info($"Inserting Submittals with importId {importId}", null, null);

            // The company of the first submittal is used for every submittal in the list.
            var insertedSubmittals = RunImportProcess(
                mainTemplate,
                null,
                submittals.First().Company,
                submittals,
                importId);

            // A null or empty result from RunImportProcess leaves retVal empty, so the caller gets
            // an empty list, not null.
            if (insertedSubmittals!=null && insertedSubmittals.Any())
            {
                retVal.AddRange(insertedSubmittals.ConvertAll(x => x));
            }

            // Cleanup runs whether or not any submittal was inserted.
            SqlHelper.CleanIMTables(importId);
            return retVal;
        }

        /// <summary>
        /// Imports AP invoices with a header template and a line template, after formatting every
        /// line's GL account in place on the caller's objects.
        /// </summary>
        public IList<ApInvoiceVp> InsertAPInvoices(IList<ApInvoiceVp> aPInvoices)
        {
            Log.Debug($"Beginning AP Invoice insert in to Viewpoint");
            if (aPInvoices == null || !aPInvoices.Any())
            {
                Log.Debug($"This list contains no (0) invoices to insert. Gettin' outta here.");
                return aPInvoices;
            }
            var mainTemplate = new APUITemplate();
            var linesTemplate = new APULTemplate();
            var retVal = new List<ApInvoiceVp>();

            // One connection serves all formatter calls and is disposed before the import starts.
            using (var conn = SqlHelper.CreateNewConnection())
            {
                foreach (var aPInvoice in aPInvoices)
                {
                    foreach (var line in aPInvoice.ApInvoiceLines)
                    {
                        // The formatter runs twice in a row, the second time on its own output.
                        line.GlAccount = AccountFormatter.GetFormattedValue(line.GlAccount, conn);
                        line.GlAccount = AccountFormatter.GetFormattedValue(line.GlAccount, conn);
                    }
                }
            }
            var invoices = aPInvoices.ToList();
            // The first invoice number becomes the import id, and the first invoice's company is
            // used for the whole batch.
            var importId = invoices.First().InvoiceNumber;
            Log.Info($"inserting AP invoices with importId {importId}", null, null);

            var insertedInvoices = RunImportProcess(mainTemplate,
                linesTemplate,
                invoices.First().Company,
                invoices,
                importId);

           

            if (insertedInvoices != null && insertedInvoices.Any())
            {
                retVal.AddRange(insertedInvoices.ConvertAll(x => x));
            }
            // As with submittals, cleanup runs even when nothing came back from the import.
            SqlHelper.CleanIMTables(importId);
            return retVal;
        }

        /// <summary>
        /// Imports AR invoices the same way as AP invoices: empty input returns unchanged, and GL
        /// accounts on each line are formatted in place over one shared connection.
        /// </summary>
        public IList<ArInvoiceVp> InsertArInvoices(IList<ArInvoiceVp> arInvoices)
        {
            Log.Debug($"Beginning AR invoice insert into Viewpoint");
            if (arInvoices == null || !arInvoices.Any())
            {
                Log.Debug($"This list containts no (0) invoices to insert. Gettin' outta here.");
                return arInvoices;
            }

            var mainTemplate = new ARBHTemplate();
            var linesTemplate = new ARBLTemplate();
            var retVal = new List<ArInvoiceVp>();
            Log.Debug($"Validating GL accounts for AR Invoices");
            using (var conn = SqlHelper.CreateNewConnection()) {
                foreach (var ArInvoice in arInvoices)
                {
                    foreach (var line in ArInvoice.ArInvoiceLines)
                    {
                        line.GlAccount = AccountFormatter.GetFormattedValue(line.GlAccount, conn);
                        line.GlAccount = AccountFormatter.GetFormattedValue(line.GlAccount, conn);
                    }
                }
            }

            // The first invoice number serves as the import id for the import, the batch-number
            // lookup and the cleanup.
            var importId = arInvoices.First().InvoiceNumber;

            Log.Info($"inserting AR invoices using importId {importId}");
            var insertedInvoices = RunImportProcess(mainTemplate,
                linesTemplate,
                arInvoices.First().Company,
                arInvoices.ToList(),
                importId);

            // Here, unlike the AP and submittal paths, the batch-number lookup and IM cleanup
            // happen only when at least one invoice came back from the import.
            if (insertedInvoices != null && insertedInvoices.Any())
            {
                retVal.AddRange(insertedInvoices.ConvertAll(x => x));
                // The batch number is requested by import id, so it must run before CleanIMTables
                // clears the rows for that id.
                Importer.RetreiveImportBatchNumber(importId);
                SqlHelper.CleanIMTables(importId);

            }
                
            return retVal;
        }
    }
}
