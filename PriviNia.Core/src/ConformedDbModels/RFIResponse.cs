namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a RFIResponse in your source ERP.
    /// </summary>
    public class RFIResponse : ConformedBase
    {
        public string AnswerBody { get; set; }
        public System.DateTime? AnswerDate { get; set; }
        public int? Contact_Id { get; set; }
        public int? RFI_Id { get; set; }
        public string Status { get; set; }
        public int? Vendor_Id { get; set; }
    }
}
