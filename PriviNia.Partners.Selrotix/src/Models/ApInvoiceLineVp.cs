/*
 * Holds one accounts payable invoice line as a flat record. Its nullable fields carry the cost
 * coding for whichever kind of line it is: job and phase, general ledger, equipment, inventory,
 * service work order, purchase order or subcontract. It also holds tax, retainage, discount and
 * miscellaneous amounts. The line points to its parent invoice through Invoice and the
 * Invoice_ServiceDbId key that it names, and both Invoice and Job are kept out of JSON. Two static
 * names describe where attachments for these lines belong.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Dapper.Contrib.Extensions;
using Newtonsoft.Json;
using PriviNia.Partners.Selrotix.ApInvoicing.Extentions;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Selrotix.Models
{
    public class ApInvoiceLineVp: ViewpointBaseWithCompany, IInvoiceEmWorkOrder
    {
        public int? ApLine { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Newtonsoft skips this property, so serializing a line never pulls in the job object.
        /// </summary>
        [JsonIgnore]
        public virtual Job Job { get; set; }


        public string PhaseCode { get; set; }


        public int? PhaseGroup { get; set; }

        public int? LineType { get; set; }

        public string CostCode { get; set; }

        public string ReviewerGroup { get; set; }
        public string UnitOfMeasure { get; set; }
        public decimal? Units { get; set; }
        public decimal? UnitPrice { get; set; }
        public decimal? BurdenUnitCost { get; set; }
        /// <summary>
        /// Unlike the other amounts this one is non-nullable, so a line built without setting it
        /// reports 0 rather than null.
        /// </summary>
        public decimal TotalCost { get; set; }

        public int? GLCo { get; set; }
        public string GlAccount { get; set; }

        public int? EMCo { get; set; }
        public int? EMGroup { get; set; }

        public int? EMCType { get; set; }

        public string Equip { get; set; }
        public string Ecm { get; set; }

        public int? JCCo { get; set; }
        public int? JCCType { get; set; }

        public int? INCo { get; set; }

        public string Loc { get; set; }
        public int? MaterialGroup { get; set; }

        public string Material { get; set; }
        public string Component { get; set; }

        public string CompType { get; set; }

        public string Notes { get; set; }

        public int? Scope { get; set; }

        public int? SMCo { get; set; }

        public int? SMCostType { get; set; }

        public int? SMJCCostType { get; set; }

        public string SMPhase { get; set; }

        public int? SMPhaseGroup { get; set; }

        public int? SMWorkOrder { get; set; }

        public string WO { get; set; }
        public int? WOItem { get; set; }

        public string UM { get; set; }

        [Index]
        [ForeignKey("Invoice_ServiceDbId")]
        [JsonIgnore]
        public ApInvoiceVp Invoice { get; set; }

        /// <summary>
        /// This key is nullable, so a line can be held with no parent invoice set.
        /// </summary>
        public int? Invoice_ServiceDbId { get; set; }

        public int? PayType { get; set; }

        public int? Supplier { get; set; }

        /// <summary>
        /// This flag is non-nullable, so it reads false unless it is set.
        /// </summary>
        public bool ExcludeTaxes { get; set; }

        public int? TaxGroup { get; set; }

        public string TaxCode { get; set; }
        public int? TaxType { get; set; }

        public decimal? TaxBasis { get; set; }

        public decimal? TaxAmount { get; set; }

        public int? POCo { get; set; }
        public string Po { get; set; }
        public int? PoItem { get; set; }
        public int? ItemType { get; set; }
        public int? PoItemLine { get; set; }
        public string Sl { get; set; }
        public int? SlItem { get; set; }
        public decimal? Retainage { get; set; }
        public decimal? Discount { get; set; }
        public string MiscYN { get; set; }
        public decimal? MiscAmount { get; set; }

        public string ExternalIdentifier { get; set; }

        public string JobCode { get; set; }

        /// <summary>
        /// Both names are static and marked NotMapped, so they are not columns of the record. They
        /// name the form and table that line attachments use.
        /// </summary>
        [NotMapped] public static string AttachmentFormName => "APEntryDetail";
        [NotMapped] public static string AttachmentTableName => "APLB";
    }
}
