/*
 * Holds a request for information tied to a project and to requesting, responding and responsible
 * contacts and vendors. It carries question, answer, due and sent dates, and impact figures.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a RequestForInformation in your source ERP.
    /// </summary>
    public class RequestForInformation : ConformedBase
    {
        public string Answer { get; set; }
        public string Description { get; set; }
        public System.DateTime? DueDate { get; set; }
        public decimal? ImpactCost { get; set; }
        public int? ImpactDays { get; set; }
        public int? MainProjectVendor_Id { get; set; }
        public string Notes { get; set; }
        public string Number { get; set; }
        public int? Project_Id { get; set; }
        public string Question { get; set; }
        public int? RequestingContact_Id { get; set; }
        public int? RequestingVendor_Id { get; set; }
        public int? RespondingContact_Id { get; set; }
        public int? RespondingVendor_Id { get; set; }
        /// <summary>
        /// The property is spelled ResposibleContact_Id, and any mapping or query must use that
        /// exact name.
        /// </summary>
        public int? ResposibleContact_Id { get; set; }
        public System.DateTime? SentDate { get; set; }
        public string Status { get; set; }
    }
}
