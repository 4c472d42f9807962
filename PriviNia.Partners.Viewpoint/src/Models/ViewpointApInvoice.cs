/*
 * Turns a conformed AP invoice into a Viewpoint-shaped invoice and then checks whether it is
 * complete enough to send. CreateFromConformedInvoice picks the data-source settings whose
 * ServiceId matches the invoice, maps the header with AutoMapper, looks up the vendor in the
 * Viewpoint database, and truncates fields to their maximum lengths. It then builds each line
 * through GetLine. GetLine opens its own connection per line for job and phase lookups, and it
 * settles the line type and reviewer group. When cost centers act as reviewer groups,
 * ApplyReviewerGroup runs last, because it pairs each built line with the source line at the same
 * index. IsValidApInvoice and ValidateApInvoiceLine collect every problem into one message instead
 * of stopping at the first.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using AutoMapper;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Viewpoint.ConfigModels;
using PriviNia.Partners.Viewpoint.Extensions;
using LibFileSystem;
using System.Data.SqlClient;

namespace PriviNia.Partners.Viewpoint.Models
{
    public class ViewpointApInvoice
    {
        /// <summary>
        /// Line-type codes written onto each built line; ValidateApInvoiceLine compares against
        /// these exact strings, so the job and expense checks only fire for "1" and "3".
        /// </summary>
        public const string LineTypeJob = "1";
        public const string LineTypeExpense = "3";
        public const string LineTypeUnknown = "";

        /// <summary>
        /// Filled from defaultCompany during conversion; IsValidApInvoice rejects any value below
        /// 1.
        /// </summary>
        public int company { get; set; }
        public int importSequenceNumber { get; set; }
        public SystemFile fileAttachment { get; set; }
        public ConfigDataSource config { get; set; }

        /// <summary>
        /// Set to the data source's WorkOrderFieldName only when that name is non-blank; otherwise
        /// it keeps whatever the mapper left.
        /// </summary>
        public string customFieldTarget { get; set; }

        public int trackingId { get; set; }
        public bool UseCostCenterAsReviewerGroup { get; set; }
        public DateTime? batchMonth { get; set; }

        /// <summary>
        /// Written only when validation fails and never cleared on a later successful run.
        /// </summary>
        public string ValidationErrors { get; set; }

        public int Id { get; set; }

        public string Description { get; set; }

        /// <summary>
        ///     Invoice number
        /// </summary>
        public string Number { get; set; }

        public decimal Amount { get; set; }

        public string ExpenseAccount { get; set; }

        public List<ViewpointApInvoiceLine> InvoiceLines { get; set; } = new List<ViewpointApInvoiceLine>();

        public decimal MiscellaneousAmount { get; set; }

        public decimal DiscountAmount { get; set; }

        public bool IsVirtual { get; set; }

        public string PayMethod { get; set; } = "C";

        public int? VendorNumber { get; set; }

        public string ReviewerGroup { get; set; }

        public DateTime? InvoiceDate { get; set; }

        public int OriginalSourceServiceId { get; set; }

        public DateTime? DueDate { get; set; }

        public int? VendorGroup { get; set; }

        /// <summary>
        /// Throws if connectorConfig is null or no data source matches the invoice's
        /// OriginalSourceServiceId, so a returned invoice always has config set.
        /// </summary>
        public static ViewpointApInvoice CreateFromConformedInvoice(ApInvoice origInvoice,
            ViewpointDownloadConfig connectorConfig, int defaultCompany, IEnumerable<int> viewpopriviNiaiceIds)
        {
            if (connectorConfig == null)
            {
                throw new ArgumentNullException(nameof(connectorConfig));
            }
            var config = connectorConfig.DataSources.FirstOrDefault(
                                c => c.ServiceId == origInvoice.OriginalSourceServiceId);

            if (config == null)
            {
                throw new ArgumentException(
                    $"Error formatting AP Invoice Id {origInvoice.Id} for insertion to Viewpoint: invalid source service",
                    nameof(connectorConfig));
            }

            // The mapper fills the header from the conformed invoice; the steps below then
            // override company, vendor, lengths and lines.
            var apInvoice = ModelMappings.GetMapper().Map<ViewpointApInvoice>(origInvoice);
            apInvoice.config = config;
            apInvoice.company = defaultCompany;

            // Materialises the ids once, reusing the array if one was passed, so every vendor and
            // line lookup shares the same sequence; a null input stays null and disables GetLine's
            // database lookups.
            var serviceIds = viewpopriviNiaiceIds as int[] ?? viewpopriviNiaiceIds?.ToArray();

            if (origInvoice.Vendor != null)
            {
                using (var conn = new SqlConnection(connectorConfig.ViewPointDbConnectionString))
                {
                    conn.Open();

                    // The lookup result is used dynamically, so Vendor and VendorGroup are bound
                    // at run time and a result without them fails here; with no vendor,
                    // VendorNumber stays as mapped.
                    dynamic vendor = conn.FindViewpointObject(origInvoice.Vendor, serviceIds);

                    apInvoice.VendorNumber = vendor.Vendor;
                    apInvoice.VendorGroup = vendor.VendorGroup;
                }
            }

            //max field lengths
            apInvoice.Number = ShortenLengths(apInvoice.Number, 15);
            apInvoice.Description = ShortenLengths(apInvoice.Description, 30);

            if (!string.IsNullOrWhiteSpace(config.WorkOrderFieldName))
            {
                apInvoice.customFieldTarget = config.WorkOrderFieldName;
            }


            // Select followed by ToList keeps the source order, which ApplyReviewerGroup depends
            // on when it matches lines by index.
            apInvoice.InvoiceLines = origInvoice.InvoiceLines.Select(l => GetLine(l, connectorConfig, config, serviceIds))
                .ToList();

            // Must follow line building, since ApplyReviewerGroup walks the finished InvoiceLines.
            if (apInvoice.config.CostCenterEntrySetting
                == CostCenterEntrySetting.ReviewerGroups)
            {
                apInvoice.UseCostCenterAsReviewerGroup = true;
                apInvoice.ApplyReviewerGroup(origInvoice);
            }


            return apInvoice;
        }

        /// <summary>
        /// Maps one source line, then adjusts units, service-specific defaults, Viewpoint job and
        /// phase lookups, line type, reviewer group and pay type, in that order.
        /// </summary>
        private static ViewpointApInvoiceLine GetLine(
            ApInvoiceLine line, ViewpointDownloadConfig downloadConfig,
            ConfigDataSource configDataSource, IEnumerable<int> viewpopriviNiaiceIds)
        {
            var mapper = ModelMappings.GetMapper();
            var providedLine = mapper.Map<ViewpointApInvoiceLine>(line);
            string defaultReviewerGroup = configDataSource.DefaultReviewerGroup;

            providedLine.Number = ShortenLengths(line.Number, 15);
            providedLine.Description = ShortenLengths(line.Description, 30);

            // A unit of measure that is blank or longer than three characters is replaced by "LS",
            // and quantity and unit price are zeroed. For example, "EACH" becomes "LS". Units
            // below still copies the source QuantityShipped.
            if (string.IsNullOrWhiteSpace(line.UnitOfMeasure)
                || (line.UnitOfMeasure.Length > 3))
            {
                providedLine.UnitOfMeasure = "LS";
                providedLine.QuantityShipped = decimal.Zero;
                providedLine.UnitPrice = decimal.Zero;
            }

            providedLine.TotalCost = line.ExtendedPrice;
            providedLine.Units = line.QuantityShipped;
            providedLine.WorkOrder = line.WorkOrder;

            ////jobcompany is the jcco company which should match the job number.  These methods will look up the object based on the specified ids (viewpopriviNiaiceIds)
            var costCenterNumber = line.CostCenter?.Number;
            var glAccount = line.GLAccount;

            // For source service 11 the line is forced into one of two shapes. Matching GL account
            // or cost-center values make it an expense line. Any other line gets fixed job-line
            // values.
            if (line.OriginalSourceServiceId == 11)
            {
                if (glAccount?.Trim() == "6106."
                    || costCenterNumber?.Trim() == "19001-"
                    || costCenterNumber?.Trim() == "12058-")
                {
                    // The source line is also modified, so the switch below sees LineType "3" and
                    // a non-blank GLAccount and keeps it an expense line without a default
                    // reviewer group.
                    providedLine.GLAccount = line.GLAccount = " 6106.              ";
                    providedLine.LineType = line.LineType = LineTypeExpense;
                    // Clearing the cost center skips the job lookup below and stops the default
                    // branch from treating the line as a job.
                    costCenterNumber = null;
                }
                else
                {
                    // Only providedLine changes here; the source LineType is untouched, so the
                    // switch below can still override LineTypeJob, and a phase lookup can replace
                    // PhaseNumber and PhaseGroup.
                    providedLine.CostType = 2;
                    providedLine.PhaseNumber = "  1251-   -";
                    providedLine.PhaseGroup = 1;
                    providedLine.LineType = LineTypeJob;
                }

                // The pay type check at the end reads the source line's PayType, so a source value
                // below 1 still replaces this 1 with the configured PayType.
                providedLine.PayType = 1;
            }

            // Without service ids no database lookups run, and job and phase fields keep their
            // mapped or defaulted values.
            if (viewpopriviNiaiceIds != null)
            {
                var serviceIds = viewpopriviNiaiceIds as IList<int> ?? viewpopriviNiaiceIds.ToList();
                
                using (var conn = new SqlConnection(downloadConfig.ViewPointDbConnectionString))
                {
                    conn.Open();

                    // Job lookup runs only when the data source treats cost centers as jobs and a
                    // cost center number is still present.
                    if ((configDataSource.CostCenterEntrySetting
                         == CostCenterEntrySetting.Jobs)
                        && !string.IsNullOrWhiteSpace(costCenterNumber))
                    {
                        try
                        {
                            ////this logic assumes the Job # refer to is the cost center number.  Different systems use different 
                            ////naming conventions for this. (sometimes the term "job" is synonymous w/ CostCenter). Using viewpoint vocabulary here
                            var job = conn.FindViewpointObject(line.CostCenter, serviceIds);
                            providedLine.JobCompany = job.JCCo; //this assumes the configured naming matches what's found in the cost center object...
                            providedLine.JobNumber = job.Job;
                        }
                        catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException rbe)
                        {
                            throw new NullReferenceException("Problem finding CostCenter for invoice." +
                                                             $"{Environment.NewLine} - Invoice Id: {line.Invoice_Id}" +
                                                             $"{Environment.NewLine} - Invoice Line Id: {line.Id}" +
                                                             $"{Environment.NewLine} - Invoice Line #: {line.LineNumber}" +
                                                             $"{Environment.NewLine} - costCenterNumber: {costCenterNumber}" +
                                                             $"{Environment.NewLine} - CostCenter Id: {line.CostCenter_Id}"
                                , rbe);
                        }
                    }

                    var costCode = line.CostCode?.Number;

                    // Any non-blank cost code triggers a phase lookup, regardless of the
                    // cost-center setting.
                    if (!string.IsNullOrWhiteSpace(costCode))
                    {
                        ////This assumes the Cost Code refers to a Phase
                        var phase = conn.FindViewpointObject(line.CostCode, serviceIds);
                        providedLine.PhaseNumber = phase.Phase;
                        providedLine.PhaseGroup = phase.PhaseGroup;
                    }
                }
            }

            // Matching is case-insensitive: "Job", "1" and "1-JOB" all give a job line, and a
            // blank type falls to the default branch.
            switch (string.IsNullOrWhiteSpace(line.LineType) ? string.Empty : line.LineType.ToLower())
            {
                case "1":
                case "job":
                case "1-job":
                    providedLine.LineType = LineTypeJob;

                    // A job line with no cost center gets the data source's default reviewer
                    // group.
                    if (string.IsNullOrWhiteSpace(costCenterNumber))
                    {
                        providedLine.ReviewerGroup = defaultReviewerGroup;
                    }

                    break;
                case "3":
                case "expense":
                case "3-exp":
                    providedLine.LineType = LineTypeExpense;

                    if (string.IsNullOrWhiteSpace(line.GLAccount))
                    {
                        providedLine.ReviewerGroup = defaultReviewerGroup;
                    }
                    break;
                default:
                    // Without a recognised type, a cost center makes it a job line, otherwise a GL
                    // account makes it an expense line; with neither, the type is left empty and
                    // the default reviewer group is assigned.
                    if (!string.IsNullOrWhiteSpace(costCenterNumber))
                    {
                        providedLine.LineType = LineTypeJob;
                        break;
                    }
                    else if (!string.IsNullOrWhiteSpace(line.GLAccount))
                    {
                        providedLine.LineType = LineTypeExpense;
                    }
                    else
                    {
                        providedLine.LineType = LineTypeUnknown;
                        providedLine.ReviewerGroup = defaultReviewerGroup;
                    }
                    break;
            }

            // Falls back to the data source's pay type whenever the source line's PayType is zero
            // or negative.
            if (line.PayType < 1)
            {
                providedLine.PayType = configDataSource.PayType;
            }

            return providedLine;
        }

        /// <summary>
        /// Pairs each built line with the source line at the same position; this works only because
        /// InvoiceLines was built in source order with one entry per source line.
        /// </summary>
        private void ApplyReviewerGroup(ApInvoice origInvoice)
        {
            bool addConfigPrefix = !string.IsNullOrWhiteSpace(config.ReviewerGroupFormat);

            foreach (var apInvoiceLine in InvoiceLines)
            {

                var ix = InvoiceLines.IndexOf(apInvoiceLine);
                var origLine = origInvoice.InvoiceLines.ElementAt(ix);

                // A reviewer group already set by GetLine is kept; otherwise the source cost
                // center number is used.
                if (string.IsNullOrWhiteSpace(apInvoiceLine.ReviewerGroup))
                {
                    apInvoiceLine.ReviewerGroup = origLine.CostCenter?.Number;
                }
                // The format string is prefixed and the result cut to 10 characters. For example,
                // "RG-" plus "12345678" gives "RG-1234567". With no group at all, the result is
                // the prefix alone.
                if (addConfigPrefix)
                {
                    apInvoiceLine.ReviewerGroup =
                        ShortenLengths(config.ReviewerGroupFormat + apInvoiceLine.ReviewerGroup, 10);
                }

            }
        }

        /// <summary>
        /// Returns blank or short strings unchanged, and otherwise keeps the first maxLength
        /// characters.
        /// </summary>
        private static string ShortenLengths(string s, int maxLength)
        {
            if (string.IsNullOrWhiteSpace(s) || s.Length <= maxLength)
            {
                return s;
            }
            return s.Substring(0, maxLength);
        }


        /// <summary>
        /// Virtual invoices are rejected at once with their own message. Every other check keeps
        /// running, and all messages are joined into ValidationErrors.
        /// </summary>
        public bool IsValidApInvoice()
        {
            StringBuilder errors = new StringBuilder();
            bool isValid = true;

            if (IsVirtual)
            {
                ValidationErrors = $"Invoice {this.Id} is virtual, and should be validated as such.";
                return false;
            }

            if (company < 1)
            {
                errors.Append("Missing company value.");
                isValid = false;
            }

            if (VendorNumber == null)
            {
                errors.Append(" Missing Vendor. ");
                isValid = false;
            }

            if (string.IsNullOrWhiteSpace(Number))
            {
                errors.Append(" Missing APRef ");
                isValid = false;
            }

            if (string.IsNullOrWhiteSpace(Description))
            {
                errors.Append(" Missing Description. ");
                isValid = false;
            }

            // An empty or null line list is itself an error, and the total-match check is skipped.
            if (InvoiceLines != null && InvoiceLines.Count > 0)
            {
                decimal sumOfLines = 0.00m;

                // A header reviewer group waives the per-line type, job and GL checks for every
                // line.
                var hasDefaultReviewer = !string.IsNullOrWhiteSpace(this.ReviewerGroup);

                foreach (var line in this.InvoiceLines)
                {
                    string lineError = ValidateApInvoiceLine(line, hasDefaultReviewer);
                    if (!string.IsNullOrEmpty(lineError))
                    {
                        errors.Append(lineError);
                        isValid = false;
                    }
                    sumOfLines += line.ExtendedPrice;
                    // Each offending line appends this message again, so it can appear several
                    // times.
                    if (!string.IsNullOrEmpty(line.WorkOrder) && !string.IsNullOrEmpty(line.JobNumber))
                    {
                        errors.AppendFormat("JobNumber and WorkOrder are both present on all or some of the line items. ");
                        isValid = false;
                    }
                }

                // Exact decimal comparison. Lines of 10.00 and 5.50 match an Amount of 15.50, but
                // an Amount of 15.49 fails.
                if (sumOfLines != this.Amount)
                {
                    errors.AppendFormat("Sum of Line extended prices ({0}) doesn't match header total ({1}). ",
                        sumOfLines, this.Amount);
                    isValid = false;
                }
            }
            else
            {
                errors.Append(" No attached invoice lines. ");
                isValid = false;
            }

            if (!isValid)
            {
                ValidationErrors = "Validation errors for AP Invoice " + Id + ": " + errors;
            }

            return isValid;
        }

        /// <summary>
        /// Returns an empty string when the line passes, otherwise one message prefixed with the
        /// line number. For example, a line with PayType 0 and a blank unit of measure reports both
        /// problems.
        /// </summary>
        public static string ValidateApInvoiceLine(ViewpointApInvoiceLine line, bool headerHasDefaultReviewer)
        {
            StringBuilder errors = new StringBuilder();

            var hasReviewerGroup = headerHasDefaultReviewer || !string.IsNullOrWhiteSpace(line.ReviewerGroup);

            if (line.PayType < 1)
            {
                errors.Append("Invalid PayType. ");
            }

            // A blank line type is acceptable only when a reviewer group exists on the line or the
            // header.
            if (string.IsNullOrWhiteSpace(line.LineType) && !hasReviewerGroup)
            {
                errors.Append($"Invalid LineType: '{line.LineType ?? ""}' ");
            }

            if ((line.LineType == LineTypeJob)
                && !hasReviewerGroup
                && string.IsNullOrWhiteSpace(line.JobNumber))
            {
                errors.Append($"No Job Number of Job Line. ");
            }

            if ((line.LineType == LineTypeExpense)
                && !hasReviewerGroup
                && string.IsNullOrWhiteSpace(line.GLAccount))
            {
                errors.Append("No GL Account on Expense Line ");
            }

            // Only blank units fail here; GetLine has already replaced blank or over-long units
            // with "LS".
            if (string.IsNullOrWhiteSpace(line.UnitOfMeasure))
            {
                errors.Append(" Invalid Unit of Measure: " + line.UnitOfMeasure + ". ");
            }


            if (!string.IsNullOrWhiteSpace(errors.ToString()))
            {
                return "Validation errors for Line #" + line.LineNumber + ": " + errors;
            }

            return "";
        }
    }
}
