namespace PriviNia.Partners.Sage100Contractor.Api.Models
{
    /// <summary>
    /// Client record. Like Job and Vendor, its Name and ShortName are made unique before it is
    /// posted or put.
    /// </summary>
    public class Client : ApiModelBase, IApiAddRq, IApiModRq, IApiQryRq, IObjectId
    {
        public string ObjectID { get; set; }

        public string Name { get; set; }

        public string ShortName { get; set; }
    }
}
