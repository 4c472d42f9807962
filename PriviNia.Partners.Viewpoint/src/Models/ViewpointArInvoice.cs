/*
 * Builds a Viewpoint AR invoice from a conformed ArInvoice and checks it before import.
 * CreateFromConformedInvoice finds the config data source for the invoice's source service and
 * copies the header through the shared mapper. It then cuts Number and Description to their field
 * lengths and looks up the customer in the Viewpoint database. IsValidArInvoice gathers every
 * problem into ValidationErrors instead of stopping at the first one, using IsValidArLine for each
 * line and comparing the line total with the header Amount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Viewpoint.ConfigModels;
using PriviNia.Partners.Viewpoint.Extensions;

namespace PriviNia.Partners.Viewpoint.Models
{
    public class ViewpointArInvoice {

        public int company { get; set; }
        public int importSequenceNumber { get; set; }
        public int batchNumber { get; set; }
        public DateTime? batchMonth { get; set; }
        /// <summary>
        /// RecType comes from the matching config data source, not from the conformed invoice.
        /// </summary>
        public int? RecType { get; set; }
        public string ValidationErrors { get; set; }

        public int Id { get; set; } //id from conformedDb record
        public string Number { get; set; } //Number from conformedDb record
        public string Description { get; set; }
        public decimal Amount { get; set; }

        public int CustomerGroup { get; set; }
        public int? CustomerNumber { get; set; }

        public int OriginalSourceServiceId { get; set; }
        public string IncomeAccount { get; set; }


        /// <summary>
        /// Starts as an empty list, so a new invoice fails validation with the no-lines message
        /// until lines are added.
        /// </summary>
        public List<ViewpointArInvoiceLine> InvoiceLines { get; set; } = new List<ViewpointArInvoiceLine>();

        /// <summary>
        /// Throws if config is null or has no data source for the invoice's source service. Also
        /// throws if viewpopriviNiaiceIds is null, because it is enumerated below.
        /// </summary>
        public static ViewpointArInvoice CreateFromConformedInvoice(ArInvoice origInvoice, ViewpointDownloadConfig config, int defaultCompanyId, IEnumerable<int> viewpopriviNiaiceIds) {
            if (config == null) throw new ArgumentNullException(nameof(config));
            // All returns true for an empty DataSources collection, so a config with no data
            // sources also throws here.
            if (config.DataSources.All(c => c.ServiceId != origInvoice.OriginalSourceServiceId))
                throw new Exception(
                    $"No ConfigDataSource in Viewpoint Download Config found with Service Id {origInvoice.OriginalSourceServiceId}. Unable to insert AR Invoice {origInvoice.Id}");

            // First cannot fail, because the check above guarantees a match. If several data
            // sources share the service id, the first one is used.
            var dataSource = config.DataSources.First(c => c.ServiceId == origInvoice.OriginalSourceServiceId);

            // The explicit assignments that follow set the key header values whatever the mapper
            // configuration does with them.
            var retObject = ModelMappings.GetMapper().Map<ViewpointArInvoice>(origInvoice);
            retObject.company = defaultCompanyId;
            retObject.Amount = origInvoice.Amount;
            retObject.Description = origInvoice.Description;
            retObject.Id = origInvoice.Id;
            retObject.Number = origInvoice.Number;
            retObject.RecType = dataSource.RecType;

            // Cuts values to 10 and 30 characters. For example, "INV-000000123" (13 characters)
            // becomes "INV-000000".
            retObject.Number = ShortenLengths(retObject.Number, 10);
            retObject.Description = ShortenLengths(retObject.Description, 30);

            // Converts the ids to an array once, reusing the original if it already is one, so the
            // sequence is enumerated only once.
            var vpServiceIds = viewpopriviNiaiceIds as int[] ?? viewpopriviNiaiceIds.ToArray();
            // With no customer, CustomerNumber keeps whatever the mapper set. Validation reports
            // it if it is still null.
            if (origInvoice.Customer != null) {
                //get customer responsible for the invoice
                using (var cn = new System.Data.SqlClient.SqlConnection(config.ViewPointDbConnectionString)) {
                    // A connection is opened for each invoice and disposed when the using block
                    // ends.
                    cn.Open();
                    var customerObject = cn.FindViewpointObject(origInvoice.Customer, vpServiceIds);
                    retObject.CustomerNumber = customerObject.Customer;
                    retObject.CustomerGroup = customerObject.CustGroup;
                }
            }
            
            return retObject;
        }

        private static string ShortenLengths(string s, int maxLength) {
            // Null or blank strings come back unchanged, even a blank string longer than
            // maxLength.
            if (!string.IsNullOrWhiteSpace(s) && s.Length > maxLength) {
                return s.Substring(0, maxLength);
            }
            return s;
        }

        

        /// <summary>
        /// Returns false if any check fails. Messages are appended in check order, and
        /// ValidationErrors is written only on failure, so a later successful run does not clear an
        /// earlier message.
        /// </summary>
        public bool IsValidArInvoice() {
            var retVal = true;
            var messageBuilder = new StringBuilder();
            if (company < 1) {
                messageBuilder.Append("Missing company value.");
                retVal = false;
            }
            if (!CustomerNumber.HasValue) {
                messageBuilder.Append(" Missing Customer. ");
                retVal = false;
            }
            if (string.IsNullOrWhiteSpace(Number)) {
                // A missing Number is reported under the APRef label.
                messageBuilder.Append(" Missing APRef ");
                retVal = false;
            }
            if (string.IsNullOrWhiteSpace(Description)) {
                messageBuilder.Append(" Missing Description. ");
                retVal = false;
            }
            if (InvoiceLines != null && InvoiceLines.Count > 0) {
                decimal lineAmountSum = 0.00M;
                foreach (var invoiceLine in InvoiceLines) {
                    var lineValidError = IsValidArLine(invoiceLine);
                    if (!string.IsNullOrWhiteSpace(lineValidError)) {
                        messageBuilder.Append(lineValidError);
                        retVal = false;
                    }
                    // Every line's price goes into the sum, including lines that failed their own
                    // check.
                    lineAmountSum += invoiceLine.ExtendedPrice;
                }
                // The comparison is exact. Lines of 100.00 and 50.005 sum to 150.005, which does
                // not match a header of 150.00.
                if (lineAmountSum != Amount) {
                    messageBuilder.AppendFormat("Sum of Line extended prices ({0}) doesn't match header total ({1}). ", lineAmountSum, Amount);
                    retVal = false;
                }
            } else {
                messageBuilder.Append(" No attached invoice lines. ");
                retVal = false;
            }
            if (!retVal) ValidationErrors = $"Validation errors for AR Invoice {this.Id}: {messageBuilder}";
            return retVal;
        }

        /// <summary>
        /// Returns an empty string for a valid line, otherwise a message prefixed with the line
        /// number. Only the GL account is checked.
        /// </summary>
        public static string IsValidArLine(ViewpointArInvoiceLine arInvoiceLine) {
            var messageBuilder = new StringBuilder();
            if (string.IsNullOrWhiteSpace(arInvoiceLine.GLAccount)) {
                messageBuilder.Append(" Missing Income Account. ");
            }
            var messages = messageBuilder.ToString();
            if (!string.IsNullOrWhiteSpace(messages))
                return
                    $"Validation errors for Line #{arInvoiceLine.LineNumber}: {messageBuilder}";
            return "";
        }
    } //EoC ViewpointArInvoice
} //EoNS
