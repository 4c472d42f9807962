/*
 * Holds one AutoMapper configuration that copies rows from the transaction-script models, whose
 * members use short lowercase field names, into the database models, whose members use readable
 * names. The static constructor builds two maps, one for AP invoices and one for AP invoice line
 * items, and checks them before the class can be used. Callers then call GetMapper to get an
 * IMapper backed by that shared configuration. Invoice line items are not carried along when an
 * invoice is mapped, so callers must map them separately.
 */
using System;
using AutoMapper;

namespace PriviNia.Partners.Sage100Contractor.Database
{
    /// <summary>
    /// Static so the configuration is built once per application domain and shared by every mapper
    /// this class hands out.
    /// </summary>
    public static class DbMapper
    {
        /// <summary>
        /// Only the static constructor assigns this, so every other member can rely on it being
        /// set, because the type cannot be used unless construction succeeded.
        /// </summary>
        private static MapperConfiguration MapperConfiguration { get; set; }

        /// <summary>
        /// Public so callers such as tests can re-run the same check the static constructor already
        /// performed.
        /// </summary>
        public static void AssertConfigurationIsValid()
        {
            // Throws if any destination member in either map has no source mapping and is not
            // marked ignored.
            MapperConfiguration.AssertConfigurationIsValid();
        }

