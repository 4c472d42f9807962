namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.clients._Models
{
    /// <summary>
    /// One client contact line as MBXML expects it (ClientContactAdd / ClientContactMod); the
    /// property names are the element names.
    /// </summary>
    public class ClientContactXml
    {
        public object ObjectRef { get; set; }
        public string ContactName { get; set; }
        public string JobTitle { get; set; }
        public string Phone { get; set; }
        public string Extension { get; set; }
        public string Email { get; set; }
        public string Mobile { get; set; }
        public string Fax { get; set; }
        public string OtherPhone { get; set; }
        public string OtherDesc { get; set; }
        public string Memo { get; set; }
    }
}
