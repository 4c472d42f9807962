namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Category in your source ERP.
    /// </summary>
    public class Category : ConformedBase, ITrackingEnabled
    {
        public string Number { get; set; }
        public string Description { get; set; }
        public string CategoryType { get; set; }
        public bool InActive { get; set; }
        public System.Collections.Generic.IList<Tracking> Trackings { get; set; }
    }
}