        /// <summary>
        /// The CLR runs this once, on first access to any member. An exception here surfaces as a
        /// TypeInitializationException, and every later use of the class fails the same way.
        /// </summary>
        static DbMapper()
        {
            // Every destination member is named explicitly below, so a renamed or added property
            // on either side shows up in the validation rather than being silently matched by
            // AutoMapper's name convention.
            MapperConfiguration = new MapperConfiguration(cfg =>
            {
                // Each ForMember pairs one readable destination property with one abbreviated
                // source field through ResolveUsing, which reads the value from the source object
                // at mapping time. For example, a source invoice whose invnum is 1001 produces a
                // destination whose InvoiceNumber is 1001. ApInvoiceLineItems is ignored: mapping
                // an invoice never fills or replaces that collection, and validation does not ask
                // for a source for it. The destination Id comes from _idnum, so the key is copied
                // across rather than generated.
                cfg.CreateMap<TransactionScripts.Models.ApInvoice, DatabaseModels.ApInvoice>()
                .ForMember(inv => inv.Id, opt => { opt.ResolveUsing(src => src._idnum); })
                .ForMember(inv => inv.RecordNumber, opt => { opt.ResolveUsing(src => src.recnum); })
                .ForMember(inv => inv.InvoiceNumber, opt => { opt.ResolveUsing(src => src.invnum); })
                .ForMember(inv => inv.OrderNumber, opt => { opt.ResolveUsing(src => src.pchord); })
                .ForMember(inv => inv.SubcontractNumber, opt => { opt.ResolveUsing(src => src.ctcnum); })
                .ForMember(inv => inv.VendorId, opt => { opt.ResolveUsing(src => src.vndnum); })
                .ForMember(inv => inv.JobId, opt => { opt.ResolveUsing(src => src.jobnum); })
                .ForMember(inv => inv.PhaseId, opt => { opt.ResolveUsing(src => src.phsnum); })
                .ForMember(inv => inv.Description, opt => { opt.ResolveUsing(src => src.dscrpt); })
                .ForMember(inv => inv.InvoiceDate, opt => { opt.ResolveUsing(src => src.invdte); })
                .ForMember(inv => inv.DueDate, opt => { opt.ResolveUsing(src => src.duedte); })
                .ForMember(inv => inv.ReferenceNumber, opt => { opt.ResolveUsing(src => src.refnum); })
                .ForMember(inv => inv.DiscountDate, opt => { opt.ResolveUsing(src => src.dscdte); })
                .ForMember(inv => inv.Type, opt => { opt.ResolveUsing(src => src.invtyp); })
                .ForMember(inv => inv.Status, opt => { opt.ResolveUsing(src => src.status); })
                .ForMember(inv => inv.SecondaryPayee, opt => { opt.ResolveUsing(src => src.payee2); })
                .ForMember(inv => inv.UserDefinedField1, opt => { opt.ResolveUsing(src => src.usrdf1); })
                .ForMember(inv => inv.UserDefinedField2, opt => { opt.ResolveUsing(src => src.usrdf2); })
                .ForMember(inv => inv.Discount, opt => { opt.ResolveUsing(src => src.dscavl); })
                .ForMember(inv => inv.Retention, opt => { opt.ResolveUsing(src => src.retain); })
                .ForMember(inv => inv.SetToPay, opt => { opt.ResolveUsing(src => src.setpay); })
                .ForMember(inv => inv.AmountPaid, opt => { opt.ResolveUsing(src => src.amtpad); })
                .ForMember(inv => inv.DiscCredit, opt => { opt.ResolveUsing(src => src.dsctkn); })
                .ForMember(inv => inv.InvoiceTotal, opt => { opt.ResolveUsing(src => src.invttl); })
                .ForMember(inv => inv.Variance, opt => { opt.ResolveUsing(src => src.adjust); })
                .ForMember(inv => inv.Freight, opt => { opt.ResolveUsing(src => src.freigh); })
                .ForMember(inv => inv.TotalPaid, opt => { opt.ResolveUsing(src => src.ttlpad); })
                .ForMember(inv => inv.InvoiceBalance, opt => { opt.ResolveUsing(src => src.invbal); })
                .ForMember(inv => inv.NetDue, opt => { opt.ResolveUsing(src => src.invnet); })
                .ForMember(inv => inv.Period, opt => { opt.ResolveUsing(src => src.actper); })
                .ForMember(inv => inv.EnteredDate, opt => { opt.ResolveUsing(src => src.entdte); })
                .ForMember(inv => inv.LinkNumber, opt => { opt.ResolveUsing(src => src.lgrrec); })
                .ForMember(inv => inv.UserName, opt => { opt.ResolveUsing(src => src.usrnme); })
                .ForMember(inv => inv.BatchNumber, opt => { opt.ResolveUsing(src => src.btcnum); })
                .ForMember(inv => inv.HotList, opt => { opt.ResolveUsing(src => src.hotlst); })
                .ForMember(inv => inv.ShippingNumber, opt => { opt.ResolveUsing(src => src.shpnum); })
                .ForMember(inv => inv.WorkComp, opt => { opt.ResolveUsing(src => src.cmpamt); })
                .ForMember(inv => inv.UseTaxRate, opt => { opt.ResolveUsing(src => src.usetax); })
                .ForMember(inv => inv.Notes, opt => { opt.ResolveUsing(src => src.ntetxt); })
                .ForMember(inv => inv.EditVoidRef, opt => { opt.ResolveUsing(src => src.vodrec); })
                .ForMember(inv => inv.SubTotal, opt => { opt.ResolveUsing(src => src.subttl); })
                .ForMember(inv => inv.HoldbackAmount, opt => { opt.ResolveUsing(src => src.hldamt); })
                .ForMember(inv => inv.HoldBackBilled, opt => { opt.ResolveUsing(src => src.hldbll); })
                .ForMember(inv => inv.HoldBackRemainder, opt => { opt.ResolveUsing(src => src.hldrem); })
                .ForMember(inv => inv.ProvincialSalesTax, opt => { opt.ResolveUsing(src => src.pstamt); })
                .ForMember(inv => inv.QuebecSalesTax, opt => { opt.ResolveUsing(src => src.qstamt); })
                .ForMember(inv => inv.GoodsAndServicesTax, opt => { opt.ResolveUsing(src => src.gstamt); })
                .ForMember(inv => inv.HarmonizedSalesTax, opt => { opt.ResolveUsing(src => src.hstamt); })
                .ForMember(inv => inv.InvoiceAmount, opt => { opt.ResolveUsing(src => src.invamt); })
                .ForMember(inv => inv.GstOverHstTax, opt => { opt.ResolveUsing(src => src.slstax); })
                .ForMember(inv => inv.PostingYear, opt => { opt.ResolveUsing(src => src.postyr); })
                .ForMember(inv => inv.TaxCode, opt => { opt.ResolveUsing(src => src.taxcde); })
                .ForMember(inv => inv.RecieptAmount, opt => { opt.ResolveUsing(src => src.rcpamt); })
                .ForMember(inv => inv.ApInvoiceLineItems, opt => opt.Ignore())
                ;

                // Maps a single line item. Its ApInvoiceId is taken from _idref, which links the
                // line to its parent invoice's Id, because the invoice map copies its Id from
                // _idnum. The parent link therefore survives even though line items are mapped on
                // their own. Source hldamt, invamt, gstamt, pstamt, hstamt and taxcde feed
                // differently named properties here than in the invoice map, so changes must be
                // made per map. CostType and CostCode are ignored, so they keep whatever value the
                // destination object already holds.
                cfg.CreateMap<TransactionScripts.Models.ApInvoiceLineItem, DatabaseModels.ApInvoiceLineItem>()
                .ForMember(inv => inv.Id, opt => { opt.ResolveUsing(src => src._idnum); })
                .ForMember(inv => inv.ApInvoiceId, opt => { opt.ResolveUsing(src => src._idref); })
                .ForMember(inv => inv.RecordNum, opt => { opt.ResolveUsing(src => src.recnum); })
                .ForMember(inv => inv.LineNum, opt => { opt.ResolveUsing(src => src.linnum); })
                .ForMember(inv => inv.PartNum, opt => { opt.ResolveUsing(src => src.prtnum); })
                .ForMember(inv => inv.PartDescription, opt => { opt.ResolveUsing(src => src.prtdsc); })
                .ForMember(inv => inv.AlphaPartNum, opt => { opt.ResolveUsing(src => src.alpnum); })
                .ForMember(inv => inv.Unit, opt => { opt.ResolveUsing(src => src.untdsc); })
                .ForMember(inv => inv.Quantity, opt => { opt.ResolveUsing(src => src.linqty); })
                .ForMember(inv => inv.Price, opt => { opt.ResolveUsing(src => src.linprc); })
                .ForMember(inv => inv.Total, opt => { opt.ResolveUsing(src => src.extttl); })
                .ForMember(inv => inv.Holdback, opt => { opt.ResolveUsing(src => src.hldamt); })
                .ForMember(inv => inv.InvoiceAmount, opt => { opt.ResolveUsing(src => src.invamt); })
                .ForMember(inv => inv.TaxCode, opt => { opt.ResolveUsing(src => src.taxcde); })
                .ForMember(inv => inv.GSTAmount, opt => { opt.ResolveUsing(src => src.gstamt); })
                .ForMember(inv => inv.PSTAmount, opt => { opt.ResolveUsing(src => src.pstamt); })
                .ForMember(inv => inv.HSTAmount, opt => { opt.ResolveUsing(src => src.hstamt); })
                .ForMember(inv => inv.LedgerAccountRecnum, opt => { opt.ResolveUsing(src => src.actnum); })
                .ForMember(inv => inv.Subaccount, opt => { opt.ResolveUsing(src => src.subact); })
                .ForMember(inv => inv.Location, opt => { opt.ResolveUsing(src => src.invloc); })
                .ForMember(inv => inv.PartSerialNum, opt => { opt.ResolveUsing(src => src.sernum); })
                .ForMember(inv => inv.UserDefined, opt => { opt.ResolveUsing(src => src.usrdf1); })
                .ForMember(inv => inv.SubjecttoGST, opt => { opt.ResolveUsing(src => src.gstsbj); })
                .ForMember(inv => inv.GSTAmountOverriden, opt => { opt.ResolveUsing(src => src.gstovr); })
                .ForMember(inv => inv.SubjecttoPST, opt => { opt.ResolveUsing(src => src.pstsbj); })
                .ForMember(inv => inv.PSTAmountOverriden, opt => { opt.ResolveUsing(src => src.pstovr); })
                .ForMember(inv => inv.SubjecttoHST, opt => { opt.ResolveUsing(src => src.hstsbj); })
                .ForMember(inv => inv.HSTAmountOverriden, opt => { opt.ResolveUsing(src => src.hstovr); })
                .ForMember(inv => inv.HoldbackOverriden, opt => { opt.ResolveUsing(src => src.hldovr); })
                .ForMember(inv => inv.SubcontractLineReferenceNum, opt => { opt.ResolveUsing(src => src.linref); })
                .ForMember(inv => inv.RelatedInvoiceRecordNum, opt => { opt.ResolveUsing(src => src.invrec); })
                .ForMember(inv => inv.CostType, opt => opt.Ignore())
                .ForMember(inv => inv.CostCode, opt => opt.Ignore())
                ;
            });
            // Validates both maps as soon as they are built, so a mismatch between the models
            // stops the first use of DbMapper instead of leaving properties unset during a later
            // mapping.
            AssertConfigurationIsValid();
        }

        /// <summary>
        /// Returns a new IMapper on each call. Each instance uses the single configuration built
        /// above, so the maps are never rebuilt per call.
        /// </summary>
        public static IMapper GetMapper()
        {
            // CreateMapper does not change the configuration, so callers may each obtain and keep
            // their own mapper.
            return MapperConfiguration.CreateMapper();
        }
    }
}
