/*
 * Holds the download settings for a Sage 100 Contractor company. Most settings are per-object
 * DownloadOptions wrappers around a nullable flag. CompanyName falls back to the database name
 * found in the connection string.
 */
using System;
using System.Data.SqlClient;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Sage100Contractor.ConfigModels
{
    public class Sage100ContractorDownloadConfig : ConfigBase
    {
        /// <summary>
        /// Starts as an empty string, which tells the CompanyName getter to derive the value.
        /// </summary>
        private string _companyName = string.Empty;

        [Title("Sage 100 Contractor company name")]
        public string CompanyName
        {
            // While the backing field is null or empty, the getter parses Initial Catalog from the
            // connection string and keeps the result. For example, "Server=s;Initial Catalog=Co1"
            // yields "Co1". If the connection string has no catalog, the result is empty, so every
            // later get parses the string again. A malformed connection string makes the getter
            // throw.
            get
            {
                if (string.IsNullOrEmpty(_companyName) && !string.IsNullOrWhiteSpace(Sage100ContractorDbConnectionString))
                {
                    _companyName = new SqlConnectionStringBuilder(Sage100ContractorDbConnectionString).InitialCatalog;
                }
                return _companyName;
            }
            // Setting null or an empty string brings back the derive-on-read behaviour.
            set { _companyName = value; }
        }

        [Title("Client download options")]
        public DownloadOptions ClientDownload { get; set; }

        [Title("CostCode download options")]
        public DownloadOptions CostCodeDownload { get; set; }

        [Title("Employee download options")]
        public DownloadOptions EmployeeDownload { get; set; }

        [Title("Equipment download options")]
        public DownloadOptions EquipmentDownload { get; set; } 

        [Title("JobId download options")]
        public DownloadOptions JobDownload { get; set; }

        [Title("Vendor download options")]
        public DownloadOptions VendorDownload { get; set; }

        [Title("AR Invoice download options")]
        public DownloadOptions ARInvoiceDownload { get; set; }

        [Title("AP Invoice download options (database) - alpha state")]
        public DownloadOptions ApInvoicesDownloadOptions { get; set; }

        [Title("Sage 100 Contractor Database Connection String")]
        public string Sage100ContractorDbConnectionString { get; set; }

        [Title("DailyPayroll download options")]
        public DownloadOptions DailyPayrollDownload { get; set; }

        /// <summary>
        /// Unlike the other downloads, this one uses ArPaymentOptions, which adds a default account
        /// to the flag.
        /// </summary>
        [Title("AR Payment Download Options")]
        public ArPaymentOptions ARPaymentDownload { get; set; }

        [Title("AP Payment Download Options")]
        public DownloadOptions ApPaymentDownload { get; set; }

        [Title("Ledger Transactions download options")]
        public DownloadOptions LedgerTransactionDownload { get; set; }

        [Title("Subcontract download options")]
        public DownloadOptions SubcontractDownload { get; set; }

        [Title("Purchase Order download options")]
        public DownloadOptions PurchaseOrderDownload { get; set; }

        [Title("Change Order download options")]
        public DownloadOptions ChangeOrderDownload { get; set; }

        [Title("Download attachments for invoices and payments")]
        public DownloadOptions DownloadAttachments { get; set; }

        [Title("Verbose logging?")]
        public bool? VerboseLogging { get; set; }

        /// <summary>
        /// Download is nullable, so an unset option can be told apart from an explicit false.
        /// </summary>
        public class DownloadOptions
        {
            public bool? Download { get; set; }
        }

        public class ArPaymentOptions
        {
            /// <summary>
            /// This nullable int is a cash account number. Null means no default is set.
            /// </summary>
            [Description("Default Cash Account for Payments Originating from BuilderTrend.")]
            public int? DefaultBuilderTrendAccount { get; set; }
            public bool? Download { get; set; }
        }
    }
}
