/*
 * Builds CSV-ready records for one organization from header and detail model rows, attaching to
 * each header the details whose header id matches its Id. One constructor loads AP invoice rows
 * and the other loads PO receiving rows. Only the get method that matches the constructor used has
 * its collections set, so it is the only one that can be called. Headers from other organizations
 * are dropped, and so are details from other organizations, even when their header id matches.
 */
using System.Collections.Generic;
using System.Linq;
using PriviNia.Partners.SeltaZa.Csv;
using PriviNia.Partners.SeltaZa.Models;
using ApInvoice = PriviNia.Partners.SeltaZa.Csv.ApInvoice;

namespace PriviNia.Partners.SeltaZa
{
    /// <summary>
    /// Holds one kind of header and detail rows, set by the constructor, and maps them to CSV
    /// records on request.
    /// </summary>
    public class CsvImportMapper
    {
        private int OrgId { get; }
        public CsvImportMapperOptions Options { get; } 
        
        private IEnumerable<Models.ApInvoiceHeader> ApInvoiceHeaders { get; }
        private IEnumerable<Models.ApInvoiceDetail> ApInvoiceDetails { get; }
        private IEnumerable<Models.PoReceivingHeader> PoReceivingHeaders { get; }
        private IEnumerable<Models.PoReceivingDetail> PoReceivingDetails { get; }

        public CsvImportMapper(IEnumerable<Models.ApInvoiceHeader> headers, IEnumerable<Models.ApInvoiceDetail> details, int orgId, CsvImportMapperOptions options = null)
        {
            ApInvoiceHeaders = headers;
            ApInvoiceDetails = details;
            OrgId = orgId;
            // A null options argument becomes a default options object, so GetApInvoices can read
            // BatchCodeParsingOption without a null check.
            Options = options ?? new CsvImportMapperOptions();
        }

        public CsvImportMapper(IEnumerable<Models.PoReceivingHeader> headers, IEnumerable<Models.PoReceivingDetail> details, int orgId)
        {
            PoReceivingHeaders = headers;
            PoReceivingDetails = details;
            OrgId = orgId;
        }

        #region Methods

        public IEnumerable<ApInvoice> GetApInvoices()
        {
            // Both filtered sets are materialized once, so the per-header detail filtering below
            // scans an in-memory list rather than re-enumerating the source for every header.
            var headers = ApInvoiceHeaders.Where(header => header.OrganizationId == OrgId).ToList();
            var details = ApInvoiceDetails.Where(detail => detail.OrganizationId == OrgId).ToList();

            var apInvoices = new List<ApInvoice>();

            foreach (var conformedHeader in headers)
            {
                var apInvoice = new ApInvoice();

                apInvoice.Header = CsvMapper.ToCsvModel(conformedHeader, Options.BatchCodeParsingOption);
                // Details stays a deferred query, so ToCsvModel runs again each time a caller
                // enumerates it.
                apInvoice.Details = details
                    .Where(detail => detail.ApInvoiceHeaderId == conformedHeader.Id)
                    .Select(detail => CsvMapper.ToCsvModel(detail));
                // Only invoices carry the file name through; PO receiving records get no such
                // field here.
                apInvoice.SourceFilename = conformedHeader.SourceFilename;

                apInvoices.Add(apInvoice);
            }

            return apInvoices;

        }

        public IEnumerable<PoReceiving> GetPoRecevings()
        {
            var headers = PoReceivingHeaders.Where(header => header.OrganizationId == OrgId).ToList();
            var details = PoReceivingDetails.Where(detail => detail.OrganizationId == OrgId).ToList();

            var returnList = new List<PoReceiving>();
            foreach (var conformedHeader in headers)
            {
                var poReceiving = new PoReceiving();

                poReceiving.Header = CsvMapper.ToCsvModel(conformedHeader);
                poReceiving.Details = details
                    .Where(detail => detail.PoReceivingHeaderId == conformedHeader.Id)
                    .Select(detail => CsvMapper.ToCsvModel(detail));

                returnList.Add(poReceiving);
            }

            return returnList;
        }

        #endregion

    }

    public class CsvImportMapperOptions
    {
        public CsvMapper.BatchCodeParsingOption BatchCodeParsingOption { get; set; }
    }

}
