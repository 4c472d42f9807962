/*
 * Holds a model row linked to a category and a manufacturer, with year, type, replacement cost and
 * a Trackings list for ITrackingEnabled.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Model in your source ERP.
    /// </summary>
    public class Model : ConformedBase, ITrackingEnabled
    {
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Year is kept as a string, not a number.
        /// </summary>
        public string Year { get; set; }
        public ModelType ModelType { get; set; }
        public int? Category_Id { get; set; }
        public int? Manufacturer_Id { get; set; }
        public System.Collections.Generic.IList<Tracking> Trackings { get; set; }
        public string Number { get; set; }
        public decimal? ReplacementCost { get; set; }
    }
}
