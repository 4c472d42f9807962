/*
 * Maps a conformed AR invoice onto the Sage 100 Contractor invoice record by declaring field
 * pairs, joins and fixed destination values, all inside DefineObjectRelationship after the base
 * definition runs. Most pairs link one conformed column to one service column. Two pairs instead
 * read from joined tables. The conformed project is joined to its service Job, and that Job is
 * joined to a tax district, so the invoice can carry the job's and the district's ServiceDbId.
 * Invoice type, status, posting year and accounting period are set to constants or to the current
 * clock rather than copied from the invoice.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Sage100Contractor.Models;
using PriviNia.Core.ConformedDbModels;
using ArInvoice = PriviNia.Core.ConformedDbModels.ArInvoice;
using System;
namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
	public class ConformedArInvoiceToARInvoice : Sage100ContractorServiceRelationship<ArInvoice, Models.ArInvoice>
	{
        public ConformedArInvoiceToARInvoice(int serviceId, int organizationId, SyncOptions syncOptions) : base(serviceId, organizationId, syncOptions) { }
		
		public override void DefineObjectRelationship()
		{
			base.DefineObjectRelationship();

            // field compares:
            SourceField(arInvoice => arInvoice.Description)
                .IsEqualTo(sdbInvoice => sdbInvoice.Desc)
                .IsUsedInChangeCompare();

            SourceField(arInvoice => arInvoice.Memo)
                .IsEqualTo(sdbInvoice => sdbInvoice.Memo)
                .IsUsedInChangeCompare();
            //if no discount date, use the invoice date
            SourceField(arInvoice => (arInvoice.DiscountDate ?? arInvoice.InvoiceDate))
                .IsEqualTo(sdbInvoice => sdbInvoice.DiscountDate)
                .IsUsedInChangeCompare();

            SourceField(arInvoice => arInvoice.Number)
                .IsEqualTo(sdbInvoice => sdbInvoice.InvoiceNumber)
                .IsUsedInChangeCompare();

            // Subtotal Amount in the ConformedDB is the invoice amount in the Service DB
            SourceField(arInvoice => arInvoice.SubtotalAmount)
                .IsEqualTo(sdbInvoice => sdbInvoice.InvoiceTotal)
                .IsUsedInChangeCompare();

            SourceField(arInvoice => arInvoice.InvoiceDate)
                .IsEqualTo(sdbInvoice => sdbInvoice.InvoiceDate)
                .IsUsedInChangeCompare();

            // Pairs the literal "1" with InvoiceStatus instead of a conformed column, so the
            // compared source value is the same for every invoice.
            SourceField(arInvoice => "1")
                .IsEqualTo(sdbInvoice => sdbInvoice.InvoiceStatus)
                .IsUsedInChangeCompare();

            // join statements from conformed to service db tables:
            var JobTable = LeftJoin<Project>()
                .On<ArInvoice>(SourceTable, (project, arInvoice) =>
                    arInvoice.Project_Id == project.Id &&
                    arInvoice.Organization_Id == OrganizationId);

            // The service Job is requested with an inner join type, whereas the project and tax
            // district joins here are left joins. JobTable is the conformed project matched on
            // Project_Id and the current OrganizationId.
            var SDBJobTable = SdbTableFor<Models.Job>(JobTable, SqlGenerator.FieldRelationships.Joins.JoinType.Inner);

            // The district is found through the service Job, not the invoice. DistrictNum is
            // turned into text with ToString before it is compared to SalesTaxDistrictRef, so both
            // sides must have the same textual form to match.
            var TaxDistrictTable =
                LeftJoin<TaxDistrict>().On<Models.Job>(SDBJobTable, (taxDistrict, job) =>
                    taxDistrict.OrganizationId == OrganizationId &&
                    taxDistrict.DistrictNum.ToString() == job.SalesTaxDistrictRef);

            SourceField(arInvoice => arInvoice.EntryDate)
                .IsEqualTo(sdbInvoice => sdbInvoice.EntryDate)
                .IsUsedInChangeCompare();

            SourceField(arInvoice => arInvoice.DueDate)
                .IsEqualTo(sdbInvoice => sdbInvoice.DueDate)
                .IsUsedInChangeCompare();

            // Takes the job's ServiceDbId from the joined service Job table rather than from the
            // invoice row.
            SourceField(SDBJobTable, arp => arp.ServiceDbId)
                .IsEqualTo(src => src.JobSdbId)
                .IsUsedInChangeCompare();

            // Reads ServiceDbId from the tax district join; the value depends on that join finding
            // a district for the job's SalesTaxDistrictRef.
            SourceField(TaxDistrictTable, td=>td.ServiceDbId)
                .IsEqualTo(src => src.TaxDistrictSdbId)
                .IsUsedInChangeCompare();


            // transformation rules:
		    DestinationField(ar=>ar.InvoiceType,false).TransformsDirectlyTo("1");
		    // DateTime.Now is read when this definition runs, not per row. For example, a run in
		    // the third month sets AccountingPeriod to 3 and PostingYear to the current year on
		    // the local clock.
		    DestinationField(arInvoice => arInvoice.PostingYear,false)
                .TransformsDirectlyTo(DateTime.Now.Year);
		    DestinationField(arInvoice => arInvoice.AccountingPeriod,false)
                .TransformsDirectlyTo(DateTime.Now.Month);

        }
	}
}
