/*
 * Holds a material's standard unit of measure and its cost.
 */
namespace Velrilin.Attachments.Vista.ap.v2.unapproved_invoices.models
{
    public class LineMaterialModel
    {
        public string StdUM { get; set; }
        public decimal Cost { get; set; }
    }
}
