namespace PriviNia.Partners.Sage100Contractor.Api.Models
{
    /// <summary>
    /// Cost code record. Its ObjectID is the code itself, so it is posted under that id rather than
    /// a generated number.
    /// </summary>
    public class CostCode : ApiModelBase, IApiAddRq, IApiQryRq, IObjectId
    {
        public string ObjectID { get; set; }
    }
}
