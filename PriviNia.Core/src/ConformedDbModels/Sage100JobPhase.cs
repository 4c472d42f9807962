namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Sage100JobPhase in your source ERP.
    /// </summary>
    public class Sage100JobPhase : ConformedBase
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public int JobId { get; set; }
        public int? Project_Id { get; set; }
        public decimal? BllAmount { get; set; }
        public decimal? Retainage { get; set; }
    }
}
