/*
 * Configuration for pushing data into the accounting system. It holds the access settings: a
 * database connection string, a web service base URL, an authorization code and a company code. It
 * then holds one flag per record type to download, plus nested option objects for work order sites
 * and for each generated CSV import. A single set of FTP destination settings at the end applies
 * to the generated import CSVs, and the pulse options configure the heartbeat file.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using FluentFTP;

namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public class SeltaZaDownloadConfig : ConfigBase
    {
        /// <summary>
        /// There are two access routes: this database connection string, and the service base URL
        /// with its authorization code below.
        /// </summary>
        [Title("Spectrum database connection string")]
        public string ConnectionString { get; set; }

        [Title("Base URL for Spectrum service")]
        public string BaseUrl { get; set; }

        [Title("Authorization Code")]
        public string AuthorizationId { get; set; }

        [Title("Spectrum Company Code")]
        public string CompanyCode { get; set; }

        [Title("Download Job Cost to Spectrum")]
        public bool DownloadJobCost { get; set; }

        [Title("Download Revenue Transactions to Spectrum")]
        public bool DownloadRevenueTransactions { get; set; }

        [Title("Download ApInvoices to Spectrum")]
        public bool DownloadApInvoices { get; set; }

        [Title("Download PreTimeCards to Spectrum (Connector Service)")]
        public bool DownloadPreTimeCards { get; set; }

        [Title("Download GLTrans to Spectrum")]
        public bool DownloadGLTrans { get; set; }

        /// <summary>
        /// Its description ties customer downloads to the site download in WoSiteDownloadOptions.
        /// </summary>
        [Title("Download Customers to Spectrum (Connector Service)")]
        [Description("Always download customers while downloading Sites")]
        public bool DownloadCustomers { get; set; }

        /// <summary>
        /// This is a nested object rather than a bool because sites also carry a UDF download flag
        /// and the UDF sequence number.
        /// </summary>
        [Title("Work Order Addresses (Sites) Download Options (Connector Service)")]
        public WoSiteDownloadOptions WoSiteDownloadOptions { get; set; }

        [Title("Download Contacts to Spectrum (Connector Service)")]
        public bool DownloadContacts { get; set; }

        [Title("Download Contracts to Spectrum")]
        public bool DownloadContracts { get; set; }
        
        [Title("Download Work Orders to Spectrum (Connector Service)")]
        public bool DownloadWorkOrders { get; set; }
        
        [Title("Download Job Phases to Spectrum")]
        public bool DownloadPhases { get; set; }

        [Title("Download Jobs to Spectrum")]
        public bool DownloadJobs { get; set; }

        [Title("Download Employees to Spectrum")]
        public bool DownloadEmployees { get; set; }

        /// <summary>
        /// Kept separate from DownloadEmployees; its description limits it to one employee source.
        /// </summary>
        [Title("Download onBoardEmployee to Spectrum")]
        [Description("This logic currently only works for BDHR employees, we will refactor the code so that BDHR uses the regular employee download and deprecate this someday.")]
        public bool DownloadBDHROnBoardingEmployees { get; set; }

        [Title("Download Work Order Notes to Spectrum (Connector Service)")]
        public bool DownloadWorkOrderNotes { get; set; }
        /// <summary>
        /// Each CSV option object carries its own Generate, delivery and file grouping settings;
        /// the AP invoice and scale ticket options add type-specific flags.
        /// </summary>
        [Title("Pretime Import Csv")]
        public CsvDownloadOptions DownloadCsvPreTimeImport { get; set; }

        [Title("AP Invoices CSV Import")]
        public ApInvoiceCsvDownloadOptions DownloadCsvApInvoiceImport { get; set; }
        [Title("PO Receiving CSV Import")]
        public CsvDownloadOptions DownloadCsvPoReceivingImport { get; set; }

        [Title("Scale Tickets Csv Import")]
        public ScaleTicketCsvDownloadOptions DownloadCsvScaleTicketsImport { get; set; }

        /// <summary>
        /// One FTP host, folder, credential, port and protocol set serves all generated import
        /// CSVs; each CSV option's SendFtp flag decides whether that file is uploaded.
        /// </summary>
        [Title("Host used when saving generated import csvs to ftp.")]
        public string CsvImportFtpDestinationHost { get; set; }
        [Title("Sandbox folder used when saving generated import csvs to ftp."), Description("FOR TESTING ONLY")]
        public string CsvImportFtpDestinationSandboxFolder { get; set; }
        [Title("Username used when saving generated import csvs to ftp.")]
        public string CsvImportFtpDestinationUsername { get; set; }
        [Title("Password used when saving generated import csvs to ftp.")]
        public string CsvImportFtpDestinationPassword { get; set; }
        /// <summary>
        /// Nullable, so an unconfigured port is null instead of 0.
        /// </summary>
        [Title("Port used when saving generated import csvs to ftp.")]
        public int? CsvImportFtpDestinationPort { get; set; }
        /// <summary>
        /// FTPS and SFTP are incompatible protocols, and the description notes that only FTPS uses
        /// built-in .NET libraries. The encryption mode below applies only to FTPS.
        /// </summary>
        [Title("Protocol used when uploading the ftp file (sftp vs ftps)."), Description("FTPS (also known as ssl ftp) can use built in .NET libraries to upload a file. sftp (also known and ssh ftp) requires the use of a third party library. The two protocols are not compatible.")]
        public FtpDownloadProtocols? FtpDestinationProtocol { get; set; }
        /// <summary>
        /// FtpEncryptionMode is the FluentFTP enum. Unlike the protocol, it is not nullable, so it
        /// always holds a value even when unconfigured.
        /// </summary>
        [Title("When using SslFtp (also known as FTPS), this determines its mode of operation - implicit, explicit, or none.")]
        public FtpEncryptionMode CsvImportFtpDestinationEncryptionMode { get; set; }

        [Title("Ftp pulse options.")]
        public FtpPulseOptions FtpPulseOptions { get; set; }

    }


}
